// Stand-in for the game's server: what one request gives to and takes from a user, and the item info of its reply.
using System;
using System.Collections.Generic;
using MiniJSON;
using Sollanex;

namespace GameServer
{
	/// <summary>
	/// Applies gains and costs to a user and records them for the reply, in the shape
	/// BaseReceiver.ParseItemInfo reads: addItemInfo / collectItemInfo (JSON {tag: JSON list of
	/// item JSON}), current (JSON list of item JSON: the bag entries changed, and the stack totals
	/// changed but crystals, which the receivers set in StackItemWork), user (player JSON),
	/// achievements and album (when they changed). Crystals, stamina, rank exp, bag level and deck
	/// sets reach the client through "user".
	/// </summary>
	public class Ledger
	{
		public const string ACV_ROOT_CORE = "ACV_ROOT_CORE";
		public const string ACV_ROOT_PHANTOM_LEVEL_UP = "ACV_ROOT_PHANTOM_LEVEL_UP";
		public const string ACV_ROOT_QUEST_CLEAR = "ACV_ROOT_QUEST_CLEAR";

		private readonly User user_;
		private readonly MasterData master_;
		private readonly long now_;
		private readonly Dictionary<string, List<string>> add_ = new Dictionary<string, List<string>>();
		private readonly Dictionary<string, List<string>> collect_ = new Dictionary<string, List<string>>();
		private readonly SortedSet<int> changedBag_ = new SortedSet<int>();
		private readonly SortedSet<string> changedStack_ = new SortedSet<string>( StringComparer.Ordinal );
		private bool isAchievement_;
		private bool isAlbum_;

		/// <summary>Player keys sent in "user" beside the usual ones (e.g. "stages").</summary>
		public readonly Dictionary<string, object> userExtra = new Dictionary<string, object>();

		public Ledger( User _user, MasterData _master, long _nowTicks )
		{
			user_ = _user;
			master_ = _master;
			now_ = _nowTicks;
			RecoverStamina( _user, _master, _nowTicks );
		}

		public User user { get { return user_; } }

		//========== ========== ========== ========== ==========
		//	スタミナ.
		/// <summary>
		/// Natural recovery: +1 per recovery interval since the last recovery point, up to the rank's
		/// limit; while at or over the limit the recovery point follows the clock.
		/// </summary>
		public static void RecoverStamina( User _user, MasterData _master, long _nowTicks )
		{
			int _limit = _master.StaminaLimit( _master.RankOf( _user.exp ) );
			long _interval = _master.staminaRecoverTicks;
			if( _user.stamina >= _limit || 0 >= _interval ) { _user.staminaTime = Math.Max( _user.staminaTime, _nowTicks ); return; }
			long _n = Math.Max( 0L, ( _nowTicks - _user.staminaTime ) / _interval );
			if( _user.stamina + _n >= _limit ) { _user.stamina = _limit; _user.staminaTime = _nowTicks; return; }
			_user.stamina += (int)_n;
			_user.staminaTime += _n * _interval;
		}

		//========== ========== ========== ========== ==========
		//	消費.
		public bool Has( MasterData.Goods _goods ) { return null == _goods || Has( _goods.cate, _goods.itemID, _goods.num ); }

		/// <summary>
		/// Whether the user holds the amount: crystals count free and paid together, bag categories
		/// count the free entries of the item (not locked, in no deck).
		/// </summary>
		public bool Has( ItemCategoryType.ID _cate, string _itemID, int _num )
		{
			if( 0 >= _num || ItemCategoryType.ID.CATE_NULL == _cate ) { return true; }
			switch( _cate )
			{
			case ItemCategoryType.ID.CATE_CRYSTAL: return user_.crystalFree + user_.crystalToll >= _num;
			case ItemCategoryType.ID.CATE_STAMINA: return user_.stamina >= _num;
			case ItemCategoryType.ID.CATE_RANK_EXP: return user_.exp >= _num;
			}
			if( IsBag( _cate ) ) { return FreeBagItems( _itemID ).Count >= _num; }
			return user_.StackNum( _itemID ) >= _num;
		}

		public void Take( string _tag, MasterData.Goods _goods ) { if( null != _goods ) { Take( _tag, _goods.cate, _goods.itemID, _goods.num ); } }

		/// <summary>
		/// Takes an amount the caller has checked with Has. Crystals: free ones first.
		/// </summary>
		public void Take( string _tag, ItemCategoryType.ID _cate, string _itemID, int _num )
		{
			if( 0 >= _num || ItemCategoryType.ID.CATE_NULL == _cate ) { return; }
			if( IsBag( _cate ) )
			{
				foreach( BagItem _item in FreeBagItems( _itemID ).GetRange( 0, _num ) ) { TakeBag( _tag, _item ); }
				return;
			}
			switch( _cate )
			{
			case ItemCategoryType.ID.CATE_CRYSTAL:
				int _free = Math.Min( _num, user_.crystalFree );
				AddStack( MasterData.ITEM_ID_CRYSTAL_FREE, -_free );
				AddStack( MasterData.ITEM_ID_CRYSTAL_TOLL, -( _num - _free ) );
				break;
			case ItemCategoryType.ID.CATE_STAMINA:
				user_.stamina -= _num;
				break;
			case ItemCategoryType.ID.CATE_RANK_EXP:
				user_.exp -= _num;
				break;
			default:
				AddStack( _itemID, -_num );
				break;
			}
			if( IsReadable( _cate ) ) { Entry( collect_, _tag ).Add( Json.Serialize( GoodsDic( _cate, _itemID, _num ) ) ); }
		}

		/// <summary>
		/// Takes one bag entry; the client removes it by its innerID.
		/// </summary>
		public void TakeBag( string _tag, BagItem _item )
		{
			user_.bag.Remove( _item.innerID );
			changedBag_.Remove( _item.innerID );
			Entry( collect_, _tag ).Add( Json.Serialize( ItemDic( _item, user_.viewID ) ) );
		}

		//========== ========== ========== ========== ==========
		//	付与.
		public List<BagItem> Give( string _tag, MasterData.Goods _goods ) { return ( null != _goods ) ? Give( _tag, _goods.cate, _goods.itemID, _goods.num, 1 ) : new List<BagItem>(); }

		/// <summary>
		/// Gives an amount: cards and bag items one entry each (cards at level _lv), crystals,
		/// stamina, rank exp, bag level and deck sets to the player, everything else to the stack
		/// (capped at the item's stackMax). Returns the new bag entries.
		/// </summary>
		public List<BagItem> Give( string _tag, ItemCategoryType.ID _cate, string _itemID, int _num, int _lv )
		{
			List<BagItem> _ret = new List<BagItem>();
			if( 0 >= _num || ItemCategoryType.ID.CATE_NULL == _cate ) { return _ret; }
			if( IsBag( _cate ) )
			{
				for( int i = 0; i < _num; i++ )
				{
					BagItem _item = new BagItem { innerID = user_.NewInnerID(), cate = _cate, itemID = _itemID, obtainTime = ( now_ - DateTime.UnixEpoch.Ticks ) / TimeSpan.TicksPerMillisecond };
					if( ItemCategoryType.ID.CATE_CARD == _cate )
					{
						_item.exp = master_.CardLvExp( _itemID, _lv );
						long _count;
						user_.album.TryGetValue( _itemID, out _count );
						user_.album[_itemID] = _count + 1;
						isAlbum_ = true;
					}
					user_.bag.Add( _item.innerID, _item );
					changedBag_.Add( _item.innerID );
					Entry( add_, _tag ).Add( Json.Serialize( ItemDic( _item, user_.viewID ) ) );
					_ret.Add( _item );
				}
				return _ret;
			}
			switch( _cate )
			{
			case ItemCategoryType.ID.CATE_CRYSTAL:
				AddStack( MasterData.ITEM_ID_CRYSTAL_TOLL == _itemID ? MasterData.ITEM_ID_CRYSTAL_TOLL : MasterData.ITEM_ID_CRYSTAL_FREE, _num );
				break;
			case ItemCategoryType.ID.CATE_STAMINA:
				// Up to the rank's limit, as the game caps it; more already held stays.
				int _max = master_.StaminaLimit( master_.RankOf( user_.exp ) );
				user_.stamina = Math.Max( user_.stamina, Math.Min( _max, user_.stamina + _num ) );
				break;
			case ItemCategoryType.ID.CATE_RANK_EXP:
				int _cap = master_.RankNeedExp( master_.rankMax );
				user_.exp = ( 0 < _cap ) ? Math.Min( _cap, user_.exp + _num ) : user_.exp + _num;
				break;
			case ItemCategoryType.ID.CATE_EXPAND_BAG:
				int _lvMax = master_.GameInt( "TYPE_CARD_HAVE_LV_MAX" );
				user_.bagLv = ( 0 < _lvMax ) ? Math.Min( _lvMax, user_.bagLv + _num ) : user_.bagLv + _num;
				break;
			case ItemCategoryType.ID.CATE_EXPAND_DECK:
				user_.deckSetCount = Math.Min( MasterData.DECK_SET_MAX, user_.deckSetCount + _num );
				break;
			default:
				AddStack( _itemID, _num );
				if( ItemCategoryType.ID.CATE_CORE == _cate ) { Count( ACV_ROOT_CORE, _num ); }
				break;
			}
			if( IsReadable( _cate ) ) { Entry( add_, _tag ).Add( Json.Serialize( GoodsDic( _cate, _itemID, _num ) ) ); }
			return _ret;
		}

		/// <summary>
		/// An entry shown as given without changing anything (e.g. the exp a level-up adds).
		/// </summary>
		public void Note( string _tag, ItemCategoryType.ID _cate, string _itemID, int _num )
		{
			Entry( add_, _tag ).Add( Json.Serialize( GoodsDic( _cate, _itemID, _num ) ) );
		}

		/// <summary>
		/// A bag entry changed in place (exp, lock): sent in "current".
		/// </summary>
		public void Changed( BagItem _item ) { changedBag_.Add( _item.innerID ); }

		/// <summary>
		/// Adds to an achievement root's count (a TYPE_MAXIMUM root keeps the largest value).
		/// </summary>
		public void Count( string _rootID, int _num )
		{
			AchievementState _state = user_.achievements.Find( a => a.rootID == _rootID );
			MasterData.AcvRoot _root = master_.acvRoots.Find( r => r.id == _rootID );
			if( null == _state || null == _root ) { return; }
			_state.count = _root.isMaximum ? Math.Max( _state.count, _num ) : _state.count + _num;
			isAchievement_ = true;
		}

		public void AchievementsChanged() { isAchievement_ = true; }
		public void AlbumChanged() { isAlbum_ = true; }

		public bool IsBagFull( int _add )
		{
			return user_.bag.Count + _add > master_.BagMax( user_.bagLv );
		}

		//========== ========== ========== ========== ==========
		//	返信.
		/// <summary>
		/// The item info of the reply (every value a JSON text).
		/// </summary>
		public Dictionary<string, object> Info()
		{
			Dictionary<string, object> _ret = new Dictionary<string, object>();
			_ret.Add( "addItemInfo", Json.Serialize( TagDic( add_ ) ) );
			_ret.Add( "collectItemInfo", Json.Serialize( TagDic( collect_ ) ) );
			List<string> _current = new List<string>();
			foreach( int _innerID in changedBag_ ) { BagItem _item; if( user_.bag.TryGetValue( _innerID, out _item ) ) { _current.Add( Json.Serialize( ItemDic( _item, user_.viewID ) ) ); } }
			foreach( string _itemID in changedStack_ )
			{
				MasterData.Item _ip = master_.GetItem( _itemID );
				ItemCategoryType.ID _cate = ( null != _ip ) ? _ip.cate : ( MasterData.ITEM_ID_CORE == _itemID ? ItemCategoryType.ID.CATE_CORE : ItemCategoryType.ID.CATE_NULL );
				if( ItemCategoryType.ID.CATE_CRYSTAL != _cate && IsReadable( _cate ) ) { _current.Add( Json.Serialize( GoodsDic( _cate, _itemID, user_.StackNum( _itemID ) ) ) ); }
			}
			_ret.Add( "current", Json.Serialize( _current ) );
			Dictionary<string, object> _player = PlayerDic( user_ );
			foreach( KeyValuePair<string, object> _p in userExtra ) { _player[_p.Key] = _p.Value; }
			_ret.Add( "user", Json.Serialize( _player ) );
			if( isAchievement_ ) { _ret.Add( "achievements", AchievementsJson( user_ ) ); }
			if( isAlbum_ ) { _ret.Add( "album", Json.Serialize( user_.album ) ); }
			return _ret;
		}

		/// <summary>
		/// The player fields PlayerDataConverter reads.
		/// </summary>
		public static Dictionary<string, object> PlayerDic( User _user )
		{
			Dictionary<string, object> _ret = new Dictionary<string, object>();
			_ret.Add( "name", _user.name );
			_ret.Add( "exp", _user.exp );
			_ret.Add( "stamina", _user.stamina );
			_ret.Add( "staminaTime", _user.staminaTime );
			_ret.Add( "crystalFree", _user.crystalFree );
			_ret.Add( "crystalToll", _user.crystalToll );
			_ret.Add( "bagLv", _user.bagLv );
			_ret.Add( "deckSetCount", _user.deckSetCount );
			_ret.Add( "deckNo", _user.deckNo );
			return _ret;
		}

		public static string AchievementsJson( User _user )
		{
			List<object> _list = new List<object>();
			foreach( AchievementState _a in _user.achievements )
			{
				_list.Add( new Dictionary<string, object> { { "rootID", _a.rootID }, { "dataID", _a.dataID }, { "count", _a.count }, { "received", _a.received } } );
			}
			return Json.Serialize( _list );
		}

		/// <summary>
		/// A bag entry as item JSON (cards carry exp and breakCount, as PhantomDataConverter reads).
		/// </summary>
		public static Dictionary<string, object> ItemDic( BagItem _item, string _ownerID )
		{
			Dictionary<string, object> _ret = GoodsDic( _item.cate, _item.itemID, 1 );
			_ret.Add( "innerID", _item.innerID );
			_ret.Add( "isLocked", _item.isLocked );
			_ret.Add( "ownerID", _ownerID );
			_ret.Add( "obtainTime", _item.obtainTime );
			if( ItemCategoryType.ID.CATE_CARD == _item.cate )
			{
				_ret["exp"] = _item.exp;
				_ret.Add( "breakCount", 0 );
			}
			return _ret;
		}

		public static Dictionary<string, object> GoodsDic( ItemCategoryType.ID _cate, string _itemID, int _num )
		{
			Dictionary<string, object> _ret = new Dictionary<string, object>();
			_ret.Add( "category", (int)_cate );
			_ret.Add( "num", _num );
			_ret.Add( "itemID", _itemID );
			if( ItemCategoryType.ID.CATE_CARD == _cate ) { _ret.Add( "exp", 0 ); }
			return _ret;
		}

		/// <summary>
		/// Categories ItemDataConverter.CreateItemParam reads; an entry of any other category would
		/// reach the receivers as null, so it is not listed (its change still applies).
		/// </summary>
		public static bool IsReadable( ItemCategoryType.ID _cate )
		{
			switch( _cate )
			{
			case ItemCategoryType.ID.CATE_CARD:
			case ItemCategoryType.ID.CATE_CARD_EXP:
			case ItemCategoryType.ID.CATE_STAMINA:
			case ItemCategoryType.ID.CATE_CORE:
			case ItemCategoryType.ID.CATE_RANK_EXP:
			case ItemCategoryType.ID.CATE_CRYSTAL:
			case ItemCategoryType.ID.CATE_GUILD_POINT:
			case ItemCategoryType.ID.CATE_SILVER_CORE:
			case ItemCategoryType.ID.CATE_EXP_ITEM:
			case ItemCategoryType.ID.CATE_EQUIP:
			case ItemCategoryType.ID.CATE_EVOLVE:
			case ItemCategoryType.ID.CATE_STAMINA_RECOVERY:
			case ItemCategoryType.ID.CATE_RED_CORE:
			case ItemCategoryType.ID.CATE_RAID_POINT:
			case ItemCategoryType.ID.CATE_ARENA_POINT:
			case ItemCategoryType.ID.CATE_CARD_FRAGMENT:
			case ItemCategoryType.ID.CATE_SUMMON_TICKET:
				return true;
			}
			return false;
		}

		public static bool IsBag( ItemCategoryType.ID _cate )
		{
			return (int)ItemCategoryType.ID_TO_ISADDBAG_IMP( _cate ) == 1;
		}

		/// <summary>
		/// A tag present in the reply even when empty (receivers that read a tag's list without a null check).
		/// </summary>
		public void EnsureAddTag( string _tag ) { Entry( add_, _tag ); }
		public void EnsureCollectTag( string _tag ) { Entry( collect_, _tag ); }

		private List<BagItem> FreeBagItems( string _itemID )
		{
			List<BagItem> _ret = new List<BagItem>();
			foreach( BagItem _item in user_.bag.Values ) { if( _item.itemID == _itemID && !_item.isLocked && !user_.IsInDeck( _item.innerID ) ) { _ret.Add( _item ); } }
			return _ret;
		}

		private void AddStack( string _itemID, int _num )
		{
			if( 0 == _num ) { return; }
			int _n = user_.StackNum( _itemID ) + _num;
			MasterData.Item _ip = master_.GetItem( _itemID );
			if( 0 < _num && null != _ip && 0 < _ip.stackMax ) { _n = Math.Min( _n, Math.Max( _ip.stackMax, user_.StackNum( _itemID ) ) ); }
			user_.stack[_itemID] = Math.Max( 0, _n );
			changedStack_.Add( _itemID );
		}

		private static List<string> Entry( Dictionary<string, List<string>> _dic, string _tag )
		{
			List<string> _list;
			if( !_dic.TryGetValue( _tag, out _list ) ) { _list = new List<string>(); _dic.Add( _tag, _list ); }
			return _list;
		}

		private static Dictionary<string, object> TagDic( Dictionary<string, List<string>> _dic )
		{
			Dictionary<string, object> _ret = new Dictionary<string, object>();
			foreach( KeyValuePair<string, List<string>> _p in _dic ) { _ret.Add( _p.Key, Json.Serialize( _p.Value ) ); }
			return _ret;
		}
	}
}
