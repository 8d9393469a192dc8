using System;
using System.Collections.Generic;
using GameServer;
using Sollanex;
using SolviVik;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection( "game" )]
	public class ShopTests
	{
		const string PENDING = "user/purchase/onproccessing.txt";
		readonly BootedGame game_;
		public ShopTests( BootedGame _game ) { game_ = _game; }

		// The shop's crystal packs, cheapest first (json/shopListParam).
		static List<string> packs { get { return ShopDataManager.GetShopListParam( ShopType.ID.E_CRYSTAL ).listShopItemID; } }

		BaseReceiver Send( Action<NetworkManager.RequestCallback> _request )
		{
			BaseReceiver _got = null;
			_request( r => _got = r );
			Assert.True( game_.Run( () => null != _got ) );
			return _got;
		}

		// As UIShopBuyECrystal buys: PurchaseManager.Purchase with its result callback.
		PurchaseResult Buy( string _sku )
		{
			PurchaseResult _got = null;
			PurchaseManager.Purchase( _sku, r => _got = r );
			Assert.True( game_.Run( () => null != _got ) );
			return _got;
		}

		// A job whose error opens a window: the scene's panel it hangs on stands in meanwhile (no engine
		// scenes are written); the window must have opened, and is closed after.
		T WithWindow<T>( UIName.ID _window, string _panel, Func<T> _job )
		{
			GameObject _parent = new GameObject( _panel );
			try
			{
				T _ret = _job();
				Assert.True( UIManager.IsExist( _window ) );
				return _ret;
			}
			finally
			{
				UIManager.DestroyUI( _window );
				UnityEngine.Object.Destroy( _parent );
			}
		}

		bool IsSettled()
		{
			foreach( Purchase p in game_.user.purchases.Values ) { if( Purchase.STATE.STARTED == p.state || Purchase.STATE.GRANTED == p.state ) return false; }
			return true;
		}

		// J12: unpaid (the store's answer) is cancelled with no crystals; paid (this test's call) is granted,
		// consumed, and the pending-purchase file is emptied.
		[Fact]
		public void BuyECrystalsCancelsUnpaidAndGrantsPaid()
		{
			game_.user.ageID = null;
			ShopParamData _pack = ShopDataManager.GetShopParam( packs[0] );
			int _toll = game_.user.crystalToll;

			Assert.Equal( ErrorID.ID.ERR_ID_SVR_PURCHASE_CANCELED, Buy( _pack.shopItemID ).error );
			Assert.True( game_.Run( IsSettled ) );
			Assert.Equal( _toll, game_.user.crystalToll );
			Assert.Null( FileManager.ReadSaveText( PENDING ) );

			AndroidInAppPurchaseManager.instance.PayNextPurchase();
			Assert.False( Buy( _pack.shopItemID ).isError );
			Assert.Equal( _toll + _pack.shopGoods.num, game_.user.crystalToll );
			Assert.Equal( game_.user.crystalToll, Work.eCrystal.GetNum( ECrystalWork.ITEM_ID_TOLL ) );
			Assert.True( game_.Run( IsSettled ) );
			Assert.Null( FileManager.ReadSaveText( PENDING ) );
		}

		// J11: the confirmed band is kept; a pack past its limit answers PURCHASE_OVER with the limit window,
		// and the shop can buy again after it.
		[Fact]
		public void ConfirmAgeKeepsTheLimitThatStopsAPurchasePastIt()
		{
			game_.user.spent.Clear();
			Assert.False( Send( cb => PurchaseManager.ConfirmAge( "PURCHASE_LMT_002", cb ) ).isError );
			Assert.Equal( "PURCHASE_LMT_002", game_.user.ageID );

			PurchaseResult _over = WithWindow( UIName.ID.PURCHASE_LIMIT_ERROR_WINDOW, "panel20_UI", () => Buy( packs[packs.Count - 1] ) );
			Assert.Equal( ErrorID.ID.ERR_ID_SVR_PURCHASE_OVER, _over.error );
			Assert.Equal( ErrorID.ID.ERR_ID_SVR_PURCHASE_CANCELED, Buy( packs[0] ).error );
			game_.user.ageID = null;
		}
	}
}
