using UnityEngine;

using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// 死亡.
	/// </summary>
	public class BatEff_Die : BatEff
	{
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public BatEff_Die()
		{
		}

		/// <summary>
		/// Regist this instance.
		/// </summary>
		public override int Regist()
		{
			// Regist does the death bookkeeping right away: it runs the drop roll, counts player
			// deaths, clears buffs and removes the AI window.
			myCardObj.uiCard.FxDie(0f);

			//ドロップ決定計算.
			myCardObj.bwCard.DropItem();

			if(false == myCardObj.bwCard.isEnemy)
			{
				Work.quest.execData.DeadCountInc(1);
			}

			//BUFF全消し
			myCardObj.bwCard.buffMng.Clear();

			// AI窓を消す.
			myCardObj.ai.Die();

			/// 割り込みが効かないので、マネージャ直で登録.
			return BattleEffectManager.SetEffect(this, BattleEffectManager.PRIORITY.NO_WAIT);
		}
		
		/// <summary>
		/// Update this instance.
		/// </summary>
		public override bool Update() 
		{
			if (false == isRun)
			{
				return isEnd;
			}
			
			// DeadFx waits until the die animation has finished.
			if (step_.IsSubStep(0) && myCardObj.uiCard.isFxPlaying_Die == false)
			{
				myCardObj.DeadFx();

				step_.step = (int)STEP.END;
			}
			
			step_.FxIncSubTime();
			return isEnd;
		}
	}
}
