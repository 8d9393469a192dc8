/*
 * Fills a card detail panel. Awake attaches a status component wired to named child labels, plus a
 * status-type icon and a race icon on two locator children. Init stores the card and pushes it to
 * those parts through SetStatus. Start sets the captions, runs SetStatus again and then marks the
 * panel created. Creation is reported only once both icon components exist and have finished their
 * own creation. The methods are virtual, so subclasses can change how the panel is built and
 * filled.
 */
namespace Sollanex{
using UnityEngine;
using SolviVik;


public class UICommonCardDetail : UIBase {

	// -----------------------------------------
	// field

	protected UICommonCardStatusBase	status_;
	protected GameObject goLIcon0_;
	protected GameObject goLIcon1_;

	protected UICommonCardRace cardRace_;
	protected UICommonCardStatusType cardStatusType_;
	protected CardWork_Base cwb_;

	// -----------------------------------------
	// method

	//----------------------
	// public

	public void Init(CardWork_Base _cwb) {
		this.cwb_ = _cwb;		// 基準データ
		SetStatus ();
	}

	/// <summary>
	/// Only a CardWork supplies race and status type; any other CardWork_Base, or null, resets both
	/// icons to their null IDs while the status component still receives the stored card.
	/// </summary>
	protected virtual void SetStatus() {
		if (null != this.status_) {
			this.status_.SetStatus (this.cwb_);
		}

		var _cw = this.cwb_ as CardWork;

		if (null != cardRace_) {
			if (_cw != null) {
				cardRace_.Init( _cw.GetCardParam ().race1 );
			} else {
				cardRace_.Init( CardCategoryType.ID.CATE_NULL );
			}
		}

		if (null != cardStatusType_) {
			if (_cw != null) {
				cardStatusType_.Init(_cw.GetCardParam ().statusType);
			} else {
				cardStatusType_.Init(CardStatusType.ID.STATUS_TYPE_NULL);
			}
		}
	}

	/// <summary>
	/// Requires both icon components, so a prefab lacking either locator child never reports
	/// created, even after Start.
	/// </summary>
	public override bool	isCreated{get{return isCreated_ && null != this.cardRace_ && this.cardRace_.isCreated && null !=this.cardStatusType_ && this.cardStatusType_.isCreated; }}

	//----------------------
	// privete

	protected override void Awake() {
		CreateUI();
	}

	protected override void Start() {
		CreateUI_StartInit();
	}

	/// <summary>
	/// Runs from Awake, so the labels and icons exist before Init or Start use them.
	/// </summary>
	protected virtual void CreateUI() {
		this.status_ = gameObject.AddComponent<UICommonCardStatusBase>();

		if (null != this.status_) {
			this.status_.labelName          = this.transform.SafeGetComponentInChildren<UILabel>("label_name");
			this.status_.labelLv            = this.transform.SafeGetComponentInChildren<UILabel>("label_Lv");
			this.status_.labelLvNum         = this.transform.SafeGetComponentInChildren<UILabel>("label_Lvnum");
			this.status_.labelExp           = this.transform.SafeGetComponentInChildren<UILabel>("label_EXP");
			this.status_.labelExpNum        = this.transform.SafeGetComponentInChildren<UILabel>("label_EXPnum");
			this.status_.labelCost          = this.transform.SafeGetComponentInChildren<UILabel>("label_Cost");
			this.status_.labelCostNum       = this.transform.SafeGetComponentInChildren<UILabel>("label_Costnum");

			this.status_.labelHp            = this.transform.SafeGetComponentInChildren<UILabel>("label_HP");
			this.status_.labelHpNum         = this.transform.SafeGetComponentInChildren<UILabel>("label_HPnum");
			this.status_.labelAtk           = this.transform.SafeGetComponentInChildren<UILabel>("label_ATK");
			this.status_.labelAtkNum        = this.transform.SafeGetComponentInChildren<UILabel>("label_ATKnum");
			this.status_.labelDef           = this.transform.SafeGetComponentInChildren<UILabel>("label_DEF");
			this.status_.labelDefNum        = this.transform.SafeGetComponentInChildren<UILabel>("label_DEFnum");
			this.status_.labelInt           = this.transform.SafeGetComponentInChildren<UILabel>("label_INT");
			this.status_.labelIntNum        = this.transform.SafeGetComponentInChildren<UILabel>("label_INTnum");
			this.status_.labelMnd           = this.transform.SafeGetComponentInChildren<UILabel>("label_MND");
			this.status_.labelMndNum        = this.transform.SafeGetComponentInChildren<UILabel>("label_MNDnum");
			this.status_.labelSpd           = this.transform.SafeGetComponentInChildren<UILabel>("label_SPD");
			this.status_.labelSpdNum        = this.transform.SafeGetComponentInChildren<UILabel>("label_SPDnum");

			this.status_.labelFire          = this.transform.SafeGetComponentInChildren<UILabel>("label_fire");
			this.status_.labelWood          = this.transform.SafeGetComponentInChildren<UILabel>("label_wood");
			this.status_.labelWater         = this.transform.SafeGetComponentInChildren<UILabel>("label_water");
			this.status_.labelLight         = this.transform.SafeGetComponentInChildren<UILabel>("label_light");
			this.status_.labelDark          = this.transform.SafeGetComponentInChildren<UILabel>("label_dark");
		}
		this.goLIcon0_ = transform.SafeFindChildren("L_icon_race_0").SafeGetGameObject();
		this.goLIcon1_ = transform.SafeFindChildren("L_icon_race_1").SafeGetGameObject();

		// The first locator hosts the status-type icon and the second the race icon; both start at
		// their null IDs until SetStatus supplies real values.
		if (null != goLIcon0_) {
			this.cardStatusType_ = goLIcon0_.AddComponent<UICommonCardStatusType>();
			this.cardStatusType_.Init(CardStatusType.ID.STATUS_TYPE_NULL);
		}

		if (null != goLIcon1_) {
			this.cardRace_ = goLIcon1_.AddComponent<UICommonCardRace>();
			this.cardRace_.Init(CardCategoryType.ID.CATE_NULL);
		}
	}

	/// <summary>
	/// Captions are set first, then SetStatus reapplies the stored card, so an Init made between
	/// Awake and Start is drawn once the panel is fully set up.
	/// </summary>
	protected virtual void CreateUI_StartInit() {
		if (null != this.status_) {
			this.status_.SetCaption ();
		}
		this.SetStatus ();
		// Only this flag is set here; isCreated still waits on the icon components.
		isCreated_ = true;
	}

} // class

} // namespace
