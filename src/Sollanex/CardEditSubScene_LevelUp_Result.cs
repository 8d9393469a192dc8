/*
 * Builds the level-up result screen by cloning the UICardLevelUp_Result template under
 * panel50_Game and attaching a UICardLevelUp_Result component. After an end request it closes the
 * UI and returns true once the UI reports closed. Destroy removes the clone and clears both
 * references.
 */
using System;
using UnityEngine;


namespace Sollanex
{
	/** サブシーンクラス : 強化 > 結果 */
	public class CardEditSubScene_LevelUp_Result : SubSceneBase
	{
		GameObject goUI_;
		UICardLevelUp_Result ui_;

		public CardEditSubScene_LevelUp_Result()
		{
			// リソース読み込みは不要
		}

		/** 破棄処理 */
		public override void Destroy()
		{
			UnityEngine.Object.Destroy( goUI_ );
			goUI_ = null;
			ui_ = null;
		}

		/** 毎フレーム更新. return == true で終了 */
		public override bool Update()
		{
			if( null == ui_ )
			{
				// 共通UI構成
				if( null == goUI_ )
				{
					GameObject goSrc = GameObject.Find( "ResourceGameObject" ).transform.SafeFindChildren( "UICardLevelUp_Result" ).SafeGetGameObject();
					GameObject goPanel = GameObject.Find( "panel50_Game" );
					// テンプレートデータから生成して親の下に配置.
					if( null != goPanel )
					{
						goUI_ = SolviVik.GameObjectUtil.SafeInstantiate( goSrc );
						goPanel.transform.SafeAddChild( goUI_ );
					}
				}

				// If panel50_Game was not found, goUI_ is null and the build is retried on the
				// next Update.
				if( null != goUI_ )
				{
					ui_ = goUI_.AddComponent<UICardLevelUp_Result>();
					goUI_.SetActive( true );
				}
			}

			// 終了リクエストあり
			if( isReqEnd_ )
			{
				// While the UI reports opened, Close is called again each frame; isEnd_ waits
				// until it reports closed.
				if( null != ui_ && ui_.isOpened )
				{
					ui_.Close();
				}

				//閉じ終わったら自分終了
				if( null == ui_ || ui_.isClosed )
				{
					isEnd_ = true;
				}
			}

			return isEnd_;
		}
	}
}
