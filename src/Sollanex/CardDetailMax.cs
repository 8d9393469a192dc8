/*
 * Holds a card detail panel's inspector-assigned locator objects and NGUI labels, and exposes them
 * through properties. Other code can read the locators and get or set each label's text directly.
 * Every text property reads and writes its label's text with no conversion or caching, and nothing
 * checks for an unassigned label.
 */
using UnityEngine;

namespace Sollanex
{
public class CardDetailMax : MonoBehaviour
{
	/***** SerialzeField *****/
	[SerializeField]
	private GameObject cardLocator;
	[SerializeField]
	private GameObject raceLocator;
	[SerializeField]
	private GameObject statusTypeLocator;
	[SerializeField]
	private UILabel nameLavel;
	[SerializeField]
	private UILabel costLavel;
	[SerializeField]
	private UILabel hpLavel;
	[SerializeField]
	private UILabel atkLavel;
	[SerializeField]
	private UILabel defLavel;
	[SerializeField]
	private UILabel intLavel;
	[SerializeField]
	private UILabel mndLavel;
	[SerializeField]
	private UILabel spdLavel;
	[SerializeField]
	private UILabel leaderSkillNameLavel;
	[SerializeField]
	private UILabel skillNameLavel;
	[SerializeField]
	private UILabel skillCTLavel;
	[SerializeField]
	private UILabel leaderSkillLavel;
	[SerializeField]
	private UILabel skillLavel;
	
	/***** プロパティ *****/
	public GameObject cardLocatorObject {
		// Read-only: callers can use the assigned locator object but cannot replace the reference
		// set in the inspector.
		get { return cardLocator; }
	}
	public GameObject raceLocatorObject {
		get { return raceLocator; }
	}
	public GameObject statisTypeLocatorObject {
		get { return statusTypeLocator; }
	}
	
	/// <summary>
	/// Each text property below forwards straight to its label's text, so callers must pass strings
	/// that are already formatted, for example a stat value turned into a string.
	/// </summary>
	public string nameLavelText {
		get { return nameLavel.text; }
		set { nameLavel.text = value; }
	}
	public string costLavelText {
		get { return costLavel.text; }
		set { costLavel.text = value; }
	}
	public string hpLavelText {
		get { return hpLavel.text; }
		set { hpLavel.text = value; }
	}
	public string atkLavelText {
		get { return atkLavel.text; }
		set { atkLavel.text = value; }
	}
	public string defLavelText {
		get { return defLavel.text; }
		set { defLavel.text = value; }
	}
	public string intLavelText {
		get { return intLavel.text; }
		set { intLavel.text = value; }
	}
	public string mndLavelText {
		get { return mndLavel.text; }
		set { mndLavel.text = value; }
	}
	public string spdLavelText {
		get { return spdLavel.text; }
		set { spdLavel.text = value; }
	}
	public string leaderSkillNameLavelText {
		get { return leaderSkillNameLavel.text; }
		set { leaderSkillNameLavel.text = value; }
	}
	public string skillNameLavelText {
		get { return skillNameLavel.text; }
		set { skillNameLavel.text = value; }
	}
	public string skillCTLavelText {
		get { return skillCTLavel.text; }
		set { skillCTLavel.text = value; }
	}
	/// <summary>
	/// Despite the shorter name, this targets leaderSkillLavel, not leaderSkillNameLavel; skillText
	/// likewise targets skillLavel, not skillNameLavel.
	/// </summary>
	public string leaderSkillText {
		get { return leaderSkillLavel.text; }
		set { leaderSkillLavel.text = value; }
	}
	public string skillText {
		get { return skillLavel.text; }
		set { skillLavel.text = value; }
	}
}
}
