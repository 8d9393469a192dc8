/*
 * Clears the owner's poison and paralysis buffs when it is added. On every status pass it sets
 * every abnormal flag to false and every abnormal probability to 0, including index 0.
 */
using System.Collections.Generic;

using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// 状態異常の無効化
	/// </summary>
	public class BatEff_ActBuffNoAbnormal : BatEff_ActBuffBase {
		
		public BatEff_ActBuffNoAbnormal (){
		}
		
		public override void Init(){
			base.Init();
			
			// Init runs after Add has put this buff in the manager. ClearAbnormal removes only the
			// poison and paralysis types, so this buff stays.
			myCardWork_.buffMng.ClearAbnormal();
		}
		
		/// <summary>
		/// 変更を行う
		/// </summary>
		public override void ChangeStatus(){
			for(int i=0;i<(int)AbnormalType.ID.MAX;i++){
				myCardWork_.abnormal[i] = false;
				myCardWork_.abnormalProba[i] = 0;
			}
			
			myCardWork_.buffMng.listBuffName.AddRange(listBuffName);
		}
	}
}
