/*
 * Shows the card-edit top screen over several frames. One Update clones the UICardEditTop template
 * under panel50_Game, a later one attaches the component, activates the root and calls Open. An
 * end request closes the UI, then deactivates the root. Init clears both end flags so the instance
 * can be rerun and reopened.
 */
using System;
using UnityEngine;


namespace Sollanex
{
	/** サブシーンクラス : トップ */
	public class CardEditSubScene_Top : SubSceneBase
	{
		GameObject goUI_;
		UICardEditTop ui_;

		public CardEditSubScene_Top()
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
			UnityEngine.Object.Destroy( goUI_ );
			goUI_ = null;
			ui_ = null;
		}

		/** 毎フレーム更新. return == true で終了 */
		public override bool Update()
		{
			if( null == goUI_ )
			{
				// 共通UI構成
				GameObject goSrc = GameObject.Find( "ResourceGameObject" ).transform.SafeFindChildren( "UICardEditTop" ).SafeGetGameObject();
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
					ui_ = goUI_.AddComponent<UICardEditTop>();
				}

				// Open runs only while the root is inactive, which makes it run once per showing;
				// the isEnd test stops the root, deactivated when ending, from being reopened.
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
