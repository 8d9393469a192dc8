/*
 * Resurrection skill built on the HP recovery flow. isLiveTarget_ is set to false and handed to
 * target selection. AddHp heals each result's card without checking isDead, then plays the revival
 * effect on it.
 */
using UnityEngine;

using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// 蘇生行動クラス.
	/// </summary>
	internal class BatEff_ActResurrection : BatEff_ActRecoveryHp
	{
		public BatEff_ActResurrection()
		{
			isLiveTarget_ = false;
		}

		protected override void AddHp(EventBase _e)
		{			
			if(CardBattle.isEnd == true)
			{// 以降何もしない.
				return;
			}

			object obj = _e.param["hitParam"];
			var calcParam = obj as BattleWorkCalcResult.CalcResult;

			//hp加算エフェクトを使用し数値を加算.
			BatEff_RecoveryHp hpAct = new BatEff_RecoveryHp();
			hpAct.Set(myCardWork_,myField_,enemyField_,true);
			hpAct.Regist(calcParam);

			// 子に登録.
			children_.Add(hpAct);
			
			//復活エフェクト作成.
			calcParam.defCardObj.ResurrectionFx();
			
		}
	}
}
