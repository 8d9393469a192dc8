/*
 * Revival effect for a whole field. On its first update, every non-empty card on myField_ gets the
 * revival animation, has its HP and displayed HP set to maximum, and gets a revival effect. It
 * then waits until all those effects are destroyed and ends. Regist always queues it at high
 * priority and returns 0.
 */
using UnityEngine;

using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// 全体蘇生クラス.
	/// </summary>
	public class BatEff_AllResurrection : BatEff
	{
		protected string msgID_ = string.Empty;
		protected int winInnerID_ = -1;
		
		public BatEff_AllResurrection()
		{	
		}

		public override int Regist()
		{
			Reset();
			BattleEffectManager.SetEffect(this, BattleEffectManager.PRIORITY.HIGHT);	
			return 0;
		}
		
		public override bool Update () 
		{
			if (false == isRun)
			{
				return isEnd;
			}
			
			/// <summary>
			/// 初期化.
			/// </summary>
			if (step_.IsSubStep(0))
			{
				BattleCardBase card = null;
				EffectBase fx = null;
				
				foreach(var _card in myField_.listCard)
				{
					// Only empty slots are skipped; isDead is not checked, so living cards are
					// also set to full HP.
					if(_card.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL)
					{
						continue;
					}
					
					card = CardBattle.cardMng.GetCard(_card);
					card.ResurrectionFx();

					//HPが変化していないようなので無理矢理変化.
					card.bwCard.hp = card.bwCard.hpMax;
					card.bwCard.dispHp = card.bwCard.hpMax;

					fx = EffectManager.CreateEffect(card.uiCard.locCardFx.transform, "UA_EFFECT_ID_RIZU_01",CardBattle.uiBtl.goPanel41.transform);
						
					listEffObj_.Add(fx);
				}
				
				step_.subStep = 1;
			}
			
			
			if (step_.IsSubStep(1) &&IsEffAllDestroy() == true)
			{
				step_.subStep = 99;;
			}
			/// <summary>
			/// 終了.
			/// </summary>
			if (step_.IsSubStep(99))
			{
				step_.step = (int)STEP.END;
			}
			
			step_.FxIncSubTime();
			return isEnd;
		}
	}
}
