// Stand-in for the game's server: account methods (new login, login, transfer, all data, name, config, flags, deck, achievements, Facebook).
using System;
using System.Collections.Generic;
using MiniJSON;
using Sollanex;

namespace GameServer
{
	public partial class Methods
	{
		//========== ========== ========== ========== ==========
		//	新規ユーザー作成 (NewLoginReceiver): pass, loader, hash, checksum, backup, loginBonus, config.
		private Result NewLogin( Dictionary<string, object> _data )
		{
			User _user = users.Create();
			Ledger _ledger = NewLedger( _user );
			InitUser( _user, _ledger, Str( _data, "lang" ) );
			bool _isChangeDate;
			List<object> _bonus = AdvanceLoginBonus( _user, _ledger, out _isChangeDate );
			_user.lastLogin = now;
			Dictionary<string, object> _reply = Credentials( _user );
			_reply.Add( "loginBonus", Json.Serialize( _bonus ) );
			_reply.Add( "config", ConfigDic( _user ) );
			return Done( _reply, _user, "new user" );
		}

		/// <summary>
		/// A new player: the starting rank, stamina, crystals, core and points, bag level and cards of
		/// gameParam; the first deck holds the first cards (the first as leader); every achievement
		/// root at its first trophy.
		/// </summary>
		private void InitUser( User _user, Ledger _ledger, string _systemLanguage )
		{
			_user.exp = master.RankNeedExp( Math.Max( 1, master.GameInt( "TYPE_RANK_INIT" ) ) );
			_user.stamina = master.GameInt( "TYPE_STAMINA_INIT" );
			_user.staminaTime = now;
			_user.bagLv = master.GameInt( "TYPE_CARD_HAVE_LV_INIT" );
			_ledger.Give( "INIT", ItemCategoryType.ID.CATE_CRYSTAL, MasterData.ITEM_ID_CRYSTAL_FREE, master.GameInt( "TYPE_CRYSTAL_INIT" ), 1 );
			_ledger.Give( "INIT", ItemCategoryType.ID.CATE_CORE, MasterData.ITEM_ID_CORE, master.GameInt( "TYPE_CORE_INIT" ), 1 );
			_ledger.Give( "INIT", ItemCategoryType.ID.CATE_SILVER_CORE, MasterData.ITEM_ID_SILVER_CORE, master.GameInt( "TYPE_SILVER_CORE_INIT" ), 1 );
			_ledger.Give( "INIT", ItemCategoryType.ID.CATE_GUILD_POINT, MasterData.ITEM_ID_GUILD_POINT, master.GameInt( "TYPE_GUILD_POINT_INIT" ), 1 );
			_ledger.Give( "INIT", ItemCategoryType.ID.CATE_RAID_POINT, MasterData.ITEM_ID_RAID_POINT, master.GameInt( "TYPE_RAID_POINT_INIT" ), 1 );
			Deck _deck = new Deck();
			int _slot = 0;
			Dictionary<string, List<string>> _init;
			List<string> _cards;
			if( master.gameTable.TryGetValue( "TYPE_CARD_HAVE_INIT", out _init ) && _init.TryGetValue( "0", out _cards ) )
			{
				foreach( string _cardID in _cards )
				{
					if( string.IsNullOrEmpty( _cardID ) ) { continue; }
					foreach( BagItem _card in _ledger.Give( "INIT", ItemCategoryType.ID.CATE_CARD, _cardID, 1, 1 ) )
					{
						if( _slot < MasterData.DECK_PLAYER_NUM ) { _deck.member[_slot++] = _card.innerID; }
					}
				}
			}
			if( 0 < _slot ) { _user.decks.Add( 0, _deck ); }
			foreach( MasterData.AcvRoot _root in master.acvRoots )
			{
				_user.achievements.Add( new AchievementState { rootID = _root.id, dataID = _root.firstTrophyID, count = 0, received = false } );
			}
			_user.lang = 0;
			foreach( LangType.ID _id in Enum.GetValues( typeof( LangType.ID ) ) )
			{
				if( LangType.ID.MSG_LANG_TYPE_NULL != _id && LangType.ID_TO_LOCALE( _id ) == _systemLanguage ) { _user.lang = (int)_id; }
			}
		}

		private static Dictionary<string, object> Credentials( User _user )
		{
			Dictionary<string, object> _ret = new Dictionary<string, object>();
			_ret.Add( "pass", _user.userID );
			_ret.Add( "loader", _user.viewID );
			_ret.Add( "hash", _user.key );
			_ret.Add( "checksum", _user.terminalID );
			_ret.Add( "backup", _user.connectID );
			return _ret;
		}

		private static Dictionary<string, object> ConfigDic( User _user )
		{
			return new Dictionary<string, object> { { "lang", _user.lang } };
		}

		//========== ========== ========== ========== ==========
		//	ログイン (LoginReceiver): backup (a new connect ID), loginBonus, isChangeDate, config.
		private Result Login( User _user )
		{
			Ledger _ledger = NewLedger( _user );
			bool _isChangeDate;
			List<object> _bonus = AdvanceLoginBonus( _user, _ledger, out _isChangeDate );
			_user.connectID = users.NewHex( 20 );
			_user.lastLogin = now;
			Dictionary<string, object> _reply = new Dictionary<string, object>();
			_reply.Add( "backup", _user.connectID );
			_reply.Add( "loginBonus", Json.Serialize( _bonus ) );
			_reply.Add( "isChangeDate", _isChangeDate );
			_reply.Add( "config", ConfigDic( _user ) );
			return Done( _reply, _user, _isChangeDate ? "new day, bonus " + _bonus.Count : null );
		}

		/// <summary>
		/// On the first login of a (UTC) day every login bonus schedule moves on one day (a new
		/// schedule starts at its first day, a finished one stays) and its day's item is given.
		/// Returns the schedules moved, as "loginBonus" lists them.
		/// </summary>
		private List<object> AdvanceLoginBonus( User _user, Ledger _ledger, out bool _isChangeDate )
		{
			List<object> _ret = new List<object>();
			_isChangeDate = ( 0 == _user.lastLogin ) || new DateTime( _user.lastLogin ).Date < new DateTime( now ).Date;
			if( !_isChangeDate ) { return _ret; }
			_user.loginBonusToday.Clear();
			foreach( MasterData.BonusSchedule _schedule in master.bonusSchedules )
			{
				string _prev;
				MasterData.BonusDay _prevDay;
				string _day = !_user.loginBonus.TryGetValue( _schedule.id, out _prev ) ? _schedule.firstID
					: master.bonusDays.TryGetValue( _prev, out _prevDay ) ? _prevDay.nextID : null;
				MasterData.BonusDay _bonusDay;
				if( string.IsNullOrEmpty( _day ) || !master.bonusDays.TryGetValue( _day, out _bonusDay ) ) { continue; }
				_user.loginBonus[_schedule.id] = _day;
				_user.loginBonusToday.Add( _schedule.id );
				_ledger.Give( "LOGIN_BONUS", _bonusDay.item );
				_ret.Add( new Dictionary<string, object> { { "bonusGroupID", _schedule.id }, { "bonusID", _day }, { "bonusState", 1 } } );
			}
			return _ret;
		}

		//========== ========== ========== ========== ==========
		//	アカウント移行.
		//	GET_PASS (GetPassReceiver): transferPass, the pass the server shows (kept until a transfer).
		private Result GetPass( User _user )
		{
			if( string.IsNullOrEmpty( _user.transferPass ) ) { _user.transferPass = users.NewHex( 12 ); }
			return Done( new Dictionary<string, object> { { "transferPass", _user.transferPass } }, _user, null );
		}

		//	SETUP_TRANSFER: the player's own secret pass.
		private Result SetupTransfer( User _user, Dictionary<string, object> _data )
		{
			_user.transferUserPass = Str( _data, "pass" );
			return Done( new Dictionary<string, object>(), _user, null );
		}

		/// <summary>
		/// TRANSFER (DatatransferReceiver): the account of searchID moves to the asking device when
		/// both passes match: new user, terminal and connect IDs and key (the old device's stop
		/// working), the passes are used up. No passes set: HASH_NOT_FOUND; a wrong one or an
		/// unknown account: HASH_DISCORD.
		/// </summary>
		private Result Transfer( Dictionary<string, object> _data )
		{
			User _user = users.FindByViewID( Str( _data, "searchID" ) );
			if( null == _user ) { Refuse( ErrorID.ID.ERR_ID_SVR_HASH_DISCORD ); }
			if( string.IsNullOrEmpty( _user.transferPass ) || string.IsNullOrEmpty( _user.transferUserPass ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_HASH_NOT_FOUND ); }
			if( _user.transferPass != Str( _data, "serverPass" ) || _user.transferUserPass != Str( _data, "userPass" ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_HASH_DISCORD ); }
			users.NewCredentials( _user );
			_user.key = users.NewHex( 32 );
			_user.transferPass = null;
			_user.transferUserPass = null;
			return Done( Credentials( _user ), _user, "transferred" );
		}

		//========== ========== ========== ========== ==========
		/// <summary>
		/// GET_ALL (GetAllDataReceiver): the player fields, flag (once uploaded), stages, bag, stack,
		/// deck, achievements, loginBonusSummary and album.
		/// </summary>
		private Result GetAll( User _user )
		{
			Ledger.RecoverStamina( _user, master, now );
			Dictionary<string, object> _reply = Ledger.PlayerDic( _user );
			if( null != _user.flags ) { _reply.Add( "flag", FlagJson( _user ) ); }
			_reply.Add( "stages", StagesJson( _user ) );
			List<string> _bag = new List<string>();
			foreach( BagItem _item in _user.bag.Values ) { _bag.Add( Json.Serialize( Ledger.ItemDic( _item, _user.viewID ) ) ); }
			_reply.Add( "bag", Json.Serialize( _bag ) );
			List<string> _stack = new List<string>();
			foreach( KeyValuePair<string, int> _p in _user.stack )
			{
				MasterData.Item _ip = master.GetItem( _p.Key );
				ItemCategoryType.ID _cate = ( null != _ip ) ? _ip.cate : ( MasterData.ITEM_ID_CORE == _p.Key ? ItemCategoryType.ID.CATE_CORE : ItemCategoryType.ID.CATE_NULL );
				if( ItemCategoryType.ID.CATE_CRYSTAL == _cate || !Ledger.IsReadable( _cate ) ) { continue; }
				_stack.Add( Json.Serialize( Ledger.GoodsDic( _cate, _p.Key, _p.Value ) ) );
			}
			_reply.Add( "stack", Json.Serialize( _stack ) );
			_reply.Add( "deck", DecksJson( _user ) );
			_reply.Add( "achievements", Ledger.AchievementsJson( _user ) );
			List<object> _summary = new List<object>();
			foreach( MasterData.BonusSchedule _schedule in master.bonusSchedules )
			{
				string _day;
				if( !_user.loginBonus.TryGetValue( _schedule.id, out _day ) ) { continue; }
				_summary.Add( new Dictionary<string, object> { { "bonusGroupID", _schedule.id }, { "bonusID", _day }, { "bonusState", _user.loginBonusToday.Contains( _schedule.id ) ? 1 : 0 } } );
			}
			_reply.Add( "loginBonusSummary", Json.Serialize( _summary ) );
			_reply.Add( "album", Json.Serialize( _user.album ) );
			return Done( _reply, _user, _user.bag.Count + " in bag" );
		}

		private static string FlagJson( User _user )
		{
			List<object> _list = new List<object>();
			foreach( byte _b in _user.flags ) { _list.Add( (int)_b ); }
			return Json.Serialize( _list );
		}

		public static string StagesJson( User _user )
		{
			List<object> _list = new List<object>();
			foreach( StageState _s in _user.stages.Values )
			{
				_list.Add( new Dictionary<string, object> { { "stageID", _s.stageID }, { "clearCnt", _s.clearCnt }, { "bonus", new List<object>( _s.bonus ) }, { "evalPoint", _s.evalPoint } } );
			}
			return Json.Serialize( _list );
		}

		/// <summary>
		/// The deck sets as DeckInfoConverter reads them (JSON list of deck JSON texts); a set
		/// without a leader card is left out.
		/// </summary>
		private static string DecksJson( User _user )
		{
			List<string> _list = new List<string>();
			foreach( Deck _d in _user.decks.Values )
			{
				if( _d.deckNo >= _user.deckSetCount || !_user.bag.ContainsKey( _d.member[_d.leaderIndex] ) ) { continue; }
				Dictionary<string, object> _dic = new Dictionary<string, object>();
				_dic.Add( "deckNo", _d.deckNo );
				_dic.Add( "leaderIndex", _d.leaderIndex );
				_dic.Add( "friendIndex", _d.friendIndex );
				List<object> _member = new List<object>();
				for( int i = 0; i < _d.member.Count; i++ ) { _member.Add( ( i != _d.friendIndex && _user.bag.ContainsKey( _d.member[i] ) ) ? _d.member[i] : 0 ); }
				_dic.Add( "member", _member );
				_list.Add( Json.Serialize( _dic ) );
			}
			return Json.Serialize( _list );
		}

		//========== ========== ========== ========== ==========
		//	UPDATE_NAME: an empty name or one over 16 characters is NAME_NG.
		private Result UpdateName( User _user, Dictionary<string, object> _data )
		{
			string _name = Str( _data, "name" ).Trim();
			if( 0 == _name.Length || 16 < _name.Length ) { Refuse( ErrorID.ID.ERR_ID_SVR_NAME_NG ); }
			_user.name = _name;
			return Done( new Dictionary<string, object>(), _user, _name );
		}

		//	UPDATE_CONFIG: config {lang}.
		private Result UpdateConfig( User _user, Dictionary<string, object> _data )
		{
			Dictionary<string, object> _config = ( null != _data && _data.ContainsKey( "config" ) ) ? _data["config"] as Dictionary<string, object> : null;
			if( null != _config && _config.ContainsKey( "lang" ) ) { _user.lang = Int( _config, "lang" ); }
			return Done( new Dictionary<string, object>(), _user, "lang=" + _user.lang );
		}

		//	UPDATE_FLAG: bytes, the user flag bytes; sent back as "flag" in GET_ALL.
		private Result UpdateFlag( User _user, Dictionary<string, object> _data )
		{
			List<byte> _flags = new List<byte>();
			foreach( int _b in IntList( _data, "bytes" ) ) { _flags.Add( (byte)_b ); }
			_user.flags = _flags;
			return Done( new Dictionary<string, object>(), _user, _flags.Count + " bytes" );
		}

		/// <summary>
		/// UPDATE_DECK: decks (JSON list of deck JSON texts), deckNo (the set selected). Every member
		/// but the friend slot must be a card of the bag.
		/// </summary>
		private Result UpdateDeck( User _user, Dictionary<string, object> _data )
		{
			List<Deck> _decks = new List<Deck>();
			foreach( object _o in JsonList( _data, "decks" ) )
			{
				Dictionary<string, object> _dic = ( _o is string ) ? Json.Deserialize( (string)_o ) as Dictionary<string, object> : _o as Dictionary<string, object>;
				if( null == _dic ) { continue; }
				Deck _deck = new Deck { deckNo = Int( _dic, "deckNo" ), leaderIndex = Int( _dic, "leaderIndex" ), friendIndex = Int( _dic, "friendIndex" ) };
				List<object> _member = _dic.ContainsKey( "member" ) ? _dic["member"] as List<object> : null;
				for( int i = 0; null != _member && i < _member.Count && i < MasterData.DECK_SLOT_NUM; i++ ) { _deck.member[i] = MasterData.ToInt( Convert.ToString( _member[i] ) ); }
				if( 0 > _deck.deckNo || _deck.deckNo >= _user.deckSetCount || 0 > _deck.leaderIndex || _deck.leaderIndex >= MasterData.DECK_SLOT_NUM ) { Refuse( ErrorID.ID.ERR_ID_SVR_DATA_SETTLED ); }
				for( int i = 0; i < MasterData.DECK_SLOT_NUM; i++ )
				{
					BagItem _card;
					if( i == _deck.friendIndex || 0 >= _deck.member[i] ) { continue; }
					if( !_user.bag.TryGetValue( _deck.member[i], out _card ) || ItemCategoryType.ID.CATE_CARD != _card.cate ) { Refuse( ErrorID.ID.ERR_ID_SVR_DATA_SETTLED ); }
				}
				_decks.Add( _deck );
			}
			foreach( Deck _deck in _decks ) { _user.decks[_deck.deckNo] = _deck; }
			int _deckNo = Int( _data, "deckNo" );
			if( 0 <= _deckNo && _deckNo < _user.deckSetCount ) { _user.deckNo = _deckNo; }
			return Done( new Dictionary<string, object>(), _user, _decks.Count + " decks, selected " + _user.deckNo );
		}

		/// <summary>
		/// ACHIEVEMENT_REWARD (AchievementRewardReceiver): reward, the item info of the trophy's
		/// reward and sub reward. The trophy must be the root's current one with its threshold
		/// reached (NOT_ACHIEVED) and not received (OBTAINED_YET); the root then moves to the next
		/// trophy, or is received at the end of the chain. The player's friends get a TYPE_MISSION
		/// activity naming the trophy.
		/// </summary>
		private Result AchievementReward( User _user, Dictionary<string, object> _data )
		{
			string _rootID = Str( _data, "rootID" );
			string _dataID = Str( _data, "dataID" );
			AchievementState _state = _user.achievements.Find( a => a.rootID == _rootID );
			MasterData.Trophy _trophy;
			if( null == _state || !master.trophies.TryGetValue( _dataID, out _trophy ) || _trophy.rootID != _rootID ) { Refuse( ErrorID.ID.ERR_ID_SVR_NOT_ACHIEVED ); return null; }
			if( _state.dataID != _dataID )
			{
				Refuse( IsBefore( _rootID, _dataID, _state.dataID ) ? ErrorID.ID.ERR_ID_SVR_OBTAINED_YET : ErrorID.ID.ERR_ID_SVR_NOT_ACHIEVED );
			}
			if( _state.received ) { Refuse( ErrorID.ID.ERR_ID_SVR_OBTAINED_YET ); }
			if( _state.count < _trophy.threshold ) { Refuse( ErrorID.ID.ERR_ID_SVR_NOT_ACHIEVED ); }
			Ledger _ledger = NewLedger( _user );
			_ledger.Give( "ACHIEVEMENT_REWARD", _trophy.reward );
			_ledger.Give( "ACHIEVEMENT_REWARD", _trophy.subReward );
			if( !string.IsNullOrEmpty( _trophy.nextID ) && master.trophies.ContainsKey( _trophy.nextID ) ) { _state.dataID = _trophy.nextID; }
			else { _state.received = true; }
			_ledger.AchievementsChanged();
			PostActivity( _user, ActivityType.ID.TYPE_MISSION, ReplaceParam( _dataID, (int)MsgReplaceRuleType.ID.REPLACE_TYPE_ACV_NAME ) );
			return Done( new Dictionary<string, object> { { "reward", Json.Serialize( _ledger.Info() ) } }, _user, _dataID );
		}

		/// <summary>
		/// Whether trophy _dataID comes before _current in the root's chain.
		/// </summary>
		private bool IsBefore( string _rootID, string _dataID, string _current )
		{
			MasterData.AcvRoot _root = master.acvRoots.Find( r => r.id == _rootID );
			string _id = ( null != _root ) ? _root.firstTrophyID : null;
			for( int i = 0; !string.IsNullOrEmpty( _id ) && _id != _current && i < master.trophies.Count; i++ )
			{
				if( _id == _dataID ) { return true; }
				MasterData.Trophy _t;
				_id = master.trophies.TryGetValue( _id, out _t ) ? _t.nextID : null;
			}
			return false;
		}

		/// <summary>
		/// FACEBOOK_AUTH (FacebookOauthReceiver): result, the item info with the first link's reward
		/// (gameParam TYPE_LINK_FACEBOOK_REWARD row 0) under FACEBOOK_AUTH. No Facebook ID, or one
		/// linked to another player: FAILED_ACCESS_FACEBOOK.
		/// </summary>
		private Result FacebookAuth( User _user, Dictionary<string, object> _data )
		{
			Dictionary<string, object> _info = ( null != _data && _data.ContainsKey( "fbInfo" ) ) ? _data["fbInfo"] as Dictionary<string, object> : null;
			string _fbID = Str( _info, "fbID" );
			if( 0 == _fbID.Length ) { Refuse( ErrorID.ID.ERR_ID_SVR_FAILED_ACCESS_FACEBOOK ); }
			foreach( User _other in users.all ) { if( _other != _user && _other.fbID == _fbID ) { Refuse( ErrorID.ID.ERR_ID_SVR_FAILED_ACCESS_FACEBOOK ); } }
			Ledger _ledger = NewLedger( _user );
			if( null == _user.fbID )
			{
				_ledger.Give( "FACEBOOK_AUTH", MasterData.Cate( master.GameCell( "TYPE_LINK_FACEBOOK_REWARD", 0, 0 ) ), master.GameCell( "TYPE_LINK_FACEBOOK_REWARD", 0, 1 ),
					MasterData.ToInt( master.GameCell( "TYPE_LINK_FACEBOOK_REWARD", 0, 2 ) ), 1 );
			}
			_user.fbID = _fbID;
			return Done( new Dictionary<string, object> { { "result", Json.Serialize( _ledger.Info() ) } }, _user, "fb " + _fbID );
		}
	}
}
