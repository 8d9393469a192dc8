/*
 * Multiplies the owning card's physicsAffinity and magicAffinity by this buff's two factors. Only
 * myCardWork_ is affected; listTargetBw_ is not used.
 */
using System.Collections.Generic;

using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// 被ダメージ変更
	/// </summary>
	public class BatEff_ActBuffChangeDmg : BatEff_ActBuffBase {
		
		public float physicsAffinity { get; set; }
		public float magicAffinity { get; set; }
		
		/// <summary>
		/// Both factors are float auto-properties and start at 0. An unset factor therefore
		/// multiplies the owner's affinity to 0.
		/// </summary>
		public BatEff_ActBuffChangeDmg(){
		}
		
		/// <summary>
		/// 変更を行う
		/// </summary>
		public override void ChangeStatus(){
			myCardWork_.physicsAffinity *= physicsAffinity;
			myCardWork_.magicAffinity *= magicAffinity;
			
			myCardWork_.buffMng.listBuffName.AddRange(listBuffName);
		}
	}
}
