/*
 * Healing-over-time buff. On each tick, every target from GetTarget that passes the attribute,
 * category and guard-type filters is healed by hpMax × rate through CalcRecvHp. A
 * BatEff_RecoveryHp is registered for the result, and a cached per-card effect is shown.
 */
using System.Collections.Generic;

using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// 回復バフ(数値によって回復)
	/// </summary>
	public class BatEff_ActBuffRecoveryHp : BatEff_ActBuffBase {
		
		public float rate { get; set; }
		public BattleWorkCardBase.GUARD_TYPE guardType { get; set; }
		
		public BatEff_ActBuffRecoveryHp() : base(){
			
			Reset();
			
			// NULL turns off the guard filter, so every guard type is healed.
			guardType = BattleWorkCardBase.GUARD_TYPE.NULL;
		}
		
		/// <summary>
		/// 一定時間ごとの処理
		/// </summary>
		public override void RunWithTime(){
			
			int recoveryVal = 0;
			BatEff_RecoveryHp recovery = null;
			
			
			List<BattleWorkCardBase> defCards = GetTarget();
			
			BattleCardBase defCard = null;
			EffectBase tmp = null;
			
			BattleWorkCardBase defCardWork = null;

			
			
			for(int i=0; i<defCards.Count; i++){
				defCardWork = defCards[i];
				
				if(!IsAttr(defCardWork.nowCardWork.attr) || !IsCate(defCardWork.nowCardWork.phantomCate))continue;
				
				// With guardType FORWARD, only FORWARD cards are healed; with NULL, this check
				// never skips.
				if(guardType != defCardWork.guardType && guardType != BattleWorkCardBase.GUARD_TYPE.NULL)continue;
				
				// hpMax 1000 × rate 0.05 gives 50. hpMax 500 × 0.001 gives 0.5, which truncates to
				// 0. The value is passed by ref, so CalcRecvHp can change it.
				recoveryVal = (int)(defCardWork.hpMax * rate); 
				
				// A fresh result per target, so listResult[0] is that target's heal.
				result_ = new BattleWorkCalcResult();
				result_.Init();
				
				result_.Set(myCardObj, BattleWorkCalcResult.ATK_TYPE.NORMAL);
				CardBattleCalculator.CalcRecvHp(myCardWork_, defCardWork, ref recoveryVal, result_, false);
				
				
				//回復エフェクトを生成
				recovery = new BatEff_RecoveryHp();
				
				recovery.Set(defCardWork, myField_, enemyField_, true);
				recovery.Regist(result_.listResult[0]);
				
				
				//エフェクトを付着させるヤツ
				defCard = CardBattle.cardMng.GetCard(defCardWork);

				//人に付着させるエフェクト
				if(!dicEff_.ContainsKey(defCard.uiCard.locCardFx.transform) || dicEff_[defCard.uiCard.locCardFx.transform] == null){
					
					// The effect is parented to the battle UI panel rather than the card. That is
					// why reuse copies the card's position before replaying.
					tmp = EffectManager.CreateEffect(defCard.uiCard.locCardFx.transform, param_.effect[0], CardBattle.uiBtl.goPanel41.transform);
					tmp.isAutoDestroy = false;
					
					dicEff_[defCard.uiCard.locCardFx.transform] = tmp as EffectUA;
				}else{
					
					dicEff_[defCard.uiCard.locCardFx.transform].transform.position = defCard.uiCard.locCardFx.transform.position;
					
					((EffectUA)dicEff_[defCard.uiCard.locCardFx.transform]).Play();
				}
			}
		}
	}
}
