/*
 * Applies a heal result. Regist adds calcDamage to the target's real and displayed HP, records the
 * heal in both cards' results, shows a heal label and queues the action. Update then only waits
 * for myCardObj's damage animation to stop before ending.
 */
using UnityEngine;

using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// Hp回復演出クラス.
	/// </summary>
	public class BatEff_RecoveryHp : BatEff_Damage
	{
		public BatEff_RecoveryHp()
		{
		}

		/// <summary>
		/// Replaces the damage Regist entirely: nothing is subtracted, no death handling runs, and
		/// the HP change happens here at once instead of in Update.
		/// </summary>
		public override bool Regist(BattleWorkCalcResult.CalcResult _result)
		{
			calcResult_ = _result;
			
			calcResult_.defCardObj.bwCard.hp += calcResult_.calcDamage;
			calcResult_.defCardObj.bwCard.dispHp += calcResult_.calcDamage;

			//リザルト計算に必要なので保存.
			calcResult_.defCardObj.bwCard.AddResult(BattleWorkCardBase.RESULT_TYPE.GET_REC_HP,calcResult_.calcDamage);
			calcResult_.atkCardObj.bwCard.AddResult(BattleWorkCardBase.RESULT_TYPE.SET_REC_HP,calcResult_.calcDamage);


			DmgStrategy dStrategy = new ConcreteRecoveryHp(calcResult_.damage,calcResult_.calcDamage,Duration(1.0f),calcResult_.hitType);
			EffectManager.CreateEffectDamageLabel(calcResult_.defCardObj.uiCard.transform, dStrategy);

			//カードの演出等は、最上位に登録.
			BattleEffectManager.SetEffect(this, BattleEffectManager.PRIORITY.NO_WAIT);
			
			return true;
		}
		
		public override bool Update() 
		{
			
			if (false == isRun)
			{
				return isEnd;
			}

			if (false == myCardObj.uiCard.isFxPlaying_Damage)
			{
				step_.step = (int)STEP.END;
			}

			step_.FxIncSubTime();
			
			
			return isEnd;
		}
	}
}
