/*
 * Builds a panel that shows one card or item with its stats and card art. In Awake it finds named
 * child objects under its transform and adds a UICommonCardStatusBase to the same GameObject,
 * whose labels it wires. It also adds the status-type and race icon components. Start sets the
 * captions and draws once. Afterwards, Init stores a new card or item and flags a redraw on the
 * next Update. That redraw covers the status text, a newly created card sprite, an equipment
 * sprite when present, and the two icons.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex {
	public class UICommonCardStatusL : UIBase
{
		private UICommonCardStatusBase status_ = null;

		/// <summary>
		/// Defaults to an empty ItemWork, so the first draw in Start, before any Init, takes the
		/// item path of the status component.
		/// </summary>
		private CardWork_Base cwb_ = new ItemWork();

		private GameObject goLTitle_ = null;
		private UILabel labelTitle_ = null;

		private GameObject goLCardSp_ = null;
		private GameObject goCardSp_ = null;
		private CardSprite cardSp_ = null;

		private GameObject goLCardEquip_ = null;
		private GameObject goCardEquip_ = null;
		private CardSprite cardEquip_ = null;

		private GameObject goLIcon0_ = null;
		private GameObject goLIcon1_ = null;
		private UICommonCardRace cardRace_ = null;
		private UICommonCardStatusType cardStatusType_ = null;

		private GameObject goLBtnClose_ = null;
		private GameObject goLBtnLock_ = null;

		private bool isDirty_ = false;

		/// <summary>
		/// Does not draw immediately; the next Update redraws, and calling this before Start is
		/// harmless because Start draws anyway.
		/// </summary>
		public void Init(CardWork_Base _cwb) {
			this.cwb_ = _cwb;
			this.isDirty_ = true;
		}

		/// <summary>
		/// Both icon components must exist and report created; if either named icon child is
		/// missing, this never returns true.
		/// </summary>
		public override bool isCreated {
			get {
				return (
					this.isCreated_ &&
					null != this.cardRace_ &&
					this.cardRace_.isCreated &&
					null != this.cardStatusType_ &&
					this.cardStatusType_.isCreated
				);
			}
		}

		protected override void Awake() {
			this.CreateUI();
		}

		protected override void Start() {
			this.CreateUI_StartInit();
		}

		protected override void Update() {
			if(this.isDirty_ == true) {this.UpdateStatus();}
		}

		// ############################################################

		private void UpdateStatus() {
			// The title is reset on every redraw from the same message id.
			string strTitle = MsgManager.GetText("MSG_ID_SYS_CARD_LVUP_AFTER", MsgType.ID.MSG_TYPE_SYSTEM);
			this.SetLabel(this.labelTitle_, strTitle);

			if(null != this.status_) {
				// Passes the single-argument overload, so the leader skill text is never locked on
				// this panel.
				this.status_.SetStatus(this.cwb_);
			}

			// The old sprites are destroyed before new ones are created, so repeated redraws do
			// not stack sprites under the placeholders.
			GameObjectUtil.SafeDestroy(this.goCardSp_);
			GameObjectUtil.SafeDestroy(this.goCardEquip_);
			this.cardSp_ = null;
			this.cardEquip_ = null;
			// A card sprite is created on every redraw, for cards and items alike, under the
			// L_card placeholder.
			this.cardSp_ = CardSprite.Create(this.goLCardSp_, this.cwb_);
			this.goCardSp_ = this.cardSp_.gameObject;

			CardWork cw = this.cwb_ as CardWork;
			if(cw != null) {
				if(null != this.cardRace_) {
					this.cardRace_.Init(cw.GetCardParam().race1);
				}
				// The equipment sprite is only created when the card reports equipment; otherwise
				// it stays null after the destroy above.
				if(cw.isEquip()) {
					this.cardEquip_ = CardSprite.Create(this.goLCardEquip_, cw.equip);
					this.goCardEquip_ = this.cardEquip_.gameObject;
				}
				if(null != this.cardStatusType_) {
					this.cardStatusType_.Init(cw.GetCardParam().statusType);
				}
			} else {
				// Non-card entries, such as items, reset both icons to their null ids.
				if(null != this.cardRace_) {
					this.cardRace_.Init(CardCategoryType.ID.CATE_NULL);
				}
				if(null != this.cardStatusType_) {
					this.cardStatusType_.Init(CardStatusType.ID.STATUS_TYPE_NULL);
				}
			}

			this.isDirty_ = false;
		}

		// ############################################################

		private void SetLabel(UILabel _label, string _str) {
			if(null == _label) {return;}
			_label.text = _str;
		}

		/// <summary>
		/// Every lookup is by child name; a missing child yields null, and status_ skips any null
		/// label when writing.
		/// </summary>
		private void CreateUI() {
			this.goLTitle_ = this.transform.SafeFindChildren("text_levelup").SafeGetGameObject();
			this.labelTitle_ = this.transform.SafeGetComponentInChildren<UILabel>("text_levelup");

			// Added to this same GameObject, so its own Update also redraws it whenever a value
			// setter marks it dirty.
			this.status_ = this.gameObject.AddComponent<UICommonCardStatusBase>();
			if(null != this.status_) {
				this.status_.labelName = this.transform.SafeGetComponentInChildren<UILabel>("text_name");
				this.status_.labelLv = this.transform.SafeGetComponentInChildren<UILabel>("label_Lv");
				this.status_.labelLvNum = this.transform.SafeGetComponentInChildren<UILabel>("label_Lvnum");
				this.status_.labelExp = this.transform.SafeGetComponentInChildren<UILabel>("label_EXP");
				this.status_.labelExpNum = this.transform.SafeGetComponentInChildren<UILabel>("label_EXPnum");
				this.status_.labelCost = this.transform.SafeGetComponentInChildren<UILabel>("label_Cost");
				this.status_.labelCostNum = this.transform.SafeGetComponentInChildren<UILabel>("label_Costnum");
				this.status_.labelHp = this.transform.SafeGetComponentInChildren<UILabel>("label_HP");
				this.status_.labelHpNum = this.transform.SafeGetComponentInChildren<UILabel>("label_HPnum");
				this.status_.labelAtk = this.transform.SafeGetComponentInChildren<UILabel>("label_ATK");
				this.status_.labelAtkNum = this.transform.SafeGetComponentInChildren<UILabel>("label_ATKnum");
				this.status_.labelDef = this.transform.SafeGetComponentInChildren<UILabel>("label_DEF");
				this.status_.labelDefNum = this.transform.SafeGetComponentInChildren<UILabel>("label_DEFnum");
				this.status_.labelInt = this.transform.SafeGetComponentInChildren<UILabel>("label_INT");
				this.status_.labelIntNum = this.transform.SafeGetComponentInChildren<UILabel>("label_INTnum");
				this.status_.labelMnd = this.transform.SafeGetComponentInChildren<UILabel>("label_MND");
				this.status_.labelMndNum = this.transform.SafeGetComponentInChildren<UILabel>("label_MNDnum");
				this.status_.labelSpd = this.transform.SafeGetComponentInChildren<UILabel>("label_SPD");
				this.status_.labelSpdNum = this.transform.SafeGetComponentInChildren<UILabel>("label_SPDnum");
				this.status_.labelLSkl = this.transform.SafeGetComponentInChildren<UILabel>("label_Lskill");
				this.status_.labelLSklName = this.transform.SafeGetComponentInChildren<UILabel>("label_Lskillname");
				this.status_.labelSkl = this.transform.SafeGetComponentInChildren<UILabel>("label_skill");
				this.status_.labelSklCTNum = this.transform.SafeGetComponentInChildren<UILabel>("label_skillCT");
				this.status_.labelSklName = this.transform.SafeGetComponentInChildren<UILabel>("label_skillname");

				// 説明文は使わないので、非表示
				GameObject go = this.transform.SafeFindChildren("text_skill", 1).SafeGetGameObject();
				// labelText, labelLSklText and labelSklText are never wired here, so status_
				// writes no description text on this panel.
				go.SetActive(false);
			}

			// Icon 0 hosts the status-type component and icon 1 hosts the race component; both
			// start at their null ids until the first redraw.
			this.goLIcon0_ = this.transform.SafeFindChildren("L_PH_icon_race_0").SafeGetGameObject();
			this.goLIcon1_ = this.transform.SafeFindChildren("L_PH_icon_race_1").SafeGetGameObject();
			if(null != this.goLIcon0_) {
				this.cardStatusType_ = this.goLIcon0_.AddComponent<UICommonCardStatusType>();
				this.cardStatusType_.Init(CardStatusType.ID.STATUS_TYPE_NULL);
			}
			if(null != this.goLIcon1_) {
				this.cardRace_ = this.goLIcon1_.AddComponent<UICommonCardRace>();
				this.cardRace_.Init(CardCategoryType.ID.CATE_NULL);
			}

			this.goLCardSp_ = this.transform.SafeFindChildren("L_card").SafeGetGameObject();
			this.goLCardEquip_ = this.transform.SafeFindChildren("L_card_equip").SafeGetGameObject();

			// ボタン
			this.goLBtnClose_ = this.transform.SafeFindChildren("L_PH_btn_close").SafeGetGameObject();
			this.goLBtnLock_ = this.transform.SafeFindChildren("L_PH_lock").SafeGetGameObject();
		}

		/// <summary>
		/// Captions are set only here, because this class's UpdateStatus does not refresh them; the
		/// first full draw follows.
		/// </summary>
		private void CreateUI_StartInit() {
			// メッセージ設定
			if(null != this.status_) {
				this.status_.SetCaption();
			}

			this.UpdateStatus();
		}
	}
}
