/*
 * Skill action that plays an effect on each filtered target and, when that effect's event fires,
 * rolls a poison check and on success gives the target both a poison buff and a paralysis buff.
 * SubUpdate moves through steps 0, 10 and 99. Step 0 picks targets and spawns the effects. Step 10
 * waits until every spawned effect is destroyed. Step 99 reports completion. Buff durations are
 * drawn between param[1] and param[2], and Calc supplies the poison strength from param[4].
 */
using System;
using UnityEngine;

using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// 毒痺％攻撃行動クラス.
	/// </summary>
	internal class BatEff_ActPoisonParaysis : BatEff_ActSkillBase
	{
		public BatEff_ActPoisonParaysis()
		{
		}

		/// <summary>
		/// 設定.
		/// </summary>
		protected override void MineSet()
		{
		}

		/// <summary>
		/// 行動更新.
		/// </summary>
		protected override bool SubUpdate()
		{
			/// <summary>
			/// 準備.
			/// </summary>
			if (subStep_.IsStep(0))
			{
				listTargetBw_ = GetTarget();
				// Filtering happens before any effect is created, so only cards that pass
				// AttrCateFilter get an effect and thus an AddBuff callback.
				listTargetBw_ = AttrCateFilter(listTargetBw_);

				// AddBuff is attached at frame 0.0 of each effect, with the target's work card
				// passed as the hit parameter.
				CreateEffect(param_.effect[0],new EventBase.EventCB(AddBuff),0.0f);

				subStep_.step = 10;
			}
			
			// Returning false keeps the base Update in its sub-step 15 until every effect started
			// here has ended.
			if(subStep_.IsStep(10) && IsEffAllDestroy() == true)
			{
				subStep_.step = 99;
			}

			/// <summary>
			/// 終了.
			/// </summary>
			if (subStep_.IsStep(99))
			{
				return true;
			}
			
			return false;
		}
		
		protected virtual void CreateEffect(string _effID)
		{
			CreateEffect(_effID,null,0.0f);
		}

		protected virtual void CreateEffect(string _effID, EventBase.EventCB _func,float _callFrame)
		{
			EffectBase fx = null;
			BattleCardBase targetCard = null;
			
			foreach (var _target in listTargetBw_)
			{
				targetCard = CardBattle.cardMng.GetCard( _target);
				fx = EffectManager.CreateEffect(targetCard.uiCard.locCardFx.transform, _effID,CardBattle.uiBtl.goPanel41.transform);
				
				if(_func != null)
				{
					fx.AddEvent(_func,_callFrame,targetCard.bwCard);
				}
				
				listEffObj_.Add(fx);
			}
		}

		protected virtual void AddBuff(EventBase _e)
		{
			object obj = _e.param["hitParam"];
			var target = obj as BattleWorkCardBase;
			
			// If the poison check fails, neither buff is added, so paralysis only follows a
			// successful poison roll.
			if(CardBattleCalculator.IsAbnormal(myCardWork_,target,param_.param[0],AbnormalType.ID.POISON) == false)
			{
				return;
			}

			BatEff_ActBuffPoison buffAct = AddBuff<BatEff_ActBuffPoison>();
			// The two buffs draw their durations separately, so the poison and paralysis times can
			// differ.
			buffAct.time = UnityEngine.Random.Range(param_.param[1],param_.param[2]);
			buffAct.maxTime = param_.param[3];
			buffAct.pow = (int)Calc();

			buffAct.param.effect[0] = param_.effect[1];
			buffAct.param.effect[1] = param_.effect[3];

			buffAct.listBuffName.Add(param.listBuff[0]);
			
			buffAct.Add(target);
			
			listBuff_.Add(buffAct);

			BatEff_ActBuffPararysis buffAct2 = AddBuff<BatEff_ActBuffPararysis>();
			buffAct2.time = UnityEngine.Random.Range(param_.param[1],param_.param[2]);
			buffAct2.param.effect[0] = param_.effect[2];

			buffAct2.listBuffName.Add(param.listBuff[1]);
			
			buffAct2.Add(target);
			
			listBuff_.Add(buffAct2);
		}

		/// <summary>
		/// 計算.
		/// </summary>
		protected override float Calc()
		{
			// Truncates param[4] to a whole number, e.g. 12.7 gives 12; skill level plays no part
			// here.
			return (int)(param_.param[4]);
		}

		/// <summary>
		/// スキル説明文取得.
		/// </summary>
		/// <returns>The skill text.</returns>
		public override string GetSkillText()
		{
			string msg = MsgManager.GetText(param_.skillTextMsgID,MsgType.ID.MSG_TYPE_CARD_SKILL);
			return MsgManager.ReplaceNum(msg,new float[]{Calc()});
		}
	}
}
