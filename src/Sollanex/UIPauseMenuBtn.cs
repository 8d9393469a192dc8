using UnityEngine;

namespace Sollanex
{
	public class UIPauseMenuBtn : UIBtnBase {

	

	
        protected override void Awake()
        {
            base.Awake();
            this.isEnableBtn = true;
            UILabel label = this.transform.parent.GetComponentInChildren<UILabel>();
            label.text = SolviVik.MsgManager.GetText("MSG_ID_BATTLE_MENU_TITLE", MsgType.ID.MSG_TYPE_QUEST);

        }

		/// <summary>
		/// The pause menu opens only during the play step. Taps at other times do nothing.
		/// </summary>
		protected override void OnClick()
		{
            if (!CardBattle.step.IsStep((int)CardBattle.STEP.PLAY))
                return;
            
            base.OnClick();
			CardBattle.uiBtl.uiPauseMenu.Open();
			
		}
		
	}
}
