/*
 * Sets the owner's PARALYSIS flag on every status pass and keeps a looping effect in dicEff_,
 * which base Destroy stops. Add marks any existing buff of exactly this class for removal before
 * adding the new one. The old buff therefore leaves on the manager's next Update, and the new one
 * replaces it.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex {
	/// <summary>
	/// 麻痺状態になる
	/// </summary>
	public class BatEff_ActBuffPararysis : BatEff_ActBuffBase {
				
		public BatEff_ActBuffPararysis() : base() {
			
		}
				
		public override void Init(){
			base.Init();
			
			EffectBase eff = null;
			
			eff = EffectManager.CreateEffect(myCardObj.uiCard.locCardFx.transform, param_.effect[0], myCardObj.uiCard.locCardFx.transform, true);
			eff.layerId = 1;
			
			// Keyed by the effect's own transform. The `as` cast stores null if the effect is not
			// an EffectUA, and Destroy skips null entries.
			dicEff_[eff.transform] = eff as EffectUA;
		}
		
		/// <summary>
		/// 変更を行う
		/// </summary>
		public override void ChangeStatus(){
			myCardWork_.abnormal[(int)AbnormalType.ID.PARALYSIS] = true;
			
			base.ChangeStatus();
		}
		
		/// <summary>
		/// カードワークに追加
		/// </summary>
		public override void Add(BattleWorkCardBase _card){
			
			//既に同じバフが発生している場合は上書き(破棄を指定するだけ)
			foreach(BatEff_ActBuffBase tmp in _card.buffMng.buffList){
				// FullName comparison matches only this exact class, not subclasses.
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
