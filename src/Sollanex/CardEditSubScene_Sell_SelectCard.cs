/*
 * Builds the sell card-select screen by cloning the shared UICardEdit_SelectCardBase template
 * under panel50_Game and attaching a UICardSell_SelectCard component. The constructor resets the
 * shared sell data in Work.cardEdit.cardSell. After an end request the UI is closed and the
 * sub-scene ends once it reports closed.
 */
using System;
using UnityEngine;


namespace Sollanex
{
	/** サブシーンクラス : 売却 > カード選択 */
	public class CardEditSubScene_Sell_SelectCard : SubSceneBase
	{
		GameObject			goUI_;
		UICardSell_SelectCard	ui_;

		/// <summary>
		/// Unlike the level-up select screen, the reset here is unconditional, so each new instance
		/// starts from freshly initialised sell data.
		/// </summary>
		public CardEditSubScene_Sell_SelectCard()
		{
			// 売却外部データ初期化.
			Work.cardEdit.cardSell.Init();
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

				// Null only when panel50_Game was missing; setup is then retried on the next
				// frame.
				if( null != goUI_ )
				{
					ui_ = goUI_.AddComponent<UICardSell_SelectCard>();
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
