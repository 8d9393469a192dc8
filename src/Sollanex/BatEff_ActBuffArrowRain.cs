/*
 * Periodic damage buff. Each time the base-class timer calls RunWithTime, every target from
 * GetTarget gets a damage result from CalcPoisonDmg using pow, plus a hit effect on its card. The
 * damage is not applied at that moment. The effect fires AddDmg at its sound-play time, after a
 * random start delay of up to 0.3 seconds per target, and AddDmg turns the stored result into a
 * BatEff_Damage child.
 */
using System;

using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// あい先に追加ダメージ
	/// </summary>
	public class BatEff_ActBuffArrowRain : BatEff_ActBuffBase {
	
		//攻撃力
		public int pow { get; set; }
		
		/// <summary>
		/// 初期化メソッド
		/// </summary>
		public BatEff_ActBuffArrowRain(){
			
			Reset();
			
		}
		
		/// <summary>
		/// 変更を行う
		/// </summary>
		public override void ChangeStatus(){
		}
		
		
		/// <summary>
		/// 一定時間ごとの処理
		/// </summary>
		public override void RunWithTime(){
			
			EffectBase tmp = null;
			BattleCardBase defCard = null;
			
			result_ = new BattleWorkCalcResult();
			result_.Init();
			
			listTargetBw_ = GetTarget();
			
			foreach(BattleWorkCardBase defCardWork in listTargetBw_){
				
				defCard = CardBattle.cardMng.GetCard(defCardWork);
				
				result_.Set(myCardObj, BattleWorkCalcResult.ATK_TYPE.NORMAL);
				CardBattleCalculator.CalcPoisonDmg(myCardWork_, defCardWork, pow, false, result_);

				//エフェクトを生成
				tmp = EffectManager.CreateEffect(defCard.uiCard.locCardFx.transform, param_.effect[0], CardBattle.uiBtl.goPanel41.transform);
				
				// One result_ is shared by the whole loop, so the newest entry of listResult is
				// the one computed for the current target.
				tmp.AddEvent(AddDmg, tmp.GetSePlayTime(), result_.listResult[result_.listResult.Count-1]);

				tmp.delayTime = UnityEngine.Random.Range(0.0f, 0.3f);
			}
		}
		
		/// <summary>
		/// ダメージを追加
		/// </summary>
		protected void AddDmg(EventBase _e){
			// The event can fire after the battle display ended or all targets died; in that case
			// no damage is registered.
			if(Work.battle.isShowEnd || IsTargetAllDead())return;
			
			object objParam = _e.param["hitParam"];
			
			BattleWorkCalcResult.CalcResult result = objParam as BattleWorkCalcResult.CalcResult;
			
			BatEff_Damage tmp = new BatEff_Damage();
			
			tmp.Set(myCardWork_, myField_, enemyField_, true);
			tmp.Regist(result);
			
			children_.Add(tmp);
		}
	}
}
