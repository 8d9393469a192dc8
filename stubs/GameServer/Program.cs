// Stand-in for the game's server: the console that runs it on its own (dotnet run --project stubs/GameServer [-- --seed N]).
using System;
using System.Globalization;
using System.Threading;

namespace GameServer
{
	static class Program
	{
		/// <summary>
		/// Runs the server until Ctrl+C. Purchases are never granted here: the billing stand-in that
		/// pays them lives in the game's process.
		/// </summary>
		static int Main( string[] _args )
		{
			int _seed = 0;
			for( int i = 0; i < _args.Length; i++ )
			{
				if( _args[i] == "--seed" && i + 1 < _args.Length ) { _seed = int.Parse( _args[++i], CultureInfo.InvariantCulture ); }
			}
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			ManualResetEvent _stop = new ManualResetEvent( false );
			Console.CancelKeyPress += ( s, e ) => { e.Cancel = true; _stop.Set(); };
			Server _server = Server.Start( _seed );
			_stop.WaitOne();
			_server.Stop();
			return 0;
		}
	}
}
