/*
 * Asks for confirmation before giving up a battle. A tap opens a two-button message window.
 * Choosing Yes closes the pause menu and sets the battle state to give up, which the pause menu's
 * tween-finished handler turns into CardBattle.GiveUp.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
    public class UIPauseMenuBtn_Giveup : UIBtnBase
    {
        //----------------------------------------------------------//
        //                                                          //
        //                          変数宣言                        //
        //                                                          //
        //----------------------------------------------------------//


        protected override void Awake()
        {
            base.Awake();
            this.isEnableBtn = true;

        }

        protected override void OnClick()
        {
            base.OnClick();
            string msg2 = MsgManager.GetText("MSG_ID_SYS_BATTLE_CONTINUE_2", MsgType.ID.MSG_TYPE_SYSTEM);
            // No is passed as the left button text and Yes as the right, which OnBtn relies on
            // when it matches event names.
            UIMessageWindow.Open(
                                0, 0, UIMessageWindow.BTN_MODE.TWO,
                                MsgManager.GetText("MSG_ID_SYS_BATTLE_CONTINUE_TITLE", MsgType.ID.MSG_TYPE_SYSTEM),
                                msg2,
                                MsgManager.GetText("MSG_ID_SYS_BUTTON_NO", MsgType.ID.MSG_TYPE_SYSTEM),
                                MsgManager.GetText("MSG_ID_SYS_BUTTON_YES", MsgType.ID.MSG_TYPE_SYSTEM),
                                200, true,
                                OnBtn
                             );

        }

        private void OnBtn(EventBase _e)
        {
            // The left button (No) does nothing and leaves the pause menu open.
            if (_e.name == UIMessageWindow.UI_BTN_L_EVENT_NAME)
            { /*いいえ*/ }
            else if (_e.name == UIMessageWindow.UI_BTN_R_EVENT_NAME)
            {
                //はい
                CardBattle.uiBtl.uiPauseMenu.Close();
                // The state is set after Close starts the close tween; UIPauseMenu checks it only
                // when that tween finishes.
                Work.battle.state = BattleWork.BATTLE_STATE.STATE_GIVEUP;
            }
        }

    }
}
