/*
 * Runs the game's friend features end to end against the game server held by the shared BootedGame
 * fixture. Each test sends requests through NetworkManager and waits on the fixture's Run loop for
 * the answer. It then checks both the client's Work state and the server's user records. Social
 * holds the shared steps: sending and waiting, expecting a refusal, making extra players, linking
 * friends on the server, building a UIFriendTop by reflection, and refreshing Work.friendList.
 * Tests undo their server-side changes in finally blocks or at their end, because the fixture's
 * user carries over to later tests in the collection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Sollanex;
using SolviVik;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Helpers of the social tests: a request through NetworkManager answered, and another player.
	/// </summary>
	static class Social
	{
		/// <summary>
		/// The callback only stores the receiver, and Run is given a limit of 600 to see it set. A
		/// request that never answers fails the assertion with "no answer" instead of returning
		/// null.
		/// </summary>
		public static BaseReceiver Send( BootedGame _game, Action<NetworkManager.RequestCallback> _request )
		{
			BaseReceiver _ret = null;
			_request( _r => _ret = _r );
			Assert.True( _game.Run( () => null != _ret, 600 ), "no answer" );
			return _ret;
		}

		/// <summary>
		/// A request the server refuses, whose receiver opens the error window: the start scene's panel
		/// it hangs on stands in meanwhile (no engine scenes are written); the window is closed after.
		/// </summary>
		public static BaseReceiver SendRefused( BootedGame _game, Action<NetworkManager.RequestCallback> _request )
		{
			// The panel object is created before sending because the error window hangs on it. The
			// finally removes both the window and the panel even when an assertion throws, so a
			// later test does not start with an error window open.
			UnityEngine.GameObject _panel = new UnityEngine.GameObject( "panel00_Debug" );
			try
			{
				BaseReceiver _ret = Send( _game, _request );
				Assert.True( _ret.isError );
				Assert.True( UIManager.IsExist( UIName.ID.ERROR_WINDOW ) );
				return _ret;
			}
			finally
			{
				UIManager.DestroyUI( UIName.ID.ERROR_WINDOW );
				UnityEngine.Object.DestroyImmediate( _panel );
			}
		}

		/// <summary>Another player, made as the server makes one at a new login.</summary>
		public static GameServer.User NewPlayer( BootedGame _game, string _name )
		{
			// NEW_LOGIN is called straight on the server's methods with no user and only a lang
			// parameter. The new user is renamed so tests can match it by name.
			GameServer.User _user = _game.server.methods.Call( GameServer.Methods.Code.NEW_LOGIN, null, new Dictionary<string, object> { { "lang", "English" } } ).user;
			_user.name = _name;
			return _user;
		}

		/// <summary>
		/// The link is written into both server users' friend lists by viewID. Work.friendList only
		/// sees it after UpdateFriends.
		/// </summary>
		public static void MakeFriends( GameServer.User _a, GameServer.User _b ) { _a.friends.Add( _b.viewID ); _b.friends.Add( _a.viewID ); }

		/// <summary>
		/// UIFriendTop with the parts its prefab holds (not written): every part its uiRoot and
		/// prefabBox name, the anim roots and an activity row; opened as FriendSubSceneManager opens it.
		/// </summary>
		public static UIFriendTop OpenFriendTop( BootedGame _game, UnityEngine.GameObject _root )
		{
			// All parts are built and linked before Create is called. The test then waits until
			// the friend grid holds at least one row.
			UIFriendTop _top = _root.AddComponent<UIFriendTop>();
			Fill( _top.uiRoot, _root.transform );
			Fill( _top.prefabBox, _root.transform );
			// Part makes one object per path segment, so "L_PH_title/PH_title/anim_root" gives
			// three nested objects with anim_root deepest.
			foreach( string _path in new[] { "anim_root", "L_PH_title/PH_title/anim_root" } ) { Part( _top.uiRoot.uiLocator, _path, null ); }
			// The scroll view is pointed at the grid and scrollbar objects that Fill just created
			// for the friend window.
			_top.uiRoot.friendWindow.scrollView.grid = _top.uiRoot.friendWindow.grid;
			_top.uiRoot.friendWindow.scrollView.verticalScrollBar = _top.uiRoot.friendWindow.scrollBar;
			// The activity row's label parts get a UILabel; L_card and L_PH_btn_commonS stay bare
			// objects.
			foreach( string _part in new[] { "L_card", "L_PH_btn_commonS", "label_title", "label_text", "label_date" } ) { Part( _top.prefabBox.activity.window.transform, _part, _part.StartsWith( "label" ) ? typeof( UILabel ) : null ); }
			Part( _top.prefabBox.activity.likeBtn.transform, "btn", null );
			_top.Create();
			Assert.True( _game.Run( () => 0 < _top.uiRoot.friendWindow.grid.transform.childCount, 600 ) );
			return _top;
		}

		/// <summary>
		/// Splits the path on '/' and parents each new object under the previous one, so _parent
		/// ends on the deepest object, which alone gets the component. Existing children of the
		/// same name are not reused: a repeated call builds a second chain.
		/// </summary>
		static void Part( UnityEngine.Transform _parent, string _path, Type _component )
		{
			foreach( string _name in _path.Split( '/' ) ) { UnityEngine.GameObject _go = new UnityEngine.GameObject( _name ); _go.transform.parent = _parent; _parent = _go.transform; }
			if( null != _component ) { _parent.gameObject.AddComponent( _component ); }
		}

		/// <summary>
		/// For each non-public instance field, an object named after the field is made under
		/// _parent. GameObject and Transform fields get that object. Component-typed fields get a
		/// new component of the field's type. Any other field is taken as a nested box and filled
		/// recursively under the new object.
		/// </summary>
		static void Fill( object _box, UnityEngine.Transform _parent )
		{
			foreach( FieldInfo _f in _box.GetType().GetFields( BindingFlags.NonPublic | BindingFlags.Instance ) )
			{
				UnityEngine.GameObject _go = new UnityEngine.GameObject( _f.Name );
				_go.transform.parent = _parent;
				if( typeof( UnityEngine.GameObject ) == _f.FieldType ) { _f.SetValue( _box, _go ); }
				else if( typeof( UnityEngine.Transform ) == _f.FieldType ) { _f.SetValue( _box, _go.transform ); }
				else if( typeof( UnityEngine.Component ).IsAssignableFrom( _f.FieldType ) ) { _f.SetValue( _box, _go.AddComponent( _f.FieldType ) ); }
				else { Fill( _f.GetValue( _box ), _go.transform ); }
			}
		}

		/// <summary>Work.friendList refreshed from the server, as the friend screens do.</summary>
		public static void UpdateFriends( BootedGame _game )
		{
			// FriendUpdate's callback sets the flag; the test fails if it has not run within the
			// limit.
			bool _updated = false;
			Work.friendList.FriendUpdate( () => _updated = true );
			Assert.True( _game.Run( () => _updated, 600 ) );
		}
	}

	/// <summary>
	/// Tests in the "game" xUnit collection share the one BootedGame and never run in parallel with
	/// each other.
	/// </summary>
	[Collection( "game" )]
	public class FriendTests
	{
		readonly BootedGame game_;
		public FriendTests( BootedGame _game ) { game_ = _game; }

		// UISearchFriendWindow -> UIFriendView (a cancelled invite question leaves it usable) -> request; the other accepts;
		// FriendListWork.FriendUpdate; UIFriendView removes.
		[Fact]
		public void SearchRequestListAndRemoveAFriend()
		{
			GameServer.User _other = Social.NewPlayer( game_, "Searched" );

			// The server's search returns the player's gameID, name and a non-null leader card;
			// the field name findFrined is used as it stands.
			ReceivedFriendSearchData _found = (ReceivedFriendSearchData)ReceivedDataManager.Convert( Social.Send( game_, _cb => NetworkManager.Request_FriendSearch( _other.viewID, _cb ) ) );
			Assert.Equal( _other.viewID, _found.findFrined.gameID );
			Assert.Equal( "Searched", _found.findFrined.name );
			Assert.False( _found.findFrined.leader.isNull );

			// UIFriendView's invite raises the event blocker for its question; a cancel lowers it again.
			UIEventInvalidPanel _blocker = new UnityEngine.GameObject( "panelXX_EventBlocker" ).AddComponent<UIEventInvalidPanel>();
			UnityEngine.GameObject _view = new UnityEngine.GameObject( "UIFriendView" );
			using( new WindowScene() )
			{
				try
				{
					// The result is not asserted; the two passes only let the blocker set its
					// uiPanel before its depth is read.
					game_.Run( () => null != _blocker.uiPanel, 2 );
					// The blocker is written into the private field of the manager that Create
					// returns, so the view's invite question works on this blocker.
					typeof( FriendSubSceneManager ).GetField( "eEnablePanel_", BindingFlags.NonPublic | BindingFlags.Instance ).SetValue( FriendSubSceneManager.Create(), _blocker );
					_view.AddComponent<UIFriendView>().SendMessage( "EntryFriend" );
					Assert.Equal( UIDepth.PANEL.UI - 1, _blocker.uiPanel.depth );
					// The event carries the message window's left-button name, which the view
					// handles as the cancel.
					_view.SendMessage( "EntryCB", new EventBase( UIMessageWindow.UI_BTN_L_EVENT_NAME ) );
					Assert.Equal( UIDepth.PANEL.BG - 1, _blocker.uiPanel.depth );

					// A friend's view left by delete, then a searched player's: one back handler, for search.
					UIFriendView.UiRoot _root = _view.GetComponent<UIFriendView>().uiRoot;
					UnityEngine.GameObject _back = new UnityEngine.GameObject( "back" );
					_back.transform.parent = _view.transform;
					// backObject_ and backTitle_ are private, so they are set by reflection on the
					// view's UiRoot.
					typeof( UIFriendView.UiRoot ).GetField( "backObject_", BindingFlags.NonPublic | BindingFlags.Instance ).SetValue( _root, _back );
					typeof( UIFriendView.UiRoot ).GetField( "backTitle_", BindingFlags.NonPublic | BindingFlags.Instance ).SetValue( _root, _back.AddComponent<UILabel>() );
					// The loop leaves the static FriendSubSceneManager.isMyFriend at false.
					foreach( bool _isFriend in new[] { true, false } ) { FriendSubSceneManager.isMyFriend = _isFriend; _view.SendMessage( "CreateBackTitle" ); }
					Assert.Single( _back.GetComponent<UIBtn>().onClick );
				}
				finally
				{
					// The message window from the invite question, the sub-scene manager, the view
					// and the blocker are all removed even if an assertion failed.
					UIManager.DestroyUI( UIName.ID.MESSAGE_WINDOW_S );
					FriendSubSceneManager.Destroy();
					UnityEngine.Object.Destroy( _view );
					UnityEngine.Object.Destroy( _blocker.gameObject );
				}
			}

			// There must be room for one more friend before the apply is sent.
			Assert.True( Work.friendList.IsAddFriend( 1 ) );
			ReceivedFriendApplyData _applied = (ReceivedFriendApplyData)ReceivedDataManager.Convert( Social.Send( game_, _cb => NetworkManager.Request_FriendApply( _found.findFrined.gameID, _cb ) ) );
			Assert.False( _applied.IsReceiveFailed() );
			// The apply arrives as a message on the other server user whose sender is this
			// client's viewID.
			GameServer.Message _request = _other.messages.Find( _m => _m.senderID == UserManager.viewID );
			Assert.NotNull( _request );

			// The message IDs go as a JSON-serialized list string, and the call runs as the other
			// user.
			game_.server.methods.Call( GameServer.Methods.Code.EXEC_MESSAGE, _other, new Dictionary<string, object> { { "execCode", "1" }, { "messageIDs", MiniJSON.Json.Serialize( new List<object> { _request.id } ) } } );
			Social.UpdateFriends( game_ );
			FriendWork _friend = Work.friendList.GetFriend( _other.viewID );
			Assert.NotNull( _friend );
			Assert.Equal( "Searched", _friend.name );

			// No callback is given, so nothing waits on the answer. The local entry is dropped at
			// once, and the test polls this server user's friends list until the removal lands.
			NetworkManager.Request_RemoveFriend( _friend.gameID, null );
			Work.friendList.RemoveFriend( _friend );
			Assert.True( game_.Run( () => !game_.user.friends.Contains( _other.viewID ), 600 ) );
			Assert.DoesNotContain( UserManager.viewID, _other.friends );
			// FindFriend gives -1 for a viewID not in the list.
			Assert.Equal( -1, Work.friendList.FindFriend( _other.viewID ) );
		}

		// A player whose list is at the rank's limit: the client refuses to add and the server answers FRIEND_OVER.
		[Fact]
		public void AFullFriendListAnswersFriendOver()
		{
			GameServer.User _me = game_.user;
			int _limit = GameDataManager.GetRankFriendLimit( Work.player.rank );
			List<GameServer.User> _added = new List<GameServer.User>();
			// New players are linked until the server list reaches the rank's limit. With a limit
			// of 20 and 3 friends, 17 are added; at or over the limit none are.
			while( _me.friends.Count < _limit ) { GameServer.User _f = Social.NewPlayer( game_, "F" + _added.Count ); Social.MakeFriends( _me, _f ); _added.Add( _f ); }
			try
			{
				Social.UpdateFriends( game_ );
				Assert.Equal( _limit, Work.friendList.friendCount );
				// At the limit the client refuses locally, so the apply below is sent only to
				// check the server's own answer.
				Assert.False( Work.friendList.IsAddFriend( 1 ) );

				GameServer.User _other = Social.NewPlayer( game_, "One too many" );
				ReceivedFriendApplyData _applied = (ReceivedFriendApplyData)ReceivedDataManager.Convert( Social.SendRefused( game_, _cb => NetworkManager.Request_FriendApply( _other.viewID, _cb ) ) );
				Assert.Equal( ErrorID.ID.ERR_ID_SVR_FRIEND_OVER, _applied.GetErrorCode() );
				// No request message reaches the target when the server refuses.
				Assert.Empty( _other.messages );
			}
			finally
			{
				// Only the friends this test added are unlinked, on both sides, and the refresh
				// puts the client's count back for later tests.
				foreach( GameServer.User _f in _added ) { _me.friends.Remove( _f.viewID ); _f.friends.Remove( _me.viewID ); }
				Social.UpdateFriends( game_ );
			}
		}

		// UIFriendTop, opened with no friend list loaded: the friend's activity (here: went ahead to a new stage) is listed with its texts,
		// then a like pays the row's item into Work once.
		[Fact]
		public void AFriendsActivityIsShownAndLiked()
		{
			GameServer.User _other = Social.NewPlayer( game_, "Ahead" );
			Social.MakeFriends( game_.user, _other );
			// NOTICE_AHEAD runs as the other player. Its friends list, holding this client's
			// viewID, is what makes the activity reach this user.
			game_.server.methods.Call( GameServer.Methods.Code.NOTICE_AHEAD, _other, new Dictionary<string, object> { { "friends", MiniJSON.Json.Serialize( new List<object> { UserManager.viewID } ) }, { "stageID", "STAGE_M002" } } );

			// The screen opened straight from home, before any friend list was loaded (as after a restart).
			Work.friendList.Init();
			UnityEngine.GameObject _screen = new UnityEngine.GameObject( "UIFriendTop" );
			try
			{
				// Init emptied the list, so the screen has to load the friends itself; FindFriend
				// below shows it did.
				UIFriendTop _top = Social.OpenFriendTop( game_, _screen );
				Assert.NotEqual( -1, Work.friendList.FindFriend( _other.viewID ) );
				Assert.Equal( "Ahead", _top.uiRoot.friendWindow.grid.transform.GetChild( 0 ).SafeFindChildren( "label_title" ).GetComponent<UILabel>().text );
			}
			finally { UnityEngine.Object.Destroy( _screen ); }

			// The request method is passed as a method group, since it already takes only the
			// callback.
			ReceivedFriendActivityData _data = (ReceivedFriendActivityData)ReceivedDataManager.Convert( Social.Send( game_, NetworkManager.Request_FriendActivity ) );
			ActivityWindowData _awd = _data.awdList.Find( _a => _a.senderID == _other.viewID );
			Assert.False( _awd.isIllegal );
			Assert.False( _awd.isLiked );
			string _itemName = ItemDataManager.GetItemParam( GuildPointWork.ITEM_ID ).itemName;
			Assert.Equal( MsgManager.GetText( "MSG_ID_SYS_ACTIVITY_AHEAD", MsgType.ID.MSG_TYPE_SYSTEM ).Replace( "$$_NAME_$$", "Ahead" ), _awd.dispMessage );
			// The window text replaces two placeholders: the friend's name and the guild point
			// item's name.
			Assert.Equal( MsgManager.GetText( "MSG_ID_SYS_ACTIVITY_AHEAD_WIN", MsgType.ID.MSG_TYPE_SYSTEM ).Replace( "$$_NAME1_$$", "Ahead" ).Replace( "$$_NAME2_$$", _itemName ), _awd.dispWindowText );

			// The expected stack is the current stack plus the activity's itemNum. For example, 5
			// held and itemNum 3 expects 8 after the like.
			int _points = game_.user.StackNum( GuildPointWork.ITEM_ID ) + ActivityDataManager.GetActivityParam( _awd.activityID ).itemNum;
			ReceivedSendLikeData _liked = (ReceivedSendLikeData)ReceivedDataManager.Convert( Social.Send( game_, _cb => NetworkManager.Request_LikeActivity( _awd.senderID, _awd.innerID, _cb ) ) );
			Assert.False( _liked.IsReceiveFailed() );
			Assert.Equal( _points, game_.user.StackNum( GuildPointWork.ITEM_ID ) );
			Assert.Equal( _points, Work.guildPoint.num );
			Assert.True( game_.user.activities.Find( _a => _a.id == _awd.innerID ).isLiked );
			// A second like is refused with DATA_SETTLED and leaves the stack unchanged, so the
			// item is paid once.
			_liked = (ReceivedSendLikeData)ReceivedDataManager.Convert( Social.SendRefused( game_, _cb => NetworkManager.Request_LikeActivity( _awd.senderID, _awd.innerID, _cb ) ) );
			Assert.Equal( ErrorID.ID.ERR_ID_SVR_DATA_SETTLED, _liked.GetErrorCode() );
			Assert.Equal( _points, game_.user.StackNum( GuildPointWork.ITEM_ID ) );

			// Only this user's side of the link is removed before the client list is refreshed.
			game_.user.friends.Remove( _other.viewID );
			Social.UpdateFriends( game_ );
		}

		// ActivityWindowData: a TYPE_PHANTOM activity names the card in its message but not in its window text (the row's
		// item instead); an activity without an activityParam row is illegal (no row shown).
		[Fact]
		public void ActivityTexts()
		{
			GameServer.User _other = Social.NewPlayer( game_, "Summoner" );
			Social.MakeFriends( game_.user, _other );
			const string CARD_ID = "CARD_ID_10000001_1000";
			foreach( string _dataID in new[] { "ACTIVITY_ID_0001", "ACTIVITY_ID_9999" } )
			{
				// Both activities carry the same card-name parameter. ACTIVITY_ID_0001 is shown as
				// a phantom row, while ACTIVITY_ID_9999 is expected to be illegal.
				game_.user.activities.Add( new GameServer.Activity { id = _dataID, fromViewID = _other.viewID, dataID = _dataID, createdTime = game_.server.nowTicks,
					param = new List<Dictionary<string, object>> { new Dictionary<string, object> { { "value", CARD_ID }, { "type", (int)MsgReplaceRuleType.ID.REPLACE_TYPE_CARD_NAME } } } } );
			}
			try
			{
				List<ActivityWindowData> _list = ( (ReceivedFriendActivityData)ReceivedDataManager.Convert( Social.Send( game_, NetworkManager.Request_FriendActivity ) ) ).awdList;
				ActivityWindowData _phantom = _list.Find( _a => _a.innerID == "ACTIVITY_ID_0001" );
				string _card = CardDataManager.GetCardParam( CARD_ID ).cardName;
				Assert.Equal( MsgManager.GetText( "MSG_ID_SYS_ACTIVITY_PHANTOM", MsgType.ID.MSG_TYPE_SYSTEM ).Replace( "$$_NAME_$$", _card ), _phantom.dispMessage );
				Assert.Equal( MsgManager.GetText( "MSG_ID_SYS_ACTIVITY_PHANTOM_WIN", MsgType.ID.MSG_TYPE_SYSTEM ).Replace( "$$_NAME_$$", ItemDataManager.GetItemParam( GuildPointWork.ITEM_ID ).itemName ), _phantom.dispWindowText );
				Assert.True( _list.Find( _a => _a.innerID == "ACTIVITY_ID_9999" ).isIllegal );
			}
			finally
			{
				// Removing by fromViewID clears both inserted activities; the client's friend list
				// is not refreshed here.
				game_.user.activities.RemoveAll( _a => _a.fromViewID == _other.viewID );
				game_.user.friends.Remove( _other.viewID );
			}
		}
	}
}
