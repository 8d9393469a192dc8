/*
 * Shows the startup splash and copies GameMain.startupProgress into its loading gauge every frame.
 */
using UnityEngine;

namespace Sollanex
{
/*** ゲーム開始時のスプラッシュ画面 ***/
public class UIStartup : UIBase
{
	private UIProgressBar gaugeLoading_;

	/****< Unity標準メソッド >****/
	/***** UIフレーム更新 *****/
	protected override void
	Update()
	{
		UpdateGauge();
	}

	private void
	UpdateGauge()
	{
		// Skips the update when the gauge was not found.
		if ( null == gaugeLoading_ ) {
			return;
		}
		gaugeLoading_.value = GameMain.startupProgress;
	}
	
	/***** ゲームオブジェクト生成 *****/
	protected override void
	Awake()
	{
		CreateUI();
	}
	
	private void
	CreateUI()
	{	//ＵＩ生成
		gaugeLoading_ = base.transform.SafeGetComponentInChildren< UIProgressBar >( "gaugeLoading" );
		gaugeLoading_.value = 0f;
	}
}

}	//namespace Sollanex
