/*
 * Leader skill that builds a status buff using param[0] to param[4] as the atk, def, intelligence,
 * mnd and cool-time factors. Its targets are filtered by AttrCateFilter, it carries every name in
 * param.listBuff, and it is added to the leader's card.
 */
using System.Collections.Generic;

using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// リーダー効果　
	/// ステータスを変更
	/// </summary>
	public class BatEff_ActLeaderSkillChangeStatus : BatEff_ActLeaderSkillBase {
		
		/// <summary>
		/// 初期化メソッド
		/// </summary>
		public BatEff_ActLeaderSkillChangeStatus() {
		}
		
		/// <summary>
		/// 実行処理
		/// </summary>
		protected override bool SubUpdate(){
			
			CalcResult();
			
			return true;
		}
		
		public override void CalcResult(){
			BatEff_ActBuffChangeStatus effTmp = AddBuff<BatEff_ActBuffChangeStatus>();
			
			effTmp.atk = param_.param[0];
			effTmp.def = param_.param[1];
			effTmp.intelligence = param_.param[2];
			effTmp.mnd = param_.param[3];
			effTmp.coolTimeOffSet = param_.param[4];

			// Unlike the combined status skills, this one narrows the targets with AttrCateFilter.
			effTmp.listTargetBw = AttrCateFilter(GetTarget());
			
			// A new list built from listBuff, so later edits to either list do not affect the
			// other.
			effTmp.listBuffName = new List<string>(param.listBuff);

			effTmp.Add(myCardWork_);
			
			listBuff_.Add(effTmp);
		}
	}
}
