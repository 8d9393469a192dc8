using System.Collections.Generic;
using Sollanex;
using SolviVik;
using Xunit;

namespace Game.Tests
{
	// The card-edit jobs (deck, level up, sell, lock, album) through the Work classes and requests
	// their screens drive, against the server stand-in.
	[Collection( "game" )]
	public class CardEditTests
	{
		const string N_FIRE = "CARD_ID_10000001_1000", N_WATER = "CARD_ID_10000002_1000";
		const string UR = "CARD_ID_10000072_1000", LEGEND = "CARD_ID_10000072_2000";

		readonly BootedGame game_;
		public CardEditTests( BootedGame _game ) { game_ = _game; }

		// Gives the player cards on the server and reloads Work with GET_ALL, as the game loads it.
		internal static List<CardWork> GiveCards( BootedGame _game, int _lv, params string[] _ids )
		{
			GameServer.Ledger _ledger = new GameServer.Ledger( _game.user, _game.server.master, _game.server.nowTicks );
			List<int> _innerIDs = new List<int>();
			foreach( string _id in _ids ) { foreach( GameServer.BagItem _b in _ledger.Give( "TEST", ItemCategoryType.ID.CATE_CARD, _id, 1, _lv ) ) { _innerIDs.Add( _b.innerID ); } }
			Call( _game, _cb => NetworkManager.Request_GetAll( _cb ) );
			return _innerIDs.ConvertAll( i => (CardWork)Work.bag.Find( i ) );
		}

		// Sends a request and runs frames until its answer has been handled.
		internal static BaseReceiver Call( BootedGame _game, System.Action<NetworkManager.RequestCallback> _request )
		{
			BaseReceiver _r = null;
			_request( _a => _r = _a );
			Assert.True( _game.Run( () => null != _r ) );
			return _r;
		}

		// A card of the master data held by no one (rule tests).
		static CardWork Loose( string _id, int _lv, int _innerID )
		{
			CardWork _cw = new CardWork( _id, -1, _lv );
			_cw.SetInnerID( _innerID );
			return _cw;
		}

		// As the deck screen closes (UICardEditDeck_SelectCard.ToBag): only a valid deck is set in
		// the bag and sent.
		bool SaveDeck( DeckWork _deck, int _set )
		{
			if( !_deck.isValidDeck ) { return false; }
			Assert.True( Work.bag.SetDeck( _deck, _set ) );
			NetworkManager.Request_UpdateDeck( _set, new List<DeckInfoConverter> { Work.bag.ToDeckInfoConverter( _set ) } );
			return true;
		}

		// Deck edit (UICardEditDeck_SelectCard, _SelectDeck): a clone of the selected set, taps add
		// and remove, a drag swaps; the valid deck is saved; a later GET_ALL brings it back.
		[Fact]
		public void EditedDeckIsSavedAndComesBackWithGetAll()
		{
			List<CardWork> _cards = GiveCards( game_, 1, N_FIRE, N_WATER, N_FIRE );
			int _set = Work.bag.selectDeckSet;
			DeckWork _before = Work.bag.GetCloneDeck( _set );
			DeckWork _deck = Work.bag.GetCloneDeck( _set );
			_deck.Init( _deck.idxLeader, _deck.idxGuild );
			foreach( CardWork _cw in _cards ) { Assert.True( _deck.IsAdd( _cw ) ); _deck.Add( _cw ); }
			_deck.Remove( _cards[2] );
			Assert.True( _deck.Swap( 0, 1 ) );
			Assert.Equal( 1, _deck.idxLeader );
			Assert.True( SaveDeck( _deck, _set ) );
			Assert.True( game_.Run( () => game_.user.decks[_set].member[1] == _cards[0].innerID ) );

			Work.bag.SetDeck( _before, _set );
			Call( game_, _cb => NetworkManager.Request_GetAll( _cb ) );
			DeckWork _loaded = Work.bag.GetDeck( _set );
			Assert.Equal( 1, _loaded.idxLeader );
			Assert.Equal( _cards[0].innerID, _loaded.listCard[1].innerID );
			Assert.Equal( _cards[1].innerID, _loaded.listCard[0].innerID );
			Assert.Equal( 2, _loaded.numTotal );
		}

		// An over-cost deck is not saved, as the deck edit screen refuses it; the auto deck of the
		// same bag stays within the cost limit with the strongest card as leader, and is saved.
		[Fact]
		public void OverCostDeckIsRefusedAndAutoDeckFitsTheLimit()
		{
			game_.user.exp = 0;
			List<CardWork> _cards = GiveCards( game_, 1, LEGEND, LEGEND, UR );
			Assert.Equal( 1, Work.player.rank );
			int _set = Work.bag.selectDeckSet;
			DeckWork _deck = Work.bag.GetCloneDeck( _set );
			_deck.Init( _deck.idxLeader, _deck.idxGuild );
			foreach( CardWork _cw in _cards ) { _deck.Add( _cw ); }
			Assert.Equal( 42, _deck.totalCost );
			Assert.True( _deck.IsCostOver() );
			Assert.False( SaveDeck( _deck, _set ) );

			// The deck select screen builds it and sends every set on close (ToDeck).
			Work.cardEdit.editDeck.AutoDeck( _deck );
			Assert.Equal( 30, _deck.totalCost );
			Assert.Equal( LEGEND, _deck.listCard[_deck.idxLeader].id );
			List<DeckInfoConverter> _sets = new List<DeckInfoConverter>();
			for( int i = 0; i < Work.bag.deckSetCount; i++ )
			{
				Assert.True( Work.bag.SetDeck( ( i == _set ) ? _deck : Work.bag.GetCloneDeck( i ), i ) );
				_sets.Add( Work.bag.ToDeckInfoConverter( i ) );
			}
			NetworkManager.Request_UpdateDeck( _set, _sets, null );
			int _leader = _deck.listCard[_deck.idxLeader].innerID;
			Assert.True( game_.Run( () => game_.user.decks[_set].member[_deck.idxLeader] == _leader ) );
		}

		// Deck rules (DeckWork): 3 player cards below rank 4, 4 from rank 4, 5 from rank 9, the
		// slots past the limit locked; the helper slot takes a card outside that count and the
		// cost; a deck needs a leader.
		[Fact]
		public void DeckCardLimitByRankHelperSlotAndLeader()
		{
			DeckWork _deck = new DeckWork();
			_deck.rank = 1;
			for( int i = 1; i <= 3; i++ ) { Assert.True( 0 <= _deck.Add( Loose( N_FIRE, 1, i ) ) ); }
			Assert.False( _deck.IsAdd( Loose( N_FIRE, 1, 4 ) ) );
			Assert.Equal( new[] { 3, 4 }, new[] { _deck.idxLimit1, _deck.idxLimit2 } );
			_deck.rank = 4;
			Assert.Equal( 3, _deck.Add( Loose( N_FIRE, 1, 4 ) ) );
			Assert.False( _deck.IsAdd( Loose( N_FIRE, 1, 5 ) ) );
			_deck.rank = 9;
			Assert.Equal( 4, _deck.Add( Loose( N_FIRE, 1, 5 ) ) );

			Assert.Equal( 5, _deck.Add( Loose( LEGEND, 1, 6 ), true ) );
			Assert.Equal( 5, _deck.numPlayer );
			Assert.Equal( 20, _deck.totalCost );
			Assert.True( _deck.isValidDeck );
			_deck.Remove( _deck.idxLeader );
			Assert.False( _deck.isValidDeck );
		}

		// Level up (UICardLevelUp_SelectCard, _ConfirmCard): the first card is the base, the next
		// ones materials; the confirm sends PhantomCompose and keeps its result. The base gains the
		// exp and levels, the materials leave the bag, the core is paid.
		[Fact]
		public void LevelUpFeedsTheMaterialsToTheBase()
		{
			game_.user.stack[GameServer.MasterData.ITEM_ID_CORE] = 1000;
			CardWork _base = GiveCards( game_, 1, N_FIRE )[0];
			List<CardWork> _mats = GiveCards( game_, 3, N_FIRE, N_WATER );
			CardLevelUpWork _lvUp = Work.cardEdit.cardLvUp;
			_lvUp.Init();
			_lvUp.cwLvUp = _base;
			foreach( CardWork _cw in _mats ) { Assert.True( _lvUp.IsAddMaterial( _cw ) ); _lvUp.AddMaterial( _cw ); }
			Assert.True( _lvUp.IsExec() );
			Assert.Equal( 135 + 90, _lvUp.totalCardExp );
			Assert.Equal( 5, _lvUp.cwLvUpAfter.lv );

			PhantomComposeReceiver _r = Call( game_, _cb => NetworkManager.Request_PhantomCompose( _lvUp.cwLvUp.innerID, _lvUp.ToLvUpRequestMaterial(), _cb ) ) as PhantomComposeReceiver;
			Assert.False( _r.isError );
			_lvUp.SetResult( _r.bonusNum, _r.bonusMag, _r.addExp );
			Assert.Equal( 5, _lvUp.cwLvUpResult.lv );
			CardWork _now = (CardWork)Work.bag.Find( _base.innerID );
			Assert.Equal( 225, _now.exp );
			Assert.Equal( 5, _now.lv );
			Assert.True( _mats.TrueForAll( m => null == Work.bag.Find( m.innerID ) && !game_.user.bag.ContainsKey( m.innerID ) ) );
			Assert.Equal( 1000 - 20, ItemManager.GetNum( ItemCategoryType.ID.CATE_CORE ) );
			Assert.Equal( 1000 - 20, game_.user.StackNum( GameServer.MasterData.ITEM_ID_CORE ) );
		}

		// Level-up rules (CardLevelUpWork): a card gives lvupExp x level, x1.5 for the base's
		// attribute, an item its lvupExp; the preview climbs the level table and stops at the max
		// level; the cost is the rarity's base cost x the base level; five materials at most.
		[Fact]
		public void LevelUpExpLevelStepsAndCost()
		{
			CardLevelUpWork _lvUp = new CardLevelUpWork();
			_lvUp.cwLvUp = Loose( N_FIRE, 5, 1 );
			Assert.Equal( 200, _lvUp.cwLvUp.exp );
			Assert.Equal( 20 * 5, _lvUp.costCore );
			_lvUp.AddMaterial( Loose( N_FIRE, 3, 2 ) );
			_lvUp.AddMaterial( Loose( N_WATER, 3, 3 ) );
			ItemWork _item = new ItemWork( "ITEM_ID_025" );
			_item.SetInnerID( 4 );
			_lvUp.AddMaterial( _item );
			Assert.Equal( 135 + 90 + 100, _lvUp.totalCardExp );
			Assert.Equal( 7, _lvUp.cwLvUpAfter.lv );
			Assert.Equal( 200, _lvUp.cwLvUp.exp );

			_lvUp.AddMaterial( Loose( LEGEND, 50, 5 ) );
			Assert.Equal( 20, _lvUp.cwLvUpAfter.lv );
			Assert.Equal( 3800, _lvUp.cwLvUpAfter.exp );
			_lvUp.AddMaterial( Loose( N_WATER, 1, 6 ) );
			Assert.False( _lvUp.IsAddMaterial( Loose( N_WATER, 1, 7 ) ) );
		}

		// As the sell screen picks (UICardSell_SelectCard.OnClickCB_Card): a card in a deck or
		// locked is refused.
		static bool PickToSell( CardWork _cw )
		{
			if( Work.bag.IsExistAnyDeck( _cw.innerID ) || _cw.isLock ) { return false; }
			return Work.cardEdit.cardSell.AddSell( _cw );
		}

		// Sell (UICardSell_SelectCard): the picked cards go with Request_Sell; they leave the bag and
		// their price arrives as core. A deck card and a locked card cannot be picked.
		[Fact]
		public void SoldCardsLeaveTheBagForCore()
		{
			List<CardWork> _cards = GiveCards( game_, 2, N_FIRE, N_WATER, N_FIRE );
			_cards[2].SetLockFlg( true );
			CardWork _inDeck = Work.bag.GetDeck().listCard[Work.bag.GetDeck().idxLeader];
			CardSellWork _sell = Work.cardEdit.cardSell;
			_sell.Init();
			Assert.False( PickToSell( _inDeck ) );
			Assert.False( PickToSell( _cards[2] ) );
			Assert.True( PickToSell( _cards[0] ) && PickToSell( _cards[1] ) );
			Assert.Equal( 80, _sell.sellCore );

			int _core = ItemManager.GetNum( ItemCategoryType.ID.CATE_CORE );
			int _serverCore = game_.user.StackNum( GameServer.MasterData.ITEM_ID_CORE );
			Assert.False( Call( game_, _cb => NetworkManager.Request_Sell( _sell.ToSellRequest(), _cb ) ).isError );
			Assert.Null( Work.bag.Find( _cards[0].innerID ) );
			Assert.Null( Work.bag.Find( _cards[1].innerID ) );
			Assert.False( game_.user.bag.ContainsKey( _cards[0].innerID ) );
			Assert.Equal( _core + 80, ItemManager.GetNum( ItemCategoryType.ID.CATE_CORE ) );
			Assert.Equal( _serverCore + 80, game_.user.StackNum( GameServer.MasterData.ITEM_ID_CORE ) );
		}

		// Sell rules (CardSellWork): a card sells for its sell price x level, an item for its sell
		// price; ten at most.
		[Fact]
		public void SellPriceAndLimit()
		{
			CardSellWork _sell = new CardSellWork();
			_sell.AddSell( Loose( LEGEND, 3, 1 ) );
			ItemWork _item = new ItemWork( "ITEM_ID_025" );
			_item.SetInnerID( 2 );
			_sell.AddSell( _item );
			Assert.Equal( 500 * 3 + 50, _sell.sellCore );
			for( int i = 3; i <= 10; i++ ) { Assert.True( _sell.AddSell( Loose( N_FIRE, 1, i ) ) ); }
			Assert.True( _sell.IsFull() );
			Assert.False( _sell.AddSell( Loose( N_FIRE, 1, 11 ) ) );
		}

		// Lock (UICardStatusWindowEX closing in BAG mode): the flag flipped on the bag card goes to
		// the server with GameNet.ReqSave_LockCard and holds over a reload.
		[Fact]
		public void LockHoldsInWorkAndOnTheServer()
		{
			CardWork _cw = GiveCards( game_, 1, N_WATER )[0];
			foreach( bool _lock in new[] { true, false } )
			{
				_cw.SetLockFlg( _lock );
				Assert.False( Call( game_, _cb => GameNet.ReqSave_LockCard( _cw, _cb ) ).isError );
				Assert.Equal( _lock, game_.user.bag[_cw.innerID].isLocked );
				Call( game_, _cb => NetworkManager.Request_GetAll( _cb ) );
				_cw = (CardWork)Work.bag.Find( _cw.innerID );
				Assert.Equal( _lock, _cw.isLock );
				Assert.Equal( !_lock, Work.bag.IsRemove( _cw ) );
			}
		}

		// Album: GET_ALL brings the server's album into Work.album, a card only seen as DISCOVERY,
		// one held as OBTAINING.
		[Fact]
		public void AlbumComesFromGetAll()
		{
			const string SEEN = "CARD_ID_10000053_1000";
			game_.user.album[SEEN] = 0;
			CardWork _cw = GiveCards( game_, 1, N_WATER )[0];
			Assert.Equal( AlbumWork.STATE.DISCOVERY, Work.album.GetState( SEEN ) );
			Assert.Equal( AlbumWork.STATE.OBTAINING, Work.album.GetState( N_WATER ) );
			Assert.Equal( game_.user.album[N_WATER], Work.album.dicAlbum[N_WATER] );
		}
	}
}
