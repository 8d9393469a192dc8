/*
 * Leader skill that adds one HP recovery buff through the acting card, with maxTime from param[0],
 * rate from param[1] and the effect from effect[0].
 */
using UnityEngine;
using SolviVik;

namespace Sollanex {
public class BatEff_ActLeaderSkillRecoveryHp : BatEff_ActLeaderSkillBase {

	public BatEff_ActLeaderSkillRecoveryHp() {
	}

	protected override bool SubUpdate() {
		CalcResult();
		return true;
	}

	public override void CalcResult() {
		BatEff_ActBuffRecoveryHp buff = AddBuff<BatEff_ActBuffRecoveryHp>();
		buff.maxTime		= param_.param[0];
		buff.rate		= param_.param[1];
		buff.param.effect[0]	= param_.effect[0];
		buff.Add( myCardWork_ );
		listBuff_.Add( buff );
	}

	public override string GetSkillText() {
		string s = MsgManager.GetText( param_.skillTextMsgID, MsgType.ID.MSG_TYPE_CARD_SKILL );
		// The text number is 100 minus param[0] as a percentage: param[0] of 0.75 shows 25.
		return MsgManager.ReplaceNum( s, (100.0f) - param_.param[0]*100.0f );
	}
}
} // Sollanex
