/*
 * Reuses the battle start window but starts directly in STAY with init marked done, and uses the
 * boss open and close clips.
 */
using System;
using UnityEngine;
using SolviVik;
namespace Sollanex
{
	[Serializable]
	public class UIBattleBossStartWindow : UIBattleStartWindow
	{
		//==============================
		// Unity管理
		//==============================
		protected override void UpdateInit()
		{
			
			CreateUI();
			
			step_.step = (int)STEP.STAY;
			isInit_ = true;
			openAnimName_ = "PH_battle_boss01_root_00";
			closeAnimName_ = "PH_battle_boss01_root_01";
		}
	}
}
