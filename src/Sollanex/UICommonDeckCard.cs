/*
 * Shows one deck slot: the card sprite, a background and class marker for the leader or guild
 * slot, a lock label for limit slots, and two text lines (level and one selectable stat). Awake
 * finds the child objects and hooks the status button. SetCard assigns the data and refreshes at
 * once, and Update retries while either dirty flag is still set. Clicking the status button
 * advances the stat shown, and with a parent deck the new mode is applied to every card in the row
 * through ChgStatus.
 */
using UnityEngine;

namespace Sollanex
{
    public class UICommonDeckCard : UIBase
    {
        /// <summary>
        /// The declaration order defines the click cycle; NUM is only the count and wraps back to
        /// COST.
        /// </summary>
        public enum STATUS_MODE
        {
            COST,
            HP,
            ATK,
            INT,
            DEF,
            MND,
            SPD,

            NUM,
        }

        UICommonDeck uiDeck_ = null;
        DeckWork dw_ = null;
        CardWork_Base cwb_ = null;
        STATUS_MODE mode_ = STATUS_MODE.COST;

        CardSprite cardSp_ = null;
        DeckRotateBtn btnStatus_ = null;
        UILabel labelStatus1_ = null, labelStatus2_ = null;

        GameObject goDeckLock_ = null;
        UILabel labelDeckLock_ = null;

        GameObject goLeader_ = null, goGuild_ = null;
        GameObject goBgNormal_ = null, goBgLeader_ = null, goBgGuild_ = null, goBgCard_ = null;
        bool isEnableBtn_ = false;

        /// <summary>
        /// isDirtyStatus_ covers only the two text lines; isDirty_ covers the whole card and also
        /// refreshes the text.
        /// </summary>
        bool isDirtyStatus_ = false;
        bool isDirty_ = false;
        int idx_ = -1;

        public void Init(UICommonDeck _uiDeck, DeckWork _dw, int _idx)
        {
            uiDeck_ = _uiDeck;
            SetCard(_dw, _idx);
        }
        public void SetCard(DeckWork _dw, int _idx)
        {
            idx_ = _idx;
            dw_ = _dw;
            // _idx must be a valid index into the deck's card list.
            cwb_ = _dw.listCard[_idx];
            isDirty_ = true;
            UpdateCard();
        }

        public STATUS_MODE mode
        {
            get
            {
                return mode_;
            }
            set
            {
                mode_ = value;
                isDirtyStatus_ = true;
                // Applied at once; if the labels are missing the flag stays set and Update
                // retries.
                UpdateStatus();
            }
        }

        STATUS_MODE nextMode
        {
            get
            {
                // Reading this property advances mode_ as a side effect without setting the dirty
                // flag, so the labels change only when the caller assigns the result through mode
                // or ChgStatus.
                mode_ = GetNextMode(mode_);
                return mode_;
            }
        }

        /// <summary>
        /// Steps to the next mode and wraps at NUM; for example HP gives ATK, and SPD gives NUM,
        /// which becomes COST.
        /// </summary>
        public static STATUS_MODE GetNextMode(STATUS_MODE _mode)
        {
            int _next = (int)_mode;
            _next ++;
            if(_next >= (int)STATUS_MODE.NUM)
            {
                _next = (int)STATUS_MODE.COST;
            }
            return (STATUS_MODE)_next;
        }

        public static string GetStatus1( CardWork _cw )
        {
            string str = string.Empty;
            // A null or empty card shows the deck-empty text; otherwise the level caption followed
            // by ": " and the level.
            if( null == _cw || _cw.IsNull())
            {
                str = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_DECK_EMPTY", MsgType.ID.MSG_TYPE_SYSTEM);
            }
            else
            {
                str = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_SORT_LV", MsgType.ID.MSG_TYPE_SYSTEM) + ": " + _cw.lv.ToString();
            }
            return str;
        }
        /// <summary>
        /// Returns an empty string for a null or empty card, or for a mode the switch does not
        /// list, such as NUM.
        /// </summary>
        public static string GetStatus2(STATUS_MODE _mode, CardWork _cw)
        {
            string str = string.Empty;
            if (null != _cw && !_cw.IsNull())
            {
                switch(_mode)
                {
                    case STATUS_MODE.COST:
                        str = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_SORT_COST", MsgType.ID.MSG_TYPE_SYSTEM) + ": " + _cw.cost.ToString();
                        break;
                    case STATUS_MODE.HP:
                        str = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_SORT_HP", MsgType.ID.MSG_TYPE_SYSTEM) + ": " + _cw.hpMax.ToString();
                        break;
                    case STATUS_MODE.ATK:
                        str = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_SORT_ATK", MsgType.ID.MSG_TYPE_SYSTEM) + ": " + _cw.atk.ToString();
                        break;
                    case STATUS_MODE.INT:
                        str = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_SORT_INT", MsgType.ID.MSG_TYPE_SYSTEM) + ": " + _cw.intelligence.ToString();
                        break;
                    case STATUS_MODE.DEF:
                        str = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_SORT_DEF", MsgType.ID.MSG_TYPE_SYSTEM) + ": " + _cw.def.ToString();
                        break;
                    case STATUS_MODE.MND:
                        str = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_SORT_MND", MsgType.ID.MSG_TYPE_SYSTEM) + ": " + _cw.mnd.ToString();
                        break;
                    case STATUS_MODE.SPD:
                        str = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_SORT_SPD", MsgType.ID.MSG_TYPE_SYSTEM) + ": " + _cw.spd.ToString();
                        break;
                }
            }
            return str;
        }

        public bool isEnableBtn
        {
            get
            {
                return isEnableBtn_;
            }
            set
            {
                // The button may be missing; the value is still stored so CreateUI can reapply it.
                if(null != btnStatus_)
                {
                    btnStatus_.isEnableBtn = value;
                }
                isEnableBtn_ = value;
            }
        }


        protected override void Awake()
        {
            CreateUI();
        }
        protected override void Update()
        {
            if (isDirty_)
            {
                UpdateCard();
            }
            if (isDirtyStatus_)
            {
                UpdateStatus();
            }
        }

        void UpdateCard()
        {
            if (null == dw_)
            {
                return;
            }
            if (null == cardSp_)
            {
                return;
            }
            if (null != cwb_)
            {
                cardSp_.SetCardWork(cwb_);
            }
            // The slot's role comes from comparing its index with the deck's leader, guild and
            // limit indices.
            bool _isLeader = dw_.idxLeader == idx_;
            bool _isGuild = dw_.idxGuild == idx_;
            bool _isLimit1 = dw_.idxLimit1 == idx_;
            bool _isLimit2 = dw_.idxLimit2 == idx_;
            if (null != goBgNormal_)
            {
                // When a slot is both leader and guild, all three backgrounds and both class
                // markers are hidden, since each condition requires the other flag to be false.
                goBgNormal_.SetActive(!_isLeader && !_isGuild);
            }
            if (null != goBgLeader_)
            {
                goBgLeader_.SetActive(_isLeader && !_isGuild);
            }
            if (null != goBgGuild_)
            {
                goBgGuild_.SetActive(!_isLeader && _isGuild);
            }
            if (null != goLeader_)
            {
                goLeader_.SetActive(_isLeader && !_isGuild);
            }
            if (null != goGuild_)
            {
                goGuild_.SetActive(!_isLeader && _isGuild);
            }
            if (null != goDeckLock_ && null != labelDeckLock_)
            {
                // The label is cleared for non-limit slots; for limit slots it takes the deck's
                // limit text, chosen by whether this is the first limit slot.
                labelDeckLock_.text = (_isLimit1 || _isLimit2) ? DeckWork.GetTextDeckLimit(_isLimit1) : string.Empty;
                goDeckLock_.SetActive(_isLimit1 || _isLimit2);
            }
            UpdateStatus();
            // Cleared only here, so either early return above leaves the card to be retried on the
            // next Update.
            isDirty_ = false;
        }

        void UpdateStatus()
        {
            if (null == labelStatus1_)
            {
                return;
            }
            if (null == labelStatus2_)
            {
                return;
            }
            // A card that is not a CardWork becomes null here and is shown as an empty slot.
            CardWork cw = cwb_ as CardWork;

            string str1 = GetStatus1(cw);
            string str2 = GetStatus2(mode_, cw);

            SetStatus(str1, str2);

            isDirtyStatus_ = false;
        }

        void SetStatus(string _str1, string _str2)
        {
            if(null != labelStatus1_)
            {
                labelStatus1_.text = _str1;
            }
            if (null != labelStatus2_)
            {
                labelStatus2_.text = _str2;
            }
        }

        /// <summary>
        /// Runs in Awake, before any SetCard, so the UpdateCard call at the end returns early until
        /// a deck is assigned.
        /// </summary>
        void CreateUI()
        {
            GameObject go = null;
            btnStatus_ = transform.SafeFindChildren("bg_deckcard_status").SafeGetComponentInChildren<DeckRotateBtn>();
            labelStatus1_ = transform.SafeFindChildren("Label_deckcard_1").SafeGetComponentInChildren<UILabel>();
            labelStatus2_ = transform.SafeFindChildren("Label_deckcard_2").SafeGetComponentInChildren<UILabel>();
            if (null != btnStatus_)
            {
                EventDelegate del = new EventDelegate(this, "OnClickCB");
                EventDelegate.Add(btnStatus_.onClick, del);
            }
            go = transform.SafeFindChildren("L_PH_cardbg").SafeGetGameObject();
            if (null != go)
            {
                goBgNormal_ = go.transform.SafeFindChildren("PH_cardbg_none").SafeGetGameObject();
                goBgLeader_ = go.transform.SafeFindChildren("PH_cardbg_leader").SafeGetGameObject();
                goBgGuild_ = go.transform.SafeFindChildren("PH_cardbg_guild").SafeGetGameObject();
                goBgCard_ = go.transform.SafeFindChildren("PH_cardbg").SafeGetGameObject();
            }

            go = transform.SafeFindChildren("L_PH_class").SafeGetGameObject();
            if (null != go)
            {
                goLeader_ = go.transform.SafeFindChildren("PH_class_leader").SafeGetGameObject();
                goGuild_ = go.transform.SafeFindChildren("PH_class_guild").SafeGetGameObject();
            }

            go = transform.SafeFindChildren("L_card").SafeGetGameObject();
            if (null != go)
            {
                cardSp_ = CardSprite.Create(go, null);

                goDeckLock_ = go.transform.SafeFindChildren("PH_card_deck_lock").SafeGetGameObject();
                labelDeckLock_ = goDeckLock_.transform.SafeGetComponentInChildren<UILabel>("label");
            }

            UpdateCard();
            isEnableBtn = isEnableBtn_;
        }

        void OnClickCB()
        {
            if(null != uiDeck_)
            {
                // With a parent deck, ChgStatus then assigns this same advanced mode to every
                // card, including this one.
                uiDeck_.ChgStatus(nextMode);
            }
            else
            {
                mode = nextMode;
            }
        }

        public CardSprite cardSp
        {
            get { return cardSp_; }
        }

        public override bool isComplete
        {
            get
            {
                // Complete once the sprite is created and all six background and class marker
                // objects were found; the lock objects are not checked.
                if(null == cardSp_)
                {
                    return false;
                }
                if(!cardSp_.isCreated)
                {
                    return false;
                }

                if (null == goBgNormal_)
                {
                    return false;
                }
                if (null == goBgLeader_)
                {
                    return false;
                }
                if (null == goBgGuild_)
                {
                    return false;
                }
                if (null == goBgCard_)
                {
                    return false;
                }
                if (null == goLeader_)
                {
                    return false;
                }
                if (null == goGuild_)
                {
                    return false;
                }
                return true;
            }
        }
    }
}
