/*
 * Taunt skill that puts a provocation buff lasting Calc() on its own card and makes that card the
 * target card of its side's manager, enemy or player according to isEnemy. After setup it waits
 * until subStep_ time passes 1.0 before reporting done.
 */
using UnityEngine;

using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// 挑発行動クラス.
	/// </summary>
	internal class BatEff_ActProvocation : BatEff_ActSkillBase
	{
		public BatEff_ActProvocation()
		{
		}

		/// <summary>
		/// 設定.
		/// </summary>
		protected override void MineSet()
		{
		}

		/// <summary>
		/// 行動更新.
		/// </summary>
		protected override bool SubUpdate()
		{
			/// <summary>
			/// 準備.
			/// </summary>
			if (subStep_.IsStep(0))
			{
				BatEff_ActBuffProvocation buffAct = AddBuff<BatEff_ActBuffProvocation>();
				
				buffAct.time = Calc();
				buffAct.Add(myCardWork_);
				listBuff_.Add(buffAct);

				if(myCardWork_.isEnemy == true)
				{
					CardBattle.enemyMng.SetTargetCard(myCardObj.uiCard);
				}
				else
				{
					CardBattle.playerMng.SetTargetCard(myCardObj.uiCard);
				}

				subStep_.step = 10;
			}
			
			if (subStep_.IsStep(10) && 1.0f < subStep_.time)
			{
				subStep_.step = 99;
			}
			
			/// <summary>
			/// 終了.
			/// </summary>
			if (subStep_.IsStep(99))
			{
				return true;
			}
			
			// subStep_ time only advances here, after the step checks, so the wait in step 10
			// counts from the frame after setup.
			subStep_.IncTime();
			return false;
		}

		/// <summary>
		/// 計算.
		/// </summary>
		protected override float Calc()
		{
			// Example: param[0]=5, param[1]=0.5 and skillLv 3 give 6.5, which truncates to 6.
			return (int)(param_.param[0] + myCardWork_.skillLv * param_.param[1]);
		}
	}
}
