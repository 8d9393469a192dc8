/*
 * Multiplies each target's attack affinity by rate for every attribute index 1–5 and category
 * index 1–6 that IsAttr or IsCate accepts. The buff names are recorded only on targets where at
 * least one index was changed.
 */
using System.Collections.Generic;

using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// リーダー効果
	/// 属性ごとの有効度を変更
	/// </summary>
	public class BatEff_ActBuffChangeAttrCateAtkAffinity : BatEff_ActBuffBase {

		public float rate { get; set; }
		
		public BatEff_ActBuffChangeAttrCateAtkAffinity(){
		}
		
		/// <summary>
		/// 変更を行う
		/// </summary>
		public override void ChangeStatus(){
			bool changeFlag;
			
			foreach(BattleWorkCardBase tmp in listTargetBw_){
				changeFlag = false;
				
				// Index 0 is never touched.
				for(int i=1;i<6;i++){
					if(IsAttr(i)){
						// The change is multiplicative, so stacked buffs compound: rate 1.2
						// applied twice gives 1.44.
						tmp.nowCardWork.attrAffinityAtk[i] *= rate;
						changeFlag = true;
					}
				}

				for(int i=1;i<7;i++){
					if(IsCate(i)){
						tmp.nowCardWork.cateAffinityAtk[i] *= rate;
						changeFlag = true;
					}
				}
				
				if(changeFlag){
					tmp.buffMng.listBuffName.AddRange(listBuffName);
				}
			}
		}
	}
}
