using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Sollanex;
using SolviVik;
using Xunit;

namespace Game.Tests
{
	[Collection( "game" )]
	public class StartTests
	{
		readonly BootedGame game_;
		public StartTests( BootedGame _game ) { game_ = _game; }

		// SystemMain -> GameMain (new login, master data, GET_ALL) -> GameRootManager -> the title scene,
		// whose music loads its clip (sound/BGM/<file>) and plays on.
		[Fact]
		public void BootFillsWorkFromTheServerAndOpensTheTitle()
		{
			GameServer.User _user = game_.user;
			Assert.NotNull( _user );
			Assert.True( UserManager.isLoginComplete );
			Assert.True( File.Exists( Path.Combine( game_.saveFolder, "save", "user", "localhost", "userinfo.bin" ) ) );

			Assert.Equal( _user.crystalFree, Work.eCrystal.GetNum( ECrystalWork.ITEM_ID_FREE ) );
			Assert.Equal( _user.bag.Count, Work.bag.GetAllCard().Count + Work.bag.GetAllItem().Count );
			Assert.Equal( _user.stamina, Work.stamina.num );
			Assert.True( MsgManager.IsComplete() );
			Assert.True( game_.Run( () => SceneManager.IsNowSceneType( SceneType.ID.TITLE ), 100 ) );

			SoundHandle _bgm = SoundManager.instance.GetHandle( GameSound.PlayBGM( SoundID.ID.BGM_TITLE_01 ) );
			game_.Run( () => false, 30 );
			Assert.True( _bgm.isPlay );
			Assert.Contains( SoundManager.instance.GetComponents<AudioSource>(), _s => _s.isPlaying && "bgm_title_01" == _s.clip.name );
		}

		// A server call while the server is away (its address answers 503): the request and every
		// automatic retry go out and are waited for, then the retry window opens; its retry reaches
		// the server once it is back.
		[Fact]
		public void AServerAwayIsRetriedThenTheRetryWindowOpens()
		{
			int _sent = 0;
			game_.server.Stop();
			HttpListener _away = new HttpListener();
			_away.Prefixes.Add( GameServer.Server.ROOT_URL );
			_away.Start();
			Task.Run( () => { try { while( true ) { HttpListenerContext _c = _away.GetContext(); Interlocked.Increment( ref _sent ); _c.Response.StatusCode = 503; _c.Response.Close(); } } catch( HttpListenerException ) { } } );
			GameObject _panel = new GameObject( "panel00_Debug" );
			try
			{
				bool _got = false;
				NetworkManager.Request_GetAll( _r => _got = true );
				Assert.True( game_.Run( () => UIManager.IsExist( UIName.ID.ERROR_WINDOW ), 600 ) );
				Assert.Equal( 5, _sent );
				Assert.False( _got );

				_away.Close();
				game_.server.Open();
				NetworkManager.Retry();
				Assert.True( game_.Run( () => _got ) );
			}
			finally
			{
				_away.Close();
				game_.server.Open();
				UIManager.DestroyUI( UIName.ID.ERROR_WINDOW );
				Object.DestroyImmediate( _panel );
			}
		}

		// A login the server refuses with an error that goes on (the error window only): the
		// login fails, its failed callback runs, and a later login goes out and completes.
		[Fact]
		public void ARefusedLoginFailsAndIsSentAgain()
		{
			game_.server.Stop();
			HttpListener _refusing = new HttpListener();
			_refusing.Prefixes.Add( GameServer.Server.ROOT_URL );
			_refusing.Start();
			byte[] _error = System.Text.Encoding.UTF8.GetBytes( "{\"error\":" + (int)ErrorID.ID.ERR_ID_SVR_HASH_DISCORD + "}" );
			Task.Run( () => { try { while( true ) { HttpListenerContext _c = _refusing.GetContext(); _c.Response.OutputStream.Write( _error, 0, _error.Length ); _c.Response.Close(); } } catch( HttpListenerException ) { } } );
			GameObject _panel = new GameObject( "panel00_Debug" );
			try
			{
				bool _failed = false, _done = false;
				UserManager.ServerLogin( () => _done = true, () => _failed = true );
				Assert.True( game_.Run( () => _failed, 600 ) );
				Assert.True( UserManager.isLoginFailed );

				_refusing.Close();
				game_.server.Open();
				UserManager.ServerLogin( () => _done = true, null );
				Assert.True( game_.Run( () => _done, 600 ) );
				Assert.Equal( game_.user.connectID, UserManager.connectID );
			}
			finally
			{
				_refusing.Close();
				game_.server.Open();
				UIManager.DestroyUI( UIName.ID.ERROR_WINDOW );
				Object.DestroyImmediate( _panel );
			}
		}
	}
}
