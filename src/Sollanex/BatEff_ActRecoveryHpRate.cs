/*
 * Percentage heal variant. It keeps the same flow as the intelligence-based heal, but the rate
 * multiplies the caster's maximum HP, e.g. hpMax 1000 at rate 0.15 heals 150.
 */
using UnityEngine;

using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// Hp回復系(％)統行動クラス.
	/// </summary>
	internal class BatEff_ActRecoveryHpRate : BatEff_ActRecoveryHp
	{
		public BatEff_ActRecoveryHpRate()
		{
		}

		/// <summary>
		/// 計算.
		/// </summary>
		protected override float Calc()
		{
			double rate = (param_.param[0] + (double)myCardWork_.skillLv * param_.param[1]);
			return (int)(myCardWork_.hpMax * rate);
		}
	}
}
