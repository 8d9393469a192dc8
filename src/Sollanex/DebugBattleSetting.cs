/*
 * Holds debug battle switches and a preset deck in a singleton that persists across scene loads.
 * The static accessors read and write through instance_ and fall back to fixed defaults when no
 * instance exists, so callers never need a null check. Reset fills a sample deck.
 * BattleWorkCardPlayerSettingParam describes one card slot of that deck, and DebugFlagParam pairs
 * a flag name with its value.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex{
//======================================================================
/// DebugBattleSetting
//======================================================================

[System.Serializable]
public class DebugBattleSetting : SingletonMonoBehaviour<DebugBattleSetting>
{
	[SerializeField]	bool	isEnable_;
	[SerializeField]	bool	isRunEffect_ = true;
	[SerializeField]	bool	isSkipMode_;

	[SerializeField]	
	BattleWorkCardPlayerSettingParam[]	vecCardParam_;
	
	public BattleWorkCardPlayerSettingParam[]	vecCardParam{
		get{ return vecCardParam_; }
		set{ vecCardParam_ = value; }
	}
	
	public static bool isEnable{
		get{
			// With no live instance, debug mode reads as off.
			if( null == instance_ ){ return false; }
			return instance_.isEnable_;
		}
		set{
			// With no instance, the setter drops the value without any error.
			if( null == instance_ ){ return; }
			instance_.isEnable_ = value;
		}
	}
	public static bool isRunEffect{
		get{
			// Unlike the other switches, this one defaults to true, so effects keep playing when
			// no settings object exists.
			if( null == instance_ ){ return true; }
			return instance_.isRunEffect_;
		}
		set{
			if( null == instance_ ){ return; }
			instance_.isRunEffect_ = value;
		}
	}
	public static bool isSkipMode{
		get{
			if( null == instance_ ){ return false; }
			return instance_.isSkipMode_;
		}
		set{
			if( null == instance_ ){ return; }
			instance_.isSkipMode_ = value;
		}
	}

	//-------------------------------------------------------
	// public i/f member
	//-------------------------------------------------------
	public override void OnInitialize()
	{
		// Keeps the settings object alive across scene loads so the values set here still apply in
		// later scenes.
		DontDestroyOnLoad(gameObject);
	}
	
	public override void OnFinalize()
	{
	}

	//------------------------------------
	/// リセット関数(手動)
	//------------------------------------
	void Reset()
	{
		// Unity calls Reset when the component is added or reset in the Inspector. Every slot up
		// to DeckWork.CARD_MAX gets a fresh object first, and then the first four slots are
		// written, so CARD_MAX must be at least 4.
		vecCardParam_ = new BattleWorkCardPlayerSettingParam[DeckWork.CARD_MAX];
		for( int i=0; i<DeckWork.CARD_MAX; ++i ){
			vecCardParam_[i] = new BattleWorkCardPlayerSettingParam();
		}
		// Slot 0 is the leader, slots 1 and 2 are normal cards, and slot 3 is a friend card at
		// level 15.
		vecCardParam_[0].cardIDName_ = "CARD_ID_10000001_1000";
		vecCardParam_[1].cardIDName_ = "CARD_ID_10000002_1000";
		vecCardParam_[2].cardIDName_ = "CARD_ID_10000003_1000";
		vecCardParam_[3].cardIDName_ = "CARD_ID_10000072_2000";
		
		vecCardParam_[0].lv_ = 1;
		vecCardParam_[1].lv_ = 1;
		vecCardParam_[2].lv_ = 1;
		vecCardParam_[3].lv_ = 15;

		vecCardParam_[0].cardType_ = CardWork.CARD_TYPE.TYPE_LEADER;
		vecCardParam_[1].cardType_ = CardWork.CARD_TYPE.TYPE_NORMAL;
		vecCardParam_[2].cardType_ = CardWork.CARD_TYPE.TYPE_NORMAL;
		vecCardParam_[3].cardType_ = CardWork.CARD_TYPE.TYPE_FRIEND;

		// Resetting the component also turns debug mode on.
		isEnable_ = true;
	}
}

[System.Serializable]
public class BattleWorkCardPlayerSettingParam
{
	public BattleWorkCardBase.GUARD_TYPE	guardType_;
	public string					cardIDName_ = string.Empty;
	public int						lv_			= 1;
	public string					leaderSkill_ = string.Empty;
	public string					useSkill_ = string.Empty;
	
	/// <summary>
	/// TYPE_NULL marks a slot that has no assigned role.
	/// </summary>
	public CardWork.CARD_TYPE		cardType_ = CardWork.CARD_TYPE.TYPE_NULL;

	/// <summary>
	/// Both counters are created with the object, so they are never null after construction.
	/// </summary>
	public BattleWorkCountBase		attackCount_ = new BattleWorkCountBase();
	public BattleWorkCountSkill		skillCount_ = new BattleWorkCountSkill();
}

[System.Serializable]
class DebugFlagParam{
	public  string  name;
	public  bool    value;

	public DebugFlagParam(string _name, bool _value){
		name = _name;
		value = _value;
	}
}
}
