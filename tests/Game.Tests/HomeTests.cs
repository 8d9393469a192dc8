using System;
using System.Linq;
using Sollanex;
using SolviVik;
using Xunit;

namespace Game.Tests
{
	[Collection( "game" )]
	public class HomeTests
	{
		const string SCHEDULE = "DAILY_BONUS_7DAYS_01";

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

		// The first login of a new day: the server grants the schedule's next day; the login reply's
		// bonus list (UserManager.loginBonus, which UIHomeTop queues) names it, and UILoginBonus finds
		// the day in dailyBonusParam (GetIdx), its reward and the next day's. A second login that day
		// brings no bonus, so home shows no calendar.
		[Fact]
		public void ANewDayLoginGivesTheNextBonusDay()
		{
			DailyBonusParamData _param = DailyBonusDataManager.GetDailyBonusParam( SCHEDULE );
			int _before = _param.GetIdx( game_.user.loginBonus[SCHEDULE] );
			ItemData _reward = _param.dayParamList[_before + 1].loginReward;
			int _held = Held( game_.user, _reward );
			DateTime _now = DateTime.UtcNow;
			game_.server.clock = () => _now.AddDays( 1 );
			try
			{
				Login();
				LoginBonusStructure _bonus = Assert.Single( UserManager.loginBonus.bonusList );
				Assert.Equal( SCHEDULE, _bonus.bonusGroupID );
				Assert.Equal( 1, _bonus.bonusState );
				Assert.True( UserManager.isDispInfo );

				DailyBonusParamData _shown = DailyBonusDataManager.GetDailyBonusParam( _bonus.bonusGroupID );
				Assert.Equal( DailyBonusUIType.ID.TYPE_7DAYS, _shown.uiType );
				int _day = _shown.GetIdx( _bonus.bonusID );
				Assert.Equal( _before + 1, _day );
				Assert.Equal( _held + _reward.num, Held( game_.user, _reward ) );
				Assert.Equal( _shown.dayParamList[_day + 1].stateID, _shown.dayParamList[_day].nextStateID );

				Login();
				Assert.Empty( UserManager.loginBonus.bonusList );
				Assert.Equal( _held + _reward.num, Held( game_.user, _reward ) );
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
	}
}
