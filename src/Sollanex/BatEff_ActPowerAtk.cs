/*
 * Physical skill attack that reuses the magic attack flow with isMagic_ cleared. Its power is
 * param[0] plus skillLv times param[1], multiplied by param[2] when guarding forward, then
 * truncated.
 */
using UnityEngine;

using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// 武技攻撃行動クラス.
	/// </summary>
	internal class BatEff_ActPowerAtk : BatEff_ActMagicAtk
	{
		public BatEff_ActPowerAtk()
		{
			isMagic_ = false;
		}
		
		/// <summary>
		/// 固有設定.
		/// </summary>
		protected override void MineSet()
		{
		}

		/// <summary>
		/// 計算.
		/// </summary>
		protected override float Calc()
		{
			float guardRate = myCardWork_.IsGuardType(BattleWorkCardBase.GUARD_TYPE.FORWARD) == true ? param_.param[2] : 1.0f;
			return (int)((param_.param[0] + (double)myCardWork_.skillLv * param_.param[1]) * guardRate);
		}
	}
}
