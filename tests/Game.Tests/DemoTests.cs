using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Sollanex;
using SolviVik;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection( "game" )]
	public class DemoTests
	{
		readonly BootedGame game_;
		public DemoTests( BootedGame _game ) { game_ = _game; }

		// A demo prefab's DemoSetting with its parts, as the inspector fills them (prefab, seconds).
		static DemoSetting Demo( params (string url, float time)[] _parts )
		{
			DemoSetting _setting = new GameObject( "PH_demo" ).AddComponent<DemoSetting>();
			List<DemoData> _list = (List<DemoData>)typeof( DemoSetting ).GetField( "demoDataList_", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( _setting );
			foreach( var _p in _parts )
			{
				DemoData _data = new DemoData();
				typeof( DemoData ).GetField( "animURL_", BindingFlags.NonPublic | BindingFlags.Instance ).SetValue( _data, _p.url );
				typeof( DemoData ).GetField( "time_", BindingFlags.NonPublic | BindingFlags.Instance ).SetValue( _data, _p.time );
				_list.Add( _data );
			}
			return _setting;
		}

		// As UIOpeningDemoPlay / UIPrologueDemoPlay play a demo: when every part's prefab is there,
		// CreateDemo under a fresh container, onFinished moves on. The parts come one after another
		// for their time (a part with no prefab is a pause), a tap (SkipAnim) ends the current part,
		// and onFinished comes once, after the last.
		[Fact]
		public void ADemoPlaysItsPartsInOrderThenEnds()
		{
			DemoSetting _setting = Demo( ( "Prefab/demo/PH_demo_part_a", 1f ), ( "", 0.5f ), ( "Prefab/demo/PH_demo_part_b", 10f ), ( "Prefab/demo/PH_demo_part_c", 1f ) );
			GameObject _root = new GameObject( "UIOpeningDemoPlay" );
			UIPlayDemoAnimation _player = _root.AddComponent<UIPlayDemoAnimation>();
			GameObject _container = NGUITools.AddChild( _root );
			try
			{
				Assert.True( game_.Run( () => Enumerable.Range( 0, _setting.count ).All( i => _setting.GetDemoData( i ).isExsitAnim() ), 60 ) );
				int _finished = 0;
				EventDelegate.Add( _player.onFinished, () => _finished++, true );
				_player.CreateDemo( _setting, _container.transform );

				List<string> _shown = new List<string>();
				int _frames = 0;
				System.Func<bool> _next = () => { _frames++; return _container.transform.childCount > _shown.Count || 0 < _finished; };
				for( int i = 0; i < 3; i++ )
				{
					_frames = 0;
					Assert.True( game_.Run( _next, 2000 ) );
					Assert.Equal( 0, _finished );
					_shown.Add( _container.transform.GetChild( _shown.Count ).name );
					if( 1 == i ) { Assert.InRange( _frames * Time.deltaTime, 1.4f, 1.6f ); _player.SkipAnim(); }
				}
				Assert.Equal( new[] { "PH_demo_part_a(Clone)", "PH_demo_part_b(Clone)", "PH_demo_part_c(Clone)" }, _shown );
				Assert.True( game_.Run( () => 0 < _finished, 200 ) );
				game_.Run( () => false, 10 );
				Assert.Equal( 1, _finished );
			}
			finally
			{
				_player.ForceDestroy();
				Object.Destroy( _root );
				Object.Destroy( _setting.gameObject );
			}
		}

		// UIPrologueDemoPlay.Create: the tutorial battle is prepared at once (deck 0 with the guest
		// card, a friend that is none) and the tutorial quest started through the quest start; its
		// steps come from the server and Work.battle is set on the quest.
		[Fact]
		public void ThePrologueStartsTheTutorialQuest()
		{
			StartTutorialQuest( game_ );
			Assert.False( Work.quest.execData.questStartData.IsReceiveFailed() );
			Assert.Equal( QuestID.ID.QUEST_T0001, Work.battle.qp.questID );
			Assert.Equal( "QUEST_T0001", game_.user.quest.questID );
			Assert.Equal( "STAGE_T001", game_.user.quest.stageID );
			Assert.Equal( Work.battle.qp.stepIDList.Count, Work.quest.execData.questStartData.stepIDList.Count );
		}

		public static void StartTutorialQuest( BootedGame _game )
		{
			DeckWork _deck = Work.bag.GetCloneDeck( 0 );
			FriendWork _fw = new FriendWork();
			_fw.SetFriendFlag( false );
			Work.quest.execData.friend = _fw;
			_deck.Add( new CardWork( "CARD_ID_10000072_1000", -1, 15 ), true );
			_deck.Swap( 4, 5 );
			Work.quest.StartBattle( 0, _deck, QuestID.ID.QUEST_T0001, StageID.ID.STAGE_T001 );
			Assert.True( _game.Run( () => Work.quest.isFinished, 600 ) );
		}
	}
}
