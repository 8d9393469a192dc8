// Stand-in for the game's server: the HTTP and cipher layer on loopback (GameConfig's local mode, http://localhost:8888/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using MiniJSON;
using Sollanex;
using SolviVik;

namespace GameServer
{
	/// <summary>
	/// The game server stand-in. It listens on loopback at the root of GameConfig's local mode,
	/// on the paths NetworkManager posts to, reads the form ConnectionBase builds ("encrypted",
	/// "version" = key index, "text" = user ID), decrypts the payload with the game's own
	/// CipherManager and the user's key (new login and transfer: CipherManager's default key),
	/// hands the method to Methods and answers {"response": encrypted JSON} (keyed like the
	/// request; new login and transfer: with the GUID the request sent as "userID") or
	/// {"error": ErrorID code}. A request number already answered (a client retry) gets the same
	/// answer again, with nothing applied twice.
	/// One log line per request.
	/// Start: Server.Start(seed) in-process (the Player, the tests), or the console (Program).
	/// </summary>
	public class Server
	{
		public const string ROOT_URL = "http://localhost:8888/";
		public const string PATH_SERVICE = "game/gameService";
		public const string PATH_LOGIN = "game/gameLogin";
		public const string PATH_NEW_LOGIN = "game/newLogin";
		public const string PATH_TRANSFER = "game/dataTransfer";
		public const string PATH_DEBUG_LOG = "game/debugLog";

		private const int REPLY_CACHE_NUM = 256;

		private readonly object lock_ = new object();
		private readonly Dictionary<string, string> replies_ = new Dictionary<string, string>();
		private readonly Queue<string> replyOrder_ = new Queue<string>();
		private HttpListener listener_;
		private Thread thread_;

		public UserStore users { get; private set; }
		public MasterData master { get; private set; }
		public Methods methods { get; private set; }
		/// <summary>The server's clock (UTC); tests may set it.</summary>
		public Func<DateTime> clock = () => DateTime.UtcNow;
		/// <summary>Where the log lines go.</summary>
		public Action<string> log = Console.WriteLine;

		/// <summary>
		/// _seed seeds the draws (summon, rewards, helpers) and the IDs; _resourcesRoot is the
		/// Resources folder (default: the one copied next to the program).
		/// </summary>
		public Server( int _seed = 0, string _resourcesRoot = null )
		{
			master = new MasterData( _resourcesRoot );
			users = new UserStore( _seed );
			methods = new Methods( this, _seed );
		}

		/// <summary>
		/// A server listening at ROOT_URL.
		/// </summary>
		public static Server Start( int _seed = 0, string _resourcesRoot = null )
		{
			Server _server = new Server( _seed, _resourcesRoot );
			_server.Open();
			return _server;
		}

		public bool isOpen { get { return null != listener_; } }

		public void Open()
		{
			if( isOpen ) { return; }
			listener_ = new HttpListener();
			listener_.Prefixes.Add( ROOT_URL );
			listener_.Start();
			thread_ = new Thread( Listen ) { IsBackground = true, Name = "GameServer" };
			thread_.Start();
			log( "[server] listening at " + ROOT_URL );
		}

		public void Stop()
		{
			if( !isOpen ) { return; }
			HttpListener _listener = listener_;
			listener_ = null;
			_listener.Close();
			thread_.Join( 2000 );
			thread_ = null;
			log( "[server] stopped" );
		}

		public long nowTicks { get { return clock().Ticks; } }

		//========== ========== ========== ========== ==========
		//	HTTP.
		private void Listen()
		{
			HttpListener _listener = listener_;
			while( null != _listener && _listener.IsListening )
			{
				HttpListenerContext _context;
				try { _context = _listener.GetContext(); }
				catch( Exception ) { return; }
				try { Answer( _context ); }
				catch( Exception _e ) { log( "[server] " + _e.Message ); }
			}
		}

		private void Answer( HttpListenerContext _context )
		{
			string _path = _context.Request.Url.AbsolutePath.TrimStart( '/' );
			string _body;
			using( StreamReader _reader = new StreamReader( _context.Request.InputStream, Encoding.UTF8 ) ) { _body = _reader.ReadToEnd(); }
			string _reply = ( "POST" == _context.Request.HttpMethod ) ? Handle( _path, ParseForm( _body ) ) : null;
			HttpListenerResponse _response = _context.Response;
			if( null == _reply )
			{
				_response.StatusCode = 404;
				_response.Close();
				return;
			}
			byte[] _bytes = Encoding.UTF8.GetBytes( _reply );
			_response.ContentType = "application/json; charset=utf-8";
			_response.ContentLength64 = _bytes.Length;
			_response.OutputStream.Write( _bytes, 0, _bytes.Length );
			_response.Close();
		}

		/// <summary>
		/// An application/x-www-form-urlencoded body as fields.
		/// </summary>
		public static Dictionary<string, string> ParseForm( string _body )
		{
			Dictionary<string, string> _ret = new Dictionary<string, string>();
			foreach( string _pair in ( _body ?? string.Empty ).Split( '&' ) )
			{
				if( 0 == _pair.Length ) { continue; }
				int _eq = _pair.IndexOf( '=' );
				string _k = Uri.UnescapeDataString( ( 0 <= _eq ? _pair.Substring( 0, _eq ) : _pair ).Replace( '+', ' ' ) );
				string _v = ( 0 <= _eq ) ? Uri.UnescapeDataString( _pair.Substring( _eq + 1 ).Replace( '+', ' ' ) ) : string.Empty;
				_ret[_k] = _v;
			}
			return _ret;
		}

		//========== ========== ========== ========== ==========
		//	リクエスト処理.
		/// <summary>
		/// One request on a path (no leading slash) with its form; the reply body, or null for a
		/// path the game does not post to.
		/// </summary>
		public string Handle( string _path, Dictionary<string, string> _form )
		{
			// New login and transfer send a flat payload; they and the debug log are keyed with the
			// cipher's default key (the debug log answers with it too).
			bool _isFlat = ( PATH_NEW_LOGIN == _path || PATH_TRANSFER == _path );
			bool _isDefaultKey = _isFlat || PATH_DEBUG_LOG == _path;
			if( !_isFlat && PATH_SERVICE != _path && PATH_LOGIN != _path && PATH_DEBUG_LOG != _path ) { return null; }
			lock( lock_ )
			{
				string _encrypted = Field( _form, "encrypted" );
				int _keyIndex = MasterData.ToInt( Field( _form, "version" ) );
				User _user = null;
				string _json;
				if( _isDefaultKey )
				{
					_user = users.FindByUserID( Field( _form, "text" ) );
					_json = CipherManager.Decrypt( _encrypted, _keyIndex );
				}
				else
				{
					_user = users.FindByUserID( Field( _form, "text" ) );
					if( null == _user ) { return Error( _path, 0, null, ErrorID.ID.ERR_ID_SVR_USER_NOT_FOUND ); }
					_json = CipherManager.Decrypt( _encrypted, _user.key, _keyIndex );
				}
				Dictionary<string, object> _request = Json.Deserialize( _json ) as Dictionary<string, object>;
				if( null == _request ) { return Error( _path, 0, _user, ErrorID.ID.ERR_ID_SVR_SOMETHING ); }

				// A retry sends the same request number: the same answer, nothing applied twice.
				string _number = MasterData.Str( _request, "number" );
				string _cached;
				if( 0 < _number.Length && replies_.TryGetValue( _number, out _cached ) )
				{
					log( "[server] repeated request user=" + ( null != _user ? _user.viewID : "-" ) + " -> same answer" );
					return _cached;
				}

				int _method;
				Dictionary<string, object> _data;
				string _replyKey;
				if( _isFlat )
				{
					_method = MasterData.Int( _request, "temporally" );
					_data = _request;
					_replyKey = MasterData.Str( _request, "userID" );
				}
				else
				{
					Dictionary<string, object> _message = Json.Deserialize( MasterData.Str( _request, "message" ) ) as Dictionary<string, object>;
					_method = MasterData.Int( _message, "temporally" );
					_data = Json.Deserialize( MasterData.Str( _message, "greeting" ) ) as Dictionary<string, object> ?? new Dictionary<string, object>();
					_replyKey = _isDefaultKey ? null : _user.key;
				}

				Methods.Result _result;
				try
				{
					_result = methods.Call( _method, _user, _data );
				}
				catch( Methods.Refusal _e )
				{
					return Error( _path, _method, _user, _e.error );
				}
				catch( Exception _e )
				{
					log( "[server] " + _method + " failed: " + _e );
					return Error( _path, _method, _user, ErrorID.ID.ERR_ID_SVR_SOMETHING );
				}
				Dictionary<string, object> _body = new Dictionary<string, object>();
				string _text = Json.Serialize( _result.reply );
				_body.Add( "response", ( null != _replyKey ) ? CipherManager.Encrypt( _text, _replyKey, _keyIndex ) : CipherManager.Encrypt( _text, _keyIndex ) );
				Log( _method, _result.user ?? _user, "ok" + ( string.IsNullOrEmpty( _result.note ) ? string.Empty : " " + _result.note ) );
				return Remember( _number, Json.Serialize( _body ) );
			}
		}

		private string Error( string _path, int _method, User _user, ErrorID.ID _error )
		{
			Log( 0 != _method ? _method : (object)_path, _user, "error " + (int)_error + " " + _error );
			return Json.Serialize( new Dictionary<string, object> { { "error", (int)_error } } );
		}

		private void Log( object _method, User _user, string _result )
		{
			string _name = ( _method is int ) ? Methods.Name( (int)_method ) : _method.ToString();
			log( "[server] " + _name + " user=" + ( null != _user ? _user.viewID : "-" ) + " -> " + _result );
		}

		private string Remember( string _number, string _reply )
		{
			if( 0 == _number.Length || replies_.ContainsKey( _number ) ) { return _reply; }
			replies_.Add( _number, _reply );
			replyOrder_.Enqueue( _number );
			if( REPLY_CACHE_NUM < replyOrder_.Count ) { replies_.Remove( replyOrder_.Dequeue() ); }
			return _reply;
		}

		private static string Field( Dictionary<string, string> _form, string _key )
		{
			string _v;
			return ( null != _form && _form.TryGetValue( _key, out _v ) ) ? _v : null;
		}
	}
}
