/*
 * Closes the battle pause menu when tapped; the button enables itself in Awake, so no other code
 * has to enable it.
 */
using UnityEngine;

namespace Sollanex
{
	public class UIPauseMenuBtn_Close : UIBtnBase {

		//----------------------------------------------------------//
        //                                                          //
        //                          変数宣言                        //
        //                                                          //
        //----------------------------------------------------------//

        //----------------------------------------------------------//
        //                                                          //
        //                          ベース機能                      //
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
			// Base click handling runs first, then UIPauseMenu.Close plays the close tween and
			// restores the saved time scale.
			CardBattle.uiBtl.uiPauseMenu.Close();
		}
		
	}
}
