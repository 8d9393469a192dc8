/*
 * Leader skill that also finishes in one SubUpdate call. It builds one status-change buff from
 * param[0] to param[4], with param[5] as calcWithSkill and this skill's ID as skillIDName. The
 * buff targets GetTarget() narrowed by the attribute and category filter, and gets a fresh list
 * holding every name in param.listBuff.
 */
using UnityEngine;
using SolviVik;
using System.Collections.Generic;

namespace Sollanex {
public class BatEff_ActLeaderSkillChangeStatusWithSameSkill : BatEff_ActLeaderSkillBase {

	public BatEff_ActLeaderSkillChangeStatusWithSameSkill() {
	}

	protected override bool SubUpdate() {
		CalcResult();
		return true;
	}

	public override void CalcResult() {
		BatEff_ActBuffChangeStatusWithSameSKill buffChangeStatus = AddBuff<BatEff_ActBuffChangeStatusWithSameSKill>();
		buffChangeStatus.atk	= param_.param[0];
		buffChangeStatus.def	= param_.param[1];
		buffChangeStatus.intelligence	= param_.param[2];
		buffChangeStatus.mnd	= param_.param[3];
		buffChangeStatus.coolTimeOffSet	= param_.param[4];

		buffChangeStatus.calcWithSkill	= param_.param[5];
		buffChangeStatus.skillIDName	= param.skillID;

		buffChangeStatus.listTargetBw	= AttrCateFilter( GetTarget() );
		buffChangeStatus.listBuffName	= new System.Collections.Generic.List<string>(param.listBuff);
		buffChangeStatus.Add( myCardWork_ );
		listBuff_.Add( buffChangeStatus );
	}
}
} // Sollanex
