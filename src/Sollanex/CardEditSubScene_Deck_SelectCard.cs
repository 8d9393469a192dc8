/*
 * Builds the deck equipment card-select screen by cloning the shared UICardEdit_SelectCardBase
 * template under panel50_Game and attaching a UICardEditDeck_SelectCard component. After an end
 * request it closes that UI and finishes once the UI reports closed. Destroy removes the clone and
 * drops both references.
 */
using System;
using UnityEngine;


namespace Sollanex
{
	/** サブシーンクラス : デッキ > 装備カード選択 */
	public class CardEditSubScene_Deck_SelectCard : SubSceneBase
	{
		GameObject			goUI_;
		UICardEditDeck_SelectCard	ui_;

		public CardEditSubScene_Deck_SelectCard()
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
					GameObject goSrc = GameObject.Find( "ResourceGameObject" ).transform.SafeFindChildren( "UICardEdit_SelectCardBase" ).SafeGetGameObject();
					GameObject goPanel = GameObject.Find( "panel50_Game" );
					// テンプレートデータから生成して親の下に配置.
					if( null != goPanel )
					{
						goUI_ = SolviVik.GameObjectUtil.SafeInstantiate( goSrc );
						goPanel.transform.SafeAddChild( goUI_ );
					}
				}

				// Reached with goUI_ still null when panel50_Game was not found, so the build is
				// retried on the next Update.
				if( null != goUI_ )
				{
					// The same template serves the other card-select sub-scenes; only the
					// component attached here differs.
					ui_ = goUI_.AddComponent<UICardEditDeck_SelectCard>();
					goUI_.SetActive( true );
				}
			}

			// 終了リクエストあり
			if( isReqEnd_ )
			{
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
