// Stand-in for the host program (the engine's player): the server stand-in, one GameObject with the start component, then the frame loop.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;

static class Program
{
	static int Main( string[] _args )
	{
		string _start = "SystemMain";
		int _frames = -1;
		for( int i = 0; i < _args.Length; i++ )
		{
			if( _args[i] == "--frames" && i + 1 < _args.Length ) _frames = int.Parse( _args[++i] );
			else _start = _args[i];
		}

		// The game parses numbers through ToString, as on the device.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		Assembly.Load( "Game" );

		// The game talks to its server in GameConfig's local mode: the stand-in runs beside it,
		// unless one (the console) already listens there and keeps its users between runs.
		GameServer.Server _server = null;
		try { _server = GameServer.Server.Start(); }
		catch( System.Net.HttpListenerException ) { Console.WriteLine( "[player] using the server already running at " + GameServer.Server.ROOT_URL ); }

		bool _stop = false;
		Console.CancelKeyPress += ( s, e ) => { e.Cancel = true; _stop = true; };

		// The first scene holds one object with the start component (a class missing from the
		// build is logged, as the engine logs a missing script, and the frames still run).
		GameObject _go = new GameObject( _start );
		_go.AddComponent( _start );

		Stopwatch _clock = Stopwatch.StartNew();
		for( int _frame = 0; !_stop && ( _frames < 0 || _frame < _frames ); _frame++ )
		{
			Engine.RunFrame();
			double _due = ( _frame + 1 ) * (double)Time.unscaledDeltaTime * 1000.0;
			int _wait = (int)( _due - _clock.Elapsed.TotalMilliseconds );
			if( _wait > 0 ) Thread.Sleep( _wait );
		}
		if( _server != null ) _server.Stop();
		return 0;
	}
}
