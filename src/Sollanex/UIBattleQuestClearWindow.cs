/*
 * Shows the quest-clear window. UpdateInit fills the tap label, jumps straight to STAY, and
 * chooses the win clip and the win and click sounds. When the open tween ends, TweenOnFinished
 * switches the Animation component to a looping clip and marks the window opened.
 */
using System;
using UnityEngine;
using SolviVik;
namespace Sollanex
{
	[Serializable]
	public class UIBattleQuestClearWindow : UIBattleStartWindow
	{
		//==============================
		// Unity管理
		//==============================
		private string loopAnimName_;
		
		private Animation anim_ ;
		protected override void UpdateInit()
		{
			
			CreateUI();
			
			step_.step = (int)STEP.STAY;
			isInit_ = true;
			anim_ = gameObject.GetComponent<Animation>();
			openAnimName_ = "PH_battle_result_win_root_00";
			closeAnimName_ = null;
			loopAnimName_ = "PH_battle_result_win_root_01";
			seIDStart_ = SoundID.ID.SE_WIN;
			seIDClick_ = SoundID.ID.SE_CLICK;
		}
		
		/// <summary>
		/// Tween実行時イベント
		/// </summary>
		public override void TweenOnFinished()
		{
			// The clip-name check keeps any other tween event in STAY from restarting the loop.
			if(step_.IsStep((int)STEP.STAY) && uiAnim_.clipName == openAnimName_)
			{
				anim_.Play(loopAnimName_);
				gameObject.GetComponent<Animation>().enabled = true;
				isOpened_ = true;
			}
			
			// No close clip is set, so the close flag is set when the CLOSE tween event
			// arrives.
			if(step_.IsStep((int)STEP.CLOSE))
			{
				isClosed_ = true;
			}
		}
		
		protected override void CreateUI()
		{
			UILabel title = transform.SafeGetComponentInChildren<UILabel>("L_label_00");
			
			// If "labelTap" holds something other than a string, `as` yields null and the label is
			// set to null.
			title.text = param["labelTap"] as string;
		}
	}
}
