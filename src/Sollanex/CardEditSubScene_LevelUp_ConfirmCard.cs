/*
 * Builds the level-up confirmation screen by cloning the UICardLevelUp_ConfirmCard template under
 * panel50_Game and attaching a matching component. After an end request it closes the UI and
 * returns true once the UI reports closed. Destroy removes the clone.
 */
using System;
using UnityEngine;


namespace Sollanex
{
	/** サブシーンクラス : 強化 > 確認 */
	public class CardEditSubScene_LevelUp_ConfirmCard : SubSceneBase
	{
		GameObject goUI_;
		UICardLevelUp_ConfirmCard ui_;

		public CardEditSubScene_LevelUp_ConfirmCard()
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
					GameObject goSrc = GameObject.Find( "ResourceGameObject" ).transform.SafeFindChildren( "UICardLevelUp_ConfirmCard" ).SafeGetGameObject();
					GameObject goPanel = GameObject.Find( "panel50_Game" );
					// テンプレートデータから生成して親の下に配置.
					if( null != goPanel )
					{
						goUI_ = SolviVik.GameObjectUtil.SafeInstantiate( goSrc );
						goPanel.transform.SafeAddChild( goUI_ );
					}
				}

				// Still null if the panel was missing, in which case the build is tried again on
				// the next frame.
				if( null != goUI_ )
				{
					ui_ = goUI_.AddComponent<UICardLevelUp_ConfirmCard>();
					goUI_.SetActive( true );
				}
			}

			// 終了リクエストあり
			if( isReqEnd_ )
			{
				// Close is repeated while the UI reports opened; the sub-scene ends only after it
				// reports closed, or at once if no UI exists.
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
