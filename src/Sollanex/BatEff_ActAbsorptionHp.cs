/*
 * Drains HP through a step machine in SubUpdate. It computes the result and plays a hit effect on
 * each defender. Once those effects are gone it draws a locus from every target back to the acting
 * card. When all loci end, it plays effect[1] on the acting card and heals. The step checks run in
 * order within one call, so step 0 can fall straight into the step 10 check. AbsorptionResult is
 * the override point; the defence variant replaces the heal with buffs.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex {
/// <summary>
/// ドレイン(hp)
/// </summary>
internal class BatEff_ActAbsorptionHp : BatEff_ActSkillBase {

	public BatEff_ActAbsorptionHp() {
		isMagic_ = false;
	}

	protected override void MineSet() {
	}

	// エフェクトUPDATER
	protected override bool SubUpdate() {
		EffectBase effect = null;

		if( subStep_.IsStep(0) ) {
			CalcResult(true);
			myCardObj.uiCard.FxAttack();
			CreateEffect();
			subStep_.step = 10;
		}

		// エフェクト終了待ち
		if( subStep_.IsStep(10)  && IsEffAllDestroy() ) {
			// エフェクトオブジェクト作成
			for(int i=0; i<listTargetBw_.Count; ++i ) {
				CreateSkillLocus<BatEffParts_TargetLocusSkill>( CardBattle.cardMng.GetCard(listTargetBw_[i]), myCardObj, (AttrType.ID)myCardWork_.attr, myCardObj.bwCard.intelligence );
			}

			subStep_.step = 20;
		}

		// 軌道が動き終わったら
		if( subStep_.IsStep(20) && IsEndAtkLocus() ) {
			effect = EffectManager.CreateEffect(myCardObj.uiCard.locCardFx.transform, param_.effect[1],
			                                    CardBattle.uiBtl.goPanel41.transform);
			listEffObj_.Add(effect);

			AbsorptionResult();

			subStep_.step = 99;
		}

		if( subStep_.IsStep(99) ) {
			return(true);
		}
		return(false);
	}




	// HP回復
	protected virtual void AbsorptionResult() {
		var calcResult = new BattleWorkCalcResult();
		calcResult.Init();
		calcResult.Set( myCardObj, BattleWorkCalcResult.ATK_TYPE.NORMAL );

		// 回復HPを決める項目計算
		int recvHp = (int)(sumDmg_ * param_.listParam[2]);
		CardBattleCalculator.CalcRecvHp(myCardWork_, myCardWork_, ref recvHp, calcResult);

		// 回復演出作成
		var recv = new BatEff_RecoveryHp();
		recv.Set( myCardWork_, myField_, enemyField_, true );
		recv.Regist( calcResult.listResult[0] );
		// The recovery is added as a child effect built from the first calculated result.
		children_.Add(recv);
	}

	// エフェクトを作成
	protected override void CreateEffect() {
		EffectBase effect = null;

		// 攻撃者
		BattleCardBase atkCardObj = result_.atkCardObj;
		BattleCardBase defCardObj = null;

		// 全体演出
		atkCardObj.uiCard.FxAttack();

		// 演出作成
		foreach( var r in result_.listResult ) {
			// 防御者
			defCardObj = r.defCardObj;

			// エフェクト作成
			{{
				string effectName = param_.effect[0];

				effect = EffectManager.CreateEffect( defCardObj.uiCard.locCardFx.transform, effectName,
				                                     CardBattle.uiBtl.goPanel41.transform );
				// The result entry r is attached to the event fired at the sound timing and
				// reaches AddDmg as hitParam.
				effect.AddEvent( AddDmg, effect.GetSePlayTime(), r );
				listEffObj_.Add(effect);
			}}
		}
	}

	// 数値計算
	protected override float Calc() {
		return (int)(param_.param[0] + myCardWork_.skillLv * param_.param[1]);
	}

	public override string GetSkillText() {
		string s = MsgManager.GetText( param_.skillTextMsgID, MsgType.ID.MSG_TYPE_CARD_SKILL );
		return MsgManager.ReplaceNum( s, Calc() );
	}
}
}	// Sollanex
