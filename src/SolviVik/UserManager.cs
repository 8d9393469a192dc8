/*
 * Manages the single user session: it loads stored identifiers from save storage, picks a login
 * path, sends the matching network request and records the outcome. ServerLogin sends a new-user
 * request when nothing is stored and a normal login otherwise, and DataTransfer sends a transfer
 * request. Each response handler either marks the login failed and calls the failed callback, or
 * saves or builds the user info, marks completion and calls the complete callback. CanLogin
 * refuses a new attempt while START, NEW_LOGIN or TRANSFER is pending. Create must be called
 * before the static members, because most of them go through GetInstance.
 */
namespace SolviVik
{
	public class UserManager
	{
		/// <summary>
		/// The constructor is private, so only Create makes the instance, and Create returns the
		/// existing one on repeated calls.
		/// </summary>
		private UserManager()
		{
			userInfo_		 = null								;
			loginStatus_	 = LoginStatus.NOP						;
			isChangeDate_	 = false								;
			isDispInfo_		 = false								;
		}
		
		/// <summary>
		/// START, NEW_LOGIN and TRANSFER mean a request is in flight; NOP, FAILED and COMPLETE all
		/// allow a new attempt.
		/// </summary>
		public enum LoginStatus
		{
			NOP			 = 0	,
			START			,
			NEW_LOGIN		,
			TRANSFER		,
			FAILED			,
			COMPLETE		,
		}
		public delegate void NoticeLoginComplete	();
		public delegate void NoticeLoginFailed		();

		public static UserInfoParam		userInfo			{get{ return GetInstance().userInfo_ ; }}
		public static Sollanex.LangType.ID lang			{get{ return ( GetInstance() == null ) ? Sollanex.LangType.ID.MSG_LANG_TYPE_NULL : GetInstance().lang_; }}
		public static bool				isChangeDate		{get{ return ( GetInstance() == null ) ? false : GetInstance().isChangeDate_; }}
		/// <summary>
		/// loginBonus and the identifier accessors return null while userInfo_ is null, even if a
		/// value was stored earlier.
		/// </summary>
		public static LoginBonusConverter	loginBonus	{get{ 
			return ( GetInstance() == null ) ? null : ( GetInstance().userInfo_ != null ) ? GetInstance().loginBonus_ : null;
		}} 
		public static string			key					{get{ return ( GetInstance() == null ) ? null : ( GetInstance().userInfo_ != null ) ? GetInstance().userInfo_.key				: null; }}
		public static string			terminalID			{get{ return ( GetInstance() == null ) ? null : ( GetInstance().userInfo_ != null ) ? GetInstance().userInfo_.terminalID	: null; }}
		public static string			userID				{get{ return ( GetInstance() == null ) ? null : ( GetInstance().userInfo_ != null ) ? GetInstance().userInfo_.userID		: null; }}
		public static string			viewID				{get{ return ( GetInstance() == null ) ? null : ( GetInstance().userInfo_ != null ) ? GetInstance().userInfo_.viewID		: null; }}
		public static string			connectID			{get{ return ( GetInstance() == null ) ? null : ( GetInstance().userInfo_ != null ) ? GetInstance().userInfo_.connectID	: null; }}
		/// <summary>
		/// Because userInfo_ is null during a new-user request and after DataTransfer clears it,
		/// loginStatus reads NOP in those periods rather than the pending status.
		/// </summary>
		public static LoginStatus		loginStatus			{get{ return ( GetInstance() == null ) ? LoginStatus.NOP : ( GetInstance().userInfo_ != null ) ? GetInstance().loginStatus_		: LoginStatus.NOP; }}
		public static bool				isLoginComplete		{get{ return ( GetInstance().userInfo_ != null ) ? ( GetInstance().loginStatus_ == LoginStatus.COMPLETE ) : false; }}
		public static bool				isLoginFailed		{get{ return ( GetInstance() == null ) ? true : ( GetInstance().userInfo_ != null ) ? ( GetInstance().loginStatus_ == LoginStatus.FAILED ) : false; }}
		public static bool				isDispInfo			{
			get{ return GetInstance().isDispInfo_;} 
			set{ GetInstance().isDispInfo_ = value;}
		}

		/// <summary>
		/// These are the JSON field names under which SaveUserInfoParam writes the four identifiers
		/// and CreateUserInfo reads them back; renaming one makes CreateUserInfo throw
		/// KeyNotFoundException on files saved earlier.
		/// </summary>
		private static readonly string			USER_ID_KEY_NAME	= "pass"							;
		private static readonly string			VIEW_ID_KEY_NAME	= "loader"							;
		private static readonly string			ENCRYPT_KEY_NAME	= "hash"							; // 暗号化キー
		private static readonly string			TERMINAL_ID_KEY_NAME= "checksum"						; // UUID
		private static readonly string			NEW_LOGIN_URL		= "game/newLogin"					;
		private static readonly string			TRANSFER_URL		= "game/dataTransfer"				;
		private static readonly string			LOGIN_URL			= "game/gameLogin"					;
		
		/// <summary>
		/// The array is indexed by GameConfig.NET_MODE, so each mode keeps its own saved user file,
		/// and a mode outside 0 to 4 throws IndexOutOfRangeException.
		/// </summary>
		private static readonly string[]		USER_INFO_FILE_PATH	= new string[]{ 
			"user/userinfo",
			"user/localdebug/userinfo",
			"user/localhost/userinfo",
			"user/test/userinfo",
			"user/staging/userinfo",
		};

		public static UserManager GetInstance()
		{
			return instance_;
		}

		public static UserManager Create()
		{
			if( instance_ == null )
			{
				instance_ = new UserManager();
			}
			return instance_;
		}

		public static void ServerLogin(NoticeLoginComplete _loginCompleteCallback, NoticeLoginFailed _loginFailedCallback)
		{
			string userInfoStr = LoadUserInfo();
			
			// The callbacks are stored before CanLogin is checked, so a call made while a login is
			// pending still replaces the callbacks that the pending login will invoke.
			GetInstance().SetLoginCallback( _loginCompleteCallback, _loginFailedCallback );
			if( string.IsNullOrEmpty( userInfoStr ) )
			{
				// 新規ユーザー
				GetInstance().CreateNewUser();
			}
			else
			{
				// 既存ユーザー
				GetInstance().LoginStart( userInfoStr );
			}
		}

		public static void SetupTransfer(string _pass)
		{
			NetworkManager.Request_SetupTransfer( _pass, null );
		}

		private static string LoadUserInfo()
		{
			// BINARYが優先
			byte[] bytes = FileManager.ReadSaveBinary( USER_INFO_FILE_PATH[ Sollanex.GameConfig.NET_MODE ] + ".bin" );
			string str = null;
			if( bytes != null )
			{
				str = System.Text.Encoding.UTF8.GetString( bytes );
			}
			if( str == null )
			{
				str = FileManager.ReadSaveText( USER_INFO_FILE_PATH[ Sollanex.GameConfig.NET_MODE ] + ".txt" );
			}
			return str;
		}

		private static void OnCompleteLogin(BaseReceiver _receiver)
		{
			LoginReceiver receiver = _receiver as LoginReceiver;
			// An error marks the login failed and calls the failed callback.
			if( receiver.isError )
			{
				GetInstance().LoginFailed();
				return;
			}

			// userInfo here is the object that LoginStart built from the saved file, so only its
			// connectID changes, and the other identifiers keep their saved values.
			userInfo.connectID = receiver.connectID;
			// LoginComplete runs the complete callback before loginBonus_, isChangeDate_,
			// isDispInfo_ and lang_ are assigned, so a callback that reads loginBonus,
			// isChangeDate or lang sees the previous values.
			GetInstance().LoginComplete();
			GetInstance().loginBonus_ = receiver.loginBonus;
			GetInstance().isChangeDate_	 = receiver.isChangeDate;
			GetInstance().isDispInfo_	 = receiver.isChangeDate; // 日付が変わっていたらダイアログも表示する
			GetInstance().lang_			 = receiver.lang;
		}

		private static void OnCompleteNewLogin(BaseReceiver _receiver)
		{
			NewLoginReceiver receiver = _receiver as NewLoginReceiver;
			if( receiver.isError )
			{
				GetInstance().LoginFailed();
				return;
			}

			// The identifiers are written to the .bin save before the in-memory info is built, so
			// the next ServerLogin takes the existing-user path.
			SaveUserInfoParam( receiver.userID, receiver.viewID, receiver.key, receiver.terminalID );
			GetInstance().CreateUserInfo( receiver.userID, receiver.viewID, receiver.key, receiver.terminalID, receiver.connectID );
			GetInstance().LoginComplete();
			GetInstance().loginBonus_	 = receiver.loginBonus;
			// A new user always gets both flags set to true, whatever the server reports.
			GetInstance().isChangeDate_	 = true;
			GetInstance().isDispInfo_	 = true;
			GetInstance().lang_			 = receiver.lang;
		}

		private static void OnCompleteTransfer(BaseReceiver _receiver)
		{
			DatatransferReceiver receiver = _receiver as DatatransferReceiver;
			if( receiver.isError )
			{
				GetInstance().LoginFailed();
				return;
			}

			SaveUserInfoParam( receiver.userID, receiver.viewID, receiver.key, receiver.terminalID );
			GetInstance().CreateUserInfo( receiver.userID, receiver.viewID, receiver.key, receiver.terminalID, receiver.connectID );
			// Unlike the other handlers, a transfer leaves loginBonus_, isChangeDate_, isDispInfo_
			// and lang_ unchanged.
			GetInstance().LoginComplete();
		}

		private static void SaveUserInfoParam(string _userID, string _viewID, string _key, string _terminalID)
		{
			System.Collections.Generic.Dictionary<string, string> qDic = new System.Collections.Generic.Dictionary<string, string>();
			qDic.Add( USER_ID_KEY_NAME		 , _userID		 );
			qDic.Add( VIEW_ID_KEY_NAME		 , _viewID		 );
			qDic.Add( ENCRYPT_KEY_NAME		 , _key			 );
			qDic.Add( TERMINAL_ID_KEY_NAME	 , _terminalID	 );

			// Example: the save is a single JSON object with four string fields, named by the key
			// constants above and encoded as UTF-8.
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes( MiniJSON.Json.Serialize( qDic ) );

			FileManager.OutputSaveBinary( USER_INFO_FILE_PATH[ Sollanex.GameConfig.NET_MODE ] + ".bin", bytes );
		}

		private static void CreateUserInfo(string _userInfoStr)
		{
			// If the text is not a JSON object, qDic is null and the indexer throws; if a key is
			// missing, the indexer throws KeyNotFoundException. Nothing here catches either
			// exception.
			var qDic = MiniJSON.Json.Deserialize( _userInfoStr ) as System.Collections.Generic.Dictionary<string, object>;
			string userID = (string)qDic[ USER_ID_KEY_NAME ];
			string viewID = (string)qDic[ VIEW_ID_KEY_NAME ];
			string key	  = (string)qDic[ ENCRYPT_KEY_NAME ];
			string terminalID= (string)qDic[ TERMINAL_ID_KEY_NAME ];
			// connectID starts as "DEFAULT", and OnCompleteLogin replaces it with the server's
			// value on success.
			GetInstance().CreateUserInfo( userID, viewID, key, terminalID, "DEFAULT" );
		}

		private void CreateNewUser()
		{
			if( !CanLogin() )
			{
				return;
			}

			// The status is set before the request is sent, so CanLogin refuses another call until
			// a handler records COMPLETE or FAILED.
			loginStatus_ = LoginStatus.NEW_LOGIN;

			// A fresh GUID is generated for each new-user request.
			string uuid = CipherManager.GUID();
			NetworkManager.Request_NewLogin( uuid, NEW_LOGIN_URL, OnCompleteNewLogin );
		}

		private void LoginStart(string _userInfoStr)
		{
			if( !CanLogin() )
			{
				return;
			}

			loginStatus_ = LoginStatus.START;

			// The user info is built from the saved file before the request is sent, so userID and
			// the other accessors are available while the login is pending.
			CreateUserInfo( _userInfoStr );

			var qDic = NetworkManager.CreateRequestData( NetworkManager.RequestCode.REQUEST_USER, NetworkManager.MethodCode.METHOD_LOGIN, null );
			NetworkManager.RequestCallback callback = ( receiver ) =>
			{
				OnCompleteLogin( receiver );
			};
			NetworkManager.Request( LOGIN_URL, qDic, callback,  NetworkManager.MethodCode.METHOD_LOGIN );
		}

		public static void DataTransfer(
			string _searchID, string _serverPass, string _userPass, 
			NoticeLoginComplete _loginCompleteCallback, NoticeLoginFailed _loginFailedCallback
		)
		{
			GetInstance().SetLoginCallback( _loginCompleteCallback, _loginFailedCallback );
			GetInstance().DataTransfer( _searchID, _serverPass, _userPass );
		}

		private void DataTransfer(string _searchID, string _serverPass, string _userPass)
		{
			if( !CanLogin() )
			{
				return;
			}

			// Clearing userInfo_ hides the previous user's identifiers, bonus and status from the
			// static accessors until the transfer response builds new info.
			userInfo_ = null;
			loginStatus_ = LoginStatus.TRANSFER;

			string uuid = CipherManager.GUID();
			NetworkManager.Request_Transfer( uuid, _searchID, _serverPass, _userPass, TRANSFER_URL, OnCompleteTransfer );
		}

		private bool CanLogin()
		{
			// Only the three in-flight states block an attempt, so a login that has completed or
			// failed can be started again.
			if( 
				loginStatus_ == LoginStatus.START ||
				loginStatus_ == LoginStatus.NEW_LOGIN ||
				loginStatus_ == LoginStatus.TRANSFER
			)
			{
				return false;
			}
			return true;
		}

		private void CreateUserInfo(string _userID,  string _viewID, string _key, string _terminalID, string _connectID)
		{
			// This replaces any earlier info object rather than updating it.
			userInfo_ = new UserInfoParam( _userID, _viewID, _key, _terminalID, _connectID );
		}

		private void LoginComplete()
		{
			loginStatus_ = LoginStatus.COMPLETE;
			// A null callback is skipped, and a callback stays stored after it runs, so a later
			// outcome calls it again unless SetLoginCallback replaces it.
			if( loginCompleteCallback_ != null )
			{
				loginCompleteCallback_();
			}
		}

		private void LoginFailed()
		{
			loginStatus_ = LoginStatus.FAILED;
			if( loginFailedCallback_ != null )
			{
				loginFailedCallback_();
			}
		}

		private void SetLoginCallback(NoticeLoginComplete _loginCompleteCallback, NoticeLoginFailed _loginFailedCallback)
		{
			loginCompleteCallback_ = _loginCompleteCallback;
			loginFailedCallback_ = _loginFailedCallback;
		}

		private static UserManager instance_ = null;

		private UserInfoParam userInfo_;
		private LoginStatus loginStatus_;

		private Sollanex.LangType.ID lang_;

		private NoticeLoginComplete loginCompleteCallback_;
		private NoticeLoginFailed loginFailedCallback_;
		private LoginBonusConverter loginBonus_;

		private bool isChangeDate_;
		private bool isDispInfo_;
	}
}
