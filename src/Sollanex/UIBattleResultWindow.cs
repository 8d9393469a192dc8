/*
 * Shows the battle result window with the lose clip, choosing the win or lose sound from the
 * battle state. Unlike its siblings it starts in OPEN, not STAY, and builds no UI.
 */
using System;
using UnityEngine;
using SolviVik;
namespace Sollanex
{
	[Serializable]
	public class UIBattleResultWindow : UIBattleStartWindow
	{
		//==============================
		// Unity管理
		//==============================
		protected override void UpdateInit()
		{
			
			CreateUI();
			
			step_.step = (int)STEP.OPEN;
			isInit_ = true;
			openAnimName_ = "PH_battle_result_lose_root_00";
			closeAnimName_ = null;
			if(Work.battle.IsState(BattleWork.BATTLE_STATE.STATE_WIN))
			{
				seIDStart_ = SoundID.ID.SE_WIN;
			}
			else
			{
				seIDStart_ = SoundID.ID.SE_LOSE;
			}
		}
		
		protected override void CreateUI()
		{
		}
		
	}
}
