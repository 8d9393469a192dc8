/*
 * Applies the same HP-rate blend as the attack version to pubDef, reusing finalParam, which the
 * inherited constructor sets to 1.
 */
using System.Collections.Generic;

using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// HPによって防御力を変更
	/// </summary>
	public class BatEff_ActBuffChangeDefByHpRate : BatEff_ActBuffChangeAtkByHpRate {

		public BatEff_ActBuffChangeDefByHpRate(){
		}
		
		/// <summary>
		/// 変更を行う
		/// </summary>
		public override void ChangeStatus(){
			foreach(BattleWorkCardBase card in listTargetBw_){
				// With hpRate 0.25, finalParam 1.5 and pubDef 80: 0.75×80×1.5 + 0.25×80 = 90 + 20
				// = 110.
				card.nowCardWork.pubDef = (int)( (1 - (myCardWork_.hpRate)) * card.nowCardWork.pubDef * finalParam + myCardWork_.hpRate * card.nowCardWork.pubDef);
				
				card.buffMng.listBuffName.AddRange(listBuffName);
			}
		}
	}
}
