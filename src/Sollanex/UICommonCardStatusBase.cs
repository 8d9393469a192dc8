/*
 * Holds a card's or item's display values and writes them as text into a set of UILabel
 * references. Callers either change single values through the properties, which flag the object
 * dirty so that the per-frame Update redraws every label, or call a SetStatus overload. SetStatus
 * resets all values, fills them from a card, a deck slot, a battle card or an item, and redraws at
 * once. Each card overload ends in the BattleWorkCardBase form of SetStatus_, which also builds
 * the skill texts. Negative numbers and empty strings mean "no value", and the label helpers show
 * a placeholder message for them. Captions are a separate pass: SetCaption fills the heading
 * labels and InitCaption blanks them.
 */
using System;
using UnityEngine;
using SolviVik;

namespace Sollanex {
	[Serializable]
	public class UICommonCardStatusBase : MonoBehaviourPjBase {
		/// <summary>
		/// Every label starts null and may stay unwired, because every write goes through
		/// SetLabelText, which skips null labels; any subset of these can be assigned.
		/// </summary>
		[SerializeField] protected UILabel labelName_ = null;
		[SerializeField] protected UILabel labelText_ = null;
		[SerializeField] protected UILabel labelLv_ = null;
		[SerializeField] protected UILabel labelLvNum_ = null;
		[SerializeField] protected UILabel labelExp_ = null;
		[SerializeField] protected UILabel labelExpNum_ = null;
		[SerializeField] protected UILabel labelCost_ = null;
		[SerializeField] protected UILabel labelCostNum_ = null;
		[SerializeField] protected UILabel labelHp_ = null;
		[SerializeField] protected UILabel labelHpNum_ = null;
		[SerializeField] protected UILabel labelAtk_ = null;
		[SerializeField] protected UILabel labelAtkNum_ = null;
		[SerializeField] protected UILabel labelDef_ = null;
		[SerializeField] protected UILabel labelDefNum_ = null;
		[SerializeField] protected UILabel labelInt_ = null;
		[SerializeField] protected UILabel labelIntNum_ = null;
		[SerializeField] protected UILabel labelMnd_ = null;
		[SerializeField] protected UILabel labelMndNum_ = null;
		[SerializeField] protected UILabel labelSpd_ = null;
		[SerializeField] protected UILabel labelSpdNum_ = null;
		[SerializeField] protected UILabel labelFire_ = null;
		[SerializeField] protected UILabel labelWood_ = null;
		[SerializeField] protected UILabel labelWater_ = null;
		[SerializeField] protected UILabel labelLight_ = null;
		[SerializeField] protected UILabel labelDark_ = null;
		[SerializeField] protected UILabel labelLSkl_ = null;
		[SerializeField] protected UILabel labelLSklName_ = null;
		[SerializeField] protected UILabel labelLSklText_ = null;
		[SerializeField] protected UILabel labelSkl_ = null;
		[SerializeField] protected UILabel labelSklName_ = null;
		[SerializeField] protected UILabel labelSklText_ = null;
		[SerializeField] protected UILabel labelSklCTNum_ = null;
		/// <summary>
		/// Set by every value property setter and cleared only at the end of UpdateStatus; Update
		/// polls it each frame.
		/// </summary>
		[SerializeField] protected bool isDirty_ = false;
		protected string strName_ = string.Empty;
		protected string strText_ = string.Empty;
		/// <summary>
		/// -1 is the "no value" sentinel: SetLabelNum shows the placeholder message for any
		/// negative number, and SetLabelLv shows it for any level below 1.
		/// </summary>
		protected int lvNum_ = -1;
		protected int lvLmtNum_ = -1;
		protected int expNum_ = -1;
		protected int costNum_ = -1;
		protected int hpNum_ = -1;
		protected int atkNum_ = -1;
		protected int defNum_ = -1;
		protected int intNum_ = -1;
		protected int mndNum_ = -1;
		protected float spdNum_ = -1;
		/// <summary>
		/// Element values are kept as fractions and multiplied by 100 in UpdateStatus, so 1.5 shows
		/// "150%"; the -1 sentinel becomes -100, which is still negative and shows the placeholder.
		/// </summary>
		protected float fireNum_ = -1.0f;
		protected float woodNum_ = -1.0f;
		protected float waterNum_ = -1.0f;
		protected float lightNum_ = -1.0f;
		protected float darkNum_ = -1.0f;
		protected string strLSklName_ = string.Empty;
		protected string strLSklText_ = string.Empty;
		protected string strSklName_ = string.Empty;
		protected string strSklText_ = string.Empty;
		protected float sklCTNum_ = -1.0f;

		/// <summary>
		/// Each value setter stores the value and marks the object dirty, so several assignments in
		/// one frame cause a single redraw in the next Update; the label properties further down do
		/// not mark it dirty.
		/// </summary>
		public virtual string strName {
			get {return this.strName_;}
			set {
				this.strName_ = value;
				this.isDirty = true;
			}
		}
		public virtual string strText {
			get {return this.strText_;}
			set {
				this.strText_ = value;
				this.isDirty = true;
			}
		}
		public virtual int lvNum {
			get {return this.lvNum_;}
			set {
				this.lvNum_ = value;
				this.isDirty = true;
			}
		}
		public virtual int lvLmtNum {
			get {return this.lvLmtNum_;}
			set {
				this.lvLmtNum_ = value;
				this.isDirty = true;
			}
		}
		public virtual int expNum {
			get {return this.expNum_;}
			set {
				this.expNum_ = value;
				this.isDirty = true;
			}
		}
		public virtual int costNum {
			get {return this.costNum_;}
			set {
				this.costNum_ = value;
				this.isDirty = true;
			}
		}
		public virtual int hpNum {
			get {return this.hpNum_;}
			set {
				this.hpNum_ = value;
				this.isDirty = true;
			}
		}
		public virtual int atkNum {
			get {return this.atkNum_;}
			set {
				this.atkNum_ = value;
				this.isDirty = true;
			}
		}
		public virtual int defNum {
			get {return this.defNum_;}
			set {
				this.defNum_ = value;
				this.isDirty = true;
			}
		}
		public virtual int intNum {
			get {return this.intNum_;}
			set {
				this.intNum_ = value;
				this.isDirty = true;
			}
		}
		public virtual int mndNum {
			get {return this.mndNum_;}
			set {
				this.mndNum_ = value;
				this.isDirty = true;
			}
		}
		public virtual float spdNum {
			get {return this.spdNum_;}
			set {
				this.spdNum_ = value;
				this.isDirty = true;
			}
		}
		public virtual float fireNum {
			get {return this.fireNum_;}
			set {
				this.fireNum_ = value;
				this.isDirty = true;
			}
		}
		public virtual float woodNum {
			get {return this.woodNum_;}
			set {
				this.woodNum_ = value;
				this.isDirty = true;
			}
		}
		public virtual float waterNum {
			get {return this.waterNum_;}
			set {
				this.waterNum_ = value;
				this.isDirty = true;
			}
		}
		public virtual float lightNum {
			get {return this.lightNum_;}
			set {
				this.lightNum_ = value;
				this.isDirty = true;
			}
		}
		public virtual float darkNum {
			get {return this.darkNum_;}
			set {
				this.darkNum_ = value;
				this.isDirty = true;
			}
		}
		public virtual string strLSklName {
			get {return this.strLSklName_;}
			set {
				this.strLSklName_ = value;
				this.isDirty = true;
			}
		}
		public virtual string strLSklText {
			get {return this.strLSklText_;}
			set {
				this.strLSklText_ = value;
				this.isDirty = true;
			}
		}
		public virtual string strSklName {
			get {return this.strSklName_;}
			set {
				this.strSklName_ = value;
				this.isDirty = true;
			}
		}
		public virtual string strSklText {
			get {return this.strSklText_;}
			set {
				this.strSklText_ = value;
				this.isDirty = true;
			}
		}
		public virtual float sklCTNum {
			get {return this.sklCTNum_;}
			set {
				this.sklCTNum_ = value;
				this.isDirty = true;
			}
		}
		/// <summary>
		/// Plain flag with no side effect; setting it to true forces a full redraw on the next
		/// Update.
		/// </summary>
		public virtual bool isDirty {
			get {return this.isDirty_;}
			set {this.isDirty_ = value;}
		}
		/// <summary>
		/// Label setters only swap the reference; a newly assigned label shows nothing until
		/// something marks the object dirty or UpdateStatus is called.
		/// </summary>
		public virtual UILabel labelName {
			get {return this.labelName_;}
			set {this.labelName_ = value;}
		}
		public virtual UILabel labelText {
			get {return this.labelText_;}
			set {this.labelText_ = value;}
		}
		public virtual UILabel labelLv {
			get {return this.labelLv_;}
			set {this.labelLv_ = value;}
		}
		public virtual UILabel labelLvNum {
			get {return this.labelLvNum_;}
			set {this.labelLvNum_ = value;}
		}
		public virtual UILabel labelExp {
			get {return this.labelExp_;}
			set {this.labelExp_ = value;}
		}
		public virtual UILabel labelExpNum {
			get {return this.labelExpNum_;}
			set {this.labelExpNum_ = value;}
		}
		public virtual UILabel labelCost {
			get {return this.labelCost_;}
			set {this.labelCost_ = value;}
		}
		public virtual UILabel labelCostNum {
			get {return this.labelCostNum_;}
			set {this.labelCostNum_ = value;}
		}
		public virtual UILabel labelHp {
			get {return this.labelHp_;}
			set {this.labelHp_ = value;}
		}
		public virtual UILabel labelHpNum {
			get {return this.labelHpNum_;}
			set {this.labelHpNum_ = value;}
		}
		public virtual UILabel labelAtk {
			get {return this.labelAtk_;}
			set {this.labelAtk_ = value;}
		}
		public virtual UILabel labelAtkNum {
			get {return this.labelAtkNum_;}
			set {this.labelAtkNum_ = value;}
		}
		public virtual UILabel labelDef {
			get {return this.labelDef_;}
			set {this.labelDef_ = value;}
		}
		public virtual UILabel labelDefNum {
			get {return this.labelDefNum_;}
			set {this.labelDefNum_ = value;}
		}
		public virtual UILabel labelInt {
			get {return this.labelInt_;}
			set {this.labelInt_ = value;}
		}
		public virtual UILabel labelIntNum {
			get {return this.labelIntNum_;}
			set {this.labelIntNum_ = value;}
		}
		public virtual UILabel labelMnd {
			get {return this.labelMnd_;}
			set {this.labelMnd_ = value;}
		}
		public virtual UILabel labelMndNum {
			get {return this.labelMndNum_;}
			set {this.labelMndNum_ = value;}
		}
		public virtual UILabel labelSpd {
			get {return this.labelSpd_;}
			set {this.labelSpd_ = value;}
		}
		public virtual UILabel labelSpdNum {
			get {return this.labelSpdNum_;}
			set {this.labelSpdNum_ = value;}
		}
		public virtual UILabel labelFire {
			get {return this.labelFire_;}
			set {this.labelFire_ = value;}
		}
		public virtual UILabel labelWood {
			get {return this.labelWood_;}
			set {this.labelWood_ = value;}
		}
		public virtual UILabel labelWater {
			get {return this.labelWater_;}
			set {this.labelWater_ = value;}
		}
		public virtual UILabel labelLight {
			get {return this.labelLight_;}
			set {this.labelLight_ = value;}
		}
		public virtual UILabel labelDark {
			get {return this.labelDark_;}
			set {this.labelDark_ = value;}
		}
		public virtual UILabel labelLSkl {
			get {return this.labelLSkl_;}
			set {this.labelLSkl_ = value;}
		}
		public virtual UILabel labelLSklName {
			get {return this.labelLSklName_;}
			set {this.labelLSklName_ = value;}
		}
		public virtual UILabel labelLSklText {
			get {return this.labelLSklText_;}
			set {this.labelLSklText_ = value;}
		}
		public virtual UILabel labelSkl {
			get {return this.labelSkl_;}
			set {this.labelSkl_ = value;}
		}
		public virtual UILabel labelSklName {
			get {return this.labelSklName_;}
			set {this.labelSklName_ = value;}
		}
		public virtual UILabel labelSklText {
			get {return this.labelSklText_;}
			set {this.labelSklText_ = value;}
		}
		public virtual UILabel labelSklCTNum {
			get {return this.labelSklCTNum_;}
			set {this.labelSklCTNum_ = value;}
		}

		// === その他 ##################################################################

		public virtual void InitCaption() {
			// 初期化
			this.SetLabelText(this.labelLv, string.Empty);
			// Only the caption labels are blanked; value labels such as labelLvNum and the name
			// and text labels keep whatever they show.
			this.SetLabelText(this.labelExp, string.Empty);
			this.SetLabelText(this.labelCost, string.Empty);
			this.SetLabelText(this.labelHp, string.Empty);
			this.SetLabelText(this.labelAtk, string.Empty);
			this.SetLabelText(this.labelDef, string.Empty);
			this.SetLabelText(this.labelInt, string.Empty);
			this.SetLabelText(this.labelMnd, string.Empty);
			this.SetLabelText(this.labelSpd, string.Empty);
			this.SetLabelText(this.labelLSkl, string.Empty);
			this.SetLabelText(this.labelSkl, string.Empty);
		}

		/// <summary>
		/// UpdateStatus never touches these caption labels, so this must be called separately,
		/// once, after the labels are wired.
		/// </summary>
		public virtual void SetCaption() {
			// メッセージ設定
			this.SetLabelText(this.labelLv, MsgManager.GetText("MSG_ID_SYS_CARD_STAT_LV", MsgType.ID.MSG_TYPE_SYSTEM));
			this.SetLabelText(this.labelExp, MsgManager.GetText("MSG_ID_SYS_CARD_STAT_EXP", MsgType.ID.MSG_TYPE_SYSTEM));
			this.SetLabelText(this.labelCost, MsgManager.GetText("MSG_ID_SYS_CARD_STAT_COST", MsgType.ID.MSG_TYPE_SYSTEM));
			this.SetLabelText(this.labelHp, MsgManager.GetText("MSG_ID_SYS_CARD_STAT_HP", MsgType.ID.MSG_TYPE_SYSTEM));
			this.SetLabelText(this.labelAtk, MsgManager.GetText("MSG_ID_SYS_CARD_STAT_ATK", MsgType.ID.MSG_TYPE_SYSTEM));
			this.SetLabelText(this.labelDef, MsgManager.GetText("MSG_ID_SYS_CARD_STAT_DEF", MsgType.ID.MSG_TYPE_SYSTEM));
			this.SetLabelText(this.labelInt, MsgManager.GetText("MSG_ID_SYS_CARD_STAT_INT", MsgType.ID.MSG_TYPE_SYSTEM));
			this.SetLabelText(this.labelMnd, MsgManager.GetText("MSG_ID_SYS_CARD_STAT_MND", MsgType.ID.MSG_TYPE_SYSTEM));
			this.SetLabelText(this.labelSpd, MsgManager.GetText("MSG_ID_SYS_CARD_STAT_SPD", MsgType.ID.MSG_TYPE_SYSTEM));
			this.SetLabelText(this.labelLSkl, MsgManager.GetText("MSG_ID_SYS_CARD_STAT_L_SKILL", MsgType.ID.MSG_TYPE_SYSTEM));
			this.SetLabelText(this.labelSkl, MsgManager.GetText("MSG_ID_SYS_CARD_STAT_SKILL", MsgType.ID.MSG_TYPE_SYSTEM));
		}

		/// <summary>
		/// Writes the backing fields directly, so isDirty is left unchanged; every caller in this
		/// class follows with UpdateStatus to show the reset.
		/// </summary>
		public virtual void InitStatus() {
			// 初期化
			this.strName_ = string.Empty;
			this.strText_ = string.Empty;
			this.lvNum_ = -1;
			this.lvLmtNum_ = -1;
			this.expNum_ = -1;
			this.costNum_ = -1;
			this.hpNum_ = -1;
			this.atkNum_ = -1;
			this.defNum_ = -1;
			this.intNum_ = -1;
			this.mndNum_ = -1;
			this.spdNum_ = -1;
			this.fireNum_ = -1.0f;
			this.woodNum_ = -1.0f;
			this.waterNum_ = -1.0f;
			this.lightNum_ = -1.0f;
			this.darkNum_ = -1.0f;
			this.strLSklName_ = string.Empty;
			this.strLSklText_ = string.Empty;
			this.strSklName_ = string.Empty;
			this.strSklText_ = string.Empty;
			this.sklCTNum_ = -1;
		}

		// カード
		public virtual void SetStatus(CardWork_Base _cwb) {
			// Same as passing false, so the leader skill text is built normally.
			this.SetStatus(_cwb, false);
		}

		/// <summary>
		/// An ItemWork takes the item path; anything else that is not a CardWork, including null,
		/// is replaced by a new CardWork, so the card path always receives a non-null object.
		/// </summary>
		public virtual void SetStatus(CardWork_Base _cwb, bool _isLeaderSkillDisable) {
			CardWork cw = _cwb as CardWork;
			ItemWork iw = _cwb as ItemWork;
			if(iw == null) {
				if(cw == null) {
					cw = new CardWork();
				}
				this.SetStatus_(cw, null, _isLeaderSkillDisable);
			} else {
				this.SetStatus_(iw);
			}
		}

		/// <summary>
		/// _idx must be a valid index into listCard; the DeckWork is also passed on, so the skill
		/// texts are built against a field made from this deck.
		/// </summary>
		public virtual void SetStatus(DeckWork _dw, int _idx, bool _isLeaderSkillDisable) {
			if(_dw == null) {
				_dw = new DeckWork();
			}
			CardWork cw = _dw.listCard[_idx];
			this.SetStatus_(cw, _dw, _isLeaderSkillDisable);
		}

		/// <summary>
		/// A null battle card is replaced by a new empty one; _bwfb is passed on as given and may
		/// be null.
		/// </summary>
		public virtual void SetStatus(BattleWorkCardBase _bwcb, BattleWorkFieldBase _bwfb, bool _isLeaderSkillDisable) {
			if(_bwcb == null) {
				_bwcb = new BattleWorkCardBase();
			}
			this.SetStatus_(_bwcb, _bwfb, _isLeaderSkillDisable);
		}

		// カード
		protected virtual void SetStatus_(CardWork_Base _cwb, DeckWork _dw, bool _isLeaderSkillDisable) {
			// For a card, the CardWork is wrapped in a new BattleWorkCardBase (guard type NULL, 0)
			// so the skill action objects have a battle card to bind to. The field is built from
			// the deck when one is given and is null otherwise.
			CardWork cw = _cwb as CardWork;
			ItemWork iw = _cwb as ItemWork;
			if(iw == null) {
				BattleWorkFieldPlayer bwf = null;
				if(_dw != null) {
					bwf = new BattleWorkFieldPlayer();
					bwf.SetCard(_dw);
				}

				BattleWorkCardBase bwcb = new BattleWorkCardBase();
				bwcb.Set(cw, BattleWorkCardBase.GUARD_TYPE.NULL, 0);

				this.SetStatus_(bwcb, bwf, _isLeaderSkillDisable);
			} else {
				this.SetStatus_(iw);
			}
		}

		// カード
		protected virtual void SetStatus_(BattleWorkCardBase _bwcb, BattleWorkFieldBase _bwfb, bool _isLeaderSkillDisable) {
			// Resetting first means that a null card, or one whose IsNull reports true, leaves
			// every field at its sentinel, and the labels show placeholders.
			this.InitStatus();

			CardWork cw = _bwcb.cardWork;
			if(cw != null && ! cw.IsNull()) {
				string strLSklText = string.Empty;
				string strSklText = string.Empty;

				BatEff_Act obj = null;
				// When the leader skill is disabled, only its text is replaced by the lock
				// message; its name is still read from cw.leaderSkill further down.
				if(! _isLeaderSkillDisable) {
					// The action object must be bound with Set to the battle card and field before
					// GetSkillText is called; the same variable is reused for the normal skill
					// below.
					obj = CardBattleActionManager.GetActionObject(cw.leaderSkill);
					obj.Set(_bwcb, _bwfb, null, false);
					strLSklText = obj.GetSkillText();
				} else {
					strLSklText = MsgManager.GetText("MSG_ID_SYS_GUEST_LEADER_SKILL_LOCK", MsgType.ID.MSG_TYPE_SYSTEM);
				}

				obj = CardBattleActionManager.GetActionObject(cw.skill);
				obj.Set(_bwcb, _bwfb, null, false);
				strSklText = obj.GetSkillText();

				this.strName_ = cw.GetItemName();
				this.lvNum_ = cw.lv;
				this.lvLmtNum_ = cw.maxLv;
				this.expNum_ = cw.exp;
				this.costNum_ = cw.cost;
				this.hpNum_ = cw.hpMax;
				this.atkNum_ = cw.atk;
				this.defNum_ = cw.def;
				this.intNum_ = cw.intelligence;
				this.mndNum_ = cw.mnd;
				this.spdNum_ = cw.spd;
				// Fixed positions are read from the attack affinity array: 1 fire, 2 water, 3
				// wood, 4 light, 5 dark. The array must hold at least six entries, and entry 0 is
				// not shown.
				float[] affinity = cw.attrAffinityAtk;
				this.fireNum_ = affinity[1];
				this.woodNum_ = affinity[3];
				this.waterNum_ = affinity[2];
				this.lightNum_ = affinity[4];
				this.darkNum_ = affinity[5];
				this.strLSklName_ = cw.leaderSkill.skillName;
				this.strLSklText_ = strLSklText;
				this.strSklName_ = cw.skill.skillName;
				this.strSklText_ = strSklText;
				this.sklCTNum_ = cw.skill.coolTime;
			}

			// The fields were written directly without setting isDirty, so the redraw is triggered
			// here; it also clears any pending dirty flag.
			this.UpdateStatus();
		}

		// アイテム
		protected virtual void SetStatus_(ItemWork _iw) {
			// For an item, only the name and text are filled; every numeric field stays at -1, so
			// those labels show the placeholder.
			this.InitStatus();

			if(_iw != null) {
				this.strName_ = _iw.GetItemName();
				this.strText_ = _iw.GetItemParam().itemText;
			}

			this.UpdateStatus();
		}

		/// <summary>
		/// Redraws only after a value setter or isDirty has flagged a change, not on every frame.
		/// </summary>
		protected override void Update() {
			if(this.isDirty == true) {this.UpdateStatus();}
		}

		/// <summary>
		/// Pushes every value field through its formatting helper to its label, then clears the
		/// dirty flag. Missing labels are skipped silently, and captions are not refreshed here.
		/// </summary>
		public virtual void UpdateStatus() {
			this.SetLabelText(this.labelName, this.strName);
			this.SetLabelText(this.labelText, this.strText);
			this.SetLabelLv(this.labelLvNum, this.lvNum, this.lvLmtNum);
			this.SetLabelNum(this.labelExpNum, this.expNum);
			this.SetLabelNum(this.labelCostNum, this.costNum);
			this.SetLabelNum(this.labelHpNum, this.hpNum);
			this.SetLabelNum(this.labelAtkNum, this.atkNum);
			this.SetLabelNum(this.labelDefNum, this.defNum);
			this.SetLabelNum(this.labelIntNum, this.intNum);
			this.SetLabelNum(this.labelMndNum, this.mndNum);
			this.SetLabelNum(this.labelSpdNum, this.spdNum);
			// Fractions become percent here; for example 0.25 becomes 25, which SetLabelPercent
			// shows as "25%".
			this.SetLabelPercent(this.labelFire, this.fireNum * 100.0f);
			this.SetLabelPercent(this.labelWood, this.woodNum * 100.0f);
			this.SetLabelPercent(this.labelWater, this.waterNum * 100.0f);
			this.SetLabelPercent(this.labelLight, this.lightNum * 100.0f);
			this.SetLabelPercent(this.labelDark, this.darkNum * 100.0f);
			this.SetLabelText(this.labelLSklName, this.strLSklName);
			this.SetLabelText(this.labelLSklText, this.strLSklText);
			this.SetLabelText(this.labelSklName, this.strSklName);
			this.SetLabelText(this.labelSklText, this.strSklText);
			// Cool time is shown with the CARD_STAT_CT colour inserted into its message template.
			this.SetLabelCT_Blue(this.labelSklCTNum, this.sklCTNum);

			this.isDirty_ = false;
		}

		/// <summary>
		/// A null label is ignored and a null string is shown as empty, so callers need not check
		/// either.
		/// </summary>
		public virtual void SetLabelText(UILabel _label, string _str) {
			if(null == _label) {return;}
			_label.text = (_str == null ? string.Empty : _str);
		}
		/// <summary>
		/// Uses the shared "none" system message as the placeholder for negative values.
		/// </summary>
		public virtual void SetLabelNum(UILabel _label, float _num) {
			this.SetLabelNum(_label, _num, MsgManager.GetText("MSG_ID_SYS_CARD_STATUS_NONE", MsgType.ID.MSG_TYPE_SYSTEM));
		}
		/// <summary>
		/// Zero and above print with ToString, so hp 0 shows "0"; any negative value shows _strHide
		/// instead.
		/// </summary>
		public virtual void SetLabelNum(UILabel _label, float _num, string _strHide) {
			string str = (0.0f <= _num ? _num.ToString() : _strHide);
			this.SetLabelText(_label, str);
		}
		/// <summary>
		/// Uses the same "none" placeholder as the other helpers, here for a level below 1.
		/// </summary>
		public virtual void SetLabelLv(UILabel _label, int _numLv, int _numLvLmt) {
			this.SetLabelLv(_label, _numLv, _numLvLmt, MsgManager.GetText("MSG_ID_SYS_CARD_STATUS_NONE", MsgType.ID.MSG_TYPE_SYSTEM));
		}
		/// <summary>
		/// A level below 1 shows _strHide. A limit below 1 shows the level alone, and otherwise
		/// "lv/limit" is shown. When lv &gt;= limit, the text is wrapped in the limit colour code
		/// and the NGUI "[-]" closing tag. For example, 10 and 50 give "10/50", while 50 and 50
		/// give a coloured "50/50". A level of 5 with limit -1 gives a coloured "5", because 5
		/// &gt;= -1.
		/// </summary>
		public virtual void SetLabelLv(UILabel _label, int _numLv, int _numLvLmt, string _strHide) {
			string str = string.Empty;
			if(_numLv < 1) {
				str = _strHide;
			} else {
				str = (_numLvLmt < 1 ? _numLv.ToString() : _numLv.ToString() + "/" + _numLvLmt.ToString());
				if(_numLv >= _numLvLmt) {str = SysColor.GetTextRGB(SysColor.TYPE.CARD_STAT_LV_LIMIT) + str + "[-]";}
			}
			this.SetLabelText(_label, str);
		}
		public virtual void SetLabelPercent(UILabel _label, float _numF) {
			this.SetLabelPercent(_label, _numF, MsgManager.GetText("MSG_ID_SYS_CARD_STATUS_NONE", MsgType.ID.MSG_TYPE_SYSTEM));
		}
		/// <summary>
		/// Callers pass the value already scaled to percent; a negative value shows _strHide, and
		/// zero shows "0%".
		/// </summary>
		public virtual void SetLabelPercent(UILabel _label, float _numF, string _strHide) {
			string str = (0.0f <= _numF ? _numF.ToString() + "%" : _strHide);
			this.SetLabelText(_label, str);
		}
		/// <summary>
		/// Same as the blue variant, but the colour comes from SysColor BLACK.
		/// </summary>
		public virtual void SetLabelCT_Black(UILabel _label, float _num) {
			this.SetLabelCT(_label, _num, SysColor.GetCol(SysColor.TYPE.BLACK));
		}
		public virtual void SetLabelCT_Blue(UILabel _label, float _num) {
			this.SetLabelCT(_label, _num, SysColor.GetCol(SysColor.TYPE.CARD_STAT_CT));
		}
		/// <summary>
		/// A negative cool time falls back to SetLabelNum and so shows the placeholder. Otherwise
		/// the CT message template gets its colour placeholder replaced first, then its number
		/// placeholder. For example, 3 gives the template text with 3 in _col.
		/// </summary>
		public virtual void SetLabelCT(UILabel _label, float _num, Color32 _col) {
			if(0.0f > _num) {
				this.SetLabelNum(_label, _num);
				return;
			}

			string str = MsgManager.GetText("MSG_ID_SYS_CARD_STAT_CT", MsgType.ID.MSG_TYPE_SYSTEM);
			str = MsgManager.ReplaceColor(str, new Color32[]{_col});
			str = MsgManager.ReplaceNum(str, new float[]{_num});
			this.SetLabelText(_label, str);
		}
	}
}
