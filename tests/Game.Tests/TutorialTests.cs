using System;
using System.Collections.Generic;
using System.Reflection;
using Sollanex;
using SolviVik;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The user and local flags of Work and of the server, set for a test and put back after it.
	/// </summary>
	sealed class TutorialFlags : IDisposable
	{
		readonly BootedGame game_;
		readonly List<byte> user_ = Work.flag.GetUserFlagList();
		readonly List<byte> local_ = Work.flag.GetLocalFlagList();
		readonly List<byte> server_;

		/// <summary>The flags given set, every other user flag unset; none on the server yet.</summary>
		public TutorialFlags( BootedGame _game, params UserFlagID.ID[] _set )
		{
			game_ = _game;
			server_ = _game.user.flags;
			_game.user.flags = null;
			Work.flag.SetUserFlagList( new List<byte>( new byte[user_.Count] ) );
			foreach( UserFlagID.ID _id in _set ) { Work.flag.SetFlag( _id, true ); }
		}

		/// <summary>The flag as the server keeps it (Request_UpdateFlag's bytes).</summary>
		public bool OnServer( UserFlagID.ID _id )
		{
			int _bit = FlagDataManager.GetFlagBit( _id );
			List<byte> _flags = game_.user.flags;
			return null != _flags && 0 != ( _flags[_bit / 8] & ( 1 << ( _bit % 8 ) ) );
		}

		public void Dispose() { Work.flag.SetUserFlagList( user_ ); Work.flag.SetLocalFlagList( local_ ); game_.user.flags = server_; }
	}

	[Collection( "game" )]
	public class TutorialTests
	{
		readonly BootedGame game_;
		public TutorialTests( BootedGame _game ) { game_ = _game; }

		// The stage each tutorial picks is kept in ScenarioBase.currentFlg_.
		class HomeTutorial : ScenarioHome { public UserFlagID.ID stage { get { return currentFlg_; } } }
		class CardEditTutorial : ScenarioCardEdit { public UserFlagID.ID stage { get { return currentFlg_; } } }
		class BattleTutorial : ScenarioBattleNormal { public UserFlagID.ID stage { get { return currentFlg_; } } }

		// The server's log lines while _job runs.
		List<string> ServerLog( Action _job )
		{
			List<string> _log = new List<string>();
			Action<string> _serverLog = game_.server.log;
			game_.server.log = _line => { lock( _log ) { _log.Add( _line ); } _serverLog( _line ); };
			try { _job(); }
			finally { game_.server.log = _serverLog; }
			lock( _log ) { return new List<string>( _log ); }
		}

		// ScenarioHome (UIHomeTop starts it while the tutorial has not ended): the first of its four
		// flags not set is the stage; a finished stage sets its flag and the next one begins.
		[Fact]
		public void TheHomeTutorialGoesOnFromItsFirstUnsetFlag()
		{
			using( new TutorialFlags( game_, UserFlagID.ID.USER_FLAG_TUTORIAL_BACK_HOME, UserFlagID.ID.USER_FLAG_TUTORIAL_NAME_SET ) )
			{
				Assert.Equal( UserFlagID.ID.USER_FLAG_TUTORIAL_GO_SUMMON, new HomeTutorial().stage );
				Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_GO_SUMMON, true );
				Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_END, true );
				Assert.Equal( UserFlagID.ID.USER_FLAG_NULL, new HomeTutorial().stage );
			}
			GameObject _panel = new GameObject( "panel20_UI" );
			GameObject _click = new GameObject( "L_PH_window_click" );
			_click.transform.parent = ( (GameObject)Resources.Load( "Prefab/ui/window/PH_window_tuta" ) ).transform;
			GameObject _footer = new GameObject( "L_PH_btn_menu_3" );
			using( new TutorialFlags( game_ ) )
			{
				try
				{
					HomeTutorial _home = new HomeTutorial();
					Assert.Equal( UserFlagID.ID.USER_FLAG_TUTORIAL_BACK_HOME, _home.stage );
					UIMessageWindowBatTutor _window = null;
					Assert.True( game_.Run( () => { _home.Update(); _window = UIManager.GetUI( UIName.ID.BATTLE_MESSAGE_WINDOW_T ) as UIMessageWindowBatTutor; return null != _window && _window.isOpened; }, 100 ) );
					_window.Close();
					Assert.True( game_.Run( () => { _home.Update(); return UserFlagID.ID.USER_FLAG_TUTORIAL_BACK_HOME != _home.stage; }, 300 ) );
					Assert.True( Work.flag.GetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_BACK_HOME ) );
					Assert.Equal( UserFlagID.ID.USER_FLAG_TUTORIAL_NAME_SET, _home.stage );

					// The summon stage copies the footer's summon button over its window at the last
					// line: the copy is a new button that wakes on its own, and a click on it ends the stage.
					UIManager.DestroyUI( UIName.ID.BATTLE_MESSAGE_WINDOW_T );
					UIManager.DestroyUI( UIName.ID.FADE_WINDOW );
					_footer.AddComponent<BoxCollider>();
					_footer.AddComponent<UIBtn>();
					Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_NAME_SET, true );
					_home = new HomeTutorial();
					Assert.True( game_.Run( () => { _home.Update(); _window = UIManager.GetUI( UIName.ID.BATTLE_MESSAGE_WINDOW_T ) as UIMessageWindowBatTutor; return null != _window && _window.isOpened; }, 100 ) );
					typeof( UIMessageWindowBatTutor ).GetField( "currentMsgIdx_", BindingFlags.NonPublic | BindingFlags.Instance ).SetValue( _window, 2 );
					UIBtn _copy = null;
					Assert.True( game_.Run( () => { _home.Update(); _copy = _window.GetComponentInChildren<UIBtn>(); return null != _copy; }, 100 ) );
					Assert.True( _copy.isCreated );
					_copy.SendMessage( "OnClick" );
					Assert.True( game_.Run( () => { _home.Update(); return Work.flag.GetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_GO_SUMMON ); }, 300 ) );
				}
				finally
				{
					UnityEngine.Object.Destroy( _footer );
					UIManager.DestroyUI( UIName.ID.BATTLE_MESSAGE_WINDOW_T );
					UIManager.DestroyUI( UIName.ID.FADE_WINDOW );
					UnityEngine.Object.DestroyImmediate( _click, true );
					UnityEngine.Object.Destroy( _panel );
				}
			}
		}

		// ScenarioCardEdit (CardEditScene): a stage runs when its flag is unset and the flags it
		// needs are set (the top after the summon screen's pointer to card edit, then the deck).
		[Fact]
		public void TheCardEditTutorialWaitsForItsConditions()
		{
			using( new TutorialFlags( game_ ) )
			{
				Assert.Equal( UserFlagID.ID.USER_FLAG_NULL, new CardEditTutorial().stage );
				Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_GO_CARDEDIT, true );
				Assert.Equal( UserFlagID.ID.USER_FLAG_TUTORIAL_CARD_TOP, new CardEditTutorial().stage );
				Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_CARD_TOP, true );
				Assert.Equal( UserFlagID.ID.USER_FLAG_TUTORIAL_CARD_EDIT_DECK, new CardEditTutorial().stage );
				Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_CARD_EDIT_DECK, true );
				Assert.Equal( UserFlagID.ID.USER_FLAG_NULL, new CardEditTutorial().stage );
			}
		}

		// SummonWork: the tutorial summon (summonParam TYPE_TUTORIAL) sets the summon tutorial's
		// flag and sends the flags to the server.
		[Fact]
		public void TheTutorialSummonEndsTheSummonTutorial()
		{
			using( TutorialFlags _flags = new TutorialFlags( game_, UserFlagID.ID.USER_FLAG_TUTORIAL_GO_SUMMON ) )
			{
				game_.user.stack[GameServer.MasterData.ITEM_ID_CRYSTAL_FREE] = 10;
				bool _got = false;
				NetworkManager.Request_GetAll( _r => _got = true );
				Assert.True( game_.Run( () => _got ) );

				Work.summon.SummonRequest( "SMN_ID_TUTORIAL_01", 1 );
				Assert.True( game_.Run( () => Work.summon.isFinished ) );
				Assert.False( Work.summon.summonData.IsReceiveFailed() );
				Assert.True( Work.flag.GetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_SUMMON ) );
				Assert.True( game_.Run( () => _flags.OnServer( UserFlagID.ID.USER_FLAG_TUTORIAL_SUMMON ) ) );
				Assert.True( _flags.OnServer( UserFlagID.ID.USER_FLAG_TUTORIAL_GO_SUMMON ) );
			}
		}

		// ScenarioBattleNormal (BattleScene) after the prologue, which clears the first lesson's flag:
		// lesson 1 begins (the player's attacks and skills held, lessons 2 and 3 to run again after
		// it) and logs its start as step 1 of the tutorial quest's steps; the flags reach the server
		// with the quest's end. With the lessons' flags set (FlagWork.Init) there is no lesson.
		[Fact]
		public void TheBattleTutorialBeginsAfterThePrologue()
		{
			DemoTests.StartTutorialQuest( game_ );
			using( TutorialFlags _flags = new TutorialFlags( game_, UserFlagID.ID.USER_FLAG_SCENARIO_PROLOGUE, UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_2, UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_3 ) )
			{
				BattleTutorial _battle = new BattleTutorial();
				Assert.Equal( UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_1, _battle.stage );
				List<string> _log = ServerLog( () =>
				{
					_battle.Update();
					Work.quest.QuestEndRequest( false );
					Assert.True( game_.Run( () => Work.quest.isFinished && null != game_.user.flags ) );
				} );
				Assert.True( Work.flag.GetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_PLAYER_ATK ) );
				Assert.True( Work.flag.GetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_NO_USE_PLAYER_SKILL ) );
				Assert.Contains( _log, _l => _l.Contains( "action=" + (int)LogActionCode.ID.TUTORIAL_BATTLE + " {\"battleStep\":\"Step_1/3_START\"}" ) );
				Assert.True( _flags.OnServer( UserFlagID.ID.USER_FLAG_SCENARIO_PROLOGUE ) );
				Assert.False( _flags.OnServer( UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_1 ) );
				Assert.False( _flags.OnServer( UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_2 ) );

				Work.flag.Init();
				Assert.Equal( UserFlagID.ID.USER_FLAG_NULL, new BattleTutorial().stage );
			}
		}
	}
}
