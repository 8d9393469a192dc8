// Stand-in for the game's server: item methods (summon, sell, level up, lock, exchange, purchase, age confirmation).
using System;
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;
using Sollanex;

namespace GameServer
{
	public partial class Methods
	{
		public const int PLATFORM_ANDROID = 1;

		/// <summary>
		/// SUMMON (SummonReceiver): summonID, count. Takes the summonParam cost times count
		/// (COST_NOT_ENOUGH), needs a free bag slot (HAVELIMIT), and draws count cards from the
		/// summon's drop table: a group by its rate, then one of its cards. Item info tag SUMMON.
		/// The summon counts for its achievement root; the player's friends get a TYPE_PHANTOM
		/// activity naming the rarest card drawn.
		/// </summary>
		private Result Summon( User _user, Dictionary<string, object> _data )
		{
			MasterData.Summon _summon;
			if( !master.summons.TryGetValue( Str( _data, "summonID" ), out _summon ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_DATA_SETTLED ); }
			int _count = Math.Max( 1, Int( _data, "count" ) );
			Ledger _ledger = NewLedger( _user );
			if( !_ledger.Has( _summon.cost.cate, _summon.cost.itemID, _summon.cost.num * _count ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_COST_NOT_ENOUGH ); }
			if( _ledger.IsBagFull( 1 ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_HAVELIMIT ); }
			_ledger.EnsureAddTag( "SUMMON" );
			_ledger.EnsureCollectTag( "SUMMON" );
			_ledger.Take( "SUMMON", _summon.cost.cate, _summon.cost.itemID, _summon.cost.num * _count );
			List<string> _drawn = new List<string>();
			for( int i = 0; i < _count; i++ )
			{
				List<KeyValuePair<MasterData.DropRow, int>> _roll = Roll( _summon.dropID );
				GiveRoll( _ledger, "SUMMON", _roll );
				foreach( KeyValuePair<MasterData.DropRow, int> _p in _roll ) { _drawn.Add( _p.Key.itemID ); }
			}
			_ledger.Count( _summon.acvRootID, _count );
			string _best = null;
			foreach( string _cardID in _drawn ) { if( null == _best || Rarity( _cardID ) > Rarity( _best ) ) { _best = _cardID; } }
			if( null != _best ) { PostActivity( _user, ActivityType.ID.TYPE_PHANTOM, ReplaceParam( _best, (int)MsgReplaceRuleType.ID.REPLACE_TYPE_CARD_NAME ) ); }
			return Done( _ledger.Info(), _user, _summon.id + " x" + _count + ": " + string.Join( ",", _drawn ) );
		}

		/// <summary>
		/// CARD_SELL (SellReceiver): sellTargets. Each entry (not locked, in no deck) is taken and
		/// pays its sell price in core: a card sellPrice x level, an item its sellPrice. Tag SELL_CARD.
		/// </summary>
		private Result Sell( User _user, Dictionary<string, object> _data )
		{
			List<BagItem> _targets = new List<BagItem>();
			foreach( int _innerID in IntList( _data, "sellTargets" ) )
			{
				BagItem _item = BagEntry( _user, _innerID );
				if( _item.isLocked || _user.IsInDeck( _innerID ) || _targets.Contains( _item ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_DATA_SETTLED ); }
				_targets.Add( _item );
			}
			Ledger _ledger = NewLedger( _user );
			int _price = 0;
			foreach( BagItem _item in _targets )
			{
				_price += SellPrice( _item );
				_ledger.TakeBag( "SELL_CARD", _item );
			}
			_ledger.Give( "SELL_CARD", ItemCategoryType.ID.CATE_CORE, MasterData.ITEM_ID_CORE, _price, 1 );
			return Done( _ledger.Info(), _user, _targets.Count + " sold for " + _price );
		}

		private RarityType.ID Rarity( string _cardID )
		{
			MasterData.Card _card = master.GetCard( _cardID );
			RarityType.ID _rare;
			return ( null != _card && Enum.TryParse( _card.rare, out _rare ) ) ? _rare : RarityType.ID.RARE_NULL;
		}

		private int SellPrice( BagItem _item )
		{
			if( ItemCategoryType.ID.CATE_CARD == _item.cate )
			{
				MasterData.Card _card = master.GetCard( _item.itemID );
				return ( null != _card && 0 < _card.sellPrice ) ? _card.sellPrice * master.CardLv( _item.itemID, _item.exp ) : 0;
			}
			MasterData.Item _ip = master.GetItem( _item.itemID );
			return ( null != _ip && 0 < _ip.sellPrice ) ? _ip.sellPrice : 0;
		}

		/// <summary>
		/// PHANTOM_LVUP (PhantomComposeReceiver): target, materialTargets. The game's rule: the cost
		/// is the base rarity's baseCost x base level in core (COST_NOT_ENOUGH); a card material
		/// gives lvupExp x its level, x1.5 (truncated) when its attribute is the base's, an item its
		/// lvupExp; the base gains the sum up to its max level. Reply: composeResult (item info, tag
		/// PHANTOM_COMPOSE: core and materials taken, the exp added), composeBonusNum and
		/// composeBonusMag (1: the master data has no bonus table).
		/// </summary>
		private Result LevelUp( User _user, Dictionary<string, object> _data )
		{
			BagItem _base = BagEntry( _user, Int( _data, "target" ) );
			MasterData.Card _baseCard = master.GetCard( _base.itemID );
			if( ItemCategoryType.ID.CATE_CARD != _base.cate || null == _baseCard ) { Refuse( ErrorID.ID.ERR_ID_SVR_DATA_SETTLED ); }
			List<BagItem> _materials = new List<BagItem>();
			foreach( int _innerID in IntList( _data, "materialTargets" ) )
			{
				BagItem _item = BagEntry( _user, _innerID );
				if( _item == _base || _item.isLocked || _user.IsInDeck( _innerID ) || _materials.Contains( _item ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_DATA_SETTLED ); }
				_materials.Add( _item );
			}
			if( 0 == _materials.Count ) { Refuse( ErrorID.ID.ERR_ID_SVR_DATA_SETTLED ); }
			int _baseCost;
			master.rareBaseCost.TryGetValue( _baseCard.rare ?? string.Empty, out _baseCost );
			int _cost = _baseCost * master.CardLv( _base.itemID, _base.exp );
			Ledger _ledger = NewLedger( _user );
			if( !_ledger.Has( ItemCategoryType.ID.CATE_CORE, MasterData.ITEM_ID_CORE, _cost ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_COST_NOT_ENOUGH ); }
			_ledger.EnsureAddTag( "PHANTOM_COMPOSE" );
			_ledger.EnsureCollectTag( "PHANTOM_COMPOSE" );
			_ledger.Take( "PHANTOM_COMPOSE", ItemCategoryType.ID.CATE_CORE, MasterData.ITEM_ID_CORE, _cost );
			int _exp = 0;
			foreach( BagItem _item in _materials )
			{
				if( ItemCategoryType.ID.CATE_CARD == _item.cate )
				{
					MasterData.Card _card = master.GetCard( _item.itemID );
					int _cp = ( null != _card ) ? _card.lvupExp * master.CardLv( _item.itemID, _item.exp ) : 0;
					if( null != _card && _card.attr == _baseCard.attr ) { _cp = (int)( _cp * 1.5f ); }
					_exp += _cp;
				}
				else
				{
					MasterData.Item _ip = master.GetItem( _item.itemID );
					_exp += ( null != _ip ) ? _ip.lvupExp : 0;
				}
				_ledger.TakeBag( "PHANTOM_COMPOSE", _item );
			}
			int _before = master.CardLv( _base.itemID, _base.exp );
			_base.exp = master.CardAddExp( _base.itemID, _base.exp, _exp );
			_ledger.Changed( _base );
			_ledger.Note( "PHANTOM_COMPOSE", ItemCategoryType.ID.CATE_CARD_EXP, MasterData.ITEM_ID_CARD_EXP, _exp );
			_ledger.Count( Ledger.ACV_ROOT_PHANTOM_LEVEL_UP, 1 );
			Dictionary<string, object> _reply = new Dictionary<string, object>();
			_reply.Add( "composeResult", Json.Serialize( _ledger.Info() ) );
			_reply.Add( "composeBonusNum", 1 );
			_reply.Add( "composeBonusMag", 1 );
			return Done( _reply, _user, _base.itemID + " +" + _exp + " exp, lv " + _before + "->" + master.CardLv( _base.itemID, _base.exp ) + ", core -" + _cost );
		}

		//	CARD_LOCK (LockCardReceiver): lock ("True"/"False"), lockTargets.
		private Result LockCard( User _user, Dictionary<string, object> _data )
		{
			bool _lock = Str( _data, "lock" ).StartsWith( "T", StringComparison.OrdinalIgnoreCase );
			List<BagItem> _targets = new List<BagItem>();
			foreach( int _innerID in IntList( _data, "lockTargets" ) ) { _targets.Add( BagEntry( _user, _innerID ) ); }
			foreach( BagItem _item in _targets ) { _item.isLocked = _lock; }
			return Done( new Dictionary<string, object>(), _user, ( _lock ? "lock " : "unlock " ) + _targets.Count );
		}

		/// <summary>
		/// EXCHANGE (ItemExchangeReceiver): exchangeID. Applies the exchangeParam row: takes every
		/// material (COST_NOT_ENOUGH), gives the goods (bag goods need room: HAVELIMIT). Tag
		/// ITEM_EXCHANGE.
		/// </summary>
		private Result ExchangeItem( User _user, Dictionary<string, object> _data )
		{
			MasterData.Exchange _row;
			if( !master.exchanges.TryGetValue( Str( _data, "exchangeID" ), out _row ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_DATA_SETTLED ); }
			Ledger _ledger = NewLedger( _user );
			foreach( MasterData.Goods _mate in _row.mates ) { if( !_ledger.Has( _mate ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_COST_NOT_ENOUGH ); } }
			if( Ledger.IsBag( _row.goods.cate ) && _ledger.IsBagFull( _row.goods.num ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_HAVELIMIT ); }
			foreach( MasterData.Goods _mate in _row.mates ) { _ledger.Take( "ITEM_EXCHANGE", _mate ); }
			_ledger.Give( "ITEM_EXCHANGE", _row.goods );
			return Done( _ledger.Info(), _user, _row.id );
		}

		//========== ========== ========== ========== ==========
		//	課金.
		/// <summary>
		/// PURCHASE_START (PurchaseStartReceiver): platform, productID -> purchaseID. The store
		/// platform only (PLATFORM_UNKNOWN); a product of shopPaymentItemParam (PURCHASE_NOT_FOUND);
		/// within the month's limit of the confirmed age band (PURCHASE_OVER).
		/// </summary>
		private Result PurchaseStart( User _user, Dictionary<string, object> _data )
		{
			if( PLATFORM_ANDROID != Int( _data, "platform" ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_PLATFORM_UNKNOWN ); }
			MasterData.Product _product;
			if( !master.products.TryGetValue( Str( _data, "productID" ), out _product ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_PURCHASE_NOT_FOUND ); }
			if( IsOverLimit( _user, Price( _user, _product ) ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_PURCHASE_OVER ); }
			Purchase _purchase = new Purchase { purchaseID = users.NewHex( 16 ), productID = _product.id, state = Purchase.STATE.STARTED };
			_user.purchases.Add( _purchase.purchaseID, _purchase );
			return Done( new Dictionary<string, object> { { "purchaseID", _purchase.purchaseID } }, _user, _product.id + " " + _purchase.purchaseID );
		}

		/// <summary>
		/// PURCHASE (PurchaseReceiver): platform, purchaseID, purchaseInfo (the store receipt).
		/// Granted only for a receipt the billing stand-in answered paid, for this product and with
		/// this purchase ID as payload (else PURCHASE_CANCELED); once per purchase (the same receipt
		/// again gets the answer without a second grant). Reply: productID, purchased (item info,
		/// tag PURCHASE).
		/// </summary>
		private Result PurchaseGrant( User _user, Dictionary<string, object> _data )
		{
			if( PLATFORM_ANDROID != Int( _data, "platform" ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_PLATFORM_UNKNOWN ); }
			Purchase _purchase = FindPurchase( _user, _data );
			string _receipt = Str( _data, "purchaseInfo" );
			Ledger _ledger = NewLedger( _user );
			string _note = "already granted";
			if( Purchase.STATE.STARTED == _purchase.state )
			{
				Dictionary<string, object> _info = Json.Deserialize( _receipt ) as Dictionary<string, object>;
				if( !AndroidInAppPurchaseManager.IsPaidReceipt( _receipt ) || Str( _info, "productId" ) != _purchase.productID || Str( _info, "developerPayload" ) != _purchase.purchaseID )
				{
					Refuse( ErrorID.ID.ERR_ID_SVR_PURCHASE_CANCELED );
				}
				MasterData.Product _product = master.products[_purchase.productID];
				_ledger.Give( "PURCHASE", _product.goods );
				string _month = Month( _user );
				float _spent;
				_user.spent.TryGetValue( _month, out _spent );
				_user.spent[_month] = _spent + Price( _user, _product );
				_purchase.state = Purchase.STATE.GRANTED;
				_purchase.receipt = _receipt;
				_note = "granted " + _product.goods.itemID + " x" + _product.goods.num;
			}
			else if( Purchase.STATE.CANCELED == _purchase.state || _receipt != _purchase.receipt )
			{
				Refuse( ErrorID.ID.ERR_ID_SVR_PURCHASE_CANCELED );
			}
			Dictionary<string, object> _reply = new Dictionary<string, object>();
			_reply.Add( "productID", _purchase.productID );
			_reply.Add( "purchased", Json.Serialize( _ledger.Info() ) );
			return Done( _reply, _user, _note );
		}

		//	CONSUME (ConsumeReceiver): platform, purchaseID, purchaseInfo; a granted purchase is consumed. Reply: productID, purchased.
		private Result Consume( User _user, Dictionary<string, object> _data )
		{
			Purchase _purchase = FindPurchase( _user, _data );
			if( Purchase.STATE.GRANTED != _purchase.state && Purchase.STATE.CONSUMED != _purchase.state ) { Refuse( ErrorID.ID.ERR_ID_SVR_PURCHASE_NOT_FOUND ); }
			_purchase.state = Purchase.STATE.CONSUMED;
			Dictionary<string, object> _reply = new Dictionary<string, object>();
			_reply.Add( "productID", _purchase.productID );
			_reply.Add( "purchased", Json.Serialize( NewLedger( _user ).Info() ) );
			return Done( _reply, _user, _purchase.purchaseID );
		}

		//	PURCHASE_CANCEL: purchaseID; a purchase not granted is cancelled.
		private Result PurchaseCancel( User _user, Dictionary<string, object> _data )
		{
			Purchase _purchase;
			if( _user.purchases.TryGetValue( Str( _data, "purchaseID" ), out _purchase ) && Purchase.STATE.STARTED == _purchase.state ) { _purchase.state = Purchase.STATE.CANCELED; }
			return Done( new Dictionary<string, object>(), _user, Str( _data, "purchaseID" ) );
		}

		/// <summary>
		/// CONFIRM_AGE (ConfirmAgeReceiver): ageID (shopAgePurchaseLimitParam), currency ->
		/// confirm. The band is kept for the purchase limit; PURCHASE_OVER when the month's
		/// purchases already reach its limit.
		/// </summary>
		private Result ConfirmAge( User _user, Dictionary<string, object> _data )
		{
			MasterData.AgeLimit _limit;
			if( !master.ageLimits.TryGetValue( Str( _data, "ageID" ), out _limit ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_DATA_SETTLED ); }
			_user.ageID = _limit.id;
			if( 0 < Str( _data, "currency" ).Length ) { _user.currency = Str( _data, "currency" ); }
			if( IsOverLimit( _user, 0f ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_PURCHASE_OVER ); }
			return Done( new Dictionary<string, object> { { "confirm", true } }, _user, _limit.id + " " + _user.currency );
		}

		private Purchase FindPurchase( User _user, Dictionary<string, object> _data )
		{
			Purchase _purchase;
			if( !_user.purchases.TryGetValue( Str( _data, "purchaseID" ), out _purchase ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_PURCHASE_NOT_FOUND ); }
			return _purchase;
		}

		private static float Price( User _user, MasterData.Product _product ) { return "JPY" == _user.currency ? _product.priceJPY : _product.priceUSD; }

		private string Month( User _user ) { return new DateTime( now ).ToString( "yyyy-MM", CultureInfo.InvariantCulture ) + " " + _user.currency; }

		/// <summary>
		/// Whether the month's purchases plus _add pass the confirmed band's limit (a limit below 0:
		/// none; 0: no purchase); a limit reached exactly counts as over when nothing more is added.
		/// </summary>
		private bool IsOverLimit( User _user, float _add )
		{
			MasterData.AgeLimit _limit;
			if( null == _user.ageID || !master.ageLimits.TryGetValue( _user.ageID, out _limit ) ) { return false; }
			float _max = "JPY" == _user.currency ? _limit.limitJPY : _limit.limitUSD;
			if( 0f > _max ) { return false; }
			float _spent;
			_user.spent.TryGetValue( Month( _user ), out _spent );
			return ( 0f < _add ) ? _spent + _add > _max : _spent >= _max;
		}
	}
}
