/*
 * Holds the battle state of one card: a base CardWork loaded from card data, a working copy nowCw_
 * that the stat properties read, real and displayed HP, ailment flags, an action gauge, a skill
 * gauge, a buff manager and per-card battle tallies. Set maps the deck card's type, stores the
 * slot index and calls SetByLv, which reloads the card data, clones it into nowCw_, fills HP and
 * runs ResetParam. Set then initialises both gauges from the card's speed and skill data.
 * ResetParam re-clones nowCw_ from cw_ and puts the in-battle modifiers back to their defaults.
 * ProgressCount advances both gauges on each call, and Clone copies the card with gauges of its
 * own.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex{
[System.Serializable]
public class BattleWorkCardBase
{
	//====================================================================================================
	/*
	定義
	*/
	//====================================================================================================
	[System.Serializable]
	private class BattleResultParam
	{
		/// <summary>
		/// Holds the enum member's name next to its tally; GetBattleResult finds entries by
		/// comparing this name with RESULT_TYPE.ToString().
		/// </summary>
		public string	name;
		public int		value;
		public BattleResultParam( string _name, int _value )
		{
			name	= _name;
			value	= _value;
		}
	};

	public enum CARD_TYPE
	{
		TYPE_NULL = 0,	//	null
		TYPE_NORMAL,	//	通常
		TYPE_LEADER,	//	リーダー
		TYPE_GUILD,		//	ギルド
	};

	public enum GUARD_TYPE
	{
		NULL = 0,
		FORWARD,		//	前衛
		BACK,			//	後衛
	}

	public enum RESULT_TYPE
	{
		SET_DMG = 0,	//	指定カードにダメージを与えた数値
		GET_DMG,		//	指定カードに与えたダメージを受けた数値
		SET_REC_HP,		//	指定カードに与え回復量
		GET_REC_HP,		//	指定カードに与えた回復量を受けた数値
		SET_KILL,		//	指定カードにダメージを与えて倒した数
		GET_KILL,		//	指定カードに倒された数
		
		/// <summary>
		/// A count, not a tally: Init creates exactly this many entries, one for each member above
		/// it.
		/// </summary>
		RESULT_MAX,
	}

	//====================================================================================================
	/*
	変数
	*/
	//====================================================================================================
	[SerializeField]
	protected CardWork					cw_;
	/// <summary>
	/// Slot position in the field, from which guardType is worked out. originalIdx keeps the slot
	/// given at setup even if idx is later reassigned through its public setter.
	/// </summary>
	public int							idx {get;set;}
	public int							originalIdx {get;set;}

	[SerializeField]
	protected CardWork					nowCw_;
	[SerializeField]
	protected CARD_TYPE					type_;
	[SerializeField]
	protected GUARD_TYPE				guardType_;
	[SerializeField]
	protected int						hp_;
	[SerializeField]
	protected int						dispHp_;
	/// <summary>
	/// Indexed by AbnormalType.ID and sized to its MAX. ResetAbnormal replaces the array with a new
	/// all-false one instead of clearing it in place.
	/// </summary>
	public bool[]						abnormal {get;set;}
	protected float						criticalHitRate_;
	public float						physicsAffinity {get;set;}
	public float						magicAffinity {get;set;}
	[SerializeField]
	protected BattleWorkCountBase		countAction_;
	[SerializeField]
	protected BattleWorkCountSkill		countSkill_;
	/// <summary>
	/// Marks that the card's end-of-battle result is settled. Only subclasses can set it, and Init
	/// clears it.
	/// </summary>
	public bool							isDropResult		{get;protected set;}

	protected bool						isEnemy_;

	/// <summary>
	/// Created once in the constructor with this card as its owner. Init only clears it, and Clone
	/// shares this same manager with the copy.
	/// </summary>
	protected CardBattleBuffManager		buffMng_;

	//--------------------
	[SerializeField]
	private List<BattleResultParam>		listResult_;

	//====================================================================================================
	/*
	初期化・破棄
	*/
	//====================================================================================================
	public BattleWorkCardBase()
	{
		// The gauges and buff manager are built here, not in Init, so repeated Init calls keep the
		// same gauge objects.
		countAction_	= new BattleWorkCountBase();
		countSkill_		= new BattleWorkCountSkill();

		buffMng_ = new CardBattleBuffManager( this );

		ResetAbnormal();
	}

	//----------------------------------------------------------------------------------------------------
	public virtual void Init()
	{
		// A fresh CardWork is made on every Init, so Set and SetByLv always load into a new
		// object. The old nowCw_ stays in place until SetByLv clones again.
		cw_ = new CardWork();
		type_ = CARD_TYPE.TYPE_NULL;
		guardType_ = GUARD_TYPE.NULL;
		hp_ = 0;
		dispHp_ = 0;

		isDropResult = false;

		listResult_ = new List<BattleResultParam>();
		// Entries are added in enum order, so entry i belongs to RESULT_TYPE value i, which lets
		// AddResult and GetResult index the list directly. The list only exists once Init has run.
		for ( int i = 0; i < (int)RESULT_TYPE.RESULT_MAX; i++ )
		{
			listResult_.Add( new BattleResultParam( EnumUtil.IdxToName<RESULT_TYPE>( i ), 0 ) );
		}

		buffMng_.Clear();
	}

	//----------------------------------------------------------------------------------------------------
	public virtual void DropItem()
	{
	}

	// 逃げた。
	public virtual void Flee()
	{
	}

	//====================================================================================================
	/*
	セット
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	public virtual void Set( CardWork _cw, GUARD_TYPE _guardType, int _idx )
	{
		Init();

		// A friend card becomes TYPE_GUILD. Any deck card type other than leader, normal or friend
		// stays TYPE_NULL, which makes ResetParam skip the card.
		CARD_TYPE type = CARD_TYPE.TYPE_NULL;

		switch ( _cw.cardType )
		{
		case CardWork.CARD_TYPE.TYPE_LEADER:
			type = CARD_TYPE.TYPE_LEADER;
			break;
		
		case CardWork.CARD_TYPE.TYPE_NORMAL:
			type = CARD_TYPE.TYPE_NORMAL;
			break;

		case CardWork.CARD_TYPE.TYPE_FRIEND:
			type = CARD_TYPE.TYPE_GUILD;
			break;

		default:
			break;
		}

		// idx is set before SetByLv; the Init that SetByLv runs does not reset idx or originalIdx.
		idx				= _idx;
		originalIdx		= idx;

		// SetByLv runs Init again, so everything Init resets is reset a second time before the
		// card data is loaded.
		SetByLv( _cw.id, _cw.lv, type, _guardType );

		// Runs after SetByLv, so this wait time taken from cw_.spd replaces the one ResetParam set
		// from nowCw_.spd. The action gauge starts at a random point, and the skill gauge starts
		// empty with the skill's cool time, aria time and charge count.
		countAction.Init( cw_.spd, 0.08f, 0.0f, 1, true );
		countSkill.Init( cw_.skill.coolTime, 0.08f, cw_.skill.ariaTime, cw_.skill.chargeCount, false );
	}

	//----------------------------------------------------------------------------------------------------
	public virtual void SetByLv( string _id, int _lv, CARD_TYPE _type, GUARD_TYPE _guardType )
	{
		Init();

		cw_.SetByCardID( _id, -1, _lv, 0 );
		// nowCw_ must be cloned before HP is filled, because hpMax reads nowCw_.
		nowCw_ = cw_.Clone();

		type_ = _type;
		guardType_ = _guardType;

		hp_ = hpMax;
		dispHp_ = hp_;

		ResetParam();
	}

	//----------------------------------------------------------------------------------------------------
	public virtual void ResetParam()
	{
		// An empty slot (TYPE_NULL) leaves its gauges, critical rate, affinities and ailment flags
		// as they were.
		if ( type_ == CARD_TYPE.TYPE_NULL )
		{
			return;
		}

		nowCw_ = cw_.Clone();

		//	ゲーム内計算値
		countAction_.cntMax = nowCw_.spd;
		// Restores the skill gauge's speed multiplier to 1. The line above sets the action gauge's
		// wait time, because the gauge's cntMax setter writes waitTime_.
		countSkill_.calcTimeOffset = 1.0f;
		// The critical rate comes from the shared DMG_CRITICAL table value, so any per-card change
		// made through criticalHitRate is lost on reset.
		criticalHitRate_ = BattleDataManager.GetHitTypeHitRate( HitType.ID.DMG_CRITICAL );

		physicsAffinity = 1.0f;
		magicAffinity = 1.0f;

		ResetAbnormal();
	}

	//----------------------------------------------------------------------------------------------------
	protected void ResetAbnormal()
	{
		abnormal = new bool[(int)AbnormalType.ID.MAX];
		for ( int i = 0; i < abnormal.Length; i++ )
		{
			abnormal[i] = false;
		}
	}

	//====================================================================================================
	/*
	抽出
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	public int GetRewardCore()
	{
		RarityType.ID rare	= cw_.card.rare;
		float core_add		= CardDataManager.GetRareRewardCoreBase( rare );
		int core_off		= CardDataManager.GetRareRewardCoreOffAdd( rare );

		// Example: lv 10 with a rarity base of 1.5 and an offset of 3 gives floor(15.0) + 3 = 18.
		// The rarity is read from cw_ but lv from nowCw_.
		return Mathf.FloorToInt( lv * core_add ) + core_off;
	}

	//----------------------------------------------------------------------------------------------------
	public int GetRewardExp()
	{
		RarityType.ID rare	= cw_.card.rare;
		float exp_add		= CardDataManager.GetRareRewardExpBase( rare );
		int exp_off			= CardDataManager.GetRareRewardExpOffAdd( rare );

		// Same shape as GetRewardCore: lv 7 with a base of 2.5 gives floor(17.5) = 17, plus the
		// rarity's offset.
		return Mathf.FloorToInt( lv * exp_add ) + exp_off;
	}

	//====================================================================================================
	/*
	結果処理
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	/*!
	@brief	戦闘結果情報数値加算
	@return	void
	*/
	//----------------------------------------------------------------------------------------------------
	public void AddResult( RESULT_TYPE _type, int _val )
	{
		// Indexes by enum value and relies on Init having made one entry per RESULT_TYPE in order;
		// RESULT_MAX itself has no entry.
		listResult_[(int)_type].value += _val;
	}

	//--------------------------------------------------------------
	public int GetResult( RESULT_TYPE _type )
	{
		return listResult_[(int)_type].value;
	}

	//====================================================================================================
	/*
	プロパティ
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	public CardWork cardWork {
		get { return cw_; }
	}

	//--------------------------------------------------------------
	public CardWork nowCardWork {
		get { return nowCw_; }
	}

	//--------------------------------------------------------------
	public int lv {
		get { return nowCw_.lv; }
	}

	//--------------------------------------------------------------
	public int atk {
		get { return nowCw_.atk; }
	}

	//--------------------------------------------------------------
	public int intelligence {
		get { return nowCw_.intelligence; }
	}

	//--------------------------------------------------------------
	public int mnd {
		get { return nowCw_.mnd; }
	}

	//--------------------------------------------------------------
	public int def {
		get { return nowCw_.def; }
	}

	//--------------------------------------------------------------
	public int hpMax {
		get { return nowCw_.hpMax; }
	}

	//--------------------------------------------------------------
	public int attr {
		get { return nowCw_.attr; }
	}

	//--------------------------------------------------------------
	public int cate {
		get { return nowCw_.cate1; }
	}

	//--------------------------------------------------------------
	public CardStatusType.ID statusType {
		// Reads cw_ through cardWork, not nowCw_, and returns ATTACKER when no CardWork has been
		// assigned yet.
		get { return (cardWork == null) ? CardStatusType.ID.ATTACKER : cardWork.statusType; }
	}

	//--------------------------------------------------------------
	public int skillLv {
		// Fixed at 1 for every card.
		get { return 1; }
	}

	//--------------------------------------------------------------
	public float criticalHitRate {
		get { return criticalHitRate_; }
		set { criticalHitRate_ = value; }
	}

	//--------------------------------------------------------------
	public float spd {
		get { return nowCw_.spd; }
		set
		{
			// Writes the new speed into nowCw_ and then reads nowCw_.spd back into the action
			// gauge's wait time, so the gauge length follows whatever speed nowCw_ then reports.
			nowCw_.pubSpd = value;
			countAction_.cntMax = nowCw_.spd;
		}
	}

	//--------------------------------------------------------------
	public float[] abnormalProba {
		get { return nowCw_.abnormalProba; }
	}

	//--------------------------------------------------------------
	public CARD_TYPE type {
		get { return type_; }
	}

	//--------------------------------------------------------------
	public bool IsType( CARD_TYPE _type )
	{
		return type.Equals( _type );
	}

	//--------------------------------------------------------------
	public GUARD_TYPE guardType {
		// Worked out from idx alone: slots 0, 1 and 2 are FORWARD and every other slot is BACK.
		// The guard type passed to Set or SetByLv and stored in guardType_ is not read here.
		get { return (idx < 3) ? GUARD_TYPE.FORWARD : GUARD_TYPE.BACK; }
	}

	//--------------------------------------------------------------
	public bool IsGuardType( GUARD_TYPE _type )
	{
		return guardType.Equals( _type );
	}

	//--------------------------------------
	public int hp {
		get { return hp_; }
		set
		{
			// Clamped to 0..hpMax. With hpMax 100, setting 130 stores 100 and setting -5 stores 0.
			hp_ = value;
			if ( hp_ < 0 )
			{
				hp_ = 0;
			}
			else if ( hp_ > hpMax )
			{
				hp_ = hpMax;
			}
		}
	}

	//------------------------------------------------------------
	public float hpRate {
		// hp 25 of hpMax 100 gives 0.25. At or below zero HP the result is 0 without dividing,
		// which also covers an empty card whose hpMax is 0.
		get { return ( hp <= 0 ) ? 0.0f : (float)hp / (float)hpMax; }
	}

	//--------------------------------------
	public int dispHp {
		get { return dispHp_; }
		set
		{
			// Same clamp as hp, applied only to the displayed value.
			dispHp_ = value;
			if ( dispHp_ < 0 )
			{
				dispHp_ = 0;
			}
			else if ( dispHp_ > hpMax )
			{
				dispHp_ = hpMax;
			}
		}
	}

	//------------------------------------------------------------
	public bool isDead {
		get { return ( hp_ <= 0 ); }
	}

	//------------------------------------------------------------
	public bool isShowDead {
		get { return ( dispHp_ <= 0 ); }
	}

	//====================================================================================================
	/*
	カウント
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	public virtual void ProgressCount()
	{
		countAction_.ProgressCount();
		countSkill_.ProgressCount();
	}

	//----------------------------------------------------------------------------------------------------
	/*!
	@brief	戦闘結果取得
	*/
	//----------------------------------------------------------------------------------------------------
	public int GetBattleResult( RESULT_TYPE _type )
	{
		// Looks up by name rather than by index. It returns -1 when no entry has that name, which
		// is the case for RESULT_MAX because Init creates no entry for it.
		foreach ( BattleResultParam brp in listResult_ )
		{
			if ( _type.ToString() == brp.name )
			{
				return brp.value;
			}
		}

		return -1;
	}

	//------------------------------------------------------------
	public BattleWorkCountBase countAction {
		get { return countAction_; }
		set { countAction_ = value; }
	}

	//------------------------------------------------------------
	public BattleWorkCountSkill countSkill {
		get { return countSkill_; }
		set { countSkill_ = value; }
	}

	//------------------------------------------------------------
	public float cntNow {
		get { return countAction_.cntNow; }
	}

	//------------------------------------------------------------
	public float cntMax {
		// Reads nowCw_.card.spd, not the action gauge's wait time.
		get { return nowCw_.card.spd; }
	}

	//------------------------------------------------------------
	public bool isEnemy {
		get { return isEnemy_; }
	}

	//------------------------------------------------------------
	public CardBattleBuffManager buffMng {
		get { return buffMng_; }
	}

	//====================================================================================================
	/*
	複製
	*/
	//====================================================================================================
	public virtual object Clone()
	{
		// MemberwiseClone copies references, so the copy shares cw_, nowCw_, the result list, the
		// ailment array and the buff manager with the original. Only the two gauges are cloned, so
		// each copy counts on its own.
		BattleWorkCardBase ret = (BattleWorkCardBase)MemberwiseClone();

		ret.countAction_ = countAction_.Clone();
		ret.countSkill_ = (BattleWorkCountSkill)countSkill_.Clone();

		return ret;
	}
};
}
