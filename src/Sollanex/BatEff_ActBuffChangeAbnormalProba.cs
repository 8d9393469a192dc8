/*
 * Adds a per-type value from abnormalProba to the abnormal chances of each target from GetTarget
 * whose attr and phantomCate pass IsAttr and IsCate. Only those matching targets get listBuffName.
 */
using System.Collections.Generic;

using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// 状態異常になる確率を変更
	/// </summary>
	public class BatEff_ActBuffChangeAbnormalProba : BatEff_ActBuffBase {
		
		public float[] abnormalProba {
			get{return abnormalProba_;}
			set{abnormalProba_ = value;}
		}
		
		public BatEff_ActBuffChangeAbnormalProba(){
			// The array is sized to AbnormalType.ID.MAX. Index 0 is skipped here and in
			// ChangeStatus, so it stays 0 and is never added.
			abnormalProba_ = new float[(int)AbnormalType.ID.MAX];
			
			for(int i=1;i<(int)AbnormalType.ID.MAX;i++){
				abnormalProba[i] = 0;
			}
		}
		
		/// <summary>
		/// 変更を行う
		/// </summary>
		public override void ChangeStatus(){
			List<BattleWorkCardBase> listTarget = GetTarget();

			foreach(BattleWorkCardBase card in listTarget){
				if(IsAttr(card.nowCardWork.attr) && IsCate(card.nowCardWork.phantomCate)){
					for(int i=1;i<(int)AbnormalType.ID.MAX;i++){
						// Addition, not multiplication, so two such buffs on one target stack by
						// their sum.
						card.nowCardWork.abnormalProba[i] += abnormalProba_[i];
					}
					
					card.buffMng.listBuffName.AddRange(listBuffName);
				}
			}
		}
		
		//有効度に掛ける乗数
		private float[] abnormalProba_;
	}
}
