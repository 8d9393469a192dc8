using System;
using Sollanex;
using SolviVik;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The "game" collection gives every test the one BootedGame and keeps them in sequence, so any
	/// state a test changes must be put back.
	/// </summary>
	[Collection( "game" )]
	public class AchievementTests
	{
		const string ROOT = "ACV_ROOT_QUEST_CLEAR";
		readonly BootedGame game_;
		public AchievementTests( BootedGame _game ) { game_ = _game; }

		/// <summary>The server's progress of the root set, then Work refreshed by GET_ALL; the old progress back on dispose.</summary>
		sealed class Progress : System.IDisposable
		{
			readonly BootedGame game_;
			readonly GameServer.AchievementState state_;
			readonly GameServer.AchievementState old_;
			public Progress( BootedGame _game, string _rootID, string _dataID, int _count, bool _received )
			{
				game_ = _game;
				// The booted user must already have a state for the root, or state_ is null and
				// the next line throws.
				state_ = _game.user.achievements.Find( _a => _a.rootID == _rootID );
				// The three saved fields are what Dispose writes back.
				old_ = new GameServer.AchievementState { dataID = state_.dataID, count = state_.count, received = state_.received };
				state_.dataID = _dataID; state_.count = _count; state_.received = _received;
				// Without this refresh Work would still show the previous progress and the trophy
				// checks would read stale values.
				Social.Send( _game, NetworkManager.Request_GetAll );
			}
			public GameServer.AchievementState state { get { return state_; } }
			public void Dispose() { state_.dataID = old_.dataID; state_.count = old_.count; state_.received = old_.received; Social.Send( game_, NetworkManager.Request_GetAll ); }
		}

		/// <summary>
		/// With _refused the request goes through SendRefused, for claims the server is expected to
		/// reject.
		/// </summary>
		ReceivedAchievementRewardData Claim( TrophyWork _tw, bool _refused = false )
		{
			Action<NetworkManager.RequestCallback> _request = _cb => NetworkManager.Request_GetAchievementReward( _tw.trophyParam.cond, _tw.trophyParam.trophyID, _cb );
			return (ReceivedAchievementRewardData)ReceivedDataManager.Convert( _refused ? Social.SendRefused( game_, _request ) : Social.Send( game_, _request ) );
		}

		// UINormalAchievement: a cleared trophy of Work.trophy is claimed; its reward reaches Work and the root moves on to the next trophy.
		[Fact]
		public void ClaimingATrophyGrantsTheRewardAndMovesTheChainOn()
		{
			string _first = TrophyDataManager.GetAcvRootParam( ROOT ).firstTrophyID;
			// The first trophy as current with count 1 and not received: the test asserts it is
			// cleared but not yet owned.
			using( Progress _progress = new Progress( game_, ROOT, _first, 1, false ) )
			{
				TrophyWork _tw = Work.trophy.GetTrophyWork( _first );
				Assert.True( _tw.IsClear() );
				Assert.False( _tw.IsMine() );
				int _crystals = Work.eCrystal.num;
				int _core = Work.core.num;

				Assert.False( Claim( _tw ).IsReceiveFailed() );
				Assert.Equal( _crystals + _tw.trophyParam.itemReward.num, Work.eCrystal.num );
				Assert.Equal( _core + _tw.trophyParam.itemSubReward.num, Work.core.num );
				Assert.True( _tw.IsMine() );
				TrophyWork _next = Work.trophy.GetTrophyWork( _tw.nextTrophyID );
				Assert.Equal( _next.trophyParam.trophyID, _progress.state.dataID );
				Assert.False( _next.IsMine() );
				Assert.False( _next.IsClear() );

				// Repeat and premature claims are both rejected, and the unchanged crystal total
				// shows that neither grants anything.
				Assert.Equal( ErrorID.ID.ERR_ID_SVR_OBTAINED_YET, Claim( _tw, true ).GetErrorCode() );
				Assert.Equal( ErrorID.ID.ERR_ID_SVR_NOT_ACHIEVED, Claim( _next, true ).GetErrorCode() );
				Assert.Equal( _crystals + _tw.trophyParam.itemReward.num, Work.eCrystal.num );
			}
		}

		// TrophyWorkBundle: trophies before the root's current one are received, and all of them once the chain's last is;
		// a TYPE_MAXIMUM root keeps its largest count, a cumulative one adds (core gained counts for ACV_ROOT_CORE).
		[Fact]
		public void ChainsAndConditionCounts()
		{
			string _first = TrophyDataManager.GetAcvRootParam( ROOT ).firstTrophyID;
			// The first trophy's successor, the one the second Progress also marks received.
			string _last = TrophyDataManager.GetTrophyParam( _first ).nextTrophyID;
			// With the second trophy current, the first counts as received, while the second is
			// not yet and shows the server's count of 3.
			using( new Progress( game_, ROOT, _last, 3, false ) )
			{
				Assert.True( Work.trophy.GetTrophyWork( _first ).IsMine() );
				Assert.False( Work.trophy.GetTrophyWork( _last ).IsMine() );
				Assert.Equal( 3, Work.trophy.GetTrophyWork( _last ).condCnt );
			}
			using( new Progress( game_, ROOT, _last, 10, true ) )
			{
				Assert.True( Work.trophy.GetTrophyWork( _first ).IsMine() && Work.trophy.GetTrophyWork( _last ).IsMine() );

				TrophyWork _tutor = Work.trophy.GetTrophyWork( TrophyDataManager.GetAcvRootParam( "ACV_ROOT_TUTOR_CLEAR" ).firstTrophyID );
				// TYPE_MAXIMUM keeps the largest count: with condCnt 5, _max is 7, and adding 7
				// then 1 leaves 7.
				int _max = _tutor.condCnt + 2;
				Work.trophy.AddCondCount( "ACV_ROOT_TUTOR_CLEAR", _max );
				Work.trophy.AddCondCount( "ACV_ROOT_TUTOR_CLEAR", 1 );
				Assert.Equal( _max, _tutor.condCnt );

				TrophyWork _core = Work.trophy.GetTrophyWork( TrophyDataManager.GetAcvRootParam( "ACV_ROOT_CORE" ).firstTrophyID );
				int _count = _core.condCnt;
				Assert.True( Work.core.CalcEx( 100 ) );
				Work.trophy.AddCondCount( "ACV_ROOT_CORE", 10 );
				// Cumulative count: the 100 core gained plus the 10 added, so a start of 20 ends
				// at 130.
				Assert.Equal( _count + 110, _core.condCnt );
			}
		}
	}
}
