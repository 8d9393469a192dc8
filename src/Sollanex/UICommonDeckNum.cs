/*
 * Shows a deck number indicator in one of three modes: NOP hides the background, ENABLE_OFF shows
 * the background only, and ENABLE_ON also shows the selection animation. Setting the mode only
 * marks it dirty. The child objects are looked up on the first Update after Start, and the mode is
 * applied on that frame or a later one.
 */
using UnityEngine;

namespace Sollanex
{
    public class UICommonDeckNum : UIBase
    {
        public enum MODE
        {
            NOP,
            ENABLE_OFF,
            ENABLE_ON,
        }
        
        GameObject goBg_ = null, goSelect_ = null;
        UISprite spBg_ = null;
        MODE mode_ = MODE.NOP;
        bool isDirty_;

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

        protected override void Start()
        {
            step_.step = 1;
        }
        protected override void Update()
        {
            if (step_.IsStep(1))
            {
                CreateUI();
                step_.step = 3;
            }
            // The step becomes 3 in the same frame as building, so a mode set before building is
            // applied at once.
            if (step_.IsStep(3) && isDirty_)
            {
                UpdateMode();
            }
        }

        void UpdateMode()
        {
            if (null == spBg_)
            {
                return;
            }
            if (null == goSelect_)
            {
                return;
            }
            bool _isShowBg = !mode_.Equals(MODE.NOP);
            bool _isSelect = mode_.Equals(MODE.ENABLE_ON);
            // SetActive is called only when the state actually changes.
            if (goBg_.activeSelf != _isShowBg)
            {
                goBg_.SetActive(_isShowBg);
            }
            if (goSelect_.activeSelf != _isSelect)
            {
                goSelect_.SetActive(_isSelect);
            }
            // Cleared only after a full update; missing objects leave the flag set for a retry.
            isDirty_ = false;
        }

        void CreateUI()
        {
            goBg_ = transform.SafeFindChildren("bg_deck_num").SafeGetGameObject();
            goSelect_ = transform.SafeFindChildren("anim_deck_num").SafeGetGameObject();
            
            spBg_ = goBg_.transform.SafeGetComponentInChildren<UISprite>();
            UpdateMode();
        }
    }
}
