/*
 * Adds calcVal, truncated to an int, to each target card's pubMnd and appends this buff's names to
 * that card's buff-name list.
 */
using System.Collections.Generic;
using SolviVik;

namespace Sollanex {
	public class BatEff_ActBuffAddStatusMnd : BatEff_ActBuffAddStatusBase {

		public BatEff_ActBuffAddStatusMnd () {
		}
		
		public override void ChangeStatus() {
			foreach(BattleWorkCardBase bw in listTargetBw_){
				bw.nowCardWork.pubMnd += (int)calcVal;
				bw.buffMng.listBuffName.AddRange(listBuffName);
			}
		}
	}
}
