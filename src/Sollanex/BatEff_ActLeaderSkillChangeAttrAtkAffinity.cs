/*
 * Leader skill that builds an attack-affinity buff with rate param[0] over the cards from
 * GetTarget and adds it to the leader's card. The skill text shows the same parameter as a
 * percentage.
 */
using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// リーダー効果　
	/// 属性ごとのダメージを変更
	/// </summary>
	public class BatEff_ActLeaderSkillChangeAttrAtkAffinity : BatEff_ActLeaderSkillBase {
		
		/// <summary>
		/// 初期化メソッド
		/// </summary>
		public BatEff_ActLeaderSkillChangeAttrAtkAffinity() {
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
			// The buff's ChangeStatus iterates listTargetBw_, so targets and rate must be set
			// before Add applies it.
			effTmp.listTargetBw = GetTarget();
			
			effTmp.listBuffName.Add(param.listBuff[0]);

			effTmp.Add(myCardWork_);
			
			listBuff_.Add(effTmp);
		}

		public override string GetSkillText(){
			string text = MsgManager.GetText(param_.skillTextMsgID, MsgType.ID.MSG_TYPE_CARD_SKILL);
			
			// With param[0] = 0.8, the number put into the text is 100 − 80 = 20.
			return MsgManager.ReplaceNum(text, new float[]{100-param_.param[0]*100});
		}
	}
}
