using System;
using UnityEngine;
using SolviVik;
namespace Sollanex
{
	/// <summary>
	/// Danger banner with no close clip; it goes straight to close when its open tween ends.
	/// </summary>
	[Serializable]
	public class UIBattleDangerWindow : UIBattleStartWindow
	{
		//==============================
		// Unity管理
		//==============================
		protected override void UpdateInit()
		{
			
			CreateUI();
			
			step_.step = (int)STEP.STAY;
			isInit_ = true;
			openAnimName_ = "PH_battle_boss00_root_00";
			// A null close clip makes the window close without a close animation.
			closeAnimName_ = null;
			seIDStart_ = SoundID.ID.SE_QUEST_ENCOUNTERED_BOSS_01;
		}
		
		protected override void CreateUI()
		{
		}
		
		/// <summary>
		/// Tween実行時イベント
		/// </summary>
		public override void TweenOnFinished()
		{
			// OPENからCLOSEに苦し紛れに変更
			if(step_.IsStep((int)STEP.STAY))
			{
				// Both flags are set so that CLOSE sees the window as already closed and does
				// not wait on a close tween.
				isOpened_ = true;
				isClosed_ = true;
				step_.step = (int)STEP.CLOSE;
			}
		}
		
	}
}
