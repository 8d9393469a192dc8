/*
 * Shows the crystal exchange panel as a shop sub-scene. Update copies the "UIShop_MenuBase"
 * template into panel50_Game, then adds UIShopExchangeECrystal on a later frame and opens it. When
 * an end is requested it closes the controller and returns true once the close has finished.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	//サブシーンクラス_eクリスタル交換
	public class ShopSubScene_ExchangeECrystal : SubSceneBase {
		
		private GameObject goUI_;
		
		private UIShopExchangeECrystal ui_;
		
		//コンストラクタ
		public ShopSubScene_ExchangeECrystal()
		{
		}
		
		//！！初期化系処理（ここから）！！
		public override void Init()
		{
			// Clears both flags so a reused instance starts open and not ending.
			isReqEnd_ = false;
			isEnd_ = false;
		}
		//！！初期化系処理（ここまで）！！
		
		//delete前処理
		public override void Destroy()
		{
			// Destroys the copied object made in Update; the controller added to it goes with it.
			Object.Destroy( goUI_ );
			goUI_ = null;
			
			ui_ = null;
		}
		
		//更新
		public override bool Update()
		{
			// The build runs over several frames: the copy first, then the controller added and
			// opened on a later call.
			if ( null == goUI_ )	//UIがまだ作られていない場合
			{
				GameObject origine      = PjTransformExtention.SafeGetGameObject( PjTransformExtention.SafeFindChildren( GameObject.Find("ResourceGameObject").transform, "UIShop_MenuBase" ) );
				GameObject panel50_Game = GameObject.Find("panel50_Game");
				if ( null != panel50_Game )
				{
					goUI_ = GameObjectUtil.SafeInstantiate(origine);
					panel50_Game.transform.SafeAddChild( goUI_ );
				}
			}
			else	//UIがまだ作られている場合
			{
				if ( null == ui_ ) ui_ = goUI_.AddComponent<UIShopExchangeECrystal>();
				if ( !isEnd && !goUI_.activeSelf ) { goUI_.SetActive(true); ui_.Open(); };
			}
			
			if ( isReqEnd_ )	//終了要求を受け取ったら
			{
				//Close処理がまだなら
				if ( null != ui_ && ui_.isOpened ) {	ui_.Close();	}
				
				//選択ウィンドウインスタンスの参照が残っていない、または選択ウィンドウの処理が完了したら前の選択ウィンドウを隠す
				if ( null == ui_ || ui_.isClosed ) { goUI_.SetActive( false ); isEnd_ = true; };
			}
			
			return isEnd_;
		}
	}
}
