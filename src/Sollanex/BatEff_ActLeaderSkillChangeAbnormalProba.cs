/*
 * Leader skill that builds a ChangeAbnormalProba buff with param[0] for every abnormal type from
 * index 1. It tags the buff with the first listBuff name, adds it to the leader's own card and
 * keeps it in listBuff_.
 */
using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// リーダー効果　
	/// 状態異常になる確率を上昇させる
	/// </summary>
	public class BatEff_ActLeaderSkillChangeAbnormalProba : BatEff_ActLeaderSkillBase {
		
		/// <summary>
		/// 初期化メソッド
		/// </summary>
		public BatEff_ActLeaderSkillChangeAbnormalProba() {
		}
		
		/// <summary>
		/// 実行処理
		/// </summary>
		protected override bool SubUpdate(){
			
			CalcResult();
			
			return true;
		}
		
		public override void CalcResult(){
			
			// No listTargetBw is set, because this buff type picks its targets with GetTarget
			// inside ChangeStatus.
			BatEff_ActBuffChangeAbnormalProba effTmp = AddBuff<BatEff_ActBuffChangeAbnormalProba>();

			for(int i=1;i<(int)AbnormalType.ID.MAX;i++){
				effTmp.abnormalProba[i] = param_.param[0];
			}
			
			effTmp.listBuffName.Add(param.listBuff[0]);

			// Values are filled in before Add, because the manager runs ChangeStatus as soon as
			// the buff is added.
			effTmp.Add(myCardWork_);
			
			listBuff_.Add(effTmp);
		}
	}
}
