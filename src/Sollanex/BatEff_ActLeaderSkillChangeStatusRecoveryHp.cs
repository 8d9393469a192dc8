/*
 * Leader skill applied in a single SubUpdate call that reports completion at once. It adds a
 * status-change buff aimed at GetTarget(), with attack, defence, intelligence, mind and cool-time
 * offsets from param[0] to param[4]. It also adds an HP recovery buff with maxTime from param[5]
 * and rate from param[6]; both buffs are added through the acting card.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex {
public class BatEff_ActLeaderSkillChangeStatusRecoveryHp : BatEff_ActLeaderSkillBase {
	public BatEff_ActLeaderSkillChangeStatusRecoveryHp() {
	}
	protected override bool SubUpdate() {
		CalcResult();
		return true;
	}
	public override void CalcResult() {
		BatEff_ActBuffChangeStatus buffChangeStatus = AddBuff<BatEff_ActBuffChangeStatus>();
		buffChangeStatus.atk	= param_.param[0];
		buffChangeStatus.def	= param_.param[1];
		buffChangeStatus.intelligence = param_.param[2];
		buffChangeStatus.mnd	= param_.param[3];
		buffChangeStatus.coolTimeOffSet = param_.param[4];
		buffChangeStatus.listTargetBw	= GetTarget();
		buffChangeStatus.listBuffName.Add( param.listBuff[0] );
		buffChangeStatus.Add( myCardWork_ );
		listBuff_.Add( buffChangeStatus );

		// リカバリー
		BatEff_ActBuffRecoveryHp recoveryHp = AddBuff<BatEff_ActBuffRecoveryHp>();
		recoveryHp.maxTime	= param_.param[5];
		recoveryHp.rate	= param_.param[6];
		recoveryHp.Add( myCardWork_ );
		listBuff_.Add( recoveryHp );
	}
}
} // Sollanex
