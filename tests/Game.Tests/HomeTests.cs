using System;
using System.Linq;
using System.Reflection;
using Sollanex;
using SolviVik;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection( "game" )]
	public class HomeTests
	{
		// The schedules and the calendar each opens (UILoginBonusManager picks UILoginBonus_7 or _28 by uiType).
		static readonly string[] SCHEDULES = { "DAILY_BONUS_7DAYS_01", "DAILY_BONUS_28DAYS_01" };
		static readonly DailyBonusUIType.ID[] UI_TYPES = { DailyBonusUIType.ID.TYPE_7DAYS, DailyBonusUIType.ID.TYPE_28DAYS };

		readonly BootedGame game_;
		public HomeTests( BootedGame _game ) { game_ = _game; }

		// The server's count of what a reward gives: bag entries, else the stack.
		static int Held( GameServer.User _user, ItemData _item )
		{
			return GameServer.Ledger.IsBag( _item.cate ) ? _user.bag.Values.Count( _b => _b.itemID == _item.idName ) : _user.StackNum( _item.idName );
		}

		// A login as GameMain starts it (UserManager.ServerLogin with the saved credentials).
		void Login()
		{
			bool _done = false;
			UserManager.ServerLogin( () => _done = true, null );
			Assert.True( game_.Run( () => _done && UserManager.isLoginComplete, 600 ) );
		}

		// The first login of a new day: the server grants each schedule's next day (the 7-day and the
		// 28-day one); the login reply's bonus list (UserManager.loginBonus, which UIHomeTop queues)
		// names them, and UILoginBonus finds each day in dailyBonusParam (GetIdx), its reward and the
		// next day's. A second login that day brings no bonus, so home shows no calendar.
		[Fact]
		public void ANewDayLoginGivesTheNextBonusDay()
		{
			DailyBonusParamData[] _params = SCHEDULES.Select( _s => DailyBonusDataManager.GetDailyBonusParam( _s ) ).ToArray();
			int[] _before = SCHEDULES.Select( ( _s, _i ) => _params[_i].GetIdx( game_.user.loginBonus[_s] ) ).ToArray();
			ItemData[] _rewards = SCHEDULES.Select( ( _s, _i ) => _params[_i].dayParamList[_before[_i] + 1].loginReward ).ToArray();
			// What each reward's store holds after the day (two schedules may give the same item).
			var _expected = new System.Collections.Generic.Dictionary<string, int>();
			foreach( ItemData _reward in _rewards )
			{
				if( !_expected.ContainsKey( _reward.idName ) ) { _expected[_reward.idName] = Held( game_.user, _reward ); }
				_expected[_reward.idName] += _reward.num;
			}
			DateTime _now = DateTime.UtcNow;
			game_.server.clock = () => _now.AddDays( 1 );
			try
			{
				Login();
				Assert.Equal( SCHEDULES, UserManager.loginBonus.bonusList.Select( _b => _b.bonusGroupID ) );
				Assert.True( UserManager.isDispInfo );
				for( int _i = 0; _i < SCHEDULES.Length; _i++ )
				{
					LoginBonusStructure _bonus = UserManager.loginBonus.bonusList[_i];
					Assert.Equal( 1, _bonus.bonusState );
					DailyBonusParamData _shown = DailyBonusDataManager.GetDailyBonusParam( _bonus.bonusGroupID );
					Assert.Equal( UI_TYPES[_i], _shown.uiType );
					int _day = _shown.GetIdx( _bonus.bonusID );
					Assert.Equal( _before[_i] + 1, _day );
					Assert.Equal( _expected[_rewards[_i].idName], Held( game_.user, _rewards[_i] ) );
					Assert.Equal( _shown.dayParamList[_day + 1].stateID, _shown.dayParamList[_day].nextStateID );
				}

				Login();
				Assert.Empty( UserManager.loginBonus.bonusList );
				Assert.All( _rewards, _r => Assert.Equal( _expected[_r.idName], Held( game_.user, _r ) ) );
			}
			finally
			{
				game_.server.clock = () => DateTime.UtcNow;
				UserManager.isDispInfo = false;
			}
		}

		// UIHomeTop's banners: per homeParam group the first banner whose condType holds, by the
		// tutorial's end flag (the quest banner until the tutorial ends, then the summon one; the
		// news banner always).
		[Fact]
		public void TheBannersFollowTheTutorialEnd()
		{
			bool _end = Work.flag.GetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_END );
			try
			{
				Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_END, false );
				Assert.Equal( new[] { "QUEST", "https://game-server.example/news/" }, UIHomeTop.GetBannerList().Select( _n => _n.paramList[0] ) );
				Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_END, true );
				Assert.Equal( new[] { "SUMMON", "https://game-server.example/news/" }, UIHomeTop.GetBannerList().Select( _n => _n.paramList[0] ) );
			}
			finally { Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_END, _end ); }
		}

		// A home button (Friends) while home runs in the scene manager's main step: the top closes,
		// the home scene ends and the scene manager creates the requested scene.
		[Fact]
		public void AHomeButtonLeavesHomeForItsScene()
		{
			const BindingFlags ANY = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
			FieldInfo _instance = typeof( SceneManager ).GetField( "instance_", ANY );
			object _booted = _instance.GetValue( null );
			GameObject _ui = new GameObject( "UIHome" );
			GameObject _top = new GameObject( "UITop" );
			_top.transform.parent = _ui.transform;
			new GameObject( UIHomeTop.BTN_NAME_TBL[2] ).transform.parent = _top.transform;
			_top.AddComponent<UIHomeTop>();
			GameObject _blocker = new GameObject( "panelXX_EventBlocker" );
			_blocker.AddComponent<UIEventInvalidPanel>();
			using( new TutorialFlags( game_, UserFlagID.ID.USER_FLAG_TUTORIAL_END ) )
			{
				try
				{
					// A scene manager of the test's own, at home in its main step (STEP_STAY) as once home has loaded.
					_instance.SetValue( null, null );
					SceneManager _manager = SceneManager.Create();
					HomeScene _home = new HomeScene();
					_home.InitBase();
					typeof( SceneManager ).GetField( "scene_", ANY ).SetValue( _manager, _home );
					typeof( SceneManager ).GetField( "nowID_", ANY ).SetValue( _manager, SceneType.ID.HOME );
					( (Step)typeof( SceneManager ).GetField( "step_", ANY ).GetValue( _manager ) ).step = 3;
					UIBtn _friend = null;
					Assert.True( game_.Run( () => null != ( _friend = _top.GetComponentInChildren<UIBtn>() ), 10 ) );

					_friend.SendMessage( "OnClick" );
					Assert.True( game_.Run( () => null != SceneManager.nextScene, 60 ) );
					Assert.True( _home.isEnd );
					Assert.IsType<FriendScene>( SceneManager.nextScene );
					Assert.Equal( SceneType.ID.FRIEND, SceneManager.nextSceneType );
				}
				finally
				{
					HomeSubSceneManager.Destroy();
					_instance.SetValue( null, _booted );
					UnityEngine.Object.Destroy( _ui );
					UnityEngine.Object.Destroy( _blocker );
				}
			}
		}
	}
}
