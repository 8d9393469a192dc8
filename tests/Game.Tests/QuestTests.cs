using System;
using System.Collections.Generic;
using Sollanex;
using SolviVik;
using Xunit;

namespace Game.Tests
{
	[Collection( "game" )]
	public class QuestTests
	{
		readonly BootedGame game_;
		public QuestTests( BootedGame _game ) { game_ = _game; }

		// GET_ALL's stages -> PlayerDataConverter -> InitStage / InitStageEnd -> QuestJunctionManager.CheckJunction.
		[Fact]
		public void TheMapShowsTheStagesTheServerKeeps()
		{
			SetStages( game_, new GameServer.StageState { stageID = "STAGE_M001", clearCnt = 2, evalPoint = 8, bonus = { "QUEST_BONUS_TYPE_CLEAR" } },
				new GameServer.StageState { stageID = "STAGE_M002", clearCnt = 1, evalPoint = 5 } );
			Refresh( game_, 20 );
			QuestJunctionManager.CheckJunction();

			Assert.True( Stage( StageID.ID.STAGE_M001 ).IsClear() );
			Assert.True( Stage( StageID.ID.STAGE_M002 ).IsClear() );
			Assert.Equal( StageWork.STATE.OPEN, Stage( StageID.ID.STAGE_M003 ).stageState );
			Assert.True( Stage( StageID.ID.STAGE_M004 ).IsLock() );
			Assert.True( Stage( StageID.ID.STAGE_M020A ).IsLock() );
			Assert.Equal( 8, Stage( StageID.ID.STAGE_M001 ).maxEvalPoint );
			Assert.True( Stage( StageID.ID.STAGE_M001 ).GetBonusData( QuestBonusType.ID.QUEST_BONUS_TYPE_CLEAR ).IsMine() );
			Assert.False( Stage( StageID.ID.STAGE_M001 ).GetBonusData( QuestBonusType.ID.QUEST_BONUS_TYPE_NO_DEAD ).IsMine() );
			Assert.Equal( StageID.ID.STAGE_M003, Work.quest.GetStageWorkInPlayer().stageID );
		}

		// LINK_TYPE_ALWAYS opens a locked child; LINK_TYPE_CLEAR waits for its parent and its param1 stage; LINK_TYPE_NULL never opens.
		[Fact]
		public void JunctionsOpenTheirStageByTheirKind()
		{
			Work.quest.Init();
			Stage( StageID.ID.STAGE_M003 ).stageState = StageWork.STATE.CLEAR;
			QuestJunctionManager.CheckJunction();
			Assert.Equal( StageWork.STATE.OPEN, Stage( StageID.ID.STAGE_M001 ).stageState );
			Assert.True( Stage( StageID.ID.STAGE_M002 ).IsLock() );
			Assert.True( Stage( StageID.ID.STAGE_M020A ).IsLock() );

			Stage( StageID.ID.STAGE_M005 ).stageState = StageWork.STATE.CLEAR;
			QuestJunctionManager.CheckJunction();
			Assert.Equal( StageWork.STATE.OPEN_NOW, Stage( StageID.ID.STAGE_M020A ).stageState );

			Stage( StageID.ID.STAGE_M020A ).stageState = StageWork.STATE.CLEAR;
			QuestJunctionManager.CheckJunction();
			Assert.Equal( StageWork.STATE.CLEAR, Stage( StageID.ID.STAGE_M020A ).stageState );
		}

		// The map's stage -> detail -> helper list -> final check -> AreaWorkBundle.StartBattle -> QUEST_START.
		[Fact]
		public void StartingAQuestSetsTheBattleAndTakesTheStamina()
		{
			Refresh( game_, 20 );
			GameServer.User _guest = AddGuest( game_ );

			Start( game_, StageID.ID.STAGE_M001, _guest.viewID );

			Assert.Equal( new List<string> { "STEP_M0001_01", "STEP_M0001_02" }, Work.quest.execData.questStartData.stepIDList );
			Assert.Equal( QuestID.ID.QUEST_M0001, Work.battle.qp.questID );
			Assert.Equal( "STEP_M0001_01", Work.battle.qsp.stepID );
			Assert.Equal( 20 - Work.quest.GetQuestWork( QuestID.ID.QUEST_M0001 ).admissionFee, Work.stamina.num );
			Assert.Equal( Work.stamina.num, game_.user.stamina );
			Assert.Equal( "CARD_ID_10000011_1000", Work.battle.fieldPlayer.GetGuild().cardWork.id );
			Assert.Equal( Work.bag.GetCloneDeck().numPlayer, Work.battle.fieldPlayer.GetCardList( true, false ).Count - 1 );
		}

		// The detail screen lets a quest start only while the stamina covers its fee.
		[Fact]
		public void TooLittleStaminaIsRefused()
		{
			Work.quest.selectedStageID = StageID.ID.STAGE_M005;
			int _fee = Work.quest.selectedQuest.admissionFee;
			Refresh( game_, _fee );
			Assert.True( Work.stamina.IsCalc( -Work.quest.selectedQuest.admissionFee ) );
			Refresh( game_, _fee - 1 );
			Assert.False( Work.stamina.IsCalc( -Work.quest.selectedQuest.admissionFee ) );
		}

		// The lose window's continue: the client's crystal check, then QUEST_CONTINUE (10 crystals, or COST_NOT_ENOUGH).
		[Fact]
		public void ContinuingTakesTenCrystalsOrIsRefused()
		{
			game_.user.stack[GameServer.MasterData.ITEM_ID_CRYSTAL_FREE] = 12;
			game_.user.stack.Remove( GameServer.MasterData.ITEM_ID_CRYSTAL_TOLL );
			Refresh( game_, 20 );
			Start( game_, StageID.ID.STAGE_M001, null );

			Assert.True( ItemManager.IsCalcECrystalEx( "ITEM_ID_100001_00", -10 ) );
			BaseReceiver _reply = null;
			NetworkManager.Request_QuestContinue( Work.quest.execData.questStartData.innerID, r => _reply = r );
			Assert.True( game_.Run( () => null != _reply ) );
			Assert.False( _reply.isError );
			Assert.Equal( 2, game_.user.crystalFree );
			Assert.Equal( 2, Work.eCrystal.GetNum( ECrystalWork.ITEM_ID_FREE ) );

			// The lose window refuses by itself; asked anyway, the server answers COST_NOT_ENOUGH
			// (whose notice window needs the scene).
			Assert.False( ItemManager.IsCalcECrystalEx( "ITEM_ID_100001_00", -10 ) );
			List<string> _log = new List<string>();
			Action<string> _serverLog = game_.server.log;
			game_.server.log = l => { lock( _log ) { _log.Add( l ); } };
			try
			{
				NetworkManager.Request_QuestContinue( Work.quest.execData.questStartData.innerID, r => _reply = r );
				Assert.True( game_.Run( () => { lock( _log ) { return _log.Exists( l => l.Contains( "QUEST_CONTINUE" ) ); } } ) );
			}
			finally { game_.server.log = _serverLog; }
			Assert.Contains( "ERR_ID_SVR_COST_NOT_ENOUGH", _log.Find( l => l.Contains( "QUEST_CONTINUE" ) ) );
			Assert.Equal( 2, game_.user.crystalFree );
			Assert.Equal( 2, Work.eCrystal.GetNum( ECrystalWork.ITEM_ID_FREE ) );

			// A quest the server has already settled: the caller hears the refusal.
			Assert.Equal( ErrorID.ID.ERR_ID_SVR_DATA_SETTLED, Social.SendRefused( game_, _cb => NetworkManager.Request_QuestContinue( "settled", _cb ) ).error );
		}

		// Steps won -> EndStep -> QUEST_END with the step rewards and the log -> Work and the map.
		[Fact]
		public void ClearingAQuestGrantsTheRewardsAndOpensTheNextStage()
		{
			SetStages( game_ );
			Refresh( game_, 20 );
			int _core = game_.user.StackNum( "ITEM_ID_100002_00" );
			int _bag = game_.user.bag.Count;
			Start( game_, StageID.ID.STAGE_M001, null );
			CardWork _lead = Work.bag.GetCloneDeck().listCard[0];

			try
			{
				for( int i = 0; i < 2; i++ )
				{
					BattleTests.WinStep();
					Work.quest.EndStep( true );
					if( !Work.battle.isEndQuestStep ) { Work.battle.NextQuestStep(); }
				}
			}
			finally { CardBattle.Destroy(); }
			Assert.True( game_.Run( () => Work.quest.isFinished ) );

			QuestData _run = Work.quest.execData;
			Assert.True( _run.GetRewardCore( QuestData.REWARD_TYPE.STEP ) > 0 );
			Assert.Equal( _core + _run.GetRewardCore( QuestData.REWARD_TYPE.TOTAL ), game_.user.StackNum( "ITEM_ID_100002_00" ) );
			Assert.Equal( game_.user.StackNum( "ITEM_ID_100002_00" ), ItemManager.GetNum( ItemCategoryType.ID.CATE_CORE, "ITEM_ID_100002_00" ) );
			Assert.Equal( _lead.exp + _run.GetRewardCardExp( QuestData.REWARD_TYPE.STEP ), Work.bag.GetCloneDeck().listCard[0].exp );
			Assert.Equal( _bag + _run.GetRewardCard( QuestData.REWARD_TYPE.TOTAL ).Count, game_.user.bag.Count );
			Assert.Equal( game_.user.bag.Count, Work.bag.GetAllCard().Count + Work.bag.GetAllItem().Count );
			Assert.Equal( StageWork.STATE.CLEAR, Stage( StageID.ID.STAGE_M001 ).stageState );
			Assert.Equal( StageWork.STATE.OPEN_NOW, Stage( StageID.ID.STAGE_M002 ).stageState );
			int _points = _run.Evaluate( Stage( StageID.ID.STAGE_M001 ).evalParamList );
			Assert.Equal( _points, game_.user.stages["STAGE_M001"].evalPoint );
			Assert.Equal( _points, Stage( StageID.ID.STAGE_M001 ).maxEvalPoint );
		}

		// EndStep(false) -> QUEST_END failed: the step's rewards are not granted, the stage stays as it was.
		[Fact]
		public void AFailedQuestGrantsNothing()
		{
			SetStages( game_ );
			Refresh( game_, 20 );
			int _core = game_.user.StackNum( "ITEM_ID_100002_00" );
			int _bag = game_.user.bag.Count;
			Start( game_, StageID.ID.STAGE_M001, null );
			try { BattleTests.WinStep(); }
			finally { CardBattle.Destroy(); }
			Work.quest.EndStep( true );
			Work.quest.EndStep( false );
			Assert.True( game_.Run( () => Work.quest.isFinished ) );

			Assert.True( Work.quest.execData.logConverter.GetJSON().Contains( "EN_M0001_01_1" ) );
			Assert.Equal( _core, game_.user.StackNum( "ITEM_ID_100002_00" ) );
			Assert.Equal( _bag, game_.user.bag.Count );
			Assert.False( game_.user.stages.ContainsKey( "STAGE_M001" ) );
			Assert.Equal( StageWork.STATE.OPEN, Stage( StageID.ID.STAGE_M001 ).stageState );
		}

		// QuestData.Evaluate (clear time, attribute kills, cards lost, damage taken) and the rank bands of the points.
		[Fact]
		public void TheEvaluationSumsItsPointsIntoARank()
		{
			Work.quest.selectedStageID = StageID.ID.STAGE_M001;
			Work.quest.selectedQuestID = QuestID.ID.QUEST_M0001;
			Work.quest.execData.Init();
			Work.battle.SetQuest( QuestID.ID.QUEST_M0001, 0 );
			BattleWorkCardBase _card = Work.battle.fieldPlayer.GetLeader();
			_card.AddResult( BattleWorkCardBase.RESULT_TYPE.SET_KILL, 4 );
			Work.battle.niceKilled = 2;
			_card.AddResult( BattleWorkCardBase.RESULT_TYPE.GET_KILL, 1 );
			_card.AddResult( BattleWorkCardBase.RESULT_TYPE.GET_DMG, Work.battle.fieldPlayer.GetNormalSumHp() * 3 / 10 );

			// time 0: 3, 50% attribute kills: 2, one card lost: 2, 30% damage: 2.
			Assert.Equal( 9, Work.quest.execData.Evaluate( Stage( StageID.ID.STAGE_M001 ).evalParamList ) );
			Assert.Equal( StageDataManager.EVAL_RANK.BRONZE, StageDataManager.PointToRank( 3 ) );
			Assert.Equal( StageDataManager.EVAL_RANK.SILVER, StageDataManager.PointToRank( 4 ) );
			Assert.Equal( StageDataManager.EVAL_RANK.GOLD, StageDataManager.PointToRank( 9 ) );
			Assert.Equal( StageDataManager.EVAL_RANK.PLATINUM, StageDataManager.PointToRank( 12 ) );
		}

		static StageWork Stage( StageID.ID _id ) { return Work.quest.GetStageWork( _id ); }

		/// <summary>The server keeps these stages; the quest map starts again from the data, as at the game's start (GET_ALL then fills it).</summary>
		static void SetStages( BootedGame _game, params GameServer.StageState[] _stages )
		{
			_game.user.stages.Clear();
			foreach( GameServer.StageState _s in _stages ) { _game.user.stages.Add( _s.stageID, _s ); }
			Work.quest.Init();
		}

		/// <summary>GET_ALL with the stamina set on the server (no recovery in between).</summary>
		internal static void Refresh( BootedGame _game, int _stamina )
		{
			_game.user.stamina = _stamina;
			_game.user.staminaTime = _game.server.clock().Ticks;
			bool _done = false;
			NetworkManager.Request_GetAll( r => _done = true );
			Assert.True( _game.Run( () => _done ) );
		}

		/// <summary>Another player with one card: a guest the helper list offers.</summary>
		static GameServer.User AddGuest( BootedGame _game )
		{
			GameServer.User _guest = _game.server.users.Create();
			_guest.lastLogin = _game.server.clock().Ticks;
			GameServer.BagItem _card = new GameServer.BagItem { innerID = _guest.NewInnerID(), cate = ItemCategoryType.ID.CATE_CARD, itemID = "CARD_ID_10000011_1000" };
			_guest.bag.Add( _card.innerID, _card );
			return _guest;
		}

		/// <summary>
		/// A quest started as the quest screens start it: the map's helper list, the stage's quest,
		/// the detail screen's checks, the chosen helper (or none), the final check's deck with the
		/// helper's leader (a guest's level capped to the deck's average), StartBattle.
		/// </summary>
		internal static void Start( BootedGame _game, StageID.ID _stageID, string _helperViewID )
		{
			bool _done = false;
			NetworkManager.Request_HelperList( r => { Work.quest.guestList = ( (ReceivedHelperListData)ReceivedDataManager.Convert( r ) ).guestList; _done = true; } );
			Assert.True( _game.Run( () => _done ) );

			Work.quest.selectedStageID = _stageID;
			Work.quest.selectedQuestID = Work.quest.selectedQuest.questID;
			Assert.True( Work.bag.isBagCountMaxOrLess );
			Assert.True( Work.stamina.IsCalc( -Work.quest.selectedQuest.admissionFee ) );

			Work.quest.execData.Init();
			DeckWork _deck = Work.bag.GetCloneDeck();
			if( null != _helperViewID )
			{
				Work.quest.execData.friend = Work.quest.guestList.Find( f => f.gameID == _helperViewID );
				int _avg = 0;
				foreach( CardWork _card in _deck.listCard ) { if( !_card.isNull ) { _avg += _card.lv; } }
				_avg = Math.Max( 1, Math.Min( _avg / _deck.numPlayerLimit, Work.quest.execData.friendLeader.lv ) );
				_deck.listCard[_deck.Add( Work.quest.execData.friendLeader, true )].SetLv( _avg );
			}
			Work.quest.StartBattle( Work.bag.selectDeckSet, _deck, Work.quest.selectedQuestID, Work.quest.selectedStageID );
			Assert.True( _game.Run( () => Work.quest.isFinished ) );
			Assert.False( Work.quest.execData.questStartData.IsReceiveFailed() );
		}
	}
}
