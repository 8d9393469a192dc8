using System.IO;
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
	}
}
