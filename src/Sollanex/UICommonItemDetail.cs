/*
 * Shows a card's name and text in a small detail panel built on UICommonCardStatusBase. Init
 * stores the card and pushes it at once, and Start writes the captions, pushes the card again and
 * marks the panel created. The virtual methods let subclasses add labels or change what is shown.
 */
using UnityEngine;

namespace Sollanex
{
    public class UICommonItemDetail : UIBase
    {
        protected UICommonCardStatusBase status_ = null;
        protected CardWork_Base cwb_ = null;

        protected override void Awake()
        {
            CreateUI();
        }

        protected override void Start()
        {
            CreateUI_StartInit();
        }

        public void Init(CardWork_Base _cwb)
        {
            cwb_ = _cwb;
            // Pushes immediately; Start pushes again, so a card given before Start still appears
            // after the captions.
            SetStatus();
        }

        protected virtual void SetStatus()
        {
            if (null != status_)
            {
                status_.SetStatus(cwb_);
            }
        }

        protected virtual void CreateUI()
        {
            status_ = gameObject.AddComponent<UICommonCardStatusBase>();
            if (null != status_)
            {
                status_.labelName = transform.SafeGetComponentInChildren<UILabel>("label_name");
                status_.labelText = transform.SafeGetComponentInChildren<UILabel>("label");
            }
        }
        protected virtual void CreateUI_StartInit()
        {
            if (null != status_)
            {
                status_.SetCaption();
            }
            SetStatus();
            isCreated_ = true;
        }
    }
}
