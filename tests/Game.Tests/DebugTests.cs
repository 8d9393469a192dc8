using System;
using Sollanex;
using SolviVik;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection( "game" )]
	public class DebugTests
	{
		readonly BootedGame game_;
		public DebugTests( BootedGame _game ) { game_ = _game; }

		// Work back as the server keeps it (the bag, album and stack emptied, then GET_ALL as at the
		// start), after a debug tool changed it locally.
		void Reload()
		{
			Work.bag.Init();
			Work.album.Init();
			Work.stackItem.Init();
			bool _got = false;
			NetworkManager.Request_GetAll( _r => _got = true );
			Assert.True( game_.Run( () => _got ) );
			Assert.Equal( game_.user.bag.Count, Work.bag.GetAllCard().Count + Work.bag.GetAllItem().Count );
			Assert.Equal( game_.user.exp, Work.exp.exp );
			Assert.Equal( game_.user.crystalFree, Work.eCrystal.GetNum( ECrystalWork.ITEM_ID_FREE ) );
		}

		// The debug menu scene's buttons (DebugMenu, armed once the game runs): the quick start sets
		// the scenario and tutorial flags and sends them to the server; the sound test start also
		// fills the bag and the album with every card, locally.
		[Fact]
		public void TheQuickStartsSkipTheTutorials()
		{
			GameObject _scene = new GameObject( "DebugMenu" );
			try
			{
				using( TutorialFlags _flags = new TutorialFlags( game_ ) )
				{
					DebugMenu _menu = _scene.AddComponent<DebugMenu>();
					_menu.OnGameStart_Debug();
					Assert.False( Work.flag.GetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_END ) );
					game_.Run( () => !_menu.enabled, 2 );

					_menu.OnGameStart_Debug();
					foreach( UserFlagID.ID _id in new[] { UserFlagID.ID.USER_FLAG_SCENARIO_PROLOGUE, UserFlagID.ID.USER_FLAG_SCENARIO_OPENING, UserFlagID.ID.USER_FLAG_TUTORIAL_END, UserFlagID.ID.USER_FLAG_TUTORIAL_CARD_EDIT_DECK } )
					{
						Assert.True( Work.flag.GetFlag( _id ) );
						Assert.True( game_.Run( () => _flags.OnServer( _id ) ) );
					}

					DebugMenu _sound = _scene.AddComponent<DebugMenu>();
					game_.Run( () => !_sound.enabled, 2 );
					_sound.OnGameStart_Debug_Sound();
					Assert.Equal( Work.exp.expMax, Work.exp.exp );
					foreach( string _id in CardDataManager.GetCardIDList() ) { Assert.NotNull( Work.bag.GetAllCard().Find( _c => _c.id == _id ) ); }
				}
			}
			finally
			{
				UnityEngine.Object.Destroy( _scene );
				Reload();
			}
		}

		// The inspector's Debug*Work components: once Work is there, each fills its part of Work
		// with the debug amounts (crystals, stack items, full stamina, the debug cards in the bag).
		[Fact]
		public void TheDebugWorksFillWork()
		{
			GameObject _debug = new GameObject( "Debug" );
			try
			{
				int _bag = Work.bag.bagCount;
				DebugMonobehaviourBase[] _works = { _debug.AddComponent<DebugECrystalWork>(), _debug.AddComponent<DebugStackItemWork>(), _debug.AddComponent<DebugStaminaWork>(), _debug.AddComponent<DebugBagWork>() };
				Assert.True( game_.Run( () => Array.TrueForAll( _works, _w => _w.isComplete ), 10 ) );
				Assert.Equal( 2000, Work.eCrystal.GetNum( ECrystalWork.ITEM_ID_FREE ) );
				Assert.Equal( 100000, Work.stackItem.dicStackItem[CoreWork.ITEM_ID].num );
				Assert.Equal( Work.stamina.limit, Work.stamina.num );
				Assert.True( Work.bag.bagCount > _bag );
			}
			finally
			{
				UnityEngine.Object.Destroy( _debug );
				Reload();
			}
		}
	}
}
