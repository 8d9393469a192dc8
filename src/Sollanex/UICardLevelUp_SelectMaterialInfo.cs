/*
 * Shows the level-up summary while materials are being chosen: the cores required, the total card
 * experience and the level change, with Clear and Decide buttons. Awake finds the buttons and
 * labels by child name. Start registers the click events and writes the fixed captions. Init
 * stores the level-up work object and the outer callback. Each frame, Update rereads the work
 * object, recomputes the three numbers and the gray state of both buttons, and rewrites the number
 * labels. Numbers default to -1, which the setters show as an empty label, so nothing appears
 * until a level-up target exists.
 */
using UnityEngine;
using System.Collections.Generic;		// Dictionary用

namespace Sollanex
{
    public class UICardLevelUp_SelectMaterialInfo : UIBase
    {
        //--------------------------------------------------
        // UI部品.
        //--------------------------------------------------
        private UIBtnBase uiBtnClearSelMat_;
        private UIBtnBase uiBtnDecideLevelUp_;
        private UILabel labelClearSelMat_;
        private UILabel labelDecideLevelUp_;
        /// <summary>
        /// Cached enabled flag; Start writes it back through the property, so a value set before
        /// the buttons are wired still reaches them.
        /// </summary>
        private bool isEnableBtn_ = false;
        /// <summary>
        /// Outer handler set by Init; button clicks are dropped while it is null.
        /// </summary>
        private SolviVik.EventBase.EventCB eventCB_;
        private string strClearSelMat_ = string.Empty;
        private string strDecideLevelUp_ = string.Empty;
        private UILabel labelCore_;
        private UILabel labelCoreNum_;
        private string strCore_ = string.Empty;
        /// <summary>
        /// -1 means no value, and SetCoreNumText shows an empty label for any negative number.
        /// </summary>
        private int coreNum_ = -1;
        private UILabel labelCardExp_;
        private UILabel labelCardExpNum_;
        private string strCardExp_ = string.Empty;
        private int cardExpNum_ = -1;
        private UILabel labelCardLv_;
        private UILabel labelCardLvNum_;
        private string strCardLv_ = string.Empty;
        /// <summary>
        /// The current and resulting levels are shown only when both are non-negative.
        /// </summary>
        private int cardLvNowNum_ = -1;
        private int cardLvNewNum_ = -1;

        //--------------------------------------------------
        // 表示用データ.
        //--------------------------------------------------
        private CardLevelUpWork cardLvUp_;


        protected override void Awake()
        {
            // Child lookups run in Awake so the label and button fields already exist when Init or
            // Start use them.
            CreateUI();
        }

        protected override void Start()
        {
            // Event registration and captions wait until Start; CreateUI_StartInit also sets
            // isInit_ at its end.
            CreateUI_StartInit();
        }

        /// <summary>
        /// UIの初期化.
        /// </summary>
        public void Init(CardLevelUpWork _cardLvUp, SolviVik.EventBase.EventCB _eventCB)
        {
            cardLvUp_ = _cardLvUp;
            eventCB_ = _eventCB;
            // Refreshes at once so the labels match the new work object without waiting for the
            // next Update.
            UpdateSelectMaterialInfo();
        }
        public void SetBtnClearSelectMaterialText(string _str)
        {
            strClearSelMat_ = _str;
            SetText(labelClearSelMat_, _str);
        }
        public void SetBtnDecideLevelUpText(string _str)
        {
            strDecideLevelUp_ = _str;
            SetText(labelDecideLevelUp_, _str);
        }
        public void SetCoreText(string _str)
        {
            strCore_ = _str;
            SetText(labelCore_, _str);
        }
        public void SetCoreNumText(int _num, bool _isNotEnough)
        {
            coreNum_ = _num;
            // A negative count clears the label; for example -1 gives an empty string and 350
            // gives "350".
            string _s = (0 <= _num) ? _num.ToString() : string.Empty;

            // Red is applied only to a visible number, and only when the caller flags a core
            // shortage.
            if (!string.IsNullOrEmpty(_s) && _isNotEnough)
            {
                _s = SolviVik.MsgManager.AddColor(_s, SolviVik.SysColor.TYPE.RED);
            }
            SetText(labelCoreNum_, _s);
        }
        public void SetCardExpText(string _str)
        {
            strCardExp_ = _str;
            SetText(labelCardExp_, _str);
        }
        public void SetCardExpNumText(int _num)
        {
            cardExpNum_ = _num;
            string _s = (0 <= _num) ? _num.ToString() : string.Empty;
            SetText(labelCardExpNum_, _s);
        }
        public void SetCardLvText(string _str)
        {
            strCardLv_ = _str;
            SetText(labelCardLv_, _str);
        }
        public void SetCardLvNumText(int _lvNow, int _lvNew, bool _isLimit)
        {
            cardLvNowNum_ = _lvNow;
            cardLvNewNum_ = _lvNew;
            // For example, now 12 and new 15 gives "12 → 15"; if either is negative the label is
            // cleared and the limit color is skipped.
            string _s = (0 <= _lvNow && 0 <= _lvNew) ? (_lvNow.ToString() + " → " + _lvNew.ToString()) : string.Empty;

            if (!string.IsNullOrEmpty(_s) && _isLimit)
            {
                _s = SolviVik.MsgManager.AddColor(_s, SolviVik.SysColor.TYPE.CARD_STAT_LV_LIMIT);
            }
            SetText(labelCardLvNum_, _s);
        }
        private void SetText(UILabel _label, string _str)
        {
            // A null label is ignored, so a child missing from the prefab just leaves that text
            // unset.
            if (null == _label)
            {
                return;
            }
            _label.text = _str;
        }

        /// <summary>
        /// 決定ボタンのグレーの有無を取得/設定する.
        /// </summary>
        public bool isEnableBtn
        {
            get
            {
                return isEnableBtn_;
            }
            set
            {
                // The flag is applied to both the Clear and the Decide buttons, each null-checked
                // because CreateUI may not find them.
                isEnableBtn_ = value;
                if (null != uiBtnClearSelMat_)
                {
                    uiBtnClearSelMat_.isEnableBtn = value;
                }
                if (null != uiBtnDecideLevelUp_)
                {
                    uiBtnDecideLevelUp_.isEnableBtn = value;
                }
            }
        }

        /// <summary>
        /// UIの更新.
        /// </summary>
        protected override void Update()
        {
            // Polls the work object every frame rather than waiting for change events, so any edit
            // shows on the next frame.
            UpdateSelectMaterialInfo();
        }

        /// <summary>
        /// 素材選択画面の情報を更新.
        /// </summary>
        private void UpdateSelectMaterialInfo()
        {
            // 必要な表示データを作成.
            int _coreNum = -1;
            // Defaults of -1 and false leave the labels blank and uncolored when there is no work
            // object or no target.
            int _cardExpNum = -1;
            int _cardLvNowNum = -1;
            int _cardLvNewNum = -1;
            bool isNotEnoughCore_ = false;
            bool isLimit_ = false;

            if (null != cardLvUp_)
            {
                if (null != cardLvUp_.cwLvUp)
                {
                    _coreNum = cardLvUp_.costCore;
                    _cardExpNum = cardLvUp_.totalCardExp;
                    _cardLvNowNum = cardLvUp_.cwLvUp.lv;
                    _cardLvNewNum = cardLvUp_.cwLvUpAfter.lv;
                    // The cost is passed negated to IsCalcCoreEx, and a false result turns the
                    // core number red.
                    isNotEnoughCore_ = !ItemManager.IsCalcCoreEx(-_coreNum);
                    isLimit_ = cardLvUp_.cwLvUpAfter.isLimitLv;
                }

                if (null != uiBtnClearSelMat_)
                {
                    // Clear is gray only when there is no target and no material: a null target
                    // with numMaterial 0 grays it, and a target or any material enables it.
                    uiBtnClearSelMat_.isGrayBtn = (null == cardLvUp_.cwLvUp && !(0 < cardLvUp_.numMaterial));
                }
                if (null != uiBtnDecideLevelUp_)
                {
                    // Decide is gray whenever the work object's IsExec returns false.
                    uiBtnDecideLevelUp_.isGrayBtn = !cardLvUp_.IsExec();
                }
            }

            // 値を更新.
            SetCoreNumText(_coreNum, isNotEnoughCore_);
            SetCardExpNumText(_cardExpNum);
            SetCardLvNumText(_cardLvNowNum, _cardLvNewNum, isLimit_);
        }

        /// <summary>
        /// [CB]ボタンクリック.
        /// </summary>
        private void OnClickCB(SolviVik.EventBase _e)
        {
            // Both known names go to the same outer callback unchanged; any other event name is
            // ignored.
            switch (_e.name)
            {
                case "BTN_CLEAR_SEL_MAT":
                    if (null != eventCB_)
                    {
                        eventCB_(_e);
                    }
                    break;
                case "BTN_DECIDE_LEVELUP":
                    if (null != eventCB_)
                    {
                        eventCB_(_e);
                    }
                    break;
            }
        }

        /// <summary>
        /// UI部品を作成.
        /// </summary>
        private void CreateUI()
        {
            // A UIBtnBase is added to the "btn" child under each placeholder, and the
            // placeholder's "label" is then handed to that button.
            uiBtnClearSelMat_ = transform.SafeFindChildren("PH_btn_card1").SafeFindChildren("btn").SafeGetGameObject().SafeAddComponent<UIBtnBase>();
            uiBtnDecideLevelUp_ = transform.SafeFindChildren("PH_btn_card").SafeFindChildren("btn").SafeGetGameObject().SafeAddComponent<UIBtnBase>();
            labelClearSelMat_ = transform.SafeFindChildren("PH_btn_card1").SafeGetComponentInChildren<UILabel>("label");
            labelDecideLevelUp_ = transform.SafeFindChildren("PH_btn_card").SafeGetComponentInChildren<UILabel>("label");
            if (null != uiBtnClearSelMat_)
            {
                uiBtnClearSelMat_.SetLabel(labelClearSelMat_);
            }
            if (null != uiBtnDecideLevelUp_)
            {
                uiBtnDecideLevelUp_.SetLabel(labelDecideLevelUp_);
            }

            // Caption and number labels are separate children, so captions set once in Start are
            // never touched by the per-frame number updates.
            labelCore_ = transform.SafeGetComponentInChildren<UILabel>("label_core");
            labelCoreNum_ = transform.SafeGetComponentInChildren<UILabel>("label_corenum");
            labelCardExp_ = transform.SafeGetComponentInChildren<UILabel>("label_EXP");
            labelCardExpNum_ = transform.SafeGetComponentInChildren<UILabel>("label_EXPnum");
            labelCardLv_ = transform.SafeGetComponentInChildren<UILabel>("label_level");
            labelCardLvNum_ = transform.SafeGetComponentInChildren<UILabel>("label_levelnum");
        }

        /// <summary>
        /// UI部品(スタート時のみ初期化が必要なもの)を初期化.
        /// </summary>
        private void CreateUI_StartInit()
        {
            // ボタン初期化.
            if (null != uiBtnClearSelMat_)
            {
                // Each button gets its own event name, which OnClickCB uses to tell the two apart.
                SolviVik.EventBase _eventClick = new SolviVik.EventBase("BTN_CLEAR_SEL_MAT", OnClickCB);
                uiBtnClearSelMat_.AddEvent(_eventClick);
            }
            if (null != uiBtnDecideLevelUp_)
            {
                SolviVik.EventBase _eventClick = new SolviVik.EventBase("BTN_DECIDE_LEVELUP", OnClickCB);
                uiBtnDecideLevelUp_.AddEvent(_eventClick);
            }

            // テキスト初期表示.
            SetBtnClearSelectMaterialText(SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_DECK_BTN_CLEAR", MsgType.ID.MSG_TYPE_SYSTEM));
            SetBtnDecideLevelUpText(SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_CHECK", MsgType.ID.MSG_TYPE_SYSTEM));
            SetCoreText(SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_LVUP_CORE_REQUIRED", MsgType.ID.MSG_TYPE_SYSTEM));
            // Redraws the cached numbers with coloring off; the next Update call restores the
            // shortage and level-limit colors.
            SetCoreNumText(coreNum_, false);
            SetCardExpText(SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_LVUP_EXP_TOTAL", MsgType.ID.MSG_TYPE_SYSTEM));
            SetCardExpNumText(cardExpNum_);
            SetCardLvText(SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_LVUP_LV_CHANGE", MsgType.ID.MSG_TYPE_SYSTEM));
            SetCardLvNumText(cardLvNowNum_, cardLvNewNum_, false);
            // Writes the cached flag back through the property now that both buttons are wired.
            isEnableBtn = isEnableBtn_;

            // Marks the inherited init flag only after events and texts are in place.
            isInit_ = true;
        }
    }
}
