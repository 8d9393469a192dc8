/*
 * Overrides CalcResult with the same steps as its parent: an attack-affinity buff with rate
 * param[0] over GetTarget, added to the leader's card. GetSkillText is inherited unchanged.
 */
using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// リーダー効果　
	/// 属性ごとのダメージを変更
	/// </summary>
	public class BatEff_ActLeaderSkillChangeCateAtkAffinity : BatEff_ActLeaderSkillChangeAttrAtkAffinity {
		/// <summary>
		/// 初期化メソッド
		/// </summary>
		public BatEff_ActLeaderSkillChangeCateAtkAffinity() {
		}
		
		/// <summary>
		/// 実行処理
		/// </summary>
		protected override bool SubUpdate(){
			
			CalcResult();
			
			return true;
		}
		
		public override void CalcResult(){
			BatEff_ActBuffChangeAttrCateAtkAffinity effTmp = AddBuff<BatEff_ActBuffChangeAttrCateAtkAffinity>();


			effTmp.rate = param_.param[0];
			// Rate and targets are assigned before Add because the buff takes effect during Add.
			effTmp.listTargetBw = GetTarget();

			effTmp.listBuffName.Add(param.listBuff[0]);

			effTmp.Add(myCardWork_);
			
			listBuff_.Add(effTmp);
		}
	}
}
