/*
 * Applies the same HP-rate blend as the attack version to pubMnd, reusing finalParam, which
 * defaults to 1.
 */
using System.Collections.Generic;

using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// HPによって精神力を変更
	/// </summary>
	public class BatEff_ActBuffChangeMndByHpRate : BatEff_ActBuffChangeAtkByHpRate {

		public BatEff_ActBuffChangeMndByHpRate(){
		}
		
		/// <summary>
		/// 変更を行う
		/// </summary>
		public override void ChangeStatus(){
			foreach(BattleWorkCardBase card in listTargetBw_){
				// At hpRate 1, the first term is 0 and the result equals pubMnd, whatever
				// finalParam is.
				card.nowCardWork.pubMnd = (int)( (1 - (myCardWork_.hpRate)) * card.nowCardWork.pubMnd * finalParam + myCardWork_.hpRate * card.nowCardWork.pubMnd);
				
				card.buffMng.listBuffName.AddRange(listBuffName);
			}
		}
	}
}
