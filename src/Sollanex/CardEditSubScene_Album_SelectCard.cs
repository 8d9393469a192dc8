/*
 * Builds the album card-select screen on the first Update that finds panel50_Game, by cloning the
 * UICardEdit_SelectCardBase template under it and attaching a UICardAlbum_SelectCard component.
 * After an end request it closes that UI and returns true only once the UI reports closed. Destroy
 * removes the clone.
 */
using System;
using UnityEngine;


namespace Sollanex
{
	/** サブシーンクラス : アルバム > 閲覧 > カード選択 */
	public class CardEditSubScene_Album_SelectCard : SubSceneBase
	{
		GameObject			goUI_;
		UICardAlbum_SelectCard	ui_;

		public CardEditSubScene_Album_SelectCard()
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

				// If panel50_Game was missing, goUI_ is still null here, so setup is simply tried
				// again on the next frame.
				if( null != goUI_ )
				{
					ui_ = goUI_.AddComponent<UICardAlbum_SelectCard>();
					goUI_.SetActive( true );
				}
			}

			// 終了リクエストあり
			if( isReqEnd_ )
			{
				// Close is called on every frame the UI still reports opened, and isEnd_ is set
				// only after it reports closed; with no UI built, the sub-scene ends at once.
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
