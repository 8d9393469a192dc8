using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Sollanex;
using SolviVik;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace Game.Tests
{
	/// <summary>
	/// The game booted once for the whole run, as the Player starts it: the server stand-in, then
	/// SystemMain on a GameObject, then frames until GameRootManager runs. The engine stand-in and
	/// the game's singletons are process-wide, so every test that needs the game shares this one.
	/// </summary>
	public class BootedGame : IDisposable
	{
		public readonly GameServer.Server server;
		public readonly string saveFolder;

		public BootedGame()
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			saveFolder = Path.Combine( Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString( "N" ) );
			Application.persistentDataPath = saveFolder;
			UnityEngine.Random.seed = 1;

			server = GameServer.Server.Start( 1 );
			new GameObject( "SystemMain" ).AddComponent<SystemMain>();
			if( !Run( () => GameRootManager.isRun, 3000 ) ) throw new InvalidOperationException( "the game did not boot" );
		}

		/// <summary>Runs frames until the condition holds (false if it did not within the frames).</summary>
		public bool Run( Func<bool> _condition, int _maxFrames = 600 ) { return Engine.RunUntil( _condition, _maxFrames ); }

		/// <summary>The server's record of the booted player.</summary>
		public GameServer.User user { get { return server.users.FindByViewID( UserManager.viewID ); } }

		public void Dispose()
		{
			server.Stop();
			try { Directory.Delete( saveFolder, true ); } catch( IOException ) { }
		}
	}

	[CollectionDefinition( "game" )]
	public class GameCollection : ICollectionFixture<BootedGame> { }
}
