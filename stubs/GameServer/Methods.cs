// Stand-in for the game's server: the method table (NetworkManager.MethodCode) and the helpers its answers share.
using System;
using System.Collections.Generic;
using MiniJSON;
using Sollanex;

namespace GameServer
{
	/// <summary>
	/// Answers each method code the game sends, computed from the request, the user's state and
	/// the master data. The reply keys are those the method's Receiver parses. A refused request
	/// throws Refusal with the ErrorID code the receiver handles; nothing is changed before the
	/// checks pass.
	/// </summary>
	public partial class Methods
	{
		/// <summary>
		/// NetworkManager.MethodCode values on the wire.
		/// </summary>
		public static class Code
		{
			public const int LOGIN				= 5001;
			public const int NEW_LOGIN			= 5002;
			public const int TRANSFER			= 5003;
			public const int SETUP_TRANSFER		= 5004;
			public const int GET_PASS			= 5005;
			public const int UPDATE_FLAG		= 5006;
			public const int DOWNLOAD_FLAG		= 5007;
			public const int GET_ALL			= 5008;
			public const int UPDATE_DECK		= 5009;
			public const int UPDATE_NAME		= 5010;
			public const int UPDATE_CONFIG		= 5012;
			public const int QUEST_START		= 5013;
			public const int QUEST_END			= 5015;
			public const int QUEST_CONTINUE		= 5016;
			public const int SUMMON				= 5021;
			public const int PURCHASE_START		= 5030;
			public const int PURCHASE			= 5031;
			public const int CONSUME			= 5032;
			public const int PURCHASE_CANCEL	= 5033;
			public const int CONFIRM_AGE		= 5034;
			public const int CARD_SELL			= 5041;
			public const int PHANTOM_LVUP		= 5042;
			public const int EXCHANGE			= 5043;
			public const int CARD_LOCK			= 5045;
			public const int SEARCH_FRIEND		= 5050;
			public const int FRIEND_REQUEST		= 5051;
			public const int REMOVE_FRIEND		= 5052;
			public const int FRIEND_LIST		= 5054;
			public const int QUEST_HELPER_LIST	= 5055;
			public const int FRIEND_ACTIVITY	= 5056;
			public const int LIKE_ACTIVITY		= 5057;
			public const int NOTICE_AHEAD		= 5058;
			public const int ACHIEVEMENT_REWARD	= 5060;
			public const int EXEC_MESSAGE		= 5100;
			public const int GET_MESSAGE		= 5104;
			public const int FACEBOOK_AUTH		= 5200;
			public const int LOG				= 5804;
			public const int DEBUGLOG			= 5999;
		}

		/// <summary>
		/// An answer: the reply object (encrypted by the server), the user it concerns (for the log)
		/// and a note for the log line.
		/// </summary>
		public class Result
		{
			public Dictionary<string, object> reply;
			public User user;
			public string note;
		}

		/// <summary>
		/// A refused request: the server answers {"error": code}.
		/// </summary>
		public class Refusal : Exception
		{
			public readonly ErrorID.ID error;
			public Refusal( ErrorID.ID _error ) : base( _error.ToString() ) { error = _error; }
		}

		private readonly Server server_;
		private readonly Random draw_;

		public Methods( Server _server, int _seed )
		{
			server_ = _server;
			draw_ = new Random( _seed );
		}

		private MasterData master { get { return server_.master; } }
		private UserStore users { get { return server_.users; } }
		private long now { get { return server_.nowTicks; } }

		public Result Call( int _method, User _user, Dictionary<string, object> _data )
		{
			switch( _method )
			{
			case Code.NEW_LOGIN:			return NewLogin( _data );
			case Code.TRANSFER:				return Transfer( _data );
			case Code.DEBUGLOG:				return Done( new Dictionary<string, object>(), _user, Str( _data, "log" ).Trim() );
			}
			if( null == _user ) { throw new Refusal( ErrorID.ID.ERR_ID_SVR_USER_NOT_FOUND ); }
			switch( _method )
			{
			case Code.LOGIN:				return Login( _user );
			case Code.SETUP_TRANSFER:		return SetupTransfer( _user, _data );
			case Code.GET_PASS:				return GetPass( _user );
			case Code.UPDATE_FLAG:			return UpdateFlag( _user, _data );
			case Code.DOWNLOAD_FLAG:		return Done( new Dictionary<string, object>(), _user, null );
			case Code.GET_ALL:				return GetAll( _user );
			case Code.UPDATE_DECK:			return UpdateDeck( _user, _data );
			case Code.UPDATE_NAME:			return UpdateName( _user, _data );
			case Code.UPDATE_CONFIG:		return UpdateConfig( _user, _data );
			case Code.QUEST_START:			return QuestStart( _user, _data );
			case Code.QUEST_END:			return QuestEnd( _user, _data );
			case Code.QUEST_CONTINUE:		return QuestContinue( _user, _data );
			case Code.SUMMON:				return Summon( _user, _data );
			case Code.PURCHASE_START:		return PurchaseStart( _user, _data );
			case Code.PURCHASE:				return PurchaseGrant( _user, _data );
			case Code.CONSUME:				return Consume( _user, _data );
			case Code.PURCHASE_CANCEL:		return PurchaseCancel( _user, _data );
			case Code.CONFIRM_AGE:			return ConfirmAge( _user, _data );
			case Code.CARD_SELL:			return Sell( _user, _data );
			case Code.PHANTOM_LVUP:			return LevelUp( _user, _data );
			case Code.EXCHANGE:				return ExchangeItem( _user, _data );
			case Code.CARD_LOCK:			return LockCard( _user, _data );
			case Code.SEARCH_FRIEND:		return SearchFriend( _user, _data );
			case Code.FRIEND_REQUEST:		return FriendRequest( _user, _data );
			case Code.REMOVE_FRIEND:		return RemoveFriend( _user, _data );
			case Code.FRIEND_LIST:			return FriendList( _user );
			case Code.QUEST_HELPER_LIST:	return HelperList( _user );
			case Code.FRIEND_ACTIVITY:		return FriendActivity( _user );
			case Code.LIKE_ACTIVITY:		return LikeActivity( _user, _data );
			case Code.NOTICE_AHEAD:			return NoticeAhead( _user, _data );
			case Code.ACHIEVEMENT_REWARD:	return AchievementReward( _user, _data );
			case Code.EXEC_MESSAGE:			return ExecMessage( _user, _data );
			case Code.GET_MESSAGE:			return GetMessage( _user );
			case Code.FACEBOOK_AUTH:		return FacebookAuth( _user, _data );
			case Code.LOG:					return Done( new Dictionary<string, object>(), _user, "action=" + Str( _data, "action" ) + " " + Str( _data, "detail" ) );
			}
			throw new Refusal( ErrorID.ID.ERR_ID_SVR_SOMETHING );
		}

		/// <summary>
		/// The method's name for the log.
		/// </summary>
		public static string Name( int _method )
		{
			foreach( System.Reflection.FieldInfo _f in typeof( Code ).GetFields() ) { if( _method.Equals( _f.GetValue( null ) ) ) { return _f.Name; } }
			return _method.ToString();
		}

		//========== ========== ========== ========== ==========
		//	共通.
		private static Result Done( Dictionary<string, object> _reply, User _user, string _note )
		{
			return new Result { reply = _reply, user = _user, note = _note };
		}

		private static void Refuse( ErrorID.ID _error ) { throw new Refusal( _error ); }

		private Ledger NewLedger( User _user ) { return new Ledger( _user, master, now ); }

		private static string Str( Dictionary<string, object> _data, string _key ) { return MasterData.Str( _data, _key ); }
		private static int Int( Dictionary<string, object> _data, string _key ) { return MasterData.Int( _data, _key ); }

		/// <summary>
		/// A request value that is a JSON text of a list.
		/// </summary>
		private static List<object> JsonList( Dictionary<string, object> _data, string _key )
		{
			return Json.Deserialize( Str( _data, _key ) ) as List<object> ?? new List<object>();
		}

		private static List<int> IntList( Dictionary<string, object> _data, string _key )
		{
			List<int> _ret = new List<int>();
			foreach( object _o in JsonList( _data, _key ) ) { _ret.Add( MasterData.ToInt( Convert.ToString( _o, System.Globalization.CultureInfo.InvariantCulture ) ) ); }
			return _ret;
		}

		/// <summary>
		/// A bag entry of the user, or DATA_SETTLED (gone already, e.g. sold).
		/// </summary>
		private static BagItem BagEntry( User _user, int _innerID )
		{
			BagItem _item;
			if( !_user.bag.TryGetValue( _innerID, out _item ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_DATA_SETTLED ); }
			return _item;
		}

		/// <summary>
		/// The leader of the user's selected deck (or the first card held): what others see of the user.
		/// </summary>
		private static BagItem Leader( User _user )
		{
			Deck _deck;
			BagItem _item;
			if( _user.decks.TryGetValue( _user.deckNo, out _deck ) && _user.bag.TryGetValue( _deck.member[_deck.leaderIndex], out _item ) ) { return _item; }
			foreach( BagItem _i in _user.bag.Values ) { if( ItemCategoryType.ID.CATE_CARD == _i.cate ) { return _i; } }
			return null;
		}

		/// <summary>
		/// Another player as FriendDataConverter reads it; lastQuestHelp is the viewer's last use
		/// of that player as helper.
		/// </summary>
		private Dictionary<string, object> FriendDic( User _about, User _viewer )
		{
			BagItem _leader = Leader( _about );
			long _help;
			_viewer.lastHelp.TryGetValue( _about.viewID, out _help );
			Dictionary<string, object> _ret = new Dictionary<string, object>();
			_ret.Add( "id", _about.viewID );
			_ret.Add( "name", _about.name );
			_ret.Add( "exp", _about.exp );
			_ret.Add( "leader", ( null != _leader ) ? Json.Serialize( Ledger.ItemDic( _leader, _about.viewID ) ) : string.Empty );
			if( !string.IsNullOrEmpty( _about.tryStageID ) ) { _ret.Add( "mainProgress", _about.tryStageID ); }
			_ret.Add( "lastLogin", _about.lastLogin );
			_ret.Add( "lastQuestHelp", _help );
			return _ret;
		}

		private static List<object> ReplaceParam( string _value, int _type )
		{
			return new List<object> { new Dictionary<string, object> { { "value", _value }, { "type", _type } } };
		}

		//	TYPE_SUMの確率の母数 (the game's DropItem.RATE_MAX).
		public const int DROP_RATE_MAX = 1000000;

		/// <summary>
		/// One roll of a drop table, as the game's DropItem draws it: a summon table draws a group
		/// by its rate, then one of its cards; TYPE_ONE one row by rate out of the rates' total;
		/// TYPE_SUM one row by rate out of 1000000 (past the rates' total: nothing). A row without
		/// an item is a miss. A card's level is drawn between the row's param1 and param2.
		/// </summary>
		private List<KeyValuePair<MasterData.DropRow, int>> Roll( string _dropID )
		{
			List<KeyValuePair<MasterData.DropRow, int>> _ret = new List<KeyValuePair<MasterData.DropRow, int>>();
			MasterData.Drop _drop;
			if( string.IsNullOrEmpty( _dropID ) || !master.drops.TryGetValue( _dropID, out _drop ) ) { return _ret; }
			MasterData.DropRow _row = null;
			if( 0 < _drop.groups.Count )
			{
				MasterData.DropRow _group = Pick( _drop.groups, draw_.Next( Math.Max( 1, TotalRate( _drop.groups ) ) ) );
				List<MasterData.DropRow> _cards;
				if( null != _group && 3 <= _group.param.Count && _drop.groupCards.TryGetValue( _group.param[2], out _cards ) && 0 < _cards.Count ) { _row = _cards[draw_.Next( _cards.Count )]; }
			}
			else
			{
				int _max = RollMax( _drop );
				if( 0 < _max ) { _row = Pick( _drop.items, draw_.Next( _max ) ); }
			}
			if( null != _row && !string.IsNullOrEmpty( _row.itemID ) ) { _ret.Add( new KeyValuePair<MasterData.DropRow, int>( _row, DrawLv( _row ) ) ); }
			return _ret;
		}

		/// <summary>
		/// The row a TYPE_ONE / TYPE_SUM table gives for a random value the client drew (the
		/// quest log's randVal); null for a miss.
		/// </summary>
		private MasterData.DropRow Replay( string _dropID, int _randVal )
		{
			MasterData.Drop _drop;
			if( string.IsNullOrEmpty( _dropID ) || !master.drops.TryGetValue( _dropID, out _drop ) || 0 > _randVal || _randVal >= RollMax( _drop ) ) { return null; }
			MasterData.DropRow _row = Pick( _drop.items, _randVal );
			return ( null != _row && !string.IsNullOrEmpty( _row.itemID ) ) ? _row : null;
		}

		private static int RollMax( MasterData.Drop _drop )
		{
			return ( "TYPE_ONE" == _drop.type ) ? TotalRate( _drop.items ) : ( "TYPE_SUM" == _drop.type ) ? DROP_RATE_MAX : 0;
		}

		private static int TotalRate( List<MasterData.DropRow> _rows )
		{
			int _total = 0;
			foreach( MasterData.DropRow _r in _rows ) { _total += _r.rate; }
			return _total;
		}

		/// <summary>
		/// The first row whose running rate total passes the value; null past the end.
		/// </summary>
		private static MasterData.DropRow Pick( List<MasterData.DropRow> _rows, int _value )
		{
			int _sum = 0;
			foreach( MasterData.DropRow _r in _rows )
			{
				_sum += _r.rate;
				if( _value < _sum ) { return _r; }
			}
			return null;
		}

		private int MinLv( MasterData.DropRow _row ) { return ( 1 <= _row.param.Count ) ? Math.Max( 1, MasterData.ToInt( _row.param[0] ) ) : 1; }

		private int DrawLv( MasterData.DropRow _row )
		{
			int _min = MinLv( _row );
			int _max = ( 2 <= _row.param.Count ) ? Math.Max( _min, MasterData.ToInt( _row.param[1] ) ) : _min;
			return draw_.Next( _min, _max + 1 );
		}

		/// <summary>
		/// Gives what a roll drew (a card row of a summon table counts one card).
		/// </summary>
		private void GiveRoll( Ledger _ledger, string _tag, List<KeyValuePair<MasterData.DropRow, int>> _roll )
		{
			foreach( KeyValuePair<MasterData.DropRow, int> _p in _roll )
			{
				ItemCategoryType.ID _cate = ( ItemCategoryType.ID.CATE_NULL == _p.Key.cate && null != master.GetCard( _p.Key.itemID ) ) ? ItemCategoryType.ID.CATE_CARD : _p.Key.cate;
				_ledger.Give( _tag, _cate, _p.Key.itemID, Math.Max( 1, _p.Key.num ), _p.Value );
			}
		}
	}
}
