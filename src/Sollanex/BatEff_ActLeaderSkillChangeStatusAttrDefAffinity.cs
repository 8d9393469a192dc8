/*
 * Leader skill that adds two buffs to the leader's card. The first is a status buff with factors
 * from param[0] to param[4], tagged with listBuff[0]. The second multiplies defensive affinity by
 * param[5] and is tagged with listBuff[1]. Both use unfiltered targets from GetTarget.
 */
using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// リーダー効果　
	/// ステータスを変更
	/// </summary>
	public class BatEff_ActLeaderSkillChangeStatusAttrDefAffinity : BatEff_ActLeaderSkillBase {
		
		/// <summary>
		/// 初期化メソッド
		/// </summary>
		public BatEff_ActLeaderSkillChangeStatusAttrDefAffinity() {
		}
		
		/// <summary>
		/// 実行処理
		/// </summary>
		protected override bool SubUpdate(){
			
			CalcResult();
			
			return true;
		}
		
		public override void CalcResult(){
			
			//ステータスの効果
			BatEff_ActBuffChangeStatus statusTmp = AddBuff<BatEff_ActBuffChangeStatus>();
			
			statusTmp.atk = param_.param[0];
			statusTmp.def = param_.param[1];
			statusTmp.intelligence = param_.param[2];
			statusTmp.mnd = param_.param[3];
			statusTmp.coolTimeOffSet = param_.param[4];
			
			statusTmp.listTargetBw = GetTarget();
			statusTmp.listBuffName.Add(param.listBuff[0]);
			
			statusTmp.Add(myCardWork_);
			
			listBuff_.Add(statusTmp);
			
			//ダメージアフィニティを変更
			BatEff_ActBuffChangeAttrCateDefAffinity effTmp = AddBuff<BatEff_ActBuffChangeAttrCateDefAffinity>();
			
			// With param[5] = 0.9, each accepted defensive attribute or category index is scaled
			// to 90%.
			effTmp.rate = param_.param[5];
			effTmp.listTargetBw = GetTarget();
			effTmp.listBuffName.Add(param.listBuff[1]);
			
			// Set up fully before Add, which triggers ChangeStatus for every buff on the card.
			effTmp.Add(myCardWork_);
			
			listBuff_.Add(effTmp);
		}
	}
}
