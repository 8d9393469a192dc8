/*
 * Adds up to five stat buffs (attack, defence, intelligence, mind, speed) to each matching target.
 * SubUpdate selects targets with GetTarget, drops those failing the attribute and category filter,
 * and spawns effect[0] on each remaining card. Every effect fires AddBuff at its sound timing with
 * that card as hitParam. The skill finishes once all effects are destroyed.
 */
using UnityEngine;
using SolviVik;
using System.Collections.Generic;

namespace Sollanex {
/// <summary>
/// ステータス加算
/// </summary>
internal class BatEff_ActAddStatus : BatEff_ActSkillBase {

	public BatEff_ActAddStatus() {
		isMagic_ = false;
	}

	protected override void MineSet() {
	}

	// エフェクトUPDATER
	protected override bool SubUpdate() {
		if( subStep_.IsStep(0) ) {
			// ターゲット設定
			listTargetBw_ = GetTarget();
			listTargetBw_ = AttrCateFilter( listTargetBw_ );

			CreateEffect();

			subStep_.step = 10;
		}

		// エフェクト終了待ち
		if( subStep_.IsStep(10)  && IsEffAllDestroy() ) {
			subStep_.step = 99;
		}

		if( subStep_.IsStep(99) ) {
			return(true);
		}
		return(false);
	}

	// エフェクトを作成
	protected override void CreateEffect() {
		EffectBase		effect = null;

		// 防御者
		BattleCardBase defCardObj = null;

		// 演出作成
		foreach( BattleWorkCardBase r in listTargetBw_ ) {
			// 防御者
			defCardObj = CardBattle.cardMng.GetCard(r);

			// エフェクト作成
			{{
				string effectName = param_.effect[0];

				effect = EffectManager.CreateEffect( defCardObj.uiCard.locCardFx.transform, effectName,
				                                     CardBattle.uiBtl.goPanel41.transform );
				effect.AddEvent( AddBuff, effect.GetSePlayTime(), defCardObj.bwCard );
				listEffObj_.Add(effect);
			}}
		}
	}

	// バフ付与
	protected virtual void AddBuff(SolviVik.EventBase _e) {
		if( CardBattle.isEnd )
			return;

		object obj = _e.param["hitParam"];
		var bw = obj as BattleWorkCardBase;

		BatEff_ActBuffAddStatusBase buff = null;

		float	num	= myCardWork_.intelligence;	// 知力
		int		idx = 0;

		// param[0] to param[4] hold the attack, defence, intelligence, mind and speed amounts,
		// each multiplied by the acting card's intelligence; a zero skips that stat. param[5] is
		// the duration shared by all five.
		if( param_.param[0] != 0.0f ) {
			buff = AddBuff<BatEff_ActBuffAddStatusAtk>();
			buff.calcVal = param_.param[0] * num;
			buff.listTargetBw = new List<BattleWorkCardBase>{bw};
			// idx advances only for stats that are present, so listBuff names line up with the
			// non-zero stats in order. Example: with only defence and mind set, defence uses
			// listBuff[0] and mind uses listBuff[1].
			buff.listBuffName = new List<string>{param.listBuff[idx]}; ++idx;
			buff.time		= param_.param[5];
			// Each buff's first effect ID is taken from this skill's listEffectID[1].
			buff.param.listEffectID[0] = param_.listEffectID[1];
			buff.Add( bw );
			listBuff_.Add( buff );
		}

		if( param_.param[1] != 0.0f ) {
			buff = AddBuff<BatEff_ActBuffAddStatusDef>();
			buff.calcVal = param_.param[1] * num;
			buff.listTargetBw = new List<BattleWorkCardBase>{bw};
			buff.listBuffName = new List<string>{param.listBuff[idx]}; ++idx;
			buff.time		= param_.param[5];
			buff.param.listEffectID[0] = param_.listEffectID[1];
			buff.Add( bw );
			listBuff_.Add( buff );
		}

		if( param_.param[2] != 0.0f ) {
			buff = AddBuff<BatEff_ActBuffAddStatusInt>();
			buff.calcVal = param_.param[2] * num;
			buff.listTargetBw = new List<BattleWorkCardBase>{bw};
			buff.listBuffName = new List<string>{param.listBuff[idx]}; ++idx;
			buff.time		= param_.param[5];
			buff.param.listEffectID[0] = param_.listEffectID[1];
			buff.Add( bw );
			listBuff_.Add( buff );
		}

		if( param_.param[3] != 0.0f ) {
			buff = AddBuff<BatEff_ActBuffAddStatusMnd>();
			buff.calcVal = param_.param[3] * num;
			buff.listTargetBw = new List<BattleWorkCardBase>{bw};
			buff.listBuffName = new List<string>{param.listBuff[idx]}; ++idx;
			buff.time		= param_.param[5];
			buff.param.listEffectID[0] = param_.listEffectID[1];
			buff.Add( bw );
			listBuff_.Add( buff );
		}

		if( param_.param[4] != 0.0f ) {
			buff = AddBuff<BatEff_ActBuffAddStatusSpd>();
			buff.calcVal = param_.param[4] * num;
			buff.listTargetBw = new List<BattleWorkCardBase>{bw};
			buff.listBuffName = new List<string>{param.listBuff[idx]}; ++idx;
			buff.time		= param_.param[5];
			buff.param.listEffectID[0] = param_.listEffectID[1];
			buff.Add( bw );
			listBuff_.Add( buff );
		}
	}

	// 数値計算
	protected override float Calc() {
		// Number shown in the skill text: param[0] plus skill level times param[1], truncated;
		// e.g. 5 + 3*2 = 11.
		return (int)(param_.param[0] + myCardWork_.skillLv * param_.param[1]);
	}

	public override string GetSkillText() {
		string s = MsgManager.GetText( param_.skillTextMsgID, MsgType.ID.MSG_TYPE_CARD_SKILL );
		return MsgManager.ReplaceNum( s, Calc() );
	}
}
}	// Sollanex
