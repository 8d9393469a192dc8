/*
 * Does the same as the attack-affinity buff it inherits rate from, but writes the defensive tables
 * attrAffinityDef and cateAffinityDef.
 */
using System.Collections.Generic;

using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// リーダー効果
	/// 属性ごとの有効度を変更
	/// </summary>
	public class BatEff_ActBuffChangeAttrCateDefAffinity : BatEff_ActBuffChangeAttrCateAtkAffinity {
		
		public BatEff_ActBuffChangeAttrCateDefAffinity(){
		}
		
		/// <summary>
		/// 変更を行う
		/// </summary>
		public override void ChangeStatus(){
			bool changeFlag;
			
			foreach(BattleWorkCardBase tmp in listTargetBw_){
				changeFlag = false;
				
				// Attribute indices 1–5 and category indices 1–6; index 0 of each table is left
				// alone.
				for(int i=1;i<6;i++){
					if(IsAttr(i)){
						tmp.nowCardWork.attrAffinityDef[i] *= rate;
						changeFlag = true;
					}
				}

				for(int i=1;i<7;i++){
					if(IsCate(i)){
						tmp.nowCardWork.cateAffinityDef[i] *= rate;
						changeFlag = true;
					}
				}
				
				// A target with no matching attribute or category gets no buff name.
				if(changeFlag){
					tmp.buffMng.listBuffName.AddRange(listBuffName);
				}
			}
		}
	}
}
