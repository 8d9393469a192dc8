/*
 * Collects the outcome of one attack for later reading. Set records the attacking card and whether
 * the attack was NORMAL or SKILL, and each AddDamageResult call appends one CalcResult holding
 * attacker, defender, two damage figures, hit type and attribute. Readers get the entries through
 * a read-only wrapper, so only this class can add to them. Init returns the object to an empty
 * NORMAL state with no attacker, so one instance can be reused across attacks; entries pile up
 * until Init is called again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sollanex{
//====================================================================================================
/*!
@brief	バトル計算結果
*/
//====================================================================================================
public class BattleWorkCalcResult
{
	//====================================================================================================
	/*
	定義
	*/
	//====================================================================================================
	public enum ATK_TYPE
	{
		/// <summary>
		/// NORMAL is 0, so both a fresh object and one reset by Init read as a normal attack.
		/// </summary>
		NORMAL = 0,
		SKILL,
	};

	//====================================================================================================
	/*
	変数
	*/
	//====================================================================================================
	private ATK_TYPE				atkType_;
	/// <summary>
	/// One entry per AddDamageResult call, kept in call order; an attack that hits several targets
	/// therefore holds several entries for the same attacker.
	/// </summary>
	private List<CalcResult>		listResult_;
	private BattleCardBase			atkCardObj_;

	//====================================================================================================
	/*
	初期化・破棄
	*/
	//====================================================================================================
	public BattleWorkCalcResult()
	{
		// The list is created once here and only cleared later, so the read-only views handed out
		// by listResult stay bound to this same list.
		listResult_ = new List<CalcResult>();
	}

	//----------------------------------------------------------------------------------------------------
	public void Init()
	{
		// Clears attacker and attack type through Set before emptying the list, so nothing from
		// the previous attack survives a reset.
		Set( null, ATK_TYPE.NORMAL );
		listResult_.Clear();
	}

	//====================================================================================================
	/*
	セット
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	/*!
	@brief	戦闘結果情報セット
	@return	void
	*/
	//----------------------------------------------------------------------------------------------------
	public void Set( BattleCardBase _atkObj, ATK_TYPE _atkType )
	{
		atkCardObj_ = _atkObj;
		atkType_ = _atkType;
	}

	//----------------------------------------------------------------------------------------------------
	/*!
	@brief	戦闘結果情報セット
	@return	void
	*/
	//----------------------------------------------------------------------------------------------------
	public void AddDamageResult( BattleCardBase _atkObj, BattleCardBase _defObj, int _damage, int _calcDamage, int _hitType, int _attr )
	{
		// A new CalcResult is built for every call rather than reused, so entries already handed
		// out are not changed by later calls.
		CalcResult cr = new CalcResult();
		cr.SetDamage( _atkObj, _defObj, _damage, _calcDamage, _hitType, _attr );

		AddResult( cr );
	}

	//--------------------------------------------------------------------------------
	private void AddResult( CalcResult _result )
	{
		listResult_.Add( _result );
	}

	//====================================================================================================
	/*
	プロパティ
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	public ATK_TYPE atkType {
		get { return atkType_; }
	}

	//------------------------------------------------------------
	public System.Collections.ObjectModel.ReadOnlyCollection<CalcResult> listResult {
		// AsReadOnly wraps the live list without copying it. A collection taken before further
		// AddDamageResult calls therefore also shows the later entries, and callers cannot add or
		// remove through it.
		get { return listResult_.AsReadOnly(); }
	}

	//---------------------------------------------------------------
	public BattleCardBase atkCardObj {
		get { return atkCardObj_; }
	}

	//====================================================================================================
	/*!
	@brief	１戦闘での計算情報
	*/
	//====================================================================================================
	public class CalcResult
	{
		//====================================================================================================
		/*
		変数
		*/
		//====================================================================================================
		private BattleCardBase				atkCardObj_;
		private BattleCardBase				defCardObj_;
		private	int							damage_;
		private int							calcDamage_;
		private int							hitType_;
		private int							attr_;
		/// <summary>
		/// The only field with a public setter. SetDamage never touches it, so a locus can only be
		/// given through the locus property.
		/// </summary>
		private BatEffParts_TargetLocusSkill locus_;

		//====================================================================================================
		/*
		初期化・破棄
		*/
		//====================================================================================================
		public CalcResult()
		{
		}

		//----------------------------------------------------------------------------------------------------
		public void Init()
		{
			defCardObj_ = null;
			damage_ = 0;
			calcDamage_ = 0;
			// Resets the defender, both damage values and the hit type, which is stored as the int
			// form of HitType.ID. The attacker, attribute and locus keep their earlier values.
			hitType_ = (int)HitType.ID.DMG_NORMAL;
		}

		//----------------------------------------------------------------------------------------------------
		public void SetDamage( BattleCardBase _atkObj, BattleCardBase _defObj, int _damage, int _calcDamage, int _hitType, int _attr )
		{
			// Overwrites every field except locus, so a reused CalcResult keeps its old locus
			// unless that is set again.
			atkCardObj_ = _atkObj;
			defCardObj_ = _defObj;
			damage_ = _damage;
			calcDamage_ = _calcDamage;
			hitType_ = _hitType;
			attr_ = _attr;
		}

		//====================================================================================================
		/*
		プロパティ
		*/
		//====================================================================================================
		//----------------------------------------------------------------------------------------------------
		public int damage {
			get { return damage_; }
		}

		//--------------------------------------------------------------
		public int calcDamage {
			get { return calcDamage_; }
		}

		//--------------------------------------------------------------
		public int hitType {
			get { return hitType_; }
		}

		//--------------------------------------------------------------
		public int attr {
			get { return attr_; }
		}

		//--------------------------------------------------------------
		public BattleCardBase atkCardObj {
			get { return atkCardObj_; }
		}

		//--------------------------------------------------------------
		public BattleCardBase defCardObj {
			get { return defCardObj_; }
		}

		//------------------------------------------------------------
		public BatEffParts_TargetLocusSkill locus {
			get { return locus_; }
			set { locus_ = value; }
		}
	};
};
}
