/*
 * Leader skill that adds two buffs to the leader's card. The first is a status buff with factors
 * from param[0] to param[4] over the cards from GetTarget. The second raises every abnormal chance
 * from index 1 by param[5]. Both carry the first listBuff name and are kept in listBuff_.
 */
using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// リーダー効果　
	/// ステータスを変更
	/// </summary>
	public class BatEff_ActLeaderSkillChangeStatusAbnormalProba : BatEff_ActLeaderSkillBase {
		
		/// <summary>
		/// 初期化メソッド
		/// </summary>
		public BatEff_ActLeaderSkillChangeStatusAbnormalProba() {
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
			statusTmp.listBuffName.Add(param.listBuff[0]);
			statusTmp.listTargetBw = GetTarget();
			
			statusTmp.Add(myCardWork_);
			
			listBuff_.Add(statusTmp);
			
			
			//状態異常の確率の効果
			
			BatEff_ActBuffChangeAbnormalProba abnormalTmp = AddBuff<BatEff_ActBuffChangeAbnormalProba>();

			for(int i=1;i<(int)AbnormalType.ID.MAX;i++){
				// The same value goes to every abnormal type; index 0 is untouched.
				abnormalTmp.abnormalProba[i] = param_.param[5];
			}
			
			abnormalTmp.listBuffName.Add(param.listBuff[0]);
			
			// Each manager Add reruns ChangeStatus for every buff the card holds, so the status
			// buff added above is applied again here.
			abnormalTmp.Add(myCardWork_);
			
			listBuff_.Add(abnormalTmp);
		}
	}
}
