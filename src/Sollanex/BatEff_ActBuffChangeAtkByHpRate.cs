/*
 * Blends each target's attack between unchanged and scaled by finalParam according to the owner's
 * hpRate: pubAtk × ((1 − hpRate) × finalParam + hpRate).
 */
using System.Collections.Generic;

using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// HPによって攻撃力を変更
	/// </summary>
	public class BatEff_ActBuffChangeAtkByHpRate : BatEff_ActBuffBase {
		
		public float finalParam { get; set; }

		public BatEff_ActBuffChangeAtkByHpRate (){
			// With finalParam 1, the formula returns pubAtk for any hpRate.
			finalParam = 1;
		}
		
		/// <summary>
		/// 変更を行う
		/// </summary>
		public override void ChangeStatus(){
			foreach(BattleWorkCardBase card in listTargetBw_){
				// With hpRate 0.5, finalParam 2 and pubAtk 100: 0.5×100×2 + 0.5×100 = 150. The int
				// cast truncates any fraction.
				card.nowCardWork.pubAtk = (int)( (1 - (myCardWork_.hpRate)) * card.nowCardWork.pubAtk * finalParam + myCardWork_.hpRate * card.nowCardWork.pubAtk);
				
				card.buffMng.listBuffName.AddRange(listBuffName);
			}
		}
	}
}
