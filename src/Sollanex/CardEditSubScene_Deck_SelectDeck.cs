/*
 * Shows the deck list over several frames. One Update clones the UICardEditDeck_SelectDeck
 * template under panel50_Game, a later one attaches the component, activates the root and calls
 * Open. An end request closes the UI, then deactivates the root and sets isEnd_. Init clears both
 * end flags, so the same instance can run again and reopen the kept UI.
 */
using UnityEngine;


namespace Sollanex
{
	/** サブシーンクラス : デッキ > カード一覧 */
	public class CardEditSubScene_Deck_SelectDeck : SubSceneBase
	{
		public enum TWEEN_TYPE { CLOSE = 1, OPEN = 2 }	// UICardEditDeck_SelectDeck の開閉トゥイーングループ.

		GameObject goUI_;
		UICardEditDeck_SelectDeck ui_;

		public CardEditSubScene_Deck_SelectDeck()
		{
			// リソース読み込みは不要
		}

		public override void Init()
		{
			isReqEnd_ = false;
			isEnd_ = false;
		}

		/** 破棄処理 */
		public override void Destroy()
		{
			SolviVik.GameObjectUtil.SafeDestroy( goUI_ );
			ui_ = null;
		}

		/** 毎フレーム更新. return == true で終了 */
		public override bool Update()
		{
			if( null == goUI_ )
			{
				// 共通UI構成
				GameObject goSrc = GameObject.Find( "ResourceGameObject" ).transform.SafeFindChildren( "UICardEditDeck_SelectDeck" ).SafeGetGameObject();
				GameObject goPanel = GameObject.Find( "panel50_Game" );
				// テンプレートデータから生成して親の下に配置.
				if( null != goPanel )
				{
					goUI_ = SolviVik.GameObjectUtil.SafeInstantiate( goSrc );
					goPanel.transform.SafeAddChild( goUI_ );
				}
			}
			else
			{
				if( null == ui_ )
				{
					// The component is attached on a later frame than the clone, because this else
					// branch only runs once goUI_ already exists.
					ui_ = goUI_.AddComponent<UICardEditDeck_SelectDeck>();
				}

				// The activeSelf test makes Open run only once per showing, and the isEnd test
				// keeps the root from being reactivated after the end step below deactivates it.
				if( !isEnd && !goUI_.activeSelf )
				{
					goUI_.SetActive( true );
					ui_.Open();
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
					goUI_.SetActive( false );
					isEnd_ = true;
				}
			}

			return isEnd_;
		}
	}
}
