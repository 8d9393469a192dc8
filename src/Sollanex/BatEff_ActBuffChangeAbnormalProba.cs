using System.Collections.Generic;

using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// 状態異常になる確率を変更
	/// </summary>
	public class BatEff_ActBuffChangeAbnormalProba : BatEff_ActBuffBase {
		
		/// <summary>
		/// Indices 1 to 3 are used. Index 0 is never written here.
		/// </summary>
		public float[] abnormalProba {
			get{return abnormalProba_;}
			set{abnormalProba_ = value;}
		}
		
		public BatEff_ActBuffChangeAbnormalProba(){
			abnormalProba_ = new float[4];
			
			for(int i=1;i<4;i++){
				abnormalProba[i] = 0;
			}
		}
		
		/// <summary>
		/// 変更を行う
		/// </summary>
		public override void ChangeStatus(){
			List<BattleWorkCardBase> card = GetTarget();

			foreach(BattleWorkCardBase tmp in card){
				// Only targets whose attribute and category pass this buff's filter are changed.
				if(IsAttr(tmp.nowCardWork.attr) && IsCate(tmp.nowCardWork.phantomCate)){
					for(int i=1;i<4;i++){
						// Additive, so several of these buffs stack by summing their values.
						tmp.nowCardWork.abnormalProba[i] += abnormalProba_[i];
					}
					
					tmp.buffMng.listBuffName.AddRange(listBuffName);
				}
			}
		}
		
		//有効度に掛ける乗数
		private float[] abnormalProba_;
	}
}
