// Stand-in for the game's server: quest methods (start, end, continue, helper list, notice of playing ahead).
using System;
using System.Collections.Generic;
using MiniJSON;
using Sollanex;
using SolviVik;

namespace GameServer
{
	public partial class Methods
	{
		public const int QUEST_RESULT_CLEAR = 9001;
		public const int QUEST_RESULT_QUIT = 9002;
		//	コンティニュー費用 (the game's constant: 10 crystals).
		public const int CONTINUE_CRYSTAL = 10;
		public const int HELPER_NUM = 10;
		//	EnemyDataConverter.Status.BEATED.
		public const int ENEMY_BEATED = 1;

		/// <summary>
		/// QUEST_START (QuestStartReceiver): questID (the stage ID the player picked; a quest ID is
		/// read too), deckNo, helper (the helper's leader card JSON, optional). The stage's quest is
		/// picked by FindQuest. Checks: the deck has a leader and
		/// keeps to the rank's cost limit (DECKCOST_OVER), the bag is not over its capacity
		/// (HAVELIMIT), the admission fee is held (COST_NOT_ENOUGH); then the fee is taken. Reply:
		/// costData (item info, tag QUEST_START: the fee), stepData (JSON list of JSON {stepID},
		/// the quest's steps), questDataID (what the quest end sends back).
		/// </summary>
		private Result QuestStart( User _user, Dictionary<string, object> _data )
		{
			string _stageID;
			MasterData.Quest _quest = FindQuest( _user, Str( _data, "questID" ), out _stageID );
			if( null == _quest ) { Refuse( ErrorID.ID.ERR_ID_SVR_DATA_SETTLED ); }
			int _deckNo = Int( _data, "deckNo" );
			Deck _deck;
			if( !_user.decks.TryGetValue( _deckNo, out _deck ) || !_user.bag.ContainsKey( _deck.member[_deck.leaderIndex] ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_DATA_SETTLED ); }
			int _cost = 0;
			foreach( BagItem _card in DeckCards( _user, _deck ) ) { MasterData.Card _c = master.GetCard( _card.itemID ); _cost += ( null != _c ) ? _c.cost : 0; }
			if( _cost > master.DeckCostLimit( master.RankOf( _user.exp ) ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_DECKCOST_OVER ); }
			Ledger _ledger = NewLedger( _user );
			if( _ledger.IsBagFull( 0 ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_HAVELIMIT ); }
			if( !_ledger.Has( _quest.fee ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_COST_NOT_ENOUGH ); }
			_ledger.EnsureCollectTag( "QUEST_START" );
			_ledger.Take( "QUEST_START", _quest.fee );
			Dictionary<string, object> _helper = Json.Deserialize( Str( _data, "helper" ) ) as Dictionary<string, object>;
			_user.quest = new OpenQuest { questDataID = users.NewHex( 16 ), questID = _quest.id, stageID = _stageID, deckNo = _deckNo,
				helperViewID = ( null != _helper ) ? Str( _helper, "ownerID" ) : null, steps = new List<string>( _quest.steps ) };
			if( !string.IsNullOrEmpty( _stageID ) ) { _user.tryStageID = _stageID; }
			List<string> _steps = new List<string>();
			foreach( string _stepID in _quest.steps ) { _steps.Add( Json.Serialize( new Dictionary<string, object> { { "stepID", _stepID } } ) ); }
			Dictionary<string, object> _reply = new Dictionary<string, object>();
			_reply.Add( DL.LabelName.COSTDATA, Json.Serialize( _ledger.Info() ) );
			_reply.Add( DL.LabelName.STEPDATA, Json.Serialize( _steps ) );
			_reply.Add( DL.LabelName.QUESTDATAID, _user.quest.questDataID );
			return Done( _reply, _user, _quest.id + " on " + _stageID + ", " + _quest.steps.Count + " steps, stamina " + _user.stamina );
		}

		/// <summary>
		/// The quest of a stage, as the client's StageWork picks it: the first TYPE_QUEST note whose
		/// term holds (StageTermType: TYPE_NOT_CLEAR while the target stage, param3 or else this
		/// stage, is not cleared; TYPE_CLEAR once it is; any other term always). An ID that is no
		/// stage but a quest is that quest.
		/// </summary>
		private MasterData.Quest FindQuest( User _user, string _id, out string _stageID )
		{
			_stageID = _id;
			MasterData.Stage _stage;
			MasterData.Quest _quest;
			if( !master.stages.TryGetValue( _id, out _stage ) || 0 == _stage.notes.Count )
			{
				_stageID = string.Empty;
				return master.quests.TryGetValue( _id, out _quest ) ? _quest : null;
			}
			foreach( MasterData.StageNote _note in _stage.notes )
			{
				bool _isClear = IsClear( _user, ( 0 < _note.param.Count ) ? _note.param[0] : _id );
				bool _holds = ( StageTermType.ID.TYPE_NOT_CLEAR.ToString() == _note.term ) ? !_isClear
					: ( StageTermType.ID.TYPE_CLEAR.ToString() == _note.term ) ? _isClear : true;
				if( _holds ) { return master.quests.TryGetValue( _note.questID, out _quest ) ? _quest : null; }
			}
			return null;
		}

		private static bool IsClear( User _user, string _stageID )
		{
			StageState _stage;
			return _user.stages.TryGetValue( _stageID, out _stage ) && 0 < _stage.clearCnt;
		}

		/// <summary>
		/// A clear of a stage: its clear count and best evaluation; the quest bonuses it earns now
		/// (QuestBonusType: CLEAR; NO_DEAD with no card down; EVALUATE with the evaluation at least
		/// param5; CLEAR_COUNT with param5 clears) with their rewards and, once all are owned, the
		/// complete reward (QUEST_RANK_REWARD); the stage's reward drop once its term is met
		/// (StageRewardTermType: TYPE_BONUS_COMPLETE, TYPE_CLEAR_COUNT param4 clears, else the first
		/// clear) (QUEST_CLEAR_REWARD).
		/// </summary>
		private void ClearStage( User _user, Ledger _ledger, string _stageID, Dictionary<string, object> _log )
		{
			if( string.IsNullOrEmpty( _stageID ) ) { return; }
			StageState _state;
			if( !_user.stages.TryGetValue( _stageID, out _state ) ) { _state = new StageState { stageID = _stageID }; _user.stages.Add( _stageID, _state ); }
			_state.clearCnt++;
			Dictionary<string, object> _eval = _log.ContainsKey( "evaluateData" ) ? _log["evaluateData"] as Dictionary<string, object> : null;
			int _point = Int( _eval, "totalPoint" );
			_state.evalPoint = Math.Max( _state.evalPoint, _point );
			MasterData.Stage _stage;
			if( !master.stages.TryGetValue( _stageID, out _stage ) ) { return; }
			bool _wasComplete = IsComplete( _state, _stage );
			foreach( MasterData.StageBonus _bonus in _stage.bonuses )
			{
				if( _state.bonus.Contains( _bonus.type ) ) { continue; }
				int _param = ( 0 < _bonus.param.Count ) ? MasterData.ToInt( _bonus.param[0] ) : 0;
				bool _holds = ( QuestBonusType.ID.QUEST_BONUS_TYPE_CLEAR.ToString() == _bonus.type )
					|| ( QuestBonusType.ID.QUEST_BONUS_TYPE_NO_DEAD.ToString() == _bonus.type && 0 == Int( _log, "pcDeadCount" ) )
					|| ( QuestBonusType.ID.QUEST_BONUS_TYPE_EVALUATE.ToString() == _bonus.type && _point >= _param )
					|| ( QuestBonusType.ID.QUEST_BONUS_TYPE_CLEAR_COUNT.ToString() == _bonus.type && _state.clearCnt >= _param );
				if( !_holds ) { continue; }
				_state.bonus.Add( _bonus.type );
				_ledger.Give( "QUEST_RANK_REWARD", _bonus.reward );
			}
			bool _isComplete = IsComplete( _state, _stage );
			if( _isComplete && !_wasComplete ) { _ledger.Give( "QUEST_RANK_REWARD", _stage.completeReward ); }
			if( !_state.isRewarded && !string.IsNullOrEmpty( _stage.rewardDropID ) )
			{
				bool _earned = ( StageRewardTermType.ID.TYPE_BONUS_COMPLETE.ToString() == _stage.rewardTerm ) ? _isComplete
					: ( StageRewardTermType.ID.TYPE_CLEAR_COUNT.ToString() == _stage.rewardTerm ) ? _state.clearCnt >= ( 0 < _stage.rewardParam.Count ? MasterData.ToInt( _stage.rewardParam[0] ) : 1 )
					: true;
				if( _earned )
				{
					_state.isRewarded = true;
					GiveRoll( _ledger, "QUEST_CLEAR_REWARD", Roll( _stage.rewardDropID ) );
				}
			}
		}

		private static bool IsComplete( StageState _state, MasterData.Stage _stage )
		{
			return 0 < _stage.bonuses.Count && _stage.bonuses.TrueForAll( b => _state.bonus.Contains( b.type ) );
		}

		/// <summary>
		/// The player's own cards of a deck (the friend slot is the helper's).
		/// </summary>
		private static List<BagItem> DeckCards( User _user, Deck _deck )
		{
			List<BagItem> _ret = new List<BagItem>();
			for( int i = 0; i < _deck.member.Count; i++ )
			{
				BagItem _card;
				if( i != _deck.friendIndex && _user.bag.TryGetValue( _deck.member[i], out _card ) && !_ret.Contains( _card ) ) { _ret.Add( _card ); }
			}
			return _ret;
		}

		/// <summary>
		/// QUEST_END (QuestEndReceiver): questDataID, result (9001 clear, 9002 quit, 9004 failed),
		/// log (JSON: core, cardExp, rewards [{itemID, cate, num, param}], pcDeadCount,
		/// evaluateData {totalPoint}, questLog). On clear or quit the step rewards are granted
		/// (QUEST_BATTLE_REWARD): the core and card exp the log reports (the exp to each card of the
		/// deck), and the drop of every enemy the quest log shows beaten, replayed from its drop
		/// table with the random value the client drew (a card at the level the reported rewards
		/// give it, within the row's levels). On clear: the stage (ClearStage), one roll of each
		/// reward table of the quest (TYPE_REWARD) and of each step (questStepParam rewardID)
		/// (QUEST_CLEAR_REWARD), friend points for a helper
		/// (QUEST_FRIEND_POINT: TYPE_GET_FP_FROM_FRIEND / _GUEST) and a thank-you gift of the same
		/// points to the helper's owner. Cards met in the quest log are seen in the album. Reply:
		/// rewards (item info; "user" carries the stages).
		/// </summary>
		private Result QuestEnd( User _user, Dictionary<string, object> _data )
		{
			OpenQuest _quest = _user.quest;
			if( null == _quest || _quest.questDataID != Str( _data, "questDataID" ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_DATA_SETTLED ); }
			int _result = Int( _data, "result" );
			Dictionary<string, object> _log = Json.Deserialize( Str( _data, "log" ) ) as Dictionary<string, object> ?? new Dictionary<string, object>();
			Ledger _ledger = NewLedger( _user );
			foreach( string _tag in new string[] { "QUEST_RANK_REWARD", "QUEST_CLEAR_REWARD", "QUEST_BATTLE_REWARD", "QUEST_FRIEND_POINT" } ) { _ledger.EnsureAddTag( _tag ); }
			_user.quest = null;
			if( QUEST_RESULT_CLEAR == _result || QUEST_RESULT_QUIT == _result )
			{
				_ledger.Give( "QUEST_BATTLE_REWARD", ItemCategoryType.ID.CATE_CORE, MasterData.ITEM_ID_CORE, Int( _log, "core" ), 1 );
				int _cardExp = Int( _log, "cardExp" );
				Deck _deck;
				if( 0 < _cardExp && _user.decks.TryGetValue( _quest.deckNo, out _deck ) )
				{
					foreach( BagItem _card in DeckCards( _user, _deck ) )
					{
						_card.exp = master.CardAddExp( _card.itemID, _card.exp, _cardExp );
						_ledger.Changed( _card );
					}
					_ledger.Note( "QUEST_BATTLE_REWARD", ItemCategoryType.ID.CATE_CARD_EXP, MasterData.ITEM_ID_CARD_EXP, _cardExp );
				}
				List<Dictionary<string, object>> _reported = new List<Dictionary<string, object>>();
				foreach( object _o in ( _log.ContainsKey( "rewards" ) ? _log["rewards"] as List<object> : null ) ?? new List<object>() ) { if( _o is Dictionary<string, object> ) { _reported.Add( (Dictionary<string, object>)_o ); } }
				foreach( Dictionary<string, object> _enemy in QuestLogEnemies( _log ) )
				{
					MasterData.DropRow _row = ( ENEMY_BEATED == Int( _enemy, "status" ) ) ? Replay( Str( _enemy, "dropID" ), Int( _enemy, "randVal" ) ) : null;
					if( null == _row ) { continue; }
					int _minLv = MinLv( _row );
					int _maxLv = ( 2 <= _row.param.Count ) ? Math.Max( _minLv, MasterData.ToInt( _row.param[1] ) ) : _minLv;
					int _lv = _minLv;
					Dictionary<string, object> _seen = _reported.Find( r => Str( r, "itemID" ) == _row.itemID );
					if( null != _seen ) { _lv = Math.Min( _maxLv, Math.Max( _minLv, Int( _seen, "param" ) ) ); _reported.Remove( _seen ); }
					ItemCategoryType.ID _cate = ( ItemCategoryType.ID.CATE_NULL == _row.cate && null != master.GetCard( _row.itemID ) ) ? ItemCategoryType.ID.CATE_CARD : _row.cate;
					_ledger.Give( "QUEST_BATTLE_REWARD", _cate, _row.itemID, Math.Max( 1, _row.num ), _lv );
				}
			}
			if( QUEST_RESULT_CLEAR == _result )
			{
				ClearStage( _user, _ledger, _quest.stageID, _log );
				_ledger.Count( Ledger.ACV_ROOT_QUEST_CLEAR, 1 );
				MasterData.Quest _param;
				if( master.quests.TryGetValue( _quest.questID, out _param ) ) { foreach( string _dropID in _param.rewardDropIDs ) { GiveRoll( _ledger, "QUEST_CLEAR_REWARD", Roll( _dropID ) ); } }
				foreach( string _stepID in _quest.steps )
				{
					string _dropID;
					if( master.stepReward.TryGetValue( _stepID, out _dropID ) ) { GiveRoll( _ledger, "QUEST_CLEAR_REWARD", Roll( _dropID ) ); }
				}
				User _helper = users.FindByViewID( _quest.helperViewID );
				if( null != _helper && _helper != _user )
				{
					int _fp = master.GameInt( _user.friends.Contains( _helper.viewID ) ? "TYPE_GET_FP_FROM_FRIEND" : "TYPE_GET_FP_FROM_GUEST" );
					_ledger.Give( "QUEST_FRIEND_POINT", ItemCategoryType.ID.CATE_GUILD_POINT, MasterData.ITEM_ID_GUILD_POINT, _fp, 1 );
					_user.lastHelp[_helper.viewID] = now;
					if( 0 < _fp )
					{
						// A plain text in the helper's language; the message box puts the gift's name and count for $$_ITEM_$$.
						_helper.messages.Add( new Message { id = users.NewHex( 16 ), title = "MSG_ID_SYS_MESSAGE_TITLE_RECV_GIFT",
							text = ( (int)LangType.ID.MSG_LANG_TYPE_JPN == _helper.lang ) ? "サポートのお礼に$$_ITEM_$$が届きました。" : "A thank-you for your support: $$_ITEM_$$.",
							textType = 1, senderID = _user.viewID, senderType = 2, contentType = CONTENTS_GIFT, created = now,
							item = new MasterData.Goods { cate = ItemCategoryType.ID.CATE_GUILD_POINT, itemID = MasterData.ITEM_ID_GUILD_POINT, num = _fp } } );
					}
				}
				_ledger.userExtra["stages"] = StagesJson( _user );
			}
			SeeEnemies( _user, _ledger, _log );
			return Done( new Dictionary<string, object> { { DL.LabelName.REWARDS, Json.Serialize( _ledger.Info() ) } }, _user,
				_quest.questID + " result " + _result + ( QUEST_RESULT_CLEAR == _result ? ", exp " + _user.exp : string.Empty ) );
		}

		/// <summary>
		/// Cards of the quest log's enemies enter the album as seen (count 0) when not there yet.
		/// </summary>
		private void SeeEnemies( User _user, Ledger _ledger, Dictionary<string, object> _log )
		{
			foreach( Dictionary<string, object> _enemy in QuestLogEnemies( _log ) )
			{
				string _cardID = Str( _enemy, "cardID" );
				if( null != master.GetCard( _cardID ) && !_user.album.ContainsKey( _cardID ) ) { _user.album.Add( _cardID, 0 ); _ledger.AlbumChanged(); }
			}
		}

		/// <summary>
		/// The enemies of the QUEST_END log's questLog ({steps: [{step, enemies: [{enemyID, cardID,
		/// dropID, lv, randVal, status}]}]}, a JSON text).
		/// </summary>
		private static List<Dictionary<string, object>> QuestLogEnemies( Dictionary<string, object> _log )
		{
			List<Dictionary<string, object>> _ret = new List<Dictionary<string, object>>();
			Dictionary<string, object> _questLog = Json.Deserialize( Str( _log, "questLog" ) ) as Dictionary<string, object>;
			List<object> _steps = ( null != _questLog && _questLog.ContainsKey( "steps" ) ) ? _questLog["steps"] as List<object> : null;
			foreach( object _step in _steps ?? new List<object>() )
			{
				Dictionary<string, object> _s = _step as Dictionary<string, object>;
				List<object> _enemies = ( null != _s && _s.ContainsKey( "enemies" ) ) ? _s["enemies"] as List<object> : null;
				foreach( object _e in _enemies ?? new List<object>() ) { if( _e is Dictionary<string, object> ) { _ret.Add( (Dictionary<string, object>)_e ); } }
			}
			return _ret;
		}

		private static List<Dictionary<string, object>> ListOfDic( List<object> _list )
		{
			return _list.ConvertAll( o => o as Dictionary<string, object> );
		}

		/// <summary>
		/// QUEST_CONTINUE (QuestContinueReceiver): questDataID, continueID. Costs 10 crystals, free
		/// ones first (COST_NOT_ENOUGH). Reply: result (item info, tag QUEST_CONTINUE).
		/// </summary>
		private Result QuestContinue( User _user, Dictionary<string, object> _data )
		{
			if( null == _user.quest || _user.quest.questDataID != Str( _data, "questDataID" ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_DATA_SETTLED ); }
			Ledger _ledger = NewLedger( _user );
			if( !_ledger.Has( ItemCategoryType.ID.CATE_CRYSTAL, MasterData.ITEM_ID_CRYSTAL_FREE, CONTINUE_CRYSTAL ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_COST_NOT_ENOUGH ); }
			_ledger.EnsureCollectTag( "QUEST_CONTINUE" );
			_ledger.Take( "QUEST_CONTINUE", ItemCategoryType.ID.CATE_CRYSTAL, MasterData.ITEM_ID_CRYSTAL_FREE, CONTINUE_CRYSTAL );
			return Done( new Dictionary<string, object> { { DL.LabelName.RESULT, Json.Serialize( _ledger.Info() ) } }, _user, "crystals " + ( _user.crystalFree + _user.crystalToll ) );
		}

		/// <summary>
		/// QUEST_HELPER_LIST (QuestHelperReceiver): guests, up to 10 other players who are not
		/// friends, the latest logins first.
		/// </summary>
		private Result HelperList( User _user )
		{
			List<User> _others = new List<User>();
			foreach( User _u in users.all ) { if( _u != _user && !_user.friends.Contains( _u.viewID ) && null != Leader( _u ) ) { _others.Add( _u ); } }
			_others.Sort( ( a, b ) => 0 != b.lastLogin.CompareTo( a.lastLogin ) ? b.lastLogin.CompareTo( a.lastLogin ) : string.CompareOrdinal( a.viewID, b.viewID ) );
			List<string> _guests = new List<string>();
			for( int i = 0; i < _others.Count && i < HELPER_NUM; i++ ) { _guests.Add( Json.Serialize( FriendDic( _others[i], _user ) ) ); }
			return Done( new Dictionary<string, object> { { DL.LabelName.GUESTS, Json.Serialize( _guests ) } }, _user, _guests.Count + " guests" );
		}

		/// <summary>
		/// NOTICE_AHEAD: friends (JSON list of view IDs), stageID. The player's friends listed get a
		/// TYPE_AHEAD activity (when activityParam has one).
		/// </summary>
		private Result NoticeAhead( User _user, Dictionary<string, object> _data )
		{
			List<string> _to = new List<string>();
			foreach( object _o in JsonList( _data, "friends" ) ) { _to.Add( Convert.ToString( _o ) ); }
			int _num = PostActivity( _user, ActivityType.ID.TYPE_AHEAD, ReplaceParam( _user.viewID, (int)MsgReplaceRuleType.ID.REPLACE_TYPE_FRIEND_NAME ), _to );
			return Done( new Dictionary<string, object>(), _user, Str( _data, "stageID" ) + " to " + _num );
		}
	}
}
