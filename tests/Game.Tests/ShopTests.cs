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

		static ExchangeParamData Row( ExchangeType.ID _type ) { return ExchangeDataManager.GetParamList( _type, true )[0]; }

		static int Num( ItemData _item ) { return ItemManager.GetNum( _item.cate, _item.idName ); }

		BaseReceiver Send( Action<NetworkManager.RequestCallback> _request )
		{
			BaseReceiver _got = null;
			_request( r => _got = r );
			Assert.True( game_.Run( () => null != _got ) );
			return _got;
		}

		void Refresh() { Send( NetworkManager.Request_GetAll ); }

		BaseReceiver Exchange( ExchangeParamData _row ) { return Send( cb => NetworkManager.Request_Exchange( _row.exchangeID, cb ) ); }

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

		// Unpaid (the store's answer) is cancelled with no crystals; paid (this test's call) is granted,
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

		// The confirmed band is kept; a pack past its limit answers PURCHASE_OVER with the limit window,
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

		// Crystal -> item and item -> item move the stores in Work by their row.
		[Fact]
		public void ExchangesMoveTheStoresByTheirRow()
		{
			game_.user.stack[ECrystalWork.ITEM_ID_FREE] = 50;
			foreach( ExchangeType.ID _type in new[] { ExchangeType.ID.ECRYSTAL_TO_ITEM, ExchangeType.ID.ITEM_TO_ITEM } )
			{
				ExchangeParamData _row = Row( _type );
				ItemData _mate = _row.listMate[0], _goods = _row.goods;
				if( ItemCategoryType.ID.CATE_CRYSTAL != _mate.cate ) { game_.user.stack[_mate.idName] = _mate.num; }
				Refresh();
				int _mateNum = Num( _mate ), _goodsNum = Num( _goods );

				Assert.False( Exchange( _row ).isError );
				Assert.Equal( _mateNum - _mate.num, Num( _mate ) );
				Assert.Equal( _goodsNum + _goods.num, Num( _goods ) );
			}
		}

		// Too little to pay answers COST_NOT_ENOUGH with its message, and nothing moves.
		[Fact]
		public void ExchangeWithTooLittleToPayAnswersCostNotEnough()
		{
			ExchangeParamData _row = Row( ExchangeType.ID.ITEM_TO_ITEM );
			ItemData _mate = _row.listMate[0], _goods = _row.goods;
			game_.user.stack[_mate.idName] = _mate.num - 1;
			Refresh();
			int _goodsNum = Num( _goods );

			Assert.Equal( ErrorID.ID.ERR_ID_SVR_COST_NOT_ENOUGH, WithWindow( UIName.ID.ERROR_WINDOW, "panel00_Debug", () => Exchange( _row ) ).error );
			Assert.Equal( _mate.num - 1, game_.user.StackNum( _mate.idName ) );
			Assert.Equal( _mate.num - 1, Num( _mate ) );
			Assert.Equal( _goodsNum, Num( _goods ) );
		}

		// The recovery exchange pays its item and fills the stamina to the rank's limit, in Work and on the server.
		[Fact]
		public void RecoveryExchangeFillsStamina()
		{
			ExchangeParamData _row = Row( ExchangeType.ID.STAMINA );
			ItemData _mate = _row.listMate[0];
			game_.user.stamina = 0;
			game_.user.staminaTime = game_.server.nowTicks;
			game_.user.stack[_mate.idName] = 1;
			Refresh();
			Assert.False( Work.stamina.isLimit );

			Assert.False( Exchange( _row ).isError );
			Assert.Equal( 0, Num( _mate ) );
			Assert.True( Work.stamina.isLimit );
			Assert.Equal( Work.stamina.limit, game_.user.stamina );
		}

		// Work.stamina, as a reply sets it, gains one point per recovery time in the running game and stops
		// at the rank's limit.
		[Fact]
		public void StaminaRecoversOnePointPerRecoveryTimeUpToTheRankLimit()
		{
			long _interval = GameDataManager.GetStaminaRecoverTime();
			int _limit = GameDataManager.GetRankStaminaLimit( Work.exp.rank );
			Work.stamina.Set( _limit - 3 );
			Work.stamina.SetRecoverTime( GameTime.ticks - _interval * 5 / 2 );
			Assert.True( game_.Run( () => _limit - 3 != Work.stamina.num, 5 ) );
			Assert.Equal( _limit - 1, Work.stamina.num );
			Assert.InRange( Work.stamina.remainTime, 1, _interval / 2 );

			Work.stamina.SetRecoverTime( GameTime.ticks - _interval * 5 );
			Assert.True( game_.Run( () => _limit - 1 != Work.stamina.num, 5 ) );
			Assert.Equal( _limit, Work.stamina.num );
			Refresh();
		}

		// Each store takes what it is given up to its limit, pays only what it holds, and says why not.
		[Fact]
		public void EachStoreAddsPaysAndStopsAtItsLimit()
		{
			string[] _ids = { CoreWork.ITEM_ID, RedCoreWork.ITEM_ID, SilverCoreWork.ITEM_ID, GuildPointWork.ITEM_ID, RaidPointWork.ITEM_ID,
				ArenaPointWork.ITEM_ID, StaminaWork.ITEM_ID, "ITEM_ID_019", "ITEM_ID_048", "ITEM_ID_015" };
			foreach( string _id in _ids )
			{
				ItemCategoryType.ID _cate = ItemDataManager.GetItemParam( _id ).cate;
				int _num = ItemManager.GetNum( _cate, _id ), _limit = ItemManager.GetLimitNum( _cate, _id );
				Assert.True( ItemManager.IsCalcEx( _cate, _id, _limit - _num ) );
				Assert.False( ItemManager.IsCalcEx( _cate, _id, _limit - _num + 1 ) );
				Assert.False( ItemManager.CalcEx( _cate, _id, -( _num + 1 ) ) );
				Assert.NotNull( ItemManager.reasonText );
				Assert.Equal( _num, ItemManager.GetNum( _cate, _id ) );

				Assert.False( ItemManager.CalcEx( _cate, _id, _limit - _num + 5 ) );
				Assert.Equal( _limit, ItemManager.GetNum( _cate, _id ) );
				Assert.True( ItemManager.CalcEx( _cate, _id, _num - _limit ) );
				Assert.Equal( _num, ItemManager.GetNum( _cate, _id ) );
			}
			Refresh();
		}

		// Paying spends free crystals first and no more than held; a pack must fit under the
		// limit (the buy screen's check before a purchase).
		[Fact]
		public void CrystalsPayFreeFirstAndAPackMustFitTheLimit()
		{
			game_.user.stack[ECrystalWork.ITEM_ID_FREE] = 20;
			game_.user.stack[ECrystalWork.ITEM_ID_TOLL] = 10;
			Refresh();
			Assert.False( ItemManager.CalcEx( ItemCategoryType.ID.CATE_CRYSTAL, ECrystalWork.ITEM_ID_FREE, -31 ) );
			Assert.True( ItemManager.CalcEx( ItemCategoryType.ID.CATE_CRYSTAL, ECrystalWork.ITEM_ID_FREE, -25 ) );
			Assert.Equal( 0, Work.eCrystal.GetNum( ECrystalWork.ITEM_ID_FREE ) );
			Assert.Equal( 5, Work.eCrystal.GetNum( ECrystalWork.ITEM_ID_TOLL ) );

			int _room = Work.eCrystal.limit - Work.eCrystal.num;
			Assert.True( ItemManager.IsCalcECrystalEx( ECrystalWork.ITEM_ID_TOLL, _room ) );
			Assert.False( ItemManager.IsCalcECrystalEx( ECrystalWork.ITEM_ID_TOLL, _room + 1 ) );
			Refresh();
		}
	}
}
