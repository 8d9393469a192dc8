/*
 * Turns the title screen object into one full-screen button at Awake. It adds a screen-sized
 * widget with an auto-resized trigger collider and a button with clickSE SE_CLICK_WELCOME and no
 * press sound, then plays the child animations. isClick reports the button's click state, or false
 * while the button is missing.
 */
using UnityEngine;

namespace Sollanex {
	public class UITitle : UIBase {
		private UIWidget	uiWidget_;
		private BoxCollider	boxCol_;
		private UIBtnBase	uiBtnTitle_;
		public bool	isClick { get { return ((null != uiBtnTitle_) ? uiBtnTitle_.isClick : false); } }
		
		protected override void Awake() {
			CreateUI();
		}
		
		private void CreateUI() {
			uiWidget_ = gameObject.AddComponent<UIWidget>();
			boxCol_ = gameObject.AddComponent<BoxCollider>();
			uiBtnTitle_ = gameObject.AddComponent<UIBtnBase>();
			boxCol_.isTrigger = true;
			uiWidget_.autoResizeBoxCollider = true;
			uiWidget_.width = GameConfig.SCREEN_WIDTH_MAX;
			uiWidget_.height = GameConfig.SCREEN_HEIGHT;
			uiBtnTitle_.pressSE = SoundID.ID.SOUND_ID_NULL;
			uiBtnTitle_.clickSE = SoundID.ID.SE_CLICK_WELCOME;
			uiBtnTitle_.isEnableBtn = true;
			SolviVik.AnimUtil.PlayAnimChildren(this.gameObject);
		}
	}
}
