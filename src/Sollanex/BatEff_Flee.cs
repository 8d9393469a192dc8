/*
 * Makes a card flee. It shows a scenario message and waits for the window to close, then plays the
 * flee animation and fades the card out over 1.5 time units. At the end it sets the card's HP to
 * 0, clears its buffs, calls Flee, and removes it as the enemy manager's target if it was
 * targeted. Set must be called before the action runs, since it supplies the card and the message
 * ID.
 */
using UnityEngine;

using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// 逃亡クラス.
	/// </summary>
	public class BatEff_Flee : BatEff
	{
		protected string msgID_ = string.Empty;
		protected int winInnerID_ = -1;
		
		public BatEff_Flee()
		{	
		}

		public override int Regist()
		{
			//カードの演出等は、最上位に登録.
			BattleEffectManager.SetEffect(this, BattleEffectManager.PRIORITY.HIGHT);	
			return 0;
		}
		
		/// <summary>
		/// 前準備項目設定.
		/// </summary>
		///<param name="_card">カード</param>
		///<param name="_msgID">カード呪文.</param>
		public void Set(BattleWorkCardBase _card, string _msgID)
		{
			myCardWork_ = _card;
			msgID_ = _msgID;
		}
		
		public override bool Update () 
		{
			string msg = string.Empty;

			if (false == isRun)
			{
				return isEnd;
			}
			
			/// <summary>
			/// 初期化.
			/// </summary>
			if (step_.IsSubStep(0))
			{
				// メッセージ窓を開く.
				msg = MsgManager.GetText(msgID_, MsgType.ID.MSG_TYPE_SCENARIO);
				// The window ID is kept so that sub-step 1 can poll for the window to close.
				winInnerID_ = UIBattleMsgWindow.Open(msg, 2f, false);

				step_.subStep = 1;
			}
			
			/// <summary>
			/// メッセージを待つ.
			/// </summary>
			if (step_.IsSubStep(1) && UIWindowBase.IsClosed(winInnerID_))
			{
				myCardObj.uiCard.FxFlee();

				step_.subStep = 10;;
			}
			
			/// <summary>
			/// 逃亡フェードアウト.
			/// </summary>
			if(step_.IsSubStep(10))
			{
				// Alpha falls linearly with sub-step time: at 0.75 it is 0.5, and at 1.5 or later
				// it clamps to 0 and the flee completes.
				float alpha = 1.0f - step_.subTime / 1.5f;
				
				if (alpha <= 0f)
				{
					alpha = 0f;
					
					myCardWork_.hp = 0;
					myCardWork_.dispHp = 0;
					
					//BUFF全消し
					myCardWork_.buffMng.Clear();
					
					myCardWork_.Flee();
					
					if(CardBattle.cardMng.enemyMng.GetTargetCard() != null
					&& CardBattle.cardMng.enemyMng.GetTargetCard() == myCardObj)
					{//カードの強調を解除して戻す
						CardBattle.cardMng.enemyMng.SetTargetCard(null);
					}
					
					step_.subStep = 99;;
				}
				// アルファ設定.
				FilterManager.SetAlphaChildren(myCardObj.uiCard.gameObject, alpha);
			}
			
			/// <summary>
			/// 終了.
			/// </summary>
			if (step_.IsSubStep(99))
			{
				step_.step = (int)STEP.END;
			}
			
			step_.FxIncSubTime();
			return isEnd;
		}
	}
}
