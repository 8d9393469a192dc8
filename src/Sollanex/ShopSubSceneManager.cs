/*
 * Creates the shop's sub-scenes by number and names them for display, building on the
 * SubSceneManager base. It is a singleton: Create reuses any live instance, and Destroy clears it.
 * CreateSubScene starts the TOP sub-scene and sets step_ so the base can begin.
 */
using UnityEngine;

namespace Sollanex
{
	//ショップサブシーンマネージャー
	public class ShopSubSceneManager : SubSceneManager
	{
		//サブシーンのリスト（1から）
		public enum SUB_SCENE
		{
			/// <summary>
			/// The numbers follow from TOP = 1: age check 2, buy 3, stamina 4, item exchange 5,
			/// phantom exchange 6, crystal exchange 7.
			/// </summary>
			NULL = 0,			//0は使わない
			TOP = 1,				//ショップシーントップ画面
			SHOP_AGE_VERIFICATION, //利用年齢確認
			SHOP_BUY_ECRYSTAL, //eクリスタル購入画面
			RECOVER_STAMINA,		//スタミナ回復
			EXCHANGE_ITEM,			//アイテム交換		
			EXCHANGE_PHANTOM,		//想衣/装備交換
			EXCHANGE_ECRYSTAL,		//eクリスタル交換
		};
		
		//コンストラクタ
		private ShopSubSceneManager() { instance_ = this; }
		static private ShopSubSceneManager	instance_	= null;

		//インスタンス生成
		static public new ShopSubSceneManager Create()
		{
			// new hides the base Create, so callers get a ShopSubSceneManager; the constructor
			// stores itself as instance_.
			if ( instance == null )	return	new ShopSubSceneManager();
			return	instance;
		}

		//削除前処理
		public override void Destroy()
		{
			base.Destroy();
			// After clearing instance_, the next Create makes a new manager.
			instance_ = null;
		}

		//静的参照
		static public ShopSubSceneManager instance
		{
			get	{ return	instance_;	}
		}

		//最初のサブシーンを作る
		public override void CreateSubScene()
		{
			//もしサブシーンが残っていたら終了処理をさせてから作る
			if ( subScene_ != null )
			{
				// Any earlier sub-scene is destroyed first, so its UI object is released before
				// TOP is built.
				subScene_.Destroy();
				subScene_	= null;
			}

			//現在のサブシーン番号をトップに（開始）
			nowID_	= (int)SUB_SCENE.TOP;
			subScene_ = CreateSubScene_( nowID_ );
			// step_.step 1 is the base's signal to begin handling the new sub-scene.
			step_.step	= 1;//最初のサブシーンへの処理命令を入れて行動開始
		}

		//サブシーンの名前参照
		public override string strPrevSub	{get{return "SHOP.SUB_SCENE."+((ShopSubSceneManager.SUB_SCENE)prevID_).ToString();}}
		/// <summary>
		/// Casts the stored id to SUB_SCENE; for example nowID_ 1 gives "SHOP.SUB_SCENE.TOP", and
		/// an id with no enum member such as 8 gives "SHOP.SUB_SCENE.8".
		/// </summary>
		public override string strNowSub		{get{return "SHOP.SUB_SCENE."+((ShopSubSceneManager.SUB_SCENE)nowID_).ToString();}}
		public override string strNextSub	{get{return "SHOP.SUB_SCENE."+((ShopSubSceneManager.SUB_SCENE)nextID_).ToString();}}

		//サブシーンの作成
		protected override SubSceneBase CreateSubScene_(int _id)
		{
			switch ( (SUB_SCENE)_id )
			{
			case SUB_SCENE.TOP:					return	new ShopSubScene_Top();
			case SUB_SCENE.SHOP_AGE_VERIFICATION:	return	new ShopSubScene_AgeVerification ();
			case SUB_SCENE.SHOP_BUY_ECRYSTAL:	return	new ShopSubScene_BuyECrystal ();
			case SUB_SCENE.RECOVER_STAMINA:		return   new ShopSubScene_RecoverStamina ();
			case SUB_SCENE.EXCHANGE_ITEM:		return	new ShopSubScene_ExchangeItem ();
			// This id makes no sub-scene; the method returns null as it does for NULL and any
			// unknown id.
			case SUB_SCENE.EXCHANGE_PHANTOM:		return	null;
			case SUB_SCENE.EXCHANGE_ECRYSTAL:	return	new ShopSubScene_ExchangeECrystal ();
			}
			return	null;
		}
	}
}
