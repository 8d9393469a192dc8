/*
 * Registers at NORMAL priority and keeps running until the drag-and-drop component on this
 * effect's card reports a release; Update then clears that flag and ends the effect.
 */
namespace Sollanex {
	/// <summary>
	/// 味方同士の入れ替え演出.
	/// </summary>
	public class BatEff_ChangePlayerCard : BatEff
	{
		/** サブステップ(RUNになると0から). */
		protected enum STEP_SUB {
			STEP_MAIN = 0,	// 離されるまで待つ.
		}
		//================================================.
		// メインコード.
		//================================================.
		/** コンストラクタ */
		public BatEff_ChangePlayerCard()
		{
		}
		/** @brief	エフェクトの登録.
			@return
				成功した場合,エフェクトの番号(エフェクト削除時に利用する).
				衝突した場合,-1を返す.  */
		public override int Regist()
		{
			return( BattleEffectManager.SetEffect( this, BattleEffectManager.PRIORITY.NORMAL ) );	// 通常
		}
		
		/** 更新.
			@return
				終了時にtrue.  */
		public override bool Update() 
		{
			if( !isRun ){
				return isEnd;
			}

			if( step_.IsSubStep( (int)STEP_SUB.STEP_MAIN ) ){
				UIDragDropItemPj_BattleCard dragDrop = myCardObj.uiCard.GetComponent< UIDragDropItemPj_BattleCard >();
				// ドラッグアンドドロップの処理が終わっていたら次の行動へ
				if( dragDrop.isDragDropRelease ){
					// Clearing the flag stops the same release from being seen again the next time
					// the component is polled.
					dragDrop.ResetFlg();
					step_.step = (int)STEP.END;
				}
			}
			
			step_.FxIncSubTime();
			
			return isEnd;
		}
	}
}
