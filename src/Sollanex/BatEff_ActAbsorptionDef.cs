/*
 * Drain variant that trades HP for defence. Each hit lowers the struck card's defence by Calc()
 * for param[2] time, and the drain result then raises the acting card's defence by the same
 * amount. The debuff takes its name from listBuff[0] and the self buff from listBuff[1].
 */
using UnityEngine;
using SolviVik;
using System.Collections.Generic;

namespace Sollanex {
/// <summary>
/// ドレイン(防御)
/// </summary>
internal class BatEff_ActAbsorptionDef : BatEff_ActAbsorptionHp {

	public BatEff_ActAbsorptionDef() {
	}

	protected override void MineSet() {
	}

	// 防御低下
	protected override void AddDmg(SolviVik.EventBase _e) {
		if( CardBattle.isEnd )
			return;

		object obj = _e.param["hitParam"];
		var result = obj as BattleWorkCalcResult.CalcResult;

		// A hit on a card that is already dead adds no debuff.
		if( result.defCardObj.bwCard.isDead )
			return;

		// 防御低下
		{
			var b = AddBuff<BatEff_ActBuffAddStatusDef>();
			b.calcVal	= -Calc();
			b.time		= param_.param[2];
			b.listTargetBw = new List<BattleWorkCardBase>{result.defCardObj.bwCard};
			b.listBuffName.Add( param.listBuff[0] );
			b.Add( result.defCardObj.bwCard );
			listBuff_.Add( b );
		}
	}
	// 回復結果を作成
	protected override void AbsorptionResult() {
		var b = AddBuff<BatEff_ActBuffAddStatusDef>();
		b.calcVal	= Calc();
		b.time		= param_.param[2];
		b.listTargetBw = new List<BattleWorkCardBase>{myCardWork_};
		b.listBuffName.Add( param.listBuff[1] );
		b.Add( myCardWork_ );
		listBuff_.Add( b );
	}

	// 数値計算
	protected override float Calc() {
		// The base amount is scaled by intelligence and truncated. Example: param 10 plus 2 per
		// level at skill level 3, with intelligence 1.5, gives (10+6)*1.5 = 24.
		return (int)((param_.param[0] + myCardWork_.skillLv * param_.param[1]) * myCardWork_.intelligence);
	}
}
}	// Sollanex
