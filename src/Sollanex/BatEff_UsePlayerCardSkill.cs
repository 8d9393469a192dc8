/*
 * Handles skill use from the card menu. Regist fades in the card's actionSkill and queues the
 * effect at HIGHT priority, and a button callback then ends it.
 */
using System;

namespace Sollanex {
	/// <summary>
	/// カードメニューでスキルをを使う演出.
	/// </summary>
	public class BatEff_UsePlayerCardSkill : BatEff
	{
		//======================================================
		// メインコード
		//======================================================
		/** コンストラクタ */
		public BatEff_UsePlayerCardSkill()
		{
		}
		/** エフェクトの登録
		@return 成功した場合,エフェクトの番号(エフェクト削除時に利用する).<br>
		衝突した場合,-1を返す.  
		*/
		public override int Regist()
		{
			// 使用可能回数とか見る.
			if( !myCardWork_.countSkill.isCanUse ){
				// With no uses left, nothing is faded in or queued.
				return -1;
			}
			
			myCardObj.actionSkill.FadeIn();
			
			// 高優先
			return( BattleEffectManager.SetEffect( this, BattleEffectManager.PRIORITY.HIGHT ) );	
		}

		/** コールバック
		@param	_e	イベントハンドル.
		*/
		private void OnClickEventUseSkill( SolviVik.EventBase _e )
		{
			if( _e.name.Equals( UIBattleUseSkillWindow.UI_BTN_R_EVENT_NAME ) ) {
				myCardObj.bwCard.countSkill.Aria();
			}
			else {
				myCardObj.actionSkill.FadeOut();
			}
			
			// Every event ends the effect, whichever branch ran.
			step_.step = (int)STEP.END;
		}
	}
}
