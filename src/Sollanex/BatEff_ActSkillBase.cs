/*
 * Base class for active skills. Regist either queues the action at high priority or, when no
 * effect is to run, only computes its result. Update wraps every skill in a shared sequence: fade
 * in, show the skill-name cut-in with its sound, wait, call the virtual SubUpdate each frame until
 * it reports done, wait for all effect objects to vanish, fade out, then let the next action run.
 * Targets come either from indices stored by SetTargetPostion or from the base selection.
 */
using System;
using UnityEngine;

using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// スキルの基本行動クラス.
	/// </summary>

	public class BatEff_ActSkillBase : BatEff_ActPhysicalAtk
	{
		/// <summary>
		/// Indices into enemyField_.listCard; when set and non-empty, they replace the normal
		/// target choice in GetTarget.
		/// </summary>
		protected List<int> listTargetIdx;
		protected EffectBase effCutIn_;
		protected EffectBase effCutInSkillName_;
		const float START_WAIT_TIME = 0.3f;
		protected SolviVik.Step subStep_ = new SolviVik.Step();

		public BatEff_ActSkillBase()
		{
			isPassive_ = false;
		}

		public override int Regist(bool _isRunEff)
		{
			Reset();

			// With no battle present, effects are never run and the result is computed directly.
			if (CardBattle.IsPresence() == false)
			{
				_isRunEff = false;
			}
			
			if (true == _isRunEff)
			{
				return BattleEffectManager.SetEffect(this, BattleEffectManager.PRIORITY.HIGHT);
			}

			CalcResult(false);
			
			// -1 marks that nothing was queued.
			return -1;
		}

		protected override void Reset()
		{
			base.Reset();
			subStep_ = new SolviVik.Step();
		}

		protected override void MineSet()
		{
		}

		/// <summary>
		/// 行動用フェードイン.
		/// </summary>
		public virtual void FadeIn()
		{
			CardBattle.uiBtl.uiFader.SetSkillFade(true);
		}

		/// <summary>
		/// 行動用フェードアウト.
		/// </summary>
		public virtual void FadeOut()
		{
			CardBattle.uiBtl.uiFader.SetSkillFade(false);
		}
		
		public override bool Update()
		{
			
			if (isRun == false)
			{
				return isEnd;
			}
			
			/// <summary>
			/// フェードイン.
			/// </summary>
			if (step_.IsSubStep(0))
			{
				// If either side is already all dead, the presentation is skipped and the action
				// goes straight to the ending wait.
				if(Work.battle.fieldPlayer.isAllDead == true || Work.battle.fieldEnemy.isAllDead == true)
				{
					step_.subStep = 99;
				}
				else
				{
					FadeIn();
					step_.subStep = 5;
				}
			}

			if (step_.IsSubStep(5) && START_WAIT_TIME < step_.subTime)
			{
				myCardObj.uiCard.FxSkill();

				// カットイン(スキル名)
				effCutInSkillName_ = EffectManager.CreateEffect(CardBattle.uiBtl.goPanel41.transform,"UA_EFFECT_ID_CUT_IN_SKILL_NAME");
				// Created paused. PlaySkillNameCutIn starts it later, and isAutoPlay doubles as
				// the flag saying it has already been played.
				effCutInSkillName_.isAutoPlay = false;

				//カットイン音
				GameSound.PlaySE(SoundID.ID.SE_SKILL_02);

				step_.subStep = 6;
			}

			// Waits for the cut-in to finish loading so that PlaySkillNameCutIn can find its
			// label.
			if(step_.IsSubStep(6) && effCutInSkillName_.isLoaded == true)
			{
				step_.subStep = 10;
			}

			
			/// <summary>
			/// スキル演出開始まで待機.
			/// </summary>
			if (step_.IsSubStep(10) && 0.4f <= step_.subTime)
			{
				step_.subStep = 15;
			}

			/// <summary>
			/// 派生クラス.
			/// </summary>
			if(step_.IsSubStep(15))
			{
				if(0.4f <= step_.subTime)
				{
					PlaySkillNameCutIn();
				}

				// SubUpdate runs every frame in this sub-step, even before 0.4 has passed. The
				// step only moves on when SubUpdate returns true and 0.4 has also elapsed.
				if(SubUpdate() == true && 0.4f <= step_.subTime)
				{
					step_.subStep = 20;
				}
			}
			
			/// <summary>
			/// 演出終了まで待機.
			/// 最終終わりタイミングを取るため、エフェクトオブジェクトを監視.
			/// </summary>
			if (step_.IsSubStep(20) && IsEffAllDestroy() == true)
			{
				/// <summary>
				/// フェードアウト.
				/// </summary>
				FadeOut();

				step_.subStep = 99;

			}
			
			if (step_.IsSubStep(99))
			{
				// Waits for the fader's skill fade time, so the fade-out finishes before
				// canRunNext_ lets the next action start.
				if(UIGameFader.SKILL_FADE_TIME < step_.subTime)
				{
					// 次のアクション開始.
					canRunNext_ = true;
					step_.step = (int)STEP.END;
				}
			}
			
			step_.FxIncSubTime();
			
			return isEnd;
		}

		protected virtual bool SubUpdate()
		{
			return true;
		}

		protected void PlaySkillNameCutIn()
		{
			if (null == effCutInSkillName_)
			{
				return;
			}
			
			if(effCutInSkillName_.isAutoPlay == true)
			{
				return;	// 再生済み.
			}
			
			Transform trfModeName = null;
			
			//スキル名の挿入.
			trfModeName = effCutInSkillName_.transform.SafeFindChildren("label_skill");
			
			UILabel uiName = trfModeName.GetComponent<UILabel>();
			
			uiName.text = this.param.skillName;
			
			effCutInSkillName_.isAutoPlay = true;
			effCutInSkillName_.speed = 0.5f;
			
			return;
		}

		public virtual void SetTargetPostion(List<BattleWorkCardBase> _listCard)
		{
			listTargetIdx = new List<int>();

			foreach(var _target in _listCard)
			{
				listTargetIdx.Add(_target.idx);
			}
		}

		public override List<BattleWorkCardBase> GetTarget()
		{
			if(listTargetIdx != null && 0<listTargetIdx.Count)
			{
				List<BattleWorkCardBase> listCard = new List<BattleWorkCardBase>();
				
				for(int i=0;i<listTargetIdx.Count;i++)
				{
					// Stored indices always refer to this action's enemyField_, whichever side the
					// caster is on.
					listCard.Add(enemyField_.listCard[listTargetIdx[i]]);
				}
				
				return listCard;
			}
			
			return base.GetTarget(isLiveTarget_);
		}

		protected override void Think()
		{
			//＞ランダムなどのばらつきで死んでる時もあるので本当の対象をここで取得
			listTargetBw_ = GetTarget();
			
			//＞各スキルで威力計算をしているものがあるので対応
			pow_ = (int)Calc();

		}
		
		/// <summary>
		/// Ignores any stored indices and always uses the base selection.
		/// </summary>
		public virtual List<BattleWorkCardBase> GetTargetOmen()
		{
			return base.GetTarget(isLiveTarget_);
		}
	}

}
