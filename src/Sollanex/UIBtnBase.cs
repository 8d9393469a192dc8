/*
 * Wraps an NGUI button. Awake finds the UIButton, BoxCollider, UILabel and UISprite among the
 * children, and isEnableBtn toggles the collider and button. OnClick sets the static current, runs
 * NGUI delegates and then EventBase handlers, and plays the click SE; isClick_ drops further
 * clicks until LateUpdate clears it. LateUpdate also swaps the sprite to gray and back, saving the
 * original sprite name and label color.
 */
namespace Sollanex {
    using System.Collections.Generic;
    using SolviVik;
    using UnityEngine;

    public class UIBtnBase : UIBase {
        /// <summary>
        /// Only sprites named by the four colored constants are swapped to the gray sprite.
        /// </summary>
        private const string CHG_TEX_NAME_RED = "btn0_1";
        private const string CHG_TEX_NAME_GREEN = "btn0";
        private const string CHG_TEX_NAME_BLUE = "btn3";
        private const string CHG_TEX_NAME_YELLOW = "btn0_2";
        private const string CHG_TEX_NAME_GRAY = "btn0_L";

        /// <summary>
        /// Non-null only while OnClick runs its handlers.
        /// </summary>
        public static new UIBtnBase current { get { return currentOnClick_; } }

        /// <summary>
        /// Exposes the live list, so changes made by callers affect the next click.
        /// </summary>
        public List<EventDelegate> onClick { get { return this.listEventNGUI_; } }

        protected UIButton btn_ = null;
        protected BoxCollider btnCollider_ = null;
        protected UISprite spBtn_ = null;
        protected UILabel labelText_ = null;

        /// <summary>
        /// Stored values are applied to the components when CreateUI runs, even if set earlier.
        /// </summary>
        protected bool isEnableBtn_ = false;
        protected bool isClick_ = false;
        protected bool isGrayBtn_ = false;
        protected bool isGrayBtnSyncEnableBtn_ = false;

        protected bool isSetColOrgText_ = false;
        protected string strText_ = string.Empty;

        protected SoundID.ID clickSE_ = SoundID.ID.SE_CLICK; // クリックSE
        protected SoundID.ID pressSE_ = SoundID.ID.SE_TOUCH; // プレスSE

        protected List<EventDelegate> listEventNGUI_ = new List<EventDelegate>();
        protected List<EventBase> listEvent_ = new List<EventBase>();

        /// <summary>
        /// Empty means the button is not currently grayed by this class.
        /// </summary>
        protected string strOrgTexName_ = string.Empty;
        protected Color32 colOrgText_ = new Color32();

        /// <summary>
        /// Static and shared by all buttons, so only the button being clicked is visible here.
        /// </summary>
        protected static UIBtnBase currentOnClick_ = null;
        
        protected override void Awake() {
            CreateUI();
        }

        protected override void OnDestroy () {
			// References are cleared before the base class detaches and releases the UI.
			btn_ = null;
			btnCollider_ = null;
			base.OnDestroy();
		}

        public void SetLabel (UILabel _label) {
			// A different label resets the flag, so its own original color is captured.
			if (labelText_ != _label) {
				this.isSetColOrgText_ = false;
			}
            this.labelText_ = _label;
            this.SetColOrgText();
        }

        public void SetText (string _str) {
            // The text is stored even without a label, and CreateUI applies it later.
            this.strText_ = _str;
            if (null == this.labelText_) {
                return;
            }
            this.labelText_.text = _str;
        }

        public bool isEnableBtn {
            get { return this.isEnableBtn_; }
            set {
                // Assigning with components still missing only stores the value; CreateUI
                // reapplies it.
                this.isEnableBtn_ = value;
                if (null != this.btnCollider_) {
                    this.btnCollider_.enabled = value;
                }
                if (null != this.btn_) {
                    this.btn_.enabled = value;
                }
            }
        }

        public bool isClick { get { return this.isClick_; } }
        public SoundID.ID clickSE { get { return this.clickSE_; } set { this.clickSE_ = value; } }
        public SoundID.ID pressSE { get { return this.pressSE_; } set { this.pressSE_ = value; } }

        public bool isGrayBtn { get { return this.isGrayBtn_; } set { this.isGrayBtn_ = value; } }
        public bool isGrayBtnSyncEnableBtn { get { return this.isGrayBtnSyncEnableBtn_; } set { this.isGrayBtnSyncEnableBtn_ = value; } }

        private void LateUpdate() {
            // isClick_ lasts until this frame's LateUpdate, so repeated clicks before then are
            // ignored.
            if (isClick) {
                isClick_ = false;
            }
            if (null != this.spBtn_) {
                // With sync on, the button goes gray while it is disabled, not while it is
                // enabled.
                if (this.isGrayBtn || (this.isGrayBtnSyncEnableBtn && !this.isEnableBtn)) {
                    // This runs every frame, but the method returns early once the sprite is gray,
                    // so the original color is captured only once.
                    this.ChgTexColoredToGray();
                } else {
                    this.ChgTexGrayToColored();
                }
            }
        }

        private void ChgTexColoredToGray() {
            if (null == this.spBtn_) return;
            if (string.IsNullOrEmpty(this.spBtn_.spriteName)) return;
            if (this.spBtn_.spriteName.Equals(CHG_TEX_NAME_GRAY)) return;
            // Other sprite names are left as they are; strOrgTexName_ stays empty, so restoring
            // does nothing.
            if (false == (this.spBtn_.spriteName.Equals(CHG_TEX_NAME_RED))
                && false == (this.spBtn_.spriteName.Equals(CHG_TEX_NAME_GREEN))
                && false == (this.spBtn_.spriteName.Equals(CHG_TEX_NAME_BLUE))
                && false == (this.spBtn_.spriteName.Equals(CHG_TEX_NAME_YELLOW))) {
                return;
            }
            // Only the first original name is kept, so repeated calls cannot overwrite it with the
            // gray name.
            if (string.IsNullOrEmpty(this.strOrgTexName_)) {
                this.strOrgTexName_ = this.spBtn_.spriteName;
            }
            UISpriteUtil.ChangeAtlasSprite(
                this.spBtn_,
                CHG_TEX_NAME_GRAY,
                UISpriteUtil.CHG_ATLAS_SPRITE_MODE.NOP
            );
            if (null != this.labelText_) {
                // The label color is saved before it turns black, so restoring can put it back.
                this.colOrgText_ = this.labelText_.color;
                this.labelText_.color = Color.black;
            }
        }

        private void ChgTexGrayToColored() {
            if (null == this.spBtn_) return;
            // Nothing is restored unless the gray swap happened.
            if (string.IsNullOrEmpty(this.strOrgTexName_)) return;
            if (this.spBtn_.spriteName.Equals(this.strOrgTexName_)) return;
            UISpriteUtil.ChangeAtlasSprite(
                this.spBtn_,
                this.strOrgTexName_,
                UISpriteUtil.CHG_ATLAS_SPRITE_MODE.NOP
            );
            // Clearing the name marks the button as not grayed again.
            this.strOrgTexName_ = string.Empty;
            if (null != this.labelText_) {
                this.labelText_.color = this.colOrgText_;
            }
            this.colOrgText_ = new Color32();
        }

        private void SetColOrgText() {
            if (null == this.labelText_) return;
            // The original color is captured once per label; SetLabel resets the flag when the
            // label changes.
            if (this.isSetColOrgText_) return;
            this.colOrgText_ = this.labelText_.color;
            this.isSetColOrgText_ = true;
        }

        private void ChgColTextToGray() {
            if (null == this.labelText_) return;
            // Capturing the color first keeps black from being saved as the original.
            this.SetColOrgText();
            this.labelText_.color = Color.black;
        }

        private void ChgColTextToColored() {
            if (null == this.labelText_) return;
            this.SetColOrgText();
            this.labelText_.color = this.colOrgText_;
        }

        public void AddEventDelegate(EventDelegate _evDel) {
            EventDelegate.Add(this.listEventNGUI_, _evDel);
        }

        /// <summary>
        /// EventManager manages the EventBase list, separate from the NGUI delegate list.
        /// </summary>
        public void AddEvent(EventBase _e) {
            EventManager.Add(this.listEvent_, _e);
        }
        
        public void RemoveEventDelegate(EventDelegate _evDel) {
            EventDelegate.Remove(this.listEventNGUI_, _evDel);
        }

        public void RemoveEvent(EventBase _e) {
            EventManager.Remove(this.listEvent_, _e);
        }

        public void RemoveEvent(string _name) {
            EventManager.Remove(this.listEvent_, _name);
        }
        
        protected virtual void OnClick() {
            // A second click before LateUpdate returns here, with no handlers and no SE.
            if (this.isClick_) {
                return;
            }
            this.isClick_ = true;

            // Handlers can read UIBtnBase.current only during these two calls; it is cleared right
            // after them.
            currentOnClick_ = this;
            EventDelegate.Execute(this.listEventNGUI_);
            EventManager.Exec(this.listEvent_, this);
            currentOnClick_ = null;

            // The click SE plays after the handlers, through GameSound, so isPlaySE applies.
            GameSound.PlaySE(this.clickSE_);
        }

        protected virtual void OnPress(bool _isPressed) {
            if (_isPressed) {
                // The press SE plays on press-down only, not on release.
                GameSound.PlaySE(this.pressSE_);
            }
        }
        
        protected virtual void CreateUI() {
            // Returns if already created, so the lookups run once.
            if (this.isCreated) {
				return;
			}
            this.btn_ = transform.SafeGetComponentInChildren<UIButton>();
            this.btnCollider_ = transform.SafeGetComponentInChildren<BoxCollider>();
            this.labelText_ = transform.SafeGetComponentInChildren<UILabel>();
            this.spBtn_ = transform.SafeGetComponentInChildren<UISprite>();
            // Reapplies text and enable state that were set before the components were found.
            this.SetText(this.strText_);
            this.isEnableBtn = this.isEnableBtn_;
            this.isCreated_ = true;
        }
    }
}
