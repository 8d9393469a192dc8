/*
 * Adds calcVal, truncated to an int, to each target card's defence and appends this buff's names
 * to that card's buff-name list.
 */
using System.Collections.Generic;
using SolviVik;

namespace Sollanex {
	public class BatEff_ActBuffAddStatusDef : BatEff_ActBuffAddStatusBase {

		public BatEff_ActBuffAddStatusDef () {
		}
		
		public override void ChangeStatus() {
			foreach(BattleWorkCardBase bw in listTargetBw_){
				bw.nowCardWork.pubDef += (int)calcVal;
				bw.buffMng.listBuffName.AddRange(listBuffName);
			}
		}
	}
}
