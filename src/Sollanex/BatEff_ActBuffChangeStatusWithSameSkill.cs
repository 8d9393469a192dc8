/*
 * Counts the cards in listTargetBw_ whose leader skill ID equals skillIDName. It then applies the
 * status formula with num × calcWithSkill added to every factor of every target.
 */
using System.Collections.Generic;

using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// 同じスキルを持っているカードの数に応じて強くなる効果
	/// </summary>
	public class BatEff_ActBuffChangeStatusWithSameSKill : BatEff_ActBuffChangeStatus {
		
		public string skillIDName { get; set; }
		
		public float calcWithSkill { get; set; }
		
		public BatEff_ActBuffChangeStatusWithSameSKill(){
			// These repeat the defaults already set by the base constructor, which runs first.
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
			int num = 0;
			
			foreach(BattleWorkCardBase card in listTargetBw_){
				if(card.cardWork.leaderSkill.skillID == skillIDName){
					num ++;
				}
			}
			
			// With 3 matching cards and calcWithSkill 0.05, calcNum is 0.15. An atk of 1.0 on base
			// pubAtk 200 then adds 30.
			float calcNum = (num * calcWithSkill);
			
			foreach(BattleWorkCardBase card in listTargetBw_){
				card.nowCardWork.pubAtk += (int)((atk-1.0f + calcNum) * card.cardWork.pubAtk);
				card.nowCardWork.pubDef += (int)((def-1.0f + calcNum) * card.cardWork.pubDef);
				card.nowCardWork.pubIntelligence += (int)((intelligence-1.0f + calcNum) * card.cardWork.pubIntelligence);
				card.nowCardWork.pubMnd += (int)((mnd-1.0f + calcNum) * card.cardWork.pubMnd);
				// calcNum also raises the spd term, on top of (coolTimeOffSet − 1).
				card.spd += (coolTimeOffSet - 1.0f + calcNum) * card.cardWork.pubSpd;
				
				card.buffMng.listBuffName.AddRange(listBuffName);
			}
		}
	}
}
