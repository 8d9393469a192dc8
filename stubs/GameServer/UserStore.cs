// Stand-in for the game's server: the users' state it keeps in memory.
using System;
using System.Collections.Generic;
using System.Text;
using Sollanex;

namespace GameServer
{
	/// <summary>
	/// One item in a user's bag (a card or a bag-held item); innerID is the server's, the client keeps it.
	/// </summary>
	public class BagItem
	{
		public int innerID;
		public ItemCategoryType.ID cate;
		public string itemID;
		public int exp;
		public bool isLocked;
		public long obtainTime;		// Unix milliseconds, as TimeUtil reads it.
	}

	public class Deck
	{
		public int deckNo;
		public int leaderIndex;
		public int friendIndex = MasterData.DECK_SLOT_NUM - 1;
		public List<int> member = new List<int>( new int[MasterData.DECK_SLOT_NUM] );
	}

	public class AchievementState
	{
		public string rootID;
		public string dataID;
		public int count;
		public bool received;
	}

	public class StageState
	{
		public string stageID;
		public int clearCnt;
		public int evalPoint;
		public List<string> bonus = new List<string>();		// QuestBonusType names owned.
		public bool isRewarded;								// the stage's reward drop given.
	}

	public class Message
	{
		public string id;
		public string title;
		public string text;
		public int textType;		// MsgWindowData.TEXT_TYPE: 1 plain, 2 message ID.
		public string senderID;
		public int senderType;		// MsgWindowData.MSG_TYPE: 1 guild, 2 official.
		public int contentType;		// MsgWindowData.CONTENTS_TYPE: 1 gift, 2 message only, 3 friend request.
		public int state;			// MsgWindowData.MSG_STATE: 0 created, 1 settled, 2 deleted.
		public long created;		// UTC ticks.
		public MasterData.Goods item;
		public List<Dictionary<string, object>> param = new List<Dictionary<string, object>>();
	}

	public class Activity
	{
		public string id;
		public string fromViewID;
		public string dataID;
		public long createdTime;	// UTC ticks.
		public bool isLiked;
		public List<Dictionary<string, object>> param = new List<Dictionary<string, object>>();
	}

	/// <summary>
	/// A quest between its start and its end.
	/// </summary>
	public class OpenQuest
	{
		public string questDataID;
		public string questID;
		public string stageID;
		public int deckNo;
		public string helperViewID;
		public List<string> steps;
	}

	public class Purchase
	{
		public enum STATE { STARTED, GRANTED, CONSUMED, CANCELED }
		public string purchaseID;
		public string productID;
		public STATE state;
		public string receipt;
	}

	/// <summary>
	/// Everything the server keeps of one player.
	/// </summary>
	public class User
	{
		//	認証.
		public string userID;
		public string viewID;
		public string key;
		public string terminalID;
		public string connectID;
		//	プレイヤー.
		public string name = string.Empty;
		public int exp;
		public int stamina;
		public long staminaTime;	// UTC ticks of the last recovery point.
		public int bagLv;
		public int deckSetCount = 1;
		public int deckNo;
		public List<byte> flags;	// null until the client uploads them.
		public int lang;
		public long lastLogin;		// UTC ticks.
		public string tryStageID;
		//	所持物.
		public readonly SortedDictionary<int, BagItem> bag = new SortedDictionary<int, BagItem>();
		public int lastInnerID;
		public readonly SortedDictionary<string, int> stack = new SortedDictionary<string, int>( StringComparer.Ordinal );
		public readonly SortedDictionary<int, Deck> decks = new SortedDictionary<int, Deck>();
		public readonly List<AchievementState> achievements = new List<AchievementState>();
		public readonly SortedDictionary<string, long> album = new SortedDictionary<string, long>( StringComparer.Ordinal );
		public readonly SortedDictionary<string, StageState> stages = new SortedDictionary<string, StageState>( StringComparer.Ordinal );
		//	ログインボーナス: schedule ID -> day reached.
		public readonly SortedDictionary<string, string> loginBonus = new SortedDictionary<string, string>( StringComparer.Ordinal );
		public readonly HashSet<string> loginBonusToday = new HashSet<string>();
		//	引き継ぎ / Facebook.
		public string transferPass;
		public string transferUserPass;
		public string fbID;
		//	フレンド.
		public readonly SortedSet<string> friends = new SortedSet<string>( StringComparer.Ordinal );
		public readonly Dictionary<string, long> lastHelp = new Dictionary<string, long>();
		public readonly List<Message> messages = new List<Message>();
		public readonly List<Activity> activities = new List<Activity>();
		//	クエスト / 課金.
		public OpenQuest quest;
		public readonly Dictionary<string, Purchase> purchases = new Dictionary<string, Purchase>();
		public string ageID;
		public string currency = "JPY";
		public readonly Dictionary<string, float> spent = new Dictionary<string, float>();	// "yyyy-MM currency" -> price total.

		public int StackNum( string _itemID ) { int _n; return stack.TryGetValue( _itemID, out _n ) ? _n : 0; }

		public int crystalFree { get { return StackNum( MasterData.ITEM_ID_CRYSTAL_FREE ); } }
		public int crystalToll { get { return StackNum( MasterData.ITEM_ID_CRYSTAL_TOLL ); } }

		public bool IsInDeck( int _innerID )
		{
			foreach( Deck _d in decks.Values ) { for( int i = 0; i < _d.member.Count; i++ ) { if( i != _d.friendIndex && _d.member[i] == _innerID ) { return true; } } }
			return false;
		}

		public int NewInnerID() { return ++lastInnerID; }
	}

	/// <summary>
	/// The users, found by their user ID (form field "text") or their view ID (the search ID).
	/// </summary>
	public class UserStore
	{
		private readonly Dictionary<string, User> byUserID_ = new Dictionary<string, User>();
		private readonly SortedDictionary<string, User> byViewID_ = new SortedDictionary<string, User>( StringComparer.Ordinal );
		private readonly Random ids_;

		public UserStore( int _seed )
		{
			ids_ = new Random( _seed );
		}

		public IEnumerable<User> all { get { return byViewID_.Values; } }

		public User FindByUserID( string _userID ) { User _u; return ( null != _userID && byUserID_.TryGetValue( _userID, out _u ) ) ? _u : null; }
		public User FindByViewID( string _viewID ) { User _u; return ( null != _viewID && byViewID_.TryGetValue( _viewID, out _u ) ) ? _u : null; }

		/// <summary>
		/// A new user with fresh IDs (a 32-character key, as the client's cipher needs at least 20).
		/// </summary>
		public User Create()
		{
			User _user = new User();
			_user.viewID = NewViewID();
			_user.key = NewHex( 32 );
			NewCredentials( _user );
			byViewID_.Add( _user.viewID, _user );
			return _user;
		}

		/// <summary>
		/// New user, terminal and connect IDs (new login, transfer); the old user ID stops working.
		/// </summary>
		public void NewCredentials( User _user )
		{
			if( null != _user.userID ) { byUserID_.Remove( _user.userID ); }
			_user.userID = NewHex( 40 );
			_user.terminalID = NewHex( 36 );
			_user.connectID = NewHex( 20 );
			byUserID_.Add( _user.userID, _user );
		}

		public string NewHex( int _length )
		{
			StringBuilder _sb = new StringBuilder( _length );
			for( int i = 0; i < _length; i++ ) { _sb.Append( "0123456789abcdef"[ids_.Next( 16 )] ); }
			return _sb.ToString();
		}

		private string NewViewID()
		{
			string _id;
			do { _id = ids_.Next( 100000000, 1000000000 ).ToString(); } while( byViewID_.ContainsKey( _id ) );
			return _id;
		}
	}
}
