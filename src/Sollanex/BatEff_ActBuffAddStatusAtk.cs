/*
 * Adds calcVal, truncated toward zero to an int (2.9 gives 2), to each target card's attack and
 * appends this buff's names to that card's buff-name list.
 */
using System.Collections.Generic;
using SolviVik;
using UnityEngine;

namespace Sollanex {
	public class BatEff_ActBuffAddStatusAtk : BatEff_ActBuffAddStatusBase {

		public BatEff_ActBuffAddStatusAtk () {
		}
		
		public override void ChangeStatus() {
			foreach(BattleWorkCardBase bw in listTargetBw_){
				bw.nowCardWork.pubAtk += (int)calcVal;
				bw.buffMng.listBuffName.AddRange(listBuffName);
			}
		}
	}
}
