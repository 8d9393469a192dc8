using System;
using System.Collections.Generic;
using Sollanex;
using SolviVik;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// What the menu's windows are shown on and made of beyond the code: the panel "panel20_UI" and
	/// the parts of the window prefabs (art, not written) that the windows look up. Taken away at
	/// the end.
	/// </summary>
	sealed class WindowScene : IDisposable
	{
		readonly GameObject panel_ = new GameObject( "panel20_UI" );
		readonly List<GameObject> parts_ = new List<GameObject>();

		public WindowScene()
		{
			Part( "Prefab/ui/window/PH_info_root", "L_PH_btn_common", null );
			Part( "Prefab/ui/window/PH_info_root", "bg_text", typeof( UISprite ) );
			Part( Part( "Prefab/ui/window/PH_window_name", "name", null ).transform, "bg", typeof( UISprite ) );
			for( int i = 0; i < 3; i++ ) { Part( "Prefab/ui/window/PH_window_01", "L_PH_btn_common_" + i, null ); }
			Part( "Prefab/ui/btn/PH_btn_common", "btn", typeof( BoxCollider ) );
			Part( "Prefab/ui/btn/PH_btn_common1", "btn", typeof( BoxCollider ) );
		}

		GameObject Part( string _prefab, string _name, Type _component ) { return Part( ( (GameObject)Resources.Load( _prefab ) ).transform, _name, _component ); }

		GameObject Part( Transform _parent, string _name, Type _component )
		{
			GameObject _part = new GameObject( _name );
			_part.transform.parent = _parent;
			if( null != _component ) { _part.AddComponent( _component ); }
			parts_.Add( _part );
			return _part;
		}

		/// <summary>The newest window of the type (not a subtype) on the panel.</summary>
		public T Window<T>() where T : UIBase
		{
			T[] _all = Array.FindAll( panel_.GetComponentsInChildren<T>(), _w => _w.GetType() == typeof( T ) );
			return ( 0 < _all.Length ) ? _all[_all.Length - 1] : null;
		}

		/// <summary>Frames until a message window with the text is open, which is returned.</summary>
		public UIMessageWindow Message( BootedGame _game, string _text )
		{
			UIMessageWindow _w = null;
			Assert.True( _game.Run( () => null != ( _w = Window<UIMessageWindow>() ) && _w.isOpened && _text == (string)_w.param[UIMessageWindow.UI_STR_TEXT_PARAM_KEY], 300 ), "no window: " + _text );
			return _w;
		}

		/// <summary>A tap on the button under the window's anchor.</summary>
		public static void Press( UIBase _window, string _anchor )
		{
			_window.transform.SafeFindChildren( _anchor ).GetComponentInChildren<UIBtnBase>().SendMessage( "OnClick" );
		}

		public void Dispose()
		{
			for( int i = parts_.Count - 1; i >= 0; --i ) { UnityEngine.Object.DestroyImmediate( parts_[i], true ); }
			UnityEngine.Object.DestroyImmediate( panel_ );
		}
	}

	[Collection( "game" )]
	public class MenuTests
	{
		readonly BootedGame game_;
		public MenuTests( BootedGame _game ) { game_ = _game; }

		// UIMenuTop's notice button: the press is logged (Request_Log) and UIInfoWindow shows the notice page in the web view.
		[Fact]
		public void TheNoticeButtonIsLoggedAndOpensTheNewsPage()
		{
			List<string> _log = new List<string>();
			Action<string> _serverLog = game_.server.log;
			game_.server.log = _line => { lock( _log ) { _log.Add( _line ); } _serverLog( _line ); };
			try
			{
				using( WindowScene _scene = new WindowScene() )
				{
					GameNet.Log_PressButton( "Infomation" );
					UIInfoWindow.Open( UIInfoWindow.BTN_MODE.ONE, "http://game.example/en/news/#mainContents", MenuSubSceneManager.MSG_CLOSE, null );
					WebViewObject _view = null;
					Assert.True( game_.Run( () => null != _scene.Window<UIInfoWindow>() && null != ( _view = _scene.Window<UIInfoWindow>().GetComponentInChildren<WebViewObject>() ), 300 ) );
					Assert.Equal( "http://game.example/en/news/#mainContents", _view.url );
					Assert.True( _view.visible );

					WindowScene.Press( _scene.Window<UIInfoWindow>(), "L_PH_btn_common" );
					Assert.False( _view.visible );
					Assert.True( game_.Run( () => null == _scene.Window<UIInfoWindow>(), 300 ) );
				}
				lock( _log ) { Assert.Contains( _log, _l => _l.Contains( "LOG" ) && _l.Contains( "action=" + (int)LogActionCode.ID.PRESS_BUTTON + " {\"btnID\":\"Infomation\"}" ) ); }
			}
			finally { game_.server.log = _serverLog; }
		}

		/// <summary>The flags of Work and of the server put back after a test.</summary>
		sealed class KeptFlags : IDisposable
		{
			readonly BootedGame game_;
			readonly List<byte> user_ = Work.flag.GetUserFlagList();
			readonly List<byte> local_ = Work.flag.GetLocalFlagList();
			readonly List<byte> server_;
			public KeptFlags( BootedGame _game ) { game_ = _game; server_ = ( null != _game.user.flags ) ? new List<byte>( _game.user.flags ) : null; }
			public void Dispose() { Work.flag.SetUserFlagList( user_ ); Work.flag.SetLocalFlagList( local_ ); game_.user.flags = server_; }
		}

		// ScenarioHome and the tutorials: a flag of Work.flag uploaded by Request_UpdateFlag comes back with GET_ALL after a new start.
		[Fact]
		public void FlagsAreKeptByTheServerAndComeBackWithGetAll()
		{
			using( new KeptFlags( game_ ) )
			{
				bool _end = !Work.flag.GetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_END );
				Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_END, _end );
				Social.Send( game_, _cb => NetworkManager.Request_UpdateFlag( Work.flag.GetUserFlagList(), _cb ) );
				Work.flag.Init();
				Social.Send( game_, NetworkManager.Request_GetAll );
				Assert.Equal( _end, Work.flag.GetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_END ) );
			}
		}

		// FlagWork: userFlagParam's bit gives the byte and bit on the wire (flag 0 = lowest bit of byte 0); local flags are apart;
		// a shorter list from the server reads as cleared flags.
		[Fact]
		public void FlagBits()
		{
			using( new KeptFlags( game_ ) )
			{
				int _bit = FlagDataManager.GetFlagBit( UserFlagID.ID.USER_FLAG_LINK_FB_PHANTOM );
				Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_LINK_FB_PHANTOM, true );
				Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_FORCE_NAME_CHAGE_REQUEST, false );
				List<byte> _bytes = Work.flag.GetUserFlagList();
				Assert.Equal( FlagWork.USER_FLAG_NUM / 8, _bytes.Count );
				Assert.NotEqual( 0, _bytes[_bit / 8] & ( 1 << ( _bit % 8 ) ) );
				Social.Send( game_, _cb => NetworkManager.Request_UpdateFlag( _bytes, _cb ) );
				Assert.Equal( _bytes, game_.user.flags );

				Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_FORCE_NAME_CHAGE_REQUEST, true );
				Assert.Equal( _bytes, Work.flag.GetUserFlagList() );

				game_.user.flags = new List<byte> { (byte)( 1 << FlagDataManager.GetFlagBit( UserFlagID.ID.USER_FLAG_SCENARIO_OPENING ) ) };
				Social.Send( game_, NetworkManager.Request_GetAll );
				Assert.True( Work.flag.GetFlag( UserFlagID.ID.USER_FLAG_SCENARIO_OPENING ) );
				Assert.False( Work.flag.GetFlag( UserFlagID.ID.USER_FLAG_LINK_FB_PHANTOM ) );
				Assert.Equal( _bytes.Count, Work.flag.GetUserFlagList().Count );
			}
		}

		void SetLanguage( LangType.ID _lang )
		{
			Work.config.SetLangType( _lang );
			NetworkManager.Request_UpdateConfig( new ConfigDataConverter() { lang = Work.config.langType } );
			MsgManager.Reload();
			Assert.True( game_.Run( () => MsgManager.IsComplete() && (int)_lang == game_.user.lang, 600 ) );
		}

		// UIMenuConfig's language button: Work.config's language goes to the server as the options close (Request_UpdateConfig),
		// and the title's MsgManager.Reload loads the texts of that language.
		[Fact]
		public void TheLanguageChangeReachesTheServerAndTheTexts()
		{
			LangType.ID _old = Work.config.langType;
			bool _toJapanese = LangType.ID.MSG_LANG_TYPE_JPN != _old;
			try
			{
				SetLanguage( _toJapanese ? LangType.ID.MSG_LANG_TYPE_JPN : LangType.ID.MSG_LANG_TYPE_ENG );
				Assert.Equal( _toJapanese ? "フレンド申請" : "Friend Request", MsgManager.GetText( "MSG_ID_SYS_MESSAGE_TITLE_FRIEND_APPLY", MsgType.ID.MSG_TYPE_SYSTEM ) );
			}
			finally { SetLanguage( _old ); }
		}

		ReceivedFacebookOauthData LinkFacebook()
		{
			FBResult _api = null;
			FB.Login( "", _r => FB.API( "/me?fields=token_for_business", Facebook.HttpMethod.GET, _a => _api = _a ) );
			Dictionary<string, object> _dic = MiniJSON.Json.Deserialize( _api.Text ) as Dictionary<string, object>;
			FacebookAcountInfoConverter _info = new FacebookAcountInfoConverter() { fbID = FB.UserId, accessToken = FB.AccessToken, businessToken = _dic["token_for_business"].ToString() };
			return (ReceivedFacebookOauthData)ReceivedDataManager.Convert( Social.Send( game_, _cb => NetworkManager.Request_FacebookAuth( _info, _cb ) ) );
		}

		// UIMenuAccount's link: the Facebook stand-in logs in, its token for business goes to the server (Request_FacebookAuth);
		// the first link's reward (the one the screen's banner shows) reaches Work, a second link gets none.
		[Fact]
		public void LinkingFacebookGrantsTheRewardOnce()
		{
			game_.user.fbID = null;
			FB.Logout();
			ItemData _reward = GameDataManager.GetLinkFacebookReward();
			int _crystals = Work.eCrystal.num;

			ReceivedFacebookOauthData _first = LinkFacebook();
			Assert.Equal( _reward.idName, _first.linkFBReward.idName );
			Assert.Equal( _reward.num, _first.linkFBReward.num );
			Assert.Equal( _crystals + _reward.num, Work.eCrystal.num );
			Assert.Equal( FB.UserId, game_.user.fbID );

			ReceivedFacebookOauthData _second = LinkFacebook();
			Assert.False( _second.IsReceiveFailed() );
			Assert.True( _second.linkFBReward.IsNull() );
			Assert.Equal( _crystals + _reward.num, Work.eCrystal.num );
		}

		void Transfer( string _viewID, string _serverPass, string _userPass )
		{
			UserManager.DataTransfer( _viewID, _serverPass, _userPass, null, null );
			Assert.True( game_.Run( () => UserManager.isLoginComplete || UserManager.isLoginFailed, 600 ) );
		}

		// UIMenuDataMigtation: the pass shown (Request_GetTransferPass) and the player's own (Request_SetupTransfer) take the
		// account to another device (UserManager.DataTransfer): its save file then holds that account and the next login is it.
		// The booted player takes over another account, then its own account back (new credentials, same player).
		[Fact]
		public void AnAccountTransferMovesTheSaveFileAndTheLogin()
		{
			GameServer.User _me = game_.user;
			string _myPass = ( (ReceivedTransferPassData)ReceivedDataManager.Convert( Social.Send( game_, NetworkManager.Request_GetTransferPass ) ) ).pass;
			Social.Send( game_, _cb => NetworkManager.Request_SetupTransfer( "my own pass", _cb ) );

			GameServer.User _other = Social.NewPlayer( game_, "Moved" );
			string _otherPass = (string)game_.server.methods.Call( GameServer.Methods.Code.GET_PASS, _other, null ).reply["transferPass"];
			game_.server.methods.Call( GameServer.Methods.Code.SETUP_TRANSFER, _other, new Dictionary<string, object> { { "pass", "its pass" } } );
			try
			{
				Transfer( _other.viewID, _otherPass, "its pass" );
				Assert.Equal( _other.viewID, UserManager.viewID );
				string _save = System.Text.Encoding.UTF8.GetString( FileManager.ReadSaveBinary( "user/localhost/userinfo.bin" ) );
				Assert.Contains( _other.userID, _save );
				Assert.Contains( _other.key, _save );

				bool _login = false;
				UserManager.ServerLogin( () => _login = true, null );
				Assert.True( game_.Run( () => _login, 600 ) );
				Assert.Equal( _other.connectID, UserManager.connectID );
			}
			finally
			{
				Transfer( _me.viewID, _myPass, "my own pass" );
			}
			Assert.Equal( _me.viewID, UserManager.viewID );
			Assert.Equal( _me.userID, UserManager.userID );
			Assert.False( Social.Send( game_, NetworkManager.Request_GetAll ).isError );
		}

		/// <summary>The name window opened as UIMenuUserInfo opens it, once it takes input.</summary>
		UIInput OpenNameWindow( WindowScene _scene, Action _onSet, out int _id )
		{
			_id = UIInputNameWindow.Open( "", "", "", _e => _onSet() );
			UIInputNameWindow _window = null;
			Assert.True( game_.Run( () => null != ( _window = _scene.Window<UIInputNameWindow>() ) && _window.isOpened, 300 ) );
			return _window.GetComponentInChildren<UIInput>();
		}

		static string Text( string _msgID, string _name ) { return MsgManager.ReplaceName( MsgManager.GetText( _msgID, MsgType.ID.MSG_TYPE_SYSTEM ), _name ); }

		// UIMenuUserInfo's name change: UIInputNameWindow takes the name, asks, sends it (Request_UpdateName), then sets Work.player.
		[Fact]
		public void TheNameChangeReachesWorkAndTheServer()
		{
			string _old = Work.player.name;
			try
			{
				using( WindowScene _scene = new WindowScene() )
				{
					bool _set = false;
					int _id;
					UIInput _input = OpenNameWindow( _scene, () => _set = true, out _id );
					_input.value = "Ｎｅｗ ネーム";
					_input.Submit();
					WindowScene.Press( _scene.Message( game_, Text( "MSG_ID_SYS_NAME_ENTRY_CHECK", "Ｎｅｗ ネーム" ) ), "L_PH_btn_common_0" );
					UIMessageWindow _done = _scene.Message( game_, Text( "MSG_ID_SYS_NAME_ENTRY_DONE", "Ｎｅｗ ネーム" ) );
					Assert.Equal( "Ｎｅｗ ネーム", game_.user.name );
					WindowScene.Press( _done, "L_PH_btn_common_2" );
					Assert.True( game_.Run( () => _set && null == _scene.Window<UIInputNameWindow>(), 300 ) );
					Assert.Equal( "Ｎｅｗ ネーム", Work.player.name );
				}
			}
			finally { Work.player.Set( _old ); game_.user.name = _old; }
		}

		// UIInputNameWindow's rules: only the characters of its table are taken, 16 at most; fewer than 3 without the spaces
		// is refused with the error window; "no" on the question sends nothing.
		[Fact]
		public void NameRules()
		{
			string _server = game_.user.name;
			using( WindowScene _scene = new WindowScene() )
			{
				int _id;
				UIInput _input = OpenNameWindow( _scene, () => { }, out _id );
				try
				{
					_input.value = "名前a b";
					Assert.Equal( "a b", _input.value );
					_input.Submit();
					WindowScene.Press( _scene.Message( game_, Text( "MSG_ID_SYS_NAME_ENTRY_ERROR", "a b" ) ), "L_PH_btn_common_2" );

					_input.value = "abcdefghijklmnopqrstu";
					Assert.Equal( "abcdefghijklmnop", _input.value );
					Assert.True( game_.Run( () => null == _scene.Window<UIMessageWindow>(), 300 ) );
					_input.Submit();
					WindowScene.Press( _scene.Message( game_, Text( "MSG_ID_SYS_NAME_ENTRY_CHECK", "abcdefghijklmnop" ) ), "L_PH_btn_common_1" );
					Assert.True( game_.Run( () => null == _scene.Window<UIMessageWindow>(), 300 ) );
					Assert.Equal( _server, game_.user.name );
				}
				finally
				{
					UIManager.DestroyUI( _id );
					game_.Run( () => null == _scene.Window<UIInputNameWindow>(), 300 );
				}
			}
		}
	}
}
