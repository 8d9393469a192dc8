/*
 * Poison buff. Init attaches a looping effect to the owner's card. Each tick, it computes damage
 * against the owner with CalcPoisonDmg and pow, registers a BatEff_Damage for that result, shows a
 * hit effect on the card and plays a damage sound. The hit effect is created once per card
 * transform and replayed on later ticks. Add replaces any existing poison on the same card.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex {
	/// <summary>
	/// 毒状態になり、継続してダメージを受ける
	/// </summary>
	public class BatEff_ActBuffPoison : BatEff_ActBuffBase {
				
		public int pow { get; set; }
		
		public BatEff_ActBuffPoison() : base() {
			Reset();
		}
				
		public override void Init(){
			base.Init();
			
			EffectBase eff = null;
			
			eff = EffectManager.CreateEffect(myCardObj.uiCard.locCardFx.transform, param_.effect[0], myCardObj.uiCard.locCardFx.transform, true);
			eff.layerId = 1;
			
			dicEff_[eff.transform] = eff as EffectUA;
		}
		
		/// <summary>
		/// 一定時間ごとの処理
		/// </summary>
		public override void RunWithTime(){
			
			BatEff_Damage dmg = null;
			BattleCardBase defCard = null;
			EffectBase tmp = null;
			
			// The owner is both the source passed to the calculator and the card that takes the
			// damage.
			BattleWorkCardBase defCardWork = myCardWork_;
			
			defCard = CardBattle.cardMng.GetCard(defCardWork);

			// A fresh result each tick, so listResult[0] refers to this tick's damage rather than
			// an earlier one.
			result_ = new BattleWorkCalcResult();
			result_.Init();
									
			result_.Set(myCardObj, BattleWorkCalcResult.ATK_TYPE.NORMAL);
			CardBattleCalculator.CalcPoisonDmg(myCardWork_, defCardWork, pow, true, result_);
			
			//ダメージエフェクトを生成
			dmg = new BatEff_Damage();
			
			dmg.Set(defCardWork, myField_, enemyField_, true);
			dmg.Regist(result_.listResult[0]);
			
			//人に付着させるエフェクト
			if(!dicEff_.ContainsKey(defCard.uiCard.locCardFx.transform) || dicEff_[defCard.uiCard.locCardFx.transform] == null){
				
				tmp = EffectManager.CreateEffect(defCard.uiCard.locCardFx.transform, param_.effect[1], defCard.uiCard.locCardFx.transform);
				// Kept alive between ticks for reuse. Destroy later sets isAutoDestroy to true so
				// it can go.
				tmp.isAutoDestroy = false;
				
				dicEff_[defCard.uiCard.locCardFx.transform] = tmp as EffectUA;
			}else{
				
				// The effect is moved to the card's current effect position before being replayed.
				dicEff_[defCard.uiCard.locCardFx.transform].transform.position = defCard.uiCard.locCardFx.transform.position;
				
				((EffectUA)dicEff_[defCard.uiCard.locCardFx.transform]).Play();
			}
			
			GameSound.PlaySE(SoundID.ID.SE_PLAYER_DAMAGE_02);
			
		}
		
		/// <summary>
		/// カードワークに追加
		/// </summary>
		public override void Add(BattleWorkCardBase _card){
			
			//既に同じバフが発生している場合は上書き(破棄を指定するだけ)
			foreach(BatEff_ActBuffBase tmp in _card.buffMng.buffList){
				// Marking the old poison only flags it; the manager's next Update destroys it.
				if(tmp.GetType().FullName == GetType().FullName){
					tmp.isDestory = true;
				}
			}
 

			myCardWork_ = _card;
			_card.buffMng.Add(this);
			Init();
		}
	}
}
