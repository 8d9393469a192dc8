/*
 * Shows the crystal purchase panel as a shop sub-scene on a copy of the "UIShop_MenuBase"
 * template. The copy is made on one frame, and the UIShopBuyECrystal controller is added and
 * opened on a later frame. An end request closes the controller; isEnd_ becomes true only after it
 * reports closed.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	//サブシーンクラス_eクリスタル購入
	public class ShopSubScene_BuyECrystal : SubSceneBase
	{
		private GameObject goUI_;

		private UIShopBuyECrystal ui_;

		//コンストラクタ
		public ShopSubScene_BuyECrystal()
		{
		}

		//！！初期化系処理（ここから）！！
		public override void Init()
		{
			isReqEnd_ = false;
			isEnd_ = false;
		}
		//！！初期化系処理（ここまで）！！

		//delete前処理
		public override void Destroy()
		{
			Object.Destroy( goUI_ );
			goUI_ = null;

			ui_ = null;
		}

		//更新
		public override bool Update()
		{
			if ( null == goUI_ )	//UIがまだ作られていない場合
			{
				GameObject origine      = PjTransformExtention.SafeGetGameObject( PjTransformExtention.SafeFindChildren( GameObject.Find("ResourceGameObject").transform, "UIShop_MenuBase" ) );
				GameObject panel50_Game = GameObject.Find("panel50_Game");
				// Without panel50_Game nothing is made, and goUI_ stays null so the copy is tried
				// again next frame.
				if ( null != panel50_Game )
				{
					goUI_ = GameObjectUtil.SafeInstantiate(origine);
					panel50_Game.transform.SafeAddChild( goUI_ );
				}
			}
			else	//UIがまだ作られている場合
			{
				if ( null == ui_ )
				{
					ui_ = goUI_.AddComponent<UIShopBuyECrystal>();
				}
				// The activeSelf check keeps Open from running again once the object is active;
				// after the end the object stays hidden.
				if ( !isEnd && !goUI_.activeSelf ) { goUI_.SetActive(true); ui_.Open(); };
			}

			if ( isReqEnd_ )	//終了要求を受け取ったら
			{
				//Close処理がまだなら
				if ( null != ui_ && ui_.isOpened ) {	ui_.Close();	}

				//選択ウィンドウインスタンスの参照が残っていない、または選択ウィンドウの処理が完了したら前の選択ウィンドウを隠す
				if ( null == ui_ || ui_.isClosed ) { goUI_.SetActive( false ); isEnd_ = true; };
			}

			return	isEnd_;
		}
	}
}
