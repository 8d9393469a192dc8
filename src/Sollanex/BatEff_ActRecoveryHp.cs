/*
 * Healing skill that works out a heal amount from intelligence and records a result per target
 * through CardBattleCalculator.CalcRecvHp. It then spawns an effect on each result's card, and
 * that effect's event applies the heal. The order is Think for targets and amount, then
 * CalcResult, then CreateEffect, and later AddHp for each target when its effect reaches its sound
 * play time. Each heal is carried out by a child BatEff_RecoveryHp, which changes HP and shows the
 * number.
 */
using UnityEngine;

using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// Hp回復系統行動クラス.
	/// </summary>
	internal class BatEff_ActRecoveryHp : BatEff_ActSkillBase
	{
		/// <summary>
		/// Heal amount set in Think and passed by ref to CalcRecvHp for every target, so that call
		/// may change it between targets.
		/// </summary>
		protected int recoveryHp_;

		public BatEff_ActRecoveryHp()
		{
		}

		/// <summary>
		/// ダメージ計算処理結果状態を取得.
		/// </summary>
		public override void CalcResult(bool _isRunEff)
		{
			Think();

			BattleWorkCardBase targetCard = null;

			result_ = new BattleWorkCalcResult();
			result_.Init();
			result_.Set(myCardObj,BattleWorkCalcResult.ATK_TYPE.NORMAL);
			
			for(int i=0;i<listTargetBw_.Count;i++)
			{
				targetCard = listTargetBw_[i];
				// Result entries are only collected when _isRunEff is true; otherwise null is
				// passed in place of result_.
				CardBattleCalculator.CalcRecvHp(myCardWork_,targetCard,ref recoveryHp_,(true == _isRunEff) ? result_ : null);
			}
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
				CalcResult(true);
				subStep_.step = 10;
			}
			
			/// <summary>
			/// エフェクト表示.
			/// </summary>
			if(subStep_.IsStep(10))
			{
				CreateEffect();
				subStep_.step = 99;
			}
			
			if(subStep_.IsStep(99) == true)
			{
				return true;
			}
			
			return false;
		}
		
		protected virtual void AddHp(EventBase _e)
		{			
			// Once the battle has ended, no heal is applied even if an effect event still fires.
			if(CardBattle.isEnd == true)
			{// 以降何もしない.
				return;
			}

			object obj = _e.param["hitParam"];
			var calcParam = obj as BattleWorkCalcResult.CalcResult;
			
			//hp加算エフェクトを使用し数値を加算.
			if(calcParam.defCardObj.bwCard.isDead == false)
			{
				// Dead cards get no heal here; the resurrection subclass overrides this method to
				// heal them as well.
				BatEff_RecoveryHp hpAct = new BatEff_RecoveryHp();
				hpAct.Set(myCardWork_,myField_,enemyField_,true);
				hpAct.Regist(calcParam);
				
				// 子に登録.
				children_.Add(hpAct);
			}
		}

		/// <summary>
		/// エフェクト作成.
		/// </summary>
		protected override void CreateEffect()
		{
			EffectBase fx = null;
			BattleCardBase atkCard = result_.atkCardObj;
			BattleCardBase targetCard = null;
			
			atkCard.uiCard.FxAttack();

			foreach(var _result in result_.listResult)
			{
				targetCard = _result.defCardObj;
				
				if(targetCard == null){
					continue;
				}
				
				string _effID = param_.effect[0];
				
				fx = EffectManager.CreateEffect(targetCard.uiCard.locCardFx.transform, _effID,CardBattle.uiBtl.goPanel41.transform);
				
				// AddHp is timed to the effect's sound play time and receives this result entry as
				// hitParam.
				fx.AddEvent(new EventBase.EventCB(AddHp),fx.GetSePlayTime(),_result);
				
				listEffObj_.Add(fx);
			}
		}

		/// <summary>
		/// 思考.
		/// </summary>
		protected override void Think()
		{
			listTargetBw_ = GetTarget();
			recoveryHp_ = (int)Calc();
		}
		
		/// <summary>
		/// 計算.
		/// </summary>
		protected override float Calc()
		{
			double rate = (param_.param[0] + (double)myCardWork_.skillLv * param_.param[1]);
			// Example: intelligence 200, param[0]=0.5, param[1]=0.1 and skillLv 2 give a rate of
			// 0.7 and a heal of 140.
			return (int)(myCardWork_.intelligence * rate);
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
