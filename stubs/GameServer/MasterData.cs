// Stand-in for the game's server: its own small readers of the master data tables (src/Resources/json, as copied to the output).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MiniJSON;
using Sollanex;

namespace GameServer
{
	/// <summary>
	/// The master data the server computes with, read from the same text assets the game loads
	/// (Resources/json/&lt;name&gt;.json). Column names are those the game's ParamData classes read.
	/// A missing table reads as empty.
	/// </summary>
	public class MasterData
	{
		//	固定アイテムID (the game's constants).
		public const string ITEM_ID_CRYSTAL_FREE	= "ITEM_ID_100001_00";
		public const string ITEM_ID_CRYSTAL_TOLL	= "ITEM_ID_100013_00";
		public const string ITEM_ID_CORE			= "ITEM_ID_100002_00";
		public const string ITEM_ID_CARD_EXP		= "ITEM_ID_100006_00";
		public const string ITEM_ID_STAMINA			= "ITEM_ID_100007_00";
		public const string ITEM_ID_GUILD_POINT		= "ITEM_ID_100008_00";
		public const string ITEM_ID_RAID_POINT		= "ITEM_ID_100009_00";
		public const string ITEM_ID_SILVER_CORE		= "ITEM_ID_014";
		//	デッキ枠数 / デッキセット上限 / 初期プレイヤー枠 (the game's constants).
		public const int DECK_SLOT_NUM				= 6;
		public const int DECK_SET_MAX				= 5;
		public const int DECK_PLAYER_NUM			= 3;

		public class Card { public string id; public int maxLv; public string expID; public int lvupExp; public int sellPrice; public string attr; public string rare; public int cost; }
		public class Item { public string id; public ItemCategoryType.ID cate; public int lvupExp; public int sellPrice; public int stackMax; }
		public class Goods { public ItemCategoryType.ID cate; public string itemID; public int num; }
		public class Summon { public string id; public string dropID; public string acvRootID; public Goods cost; }
		public class DropRow { public ItemCategoryType.ID cate; public string itemID; public int num; public int rate; public List<string> param = new List<string>(); }
		public class Drop { public string id; public string type; public List<DropRow> items = new List<DropRow>(); public List<DropRow> groups = new List<DropRow>(); public Dictionary<string, List<DropRow>> groupCards = new Dictionary<string, List<DropRow>>(); }
		public class Quest { public string id; public Goods fee; public List<string> steps = new List<string>(); public List<string> rewardDropIDs = new List<string>(); }
		public class StageNote { public string questID; public string term; public List<string> param = new List<string>(); }
		public class StageBonus { public string type; public Goods reward; public List<string> param = new List<string>(); }
		public class Stage
		{
			public string id;
			public List<StageNote> notes = new List<StageNote>();
			public List<StageBonus> bonuses = new List<StageBonus>();
			public Goods completeReward;
			public string rewardDropID;
			public string rewardTerm;
			public List<string> rewardParam = new List<string>();
		}
		public class Exchange { public string id; public Goods goods; public List<Goods> mates = new List<Goods>(); }
		public class Product { public string id; public Goods goods; public float priceJPY; public float priceUSD; }
		public class AgeLimit { public string id; public float limitJPY; public float limitUSD; }
		public class BonusDay { public string id; public string nextID; public Goods item; }
		public class BonusSchedule { public string id; public string firstID; }
		public class AcvRoot { public string id; public bool isMaximum; public string firstTrophyID; }
		public class Trophy { public string id; public string rootID; public int threshold; public string nextID; public Goods reward; public Goods subReward; }
		public class Activity { public string id; public string type; public Goods item; }

		public readonly Dictionary<string, string> gameSingle = new Dictionary<string, string>();
		public readonly Dictionary<string, Dictionary<string, List<string>>> gameTable = new Dictionary<string, Dictionary<string, List<string>>>();
		public readonly Dictionary<string, Card> cards = new Dictionary<string, Card>();
		public readonly Dictionary<string, List<int>> cardLv = new Dictionary<string, List<int>>();
		public readonly Dictionary<string, int> rareBaseCost = new Dictionary<string, int>();
		public readonly Dictionary<string, Item> items = new Dictionary<string, Item>();
		public readonly Dictionary<string, Summon> summons = new Dictionary<string, Summon>();
		public readonly Dictionary<string, Drop> drops = new Dictionary<string, Drop>();
		public readonly Dictionary<string, Quest> quests = new Dictionary<string, Quest>();
		public readonly Dictionary<string, string> stepReward = new Dictionary<string, string>();
		public readonly Dictionary<string, Stage> stages = new Dictionary<string, Stage>();
		public readonly Dictionary<string, Exchange> exchanges = new Dictionary<string, Exchange>();
		public readonly Dictionary<string, Product> products = new Dictionary<string, Product>();
		public readonly Dictionary<string, AgeLimit> ageLimits = new Dictionary<string, AgeLimit>();
		public readonly List<BonusSchedule> bonusSchedules = new List<BonusSchedule>();
		public readonly Dictionary<string, BonusDay> bonusDays = new Dictionary<string, BonusDay>();
		public readonly List<AcvRoot> acvRoots = new List<AcvRoot>();
		public readonly Dictionary<string, Trophy> trophies = new Dictionary<string, Trophy>();
		public readonly List<Activity> activities = new List<Activity>();

		private readonly string root_;

		/// <summary>
		/// _root is the Resources folder (default: the one copied next to the program).
		/// </summary>
		public MasterData( string _root )
		{
			root_ = ( null != _root ) ? _root : Path.Combine( AppContext.BaseDirectory, "Resources" );
			ReadGameParam();
			ReadCards();
			ReadItems();
			ReadSummons();
			ReadDrops( "dropParam" );
			ReadDrops( "dropParam_summon" );
			ReadQuests();
			ReadStages();
			ReadShop();
			ReadDailyBonus();
			ReadAchievements();
			foreach( Dictionary<string, object> _row in Table( "activityParam" ) )
			{
				activities.Add( new Activity { id = Str( _row, "activityID" ), type = Str( _row, "type" ), item = GoodsOf( _row, "itemCate", "itemID", "itemNum" ) } );
			}
		}

		//========== ========== ========== ========== ==========
		//	ゲームパラメータ.
		public int GameInt( string _type ) { return ToInt( gameSingle.ContainsKey( _type ) ? gameSingle[_type] : null ); }

		/// <summary>
		/// A column of a table type row (column 0 = param2); null if absent.
		/// </summary>
		public string GameCell( string _type, object _key, int _idx )
		{
			Dictionary<string, List<string>> _table;
			List<string> _row;
			if( !gameTable.TryGetValue( _type, out _table ) || !_table.TryGetValue( _key.ToString(), out _row ) || _idx >= _row.Count ) { return null; }
			return _row[_idx];
		}

		public int rankMax
		{
			get
			{
				int _max = GameInt( "TYPE_RANK_MAX" );
				if( 0 < _max ) { return _max; }
				_max = 1;
				if( gameTable.ContainsKey( "TYPE_RANK" ) ) { foreach( string _k in gameTable["TYPE_RANK"].Keys ) { _max = Math.Max( _max, ToInt( _k ) ); } }
				return _max;
			}
		}

		public int RankNeedExp( int _rank ) { return ToInt( GameCell( "TYPE_RANK", _rank, 0 ) ); }

		/// <summary>
		/// The highest rank whose need exp the exp reaches (1 at least).
		/// </summary>
		public int RankOf( int _exp )
		{
			for( int i = rankMax; i > 1; --i )
			{
				string _need = GameCell( "TYPE_RANK", i, 0 );
				if( null != _need && _exp >= ToInt( _need ) ) { return i; }
			}
			return 1;
		}

		public int StaminaLimit( int _rank )
		{
			string _cell = GameCell( "TYPE_RANK", _rank, 1 );
			return ( null != _cell ) ? ToInt( _cell ) : GameInt( "TYPE_STAMINA_MAX" );
		}

		public int DeckCostLimit( int _rank ) { string _cell = GameCell( "TYPE_RANK", _rank, 2 ); return ( null != _cell ) ? ToInt( _cell ) : int.MaxValue; }

		public int FriendLimit( int _rank )
		{
			string _cell = GameCell( "TYPE_RANK", _rank, 3 );
			if( null != _cell ) { return ToInt( _cell ); }
			int _max = GameInt( "TYPE_FRIEND_MAX" );
			return ( 0 < _max ) ? _max : int.MaxValue;
		}

		/// <summary>
		/// Bag capacity of a card hold level (TYPE_CARD_HAVE_LV column 0).
		/// </summary>
		public int BagMax( int _bagLv ) { string _cell = GameCell( "TYPE_CARD_HAVE_LV", _bagLv, 0 ); return ( null != _cell ) ? ToInt( _cell ) : int.MaxValue; }

		/// <summary>
		/// Stamina recovery interval in ticks (the table holds seconds); 0 = no recovery.
		/// </summary>
		public long staminaRecoverTicks { get { return (long)( ToFloat( gameSingle.ContainsKey( "TYPE_STAMINA_RECOVER_TIME" ) ? gameSingle["TYPE_STAMINA_RECOVER_TIME"] : null ) * TimeSpan.TicksPerSecond ); } }

		//========== ========== ========== ========== ==========
		//	カード.
		public Card GetCard( string _cardID ) { Card _c; return ( null != _cardID && cards.TryGetValue( _cardID, out _c ) ) ? _c : null; }

		/// <summary>
		/// The card's level for an exp: the highest level whose threshold the exp reaches.
		/// </summary>
		public int CardLv( string _cardID, int _exp )
		{
			List<int> _tbl = LvTable( _cardID );
			for( int i = _tbl.Count - 1; i >= 1; --i ) { if( _exp >= _tbl[i] ) { return i; } }
			return 1;
		}

		/// <summary>
		/// Exp needed for a level (0 for level 1 or below or a level past the table).
		/// </summary>
		public int CardLvExp( string _cardID, int _lv )
		{
			List<int> _tbl = LvTable( _cardID );
			return ( 1 < _lv && _lv < _tbl.Count ) ? _tbl[_lv] : 0;
		}

		/// <summary>
		/// Exp plus the gain, at least 0 and capped at the card's max level.
		/// </summary>
		public int CardAddExp( string _cardID, int _exp, int _add )
		{
			Card _card = GetCard( _cardID );
			List<int> _tbl = LvTable( _cardID );
			int _maxLv = ( null != _card ) ? Math.Min( _card.maxLv, _tbl.Count - 1 ) : _tbl.Count - 1;
			int _cap = CardLvExp( _cardID, _maxLv );
			return Math.Max( 0, Math.Min( _exp + _add, _cap ) );
		}

		private List<int> LvTable( string _cardID )
		{
			Card _card = GetCard( _cardID );
			List<int> _tbl;
			return ( null != _card && null != _card.expID && cardLv.TryGetValue( _card.expID, out _tbl ) ) ? _tbl : new List<int> { 0 };
		}

		public Item GetItem( string _itemID ) { Item _i; return ( null != _itemID && items.TryGetValue( _itemID, out _i ) ) ? _i : null; }

		//========== ========== ========== ========== ==========
		//	読み込み.
		private void ReadGameParam()
		{
			foreach( Dictionary<string, object> _row in Table( "gameParam" ) )
			{
				string _type = Str( _row, "type" );
				if( string.IsNullOrEmpty( _type ) ) { continue; }
				if( !gameSingle.ContainsKey( _type ) ) { gameSingle.Add( _type, Str( _row, "param1" ) ); }
				List<string> _cols = new List<string>();
				for( int i = 2; _row.ContainsKey( "param" + i ); i++ ) { _cols.Add( Str( _row, "param" + i ) ); }
				if( !gameTable.ContainsKey( _type ) ) { gameTable.Add( _type, new Dictionary<string, List<string>>() ); }
				gameTable[_type][Str( _row, "param1" )] = _cols;
			}
		}

		private void ReadCards()
		{
			foreach( Dictionary<string, object> _row in Table( "cardParam" ) )
			{
				Card _c = new Card { id = Str( _row, "cardID" ), maxLv = Int( _row, "maxLv" ), expID = Str( _row, "expID" ), lvupExp = Int( _row, "lvupExp" ),
					sellPrice = Int( _row, "sellPrice" ), attr = Str( _row, "attr" ), rare = Str( _row, "rare" ), cost = Int( _row, "cost" ) };
				if( !string.IsNullOrEmpty( _c.id ) && !cards.ContainsKey( _c.id ) ) { cards.Add( _c.id, _c ); }
			}
			foreach( Dictionary<string, object> _row in Table( "cardLvParam" ) )
			{
				List<int> _tbl = new List<int> { 0 };
				for( int i = 1; _row.ContainsKey( "lv" + i ) && !string.IsNullOrEmpty( Str( _row, "lv" + i ) ); i++ ) { _tbl.Add( (int)ToFloat( Str( _row, "lv" + i ) ) ); }
				string _id = Str( _row, "cardLvParamID" );
				if( !string.IsNullOrEmpty( _id ) && !cardLv.ContainsKey( _id ) ) { cardLv.Add( _id, _tbl ); }
			}
			foreach( Dictionary<string, object> _row in Table( "cardRareParam" ) )
			{
				string _name = Str( _row, "name" );
				if( !string.IsNullOrEmpty( _name ) && !rareBaseCost.ContainsKey( _name ) ) { rareBaseCost.Add( _name, Int( _row, "baseCost" ) ); }
			}
		}

		private void ReadItems()
		{
			foreach( Dictionary<string, object> _row in Table( "itemParam" ) )
			{
				Item _i = new Item { id = Str( _row, "itemID" ), cate = Cate( Str( _row, "itemCate" ) ), lvupExp = Int( _row, "lvupExp" ), sellPrice = Int( _row, "sellPrice" ), stackMax = Int( _row, "stackMax" ) };
				if( !string.IsNullOrEmpty( _i.id ) && !items.ContainsKey( _i.id ) ) { items.Add( _i.id, _i ); }
			}
		}

		private void ReadSummons()
		{
			foreach( Dictionary<string, object> _row in Table( "summonParam" ) )
			{
				Summon _s = new Summon { id = Str( _row, "smnID" ), dropID = Str( _row, "dropID" ), acvRootID = Str( _row, "achievementID" ), cost = GoodsOf( _row, "costItemCate", "costItemID", "costNum" ) };
				if( !string.IsNullOrEmpty( _s.id ) && !summons.ContainsKey( _s.id ) ) { summons.Add( _s.id, _s ); }
			}
		}

		/// <summary>
		/// A PARAM_DATA row opens a table (dropID, type); the rows after it belong to it. Summon
		/// tables hold GROUP_DATA rows (rate, group = param3) and CARD_DATA rows (card, group =
		/// param3, levels = param1..2); other tables hold item rows with a rate.
		/// </summary>
		private void ReadDrops( string _name )
		{
			Drop _drop = null;
			foreach( Dictionary<string, object> _row in Table( _name ) )
			{
				string _dataType = Str( _row, "dataType" );
				if( "PARAM_DATA" == _dataType )
				{
					string _id = Str( _row, "dropID" );
					if( !drops.TryGetValue( _id, out _drop ) ) { _drop = new Drop { id = _id, type = Str( _row, "type" ) }; drops.Add( _id, _drop ); }
					continue;
				}
				if( null == _drop ) { continue; }
				DropRow _r = new DropRow { cate = Cate( Str( _row, "cate" ) ), itemID = Str( _row, "itemID" ), num = Int( _row, "num" ), rate = Int( _row, "rate" ) };
				for( int i = 1; _row.ContainsKey( "param" + i ); i++ ) { _r.param.Add( Str( _row, "param" + i ) ); }
				string _group = ( 3 <= _r.param.Count ) ? _r.param[2] : string.Empty;
				if( "GROUP_DATA" == _dataType ) { _drop.groups.Add( _r ); }
				else if( "CARD_DATA" == _dataType )
				{
					if( !_drop.groupCards.ContainsKey( _group ) ) { _drop.groupCards.Add( _group, new List<DropRow>() ); }
					_drop.groupCards[_group].Add( _r );
				}
				else { _drop.items.Add( _r ); }
			}
		}

		/// <summary>
		/// questParam rows: questID (empty = same quest as the row above), type, param1..
		/// TYPE_ADMISSION_FEE (cate, itemID, num), TYPE_STEP (count, stepID), TYPE_REWARD (drop IDs).
		/// </summary>
		private void ReadQuests()
		{
			Quest _quest = null;
			foreach( Dictionary<string, object> _row in Table( "questParam" ) )
			{
				string _id = Str( _row, "questID" );
				if( !string.IsNullOrEmpty( _id ) && !quests.TryGetValue( _id, out _quest ) ) { _quest = new Quest { id = _id }; quests.Add( _id, _quest ); }
				if( null == _quest ) { continue; }
				List<string> _p = Params( _row, 1 );
				switch( Str( _row, "type" ) )
				{
				case "TYPE_ADMISSION_FEE":
					if( 3 <= _p.Count ) { _quest.fee = new Goods { cate = Cate( _p[0] ), itemID = _p[1], num = ToInt( _p[2] ) }; }
					break;
				case "TYPE_STEP":
					if( 2 <= _p.Count ) { _quest.steps.Add( _p[1] ); }
					break;
				case "TYPE_REWARD":
					_quest.rewardDropIDs = _p.FindAll( s => !string.IsNullOrEmpty( s ) );
					break;
				}
			}
			foreach( Dictionary<string, object> _row in Table( "questStepParam" ) )
			{
				string _id = Str( _row, "stepID" );
				if( !string.IsNullOrEmpty( _id ) && !stepReward.ContainsKey( _id ) ) { stepReward.Add( _id, Str( _row, "rewardID" ) ); }
			}
		}

		/// <summary>
		/// stageParam rows (stageID on the first row of a stage): TYPE_QUEST (param1 quest ID,
		/// param2 term, param3.. term parameters), TYPE_BONUS (param1 bonus type, param2..4 reward,
		/// param5.. condition), TYPE_BONUS_COMPLETE (param1..3 reward), TYPE_REWARD (param2 drop ID,
		/// param3 term, param4.. term parameters).
		/// </summary>
		private void ReadStages()
		{
			Stage _stage = null;
			foreach( Dictionary<string, object> _row in Table( "stageParam" ) )
			{
				string _id = Str( _row, "stageID" );
				if( !string.IsNullOrEmpty( _id ) && !stages.TryGetValue( _id, out _stage ) ) { _stage = new Stage { id = _id }; stages.Add( _id, _stage ); }
				if( null == _stage ) { continue; }
				switch( Str( _row, "type" ) )
				{
				case "TYPE_QUEST":
					_stage.notes.Add( new StageNote { questID = Str( _row, "param1" ), term = Str( _row, "param2" ), param = Params( _row, 3 ) } );
					break;
				case "TYPE_BONUS":
					_stage.bonuses.Add( new StageBonus { type = Str( _row, "param1" ), reward = GoodsOf( _row, "param2", "param3", "param4" ), param = Params( _row, 5 ) } );
					break;
				case "TYPE_BONUS_COMPLETE":
					_stage.completeReward = GoodsOf( _row, "param1", "param2", "param3" );
					break;
				case "TYPE_REWARD":
					_stage.rewardDropID = Str( _row, "param2" );
					_stage.rewardTerm = Str( _row, "param3" );
					_stage.rewardParam = Params( _row, 4 );
					break;
				}
			}
		}

		private void ReadShop()
		{
			foreach( Dictionary<string, object> _row in Table( "exchangeParam" ) )
			{
				Exchange _e = new Exchange { id = Str( _row, "exchangeID" ), goods = GoodsOf( _row, "goodsCate", "goodsItemID", "goodsNum" ) };
				for( int i = 1; _row.ContainsKey( "mateCate" + i ); i++ ) { _e.mates.Add( GoodsOf( _row, "mateCate" + i, "mateItemID" + i, "mateNum" + i ) ); }
				if( !string.IsNullOrEmpty( _e.id ) && !exchanges.ContainsKey( _e.id ) ) { exchanges.Add( _e.id, _e ); }
			}
			foreach( Dictionary<string, object> _row in Table( "shopPaymentItemParam" ) )
			{
				Product _p = new Product { id = Str( _row, "paymentItemID" ), goods = GoodsOf( _row, "itemCate", "itemID", "itemNum" ), priceJPY = Float( _row, "priceJPY" ), priceUSD = Float( _row, "priceUSD" ) };
				if( !string.IsNullOrEmpty( _p.id ) && !products.ContainsKey( _p.id ) ) { products.Add( _p.id, _p ); }
			}
			foreach( Dictionary<string, object> _row in Table( "shopAgePurchaseLimitParam" ) )
			{
				AgeLimit _a = new AgeLimit { id = Str( _row, "purchaseLimitID" ), limitJPY = Float( _row, "purchaseLimitJPY" ), limitUSD = Float( _row, "purchaseLimitUSD" ) };
				if( !string.IsNullOrEmpty( _a.id ) && !ageLimits.ContainsKey( _a.id ) ) { ageLimits.Add( _a.id, _a ); }
			}
		}

		/// <summary>
		/// dailyBonusParam: a PARAM row is a schedule (dailyBonusID, firstBonusID); the DATA rows
		/// after it are its days (dailyBonusID, nextBonusID, itemCate/itemID/itemNum).
		/// </summary>
		private void ReadDailyBonus()
		{
			foreach( Dictionary<string, object> _row in Table( "dailyBonusParam" ) )
			{
				string _id = Str( _row, "dailyBonusID" );
				switch( Str( _row, "dataType" ) )
				{
				case "PARAM":
					bonusSchedules.Add( new BonusSchedule { id = _id, firstID = Str( _row, "firstBonusID" ) } );
					break;
				case "DATA":
					if( !bonusDays.ContainsKey( _id ) ) { bonusDays.Add( _id, new BonusDay { id = _id, nextID = Str( _row, "nextBonusID" ), item = GoodsOf( _row, "itemCate", "itemID", "itemNum" ) } ); }
					break;
				}
			}
		}

		/// <summary>
		/// achievementParam: TYPE_ROOT rows (achievementID, checkType, firstTrophyID) and the
		/// TYPE_DATA trophies of the root above them.
		/// </summary>
		private void ReadAchievements()
		{
			string _root = string.Empty;
			foreach( Dictionary<string, object> _row in Table( "achievementParam" ) )
			{
				switch( Str( _row, "dataType" ) )
				{
				case "TYPE_ROOT":
					_root = Str( _row, "achievementID" );
					acvRoots.Add( new AcvRoot { id = _root, isMaximum = "TYPE_MAXIMUM" == Str( _row, "checkType" ), firstTrophyID = Str( _row, "firstTrophyID" ) } );
					break;
				case "TYPE_DATA":
					Trophy _t = new Trophy { id = Str( _row, "achievementID" ), rootID = _root, threshold = Int( _row, "threshold" ), nextID = Str( _row, "nextAchievementID" ),
						reward = GoodsOf( _row, "rewardCate", "rewardItemID", "rewardNum" ), subReward = GoodsOf( _row, "subRewardCate", "subRewardItemID", "subRewardNum" ) };
					if( !string.IsNullOrEmpty( _t.id ) && !trophies.ContainsKey( _t.id ) ) { trophies.Add( _t.id, _t ); }
					break;
				}
			}
		}

		//========== ========== ========== ========== ==========
		//	表読み込み補助.
		private List<Dictionary<string, object>> Table( string _name )
		{
			List<Dictionary<string, object>> _ret = new List<Dictionary<string, object>>();
			foreach( string _ext in new string[] { ".json", ".txt", ".bytes" } )
			{
				string _file = Path.Combine( root_, "json", _name + _ext );
				if( !File.Exists( _file ) ) { continue; }
				List<object> _list = Json.Deserialize( File.ReadAllText( _file ) ) as List<object>;
				if( null != _list ) { foreach( object _o in _list ) { Dictionary<string, object> _d = _o as Dictionary<string, object>; if( null != _d ) { _ret.Add( _d ); } } }
				break;
			}
			return _ret;
		}

		private static List<string> Params( Dictionary<string, object> _row, int _first )
		{
			List<string> _ret = new List<string>();
			for( int i = _first; _row.ContainsKey( "param" + i ); i++ ) { _ret.Add( Str( _row, "param" + i ) ); }
			return _ret;
		}

		private static Goods GoodsOf( Dictionary<string, object> _row, string _cate, string _id, string _num )
		{
			return new Goods { cate = Cate( Str( _row, _cate ) ), itemID = Str( _row, _id ), num = Int( _row, _num ) };
		}

		/// <summary>
		/// An item category by its name (the tables hold names); unknown = CATE_NULL.
		/// </summary>
		public static ItemCategoryType.ID Cate( string _name )
		{
			ItemCategoryType.ID _id;
			return ( !string.IsNullOrEmpty( _name ) && Enum.TryParse( _name, out _id ) && Enum.IsDefined( typeof( ItemCategoryType.ID ), _id ) ) ? _id : ItemCategoryType.ID.CATE_NULL;
		}

		public static string Str( Dictionary<string, object> _row, string _key )
		{
			object _o;
			if( null == _row || !_row.TryGetValue( _key, out _o ) || null == _o ) { return string.Empty; }
			return Convert.ToString( _o, CultureInfo.InvariantCulture );
		}

		public static int Int( Dictionary<string, object> _row, string _key ) { return ToInt( Str( _row, _key ) ); }
		public static float Float( Dictionary<string, object> _row, string _key ) { return ToFloat( Str( _row, _key ) ); }

		public static int ToInt( string _s )
		{
			int _i;
			if( int.TryParse( _s, NumberStyles.Integer, CultureInfo.InvariantCulture, out _i ) ) { return _i; }
			return (int)ToFloat( _s );
		}

		public static float ToFloat( string _s )
		{
			double _d;
			return double.TryParse( _s, NumberStyles.Float, CultureInfo.InvariantCulture, out _d ) ? (float)_d : 0f;
		}
	}
}
