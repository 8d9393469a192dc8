/*
 * Exposes the currently clicked button typed as an AchievementBtn.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
public class AchievementBtn : UIBtn
{
	//--------------------------------------------------------------------------
	// プロパティ
	//--------------------------------------------------------------------------

	// 現在クリックされているボタン
	public new static AchievementBtn currentBtn
	{
		// The as-cast yields null when nothing is current or the clicked button is a different
		// UIBtn type.
		get { return currentOnClick_ as AchievementBtn; }
	}
}
}
