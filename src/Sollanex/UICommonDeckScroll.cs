/*
 * Drives a left or right deck scroll arrow. Init gives the direction and click callback, and
 * building waits in step 1 until Init has run. CreateUI finds the background and the direction's
 * animation object, adds a BoxCollider and a UIBtnBase to the background sprite, and forwards
 * clicks to the callback. The mode works like the deck number indicator, and the collider is
 * enabled only in ENABLE_ON while isEnableBtn is true.
 */
using UnityEngine;

namespace Sollanex
{
    public class UICommonDeckScroll : UIBase
    {
        public enum MODE
        {
            NOP,
            ENABLE_OFF,
            ENABLE_ON,
        }

        GameObject goBg_ = null, goEnable_ = null;
        UIBtnBase uiBtn_ = null;
        BoxCollider boxCol_ = null;

        MODE mode_ = MODE.NOP;
        bool isRight_ = false, isDirty_ = false, isEnableBtn_ = false;

        SolviVik.EventBase.EventCB eventCB_;

        public MODE mode
        {
            get
            {
                return mode_;
            }
            set
            {
                mode_ = value;
                isDirty_ = true;
            }
        }

        public bool isEnableBtn
        {
            get
            {
                return isEnableBtn_;
            }
            set
            {
                if(null != boxCol_)
                {
                    // For example, mode ENABLE_OFF with isEnableBtn true leaves the collider
                    // disabled, so the arrow cannot be clicked.
                    boxCol_.enabled = mode_.Equals(MODE.ENABLE_ON) && value;
                }
                isEnableBtn_ = value;
            }
        }
        
        public void Init(bool _isRight, SolviVik.EventBase.EventCB _eventCB)
        {
            isRight_ = _isRight;
            eventCB_ = _eventCB;
            isInit_ = true;
        }

        protected override void Start()
        {
            step_.step = 1;
        }
        protected override void Update()
        {
            if (step_.IsStep(1))
            {
                // Building is held until Init has supplied the direction, which picks the child
                // object to use.
                if(!isInit)
                {
                    return;
                }
                CreateUI();
                step_.step = 3;
            }
            if (step_.IsStep(3) && isDirty_)
            {
                UpdateMode();
            }
        }

        void UpdateMode()
        {
            if(null == goBg_)
            {
                return;
            }
            if (null == goEnable_)
            {
                return;
            }
            if (null == boxCol_)
            {
                return;
            }
            bool _isShowBg = !mode_.Equals(MODE.NOP);
            bool _isEnable = mode_.Equals(MODE.ENABLE_ON);
            if(goBg_.activeSelf != _isShowBg)
            {
                goBg_.SetActive(_isShowBg);
            }
            if (goEnable_.activeSelf != _isEnable)
            {
                goEnable_.SetActive(_isEnable);
            }
            // Reapplies the button state, since a mode change also decides whether the collider is
            // active.
            isEnableBtn = isEnableBtn_;
            isDirty_ = false;
        }

        void CreateUI()
        {
            goBg_ = transform.SafeFindChildren("bg_deck_scroll").SafeGetGameObject();
            string name = isRight_ ? "anim_deck_scrollLR_1" : "anim_deck_scrollL_1";
            goEnable_ = transform.SafeFindChildren(name).SafeGetGameObject();

            UISprite spBtn = goBg_.transform.SafeGetComponentInChildren<UISprite>();
            GameObject go = spBtn.gameObject;
            boxCol_ = go.AddComponent<BoxCollider>();
            uiBtn_ = go.AddComponent<UIBtnBase>();
            // The event name ends in R or L according to the direction.
            uiBtn_.AddEvent(new SolviVik.EventBase("BTN_DECK_SCROLL_" + (isRight_ ? "R":"L"), OnClickCB));
            spBtn.ResizeCollider();
            // The collider is first fitted to the sprite and then tripled in each dimension, so a
            // 40 by 40 sprite gets a 120 by 120 hit area.
            boxCol_.size = boxCol_.size * 3.0f;

            UpdateMode();
            isCreated_ = true;
        }

        void OnClickCB(SolviVik.EventBase _e)
        {
            // The callback is optional; with none given, clicks do nothing.
            if(null != eventCB_)
            {
                eventCB_.Invoke(_e);
            }
        }
    }
}
