/*
 * Adds to each target's current stats a share of its base stats in cardWork: (factor − 1) × base.
 * With atk 1.2 and a base pubAtk of 100, pubAtk gains 20; a factor of 1.0 adds nothing.
 */
using System.Collections.Generic;

using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// ステータスの変更
	/// </summary>
	public class BatEff_ActBuffChangeStatus : BatEff_ActBuffBase {
		
		public float atk { get; set; }
		public float def { get; set; }
		public float intelligence { get; set; }
		public float mnd { get; set; }
		public float coolTimeOffSet { get; set; }
		
		public BatEff_ActBuffChangeStatus(){
			atk = 1.0f;
			def = 1.0f;
			intelligence = 1.0f;
			mnd = 1.0f;
			coolTimeOffSet = 0.0f;
		}
		
		/// <summary>
		/// 変更を行う
		/// </summary>
		public override void ChangeStatus(){
			foreach(BattleWorkCardBase card in listTargetBw_){
				
				// Because the share comes from cardWork rather than nowCardWork, several buffs add
				// linearly: two 1.2 buffs on base 100 give +40, not +44.
				card.nowCardWork.pubAtk += (int)((atk-1.0f) * card.cardWork.pubAtk);
				card.nowCardWork.pubDef += (int)((def-1.0f) * card.cardWork.pubDef);
				card.nowCardWork.pubIntelligence += (int)((intelligence-1.0f) * card.cardWork.pubIntelligence);
				card.nowCardWork.pubMnd += (int)((mnd-1.0f) * card.cardWork.pubMnd);
				// Uses the same rule with coolTimeOffSet. At its default of 0, this subtracts the
				// full base pubSpd; at 1, spd is unchanged.
				card.spd += (coolTimeOffSet - 1.0f) * card.cardWork.pubSpd;
				
				card.buffMng.listBuffName.AddRange(listBuffName);
			}
		}
	}
}
