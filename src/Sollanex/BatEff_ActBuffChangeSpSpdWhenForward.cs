/*
 * For targets whose guard type is FORWARD, multiplies countSkill.calcTimeOffset by finalParam,
 * which is inherited and defaults to 1. Other targets are skipped and get no buff name.
 */
using System.Collections.Generic;

using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// 前衛にいる場合の必殺スキルクールタイムを変更
	/// </summary>
	public class BatEff_ActBuffChangeSpSpdWhenForward : BatEff_ActBuffChangeAtkByHpRate {

		public BatEff_ActBuffChangeSpSpdWhenForward(){
		}
		
		/// <summary>
		/// 変更を行う
		/// </summary>
		public override void ChangeStatus(){
			foreach(BattleWorkCardBase card in listTargetBw_){
				if(!card.IsGuardType(BattleWorkCardBase.GUARD_TYPE.FORWARD))continue;
				
				// With finalParam 0.8, the offset becomes 80% of its current value.
				card.countSkill.calcTimeOffset *= finalParam;
				
				card.buffMng.listBuffName.AddRange(listBuffName);
			}
		}
	}
}
