/*
 * Keeps the screen dimmed while the card status window is open. The first running Update fades to
 * 0.7 and lifts all cards, and each call then checks whether the window with cardStatusWinInnerId
 * still exists. Once it is gone, Update fades out and ends the effect.
 */
namespace Sollanex {
	/// <summary>
	/// 味方カードのステータスを表示する演出
	/// 永続的に表示する演出で使おう
	/// </summary>
	internal class BatEff_ShowCardStatus : BatEff
	{
		// 定数
		protected const float	FADE_FRAME = 0.16f;
		// サブステップ(RUNになると0から)
		protected enum STEP_SUB {
			INIT = 0,		// フェードイン
			WAIT_INPUT,		// 入力待ち
		}
		
		//================================================
		// メインコード
		//================================================
		/** コンストラクタ */
		public BatEff_ShowCardStatus()
		{
		}

		/** エフェクトの登録
		@return 成功した場合,エフェクトの番号(エフェクト削除時に利用する).<br>
		衝突した場合,-1を返す.  
		*/
		public override int Regist()
		{
			return( BattleEffectManager.SetEffect( this, BattleEffectManager.PRIORITY.HIGHT ) );		// 高優先
		}

		/** ウィンドウフェードイン. */
		public virtual void FadeIn()
		{	
			// Both sides' cards are lifted before dimming, and FadeOut returns them all with
			// GlobalToLocalAll.
			CardBattle.cardMng.enemyMng.LocalToGlobalAll();
			CardBattle.cardMng.playerMng.LocalToGlobalAll();
			
			CardBattle.uiBtl.uiFader.SetFade( true, 0.0f, 0.7f, FADE_FRAME, UIGameFader.TYPE.NORMARL );
		}
		
		/** ウィンドウフェードアウト. */
		public virtual void FadeOut()
		{
			CardBattle.cardMng.GlobalToLocalAll();
			
			CardBattle.uiBtl.uiFader.SetFade( false, 0.7f, 0.0f, FADE_FRAME, UIGameFader.TYPE.NORMARL );
		}

		/** 更新
		@return 終了時にtrue.  
		*/
		public override bool Update()
		{
			if( !isRun ){
				return isEnd;
			}
			
			if( step_.IsSubStep( (int)STEP_SUB.INIT ) ){
				// ウインドウ表示
				FadeIn();
				
				step_.subStep = (int)STEP_SUB.WAIT_INPUT;
			}

			// 入力待ち
			if( step_.IsSubStep( (int)STEP_SUB.WAIT_INPUT ) ){
				// This check runs in the same call as INIT, so if the window does not exist yet,
				// the effect fades in and out at once.
				if( !UIManager.IsExist( CardBattle.uiBtl.cardStatusWinInnerId ) ){
					// ウインドウ消す
					FadeOut();
					
					step_.step = (int)STEP.END;
				}
			}
			
			step_.FxIncSubTime();
			
			return isEnd;
		}
	}
}
