/*
 * Keeps the current error ID and reacts to it. Init, run from OnInitialize, builds a table from
 * every ErrorID.ID value to its category, command and code. SetError stores the ID and then acts
 * on the entry's command: it clears the network error, opens a retry, new-version, maintenance or
 * fatal window, or does nothing. The static members reach the singleton instance and return false
 * or -1 when there is none. Window texts come from MsgManager, with Japanese or English fallbacks
 * chosen by the configured language.
 */
namespace SolviVik {
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using Sollanex;

	public class ErrorManager : SingletonMonoBehaviour<ErrorManager> {
		/// <summary>
		/// Opened by OpenPage from the maintenance window, one per language.
		/// </summary>
		private static readonly string OFFICIAL_URL= "http://game.example/news/#mainContents ";
		private static readonly string OFFICIAL_URL_EN= "http://game.example/en/news/#mainContents";
		/// <summary>
		/// Opened by OpenStore from the new-version window's button.
		/// </summary>
		private static readonly string PLAYSTORE_G_URL= "https://play.google.com/store/apps/details?id=example.app.game";

		/// <summary>
		/// ERR_ID_NULL means no error; isError_ tests against it.
		/// </summary>
		public ErrorID.ID error { get; private set; }

		/// <summary>
		/// Built in Init and emptied in OnFinalize; every error lookup in this class goes through
		/// it.
		/// </summary>
		private Dictionary<ErrorID.ID, ErrorData> errors_;

		/// <summary>
		/// Does nothing when no instance exists, so no window opens.
		/// </summary>
		public static void SetError( ErrorID.ID _errorID ) {
			ErrorManager instance= SingletonMonoBehaviour< ErrorManager >.instance;
			if( null == instance ) {
				return;
			}

			instance.SetError_( _errorID );
		}

		public static bool IsRetriable( ErrorID.ID _errorID ) {
			if( null == SingletonMonoBehaviour< ErrorManager >.instance ) {
				return false;
			}

			// True only when the table entry's command is COMMAND_RETRY.
			return SingletonMonoBehaviour< ErrorManager >.instance.GetError( _errorID ).errorCmd.Equals( Sollanex.ErrorCommand.ID.COMMAND_RETRY );
		}

		public static bool IsThroughable( ErrorID.ID _errorID ) {
			if( null == SingletonMonoBehaviour< ErrorManager >.instance ) {
				return false;
			}

			// COMMAND_NULL is the command for which SetError_ opens no window.
			return SingletonMonoBehaviour< ErrorManager >.instance.GetError( _errorID ).errorCmd.Equals( Sollanex.ErrorCommand.ID.COMMAND_NULL );
		}

		public static bool isError {
			get {
				if( null == SingletonMonoBehaviour< ErrorManager >.instance ) {
					return false;
				}

				ErrorManager instance= SingletonMonoBehaviour< ErrorManager >.instance;
				return instance.isError_;
			}
		}

		public static bool isFatal {
			get {
				if( null == SingletonMonoBehaviour< ErrorManager >.instance ) {
					return false;
				}

				ErrorManager instance= SingletonMonoBehaviour< ErrorManager >.instance;
				return instance.isFatal_;
			}
		}

		/// <summary>
		/// Returns -1 when no instance exists; otherwise returns the code Init stored for the ID.
		/// </summary>
		public static int GetErrorCode( ErrorID.ID _errorID ) {
			if( null == SingletonMonoBehaviour< ErrorManager >.instance ) {
				return -1;
			}

			return SingletonMonoBehaviour< ErrorManager >.instance.GetError( _errorID ).code;
		}

		private void SetError_( ErrorID.ID _errorID ) {
			// Stored before the command is handled because the retry and fatal windows read the
			// code of this field's error.
			error= _errorID;
			ErrorData data= errors_.SafeGetValue( error );

			// No-command errors call NetworkManager.RemoveError only when IsNetError holds;
			// otherwise nothing happens.
			if( ErrorCommand.ID.COMMAND_NULL == data.errorCmd ) {
				// 通信エラー解除
				if( IsNetError( _errorID ) ) {
					NetworkManager.RemoveError();
				}
			}
			else if( ErrorCommand.ID.COMMAND_RETRY == data.errorCmd ) {
				// 通信エラーウィンドウを出す
				if( IsNetError( _errorID ) ) {
					// Reached only for network and server categories; a retry-command error of any
					// other category opens no window.
					OpenRetryWindow();
				}
			}
			else if( ErrorCommand.ID.COMMAND_UPDATE == data.errorCmd ) {
				OpenNewVersionWindow();
			}
			else if( ErrorCommand.ID.COMMAND_MAINTE == data.errorCmd ) {
				OpenMaintenanceWindow();
			}
			else {
				// Any other command, COMMAND_FATAL included, ends here.
				OpenFatalWindow();
			}
		}

		/// <summary>
		/// Single-button dialog whose button runs OpenStore; each text falls back to a built-in
		/// string when MsgManager.GetText returns null.
		/// </summary>
		private void OpenNewVersionWindow() {
			string _title= MsgManager.GetText( "MSG_ID_SYS_ERROR_NEW_VERSION_TITLE", MsgType.ID.MSG_TYPE_SYSTEM );
			if( null == _title ) {
				if( Sollanex.Work.config.IsLangType( Sollanex.LangType.ID.MSG_LANG_TYPE_JPN ) ) {
					_title= "新しいバージョン";
				}
				else {
					_title= "New version";
				}
			}

			string _msg= MsgManager.GetText( "MSG_ID_SYS_ERROR_NEW_VERSION", MsgType.ID.MSG_TYPE_SYSTEM );
			if( null == _msg ) {
				if( Sollanex.Work.config.IsLangType( Sollanex.LangType.ID.MSG_LANG_TYPE_JPN ) ) {
					_msg= "新しいバージョンが公開されています\nストアから最新版をダウンロードしてください";
				}
				else {
					_msg= "There is a more recent version of the Store.\nPlease download and install the latest version.";
				}
			}

			string _button= MsgManager.GetText( "MSG_ID_SYS_BUTTON_OK", MsgType.ID.MSG_TYPE_SYSTEM );
			if( null == _button ) {
				_button= "OK";
			}

			// 新しいバージョン
			UIErrorWindow.Open(
								0.0f, 0.0f,
								Sollanex.UIMessageWindow.BTN_MODE.ONE,
								_title,
								_msg,
								_button,
								string.Empty,
								0,
								true,
								false,
								OpenStore,
								false );
		}

		/// <summary>
		/// Ignores the event argument and opens the store page address.
		/// </summary>
		private void OpenStore( EventBase _e ) {
			Application.OpenURL( PLAYSTORE_G_URL );
		}

		private void OpenRetryWindow() {
			// リトライウィンドウ
			string title= MsgManager.GetText( "MSG_ID_SYS_ERROR_CONNECTION_TITLE", MsgType.ID.MSG_TYPE_SYSTEM );
			if( null == title ) {
				if( Sollanex.Work.config.IsLangType( Sollanex.LangType.ID.MSG_LANG_TYPE_JPN ) ) {
					title= "通信エラー";
				}
				else {
					title= "Connection Lost";
				}
			}

			string buttonName= MsgManager.GetText( "MSG_ID_SYS_ERROR_RETRY_BTN", MsgType.ID.MSG_TYPE_SYSTEM );
			if( null == buttonName ) {
				if( Sollanex.Work.config.IsLangType( Sollanex.LangType.ID.MSG_LANG_TYPE_JPN ) ) {
					buttonName= "リトライ";
				}
				else {
					buttonName= "Retry";
				}
			}

			string msg= MsgManager.GetText( "MSG_ID_SYS_ERROR_RETRY", MsgType.ID.MSG_TYPE_SYSTEM );
			if( null == msg ) {
				if( Sollanex.Work.config.IsLangType( Sollanex.LangType.ID.MSG_LANG_TYPE_JPN ) ) {
					msg= "通信エラーが発生しました\n通信環境の良い場所でリトライしてください\nエラーコード：$$_NUM_$$";
				}
				else {
					msg= "An error has occurred.\nErrorCode:$$_NUM_$$";
				}
			}
			// The fallback texts carry a $$_NUM_$$ marker; ReplaceNum receives the text and the
			// code of the error set in SetError_.
			msg= MsgManager.ReplaceNum( msg, GetError( error ).code );

			// Its one button runs RetryCallBack, which asks NetworkManager to retry.
			UIErrorWindow.Open(
								Sollanex.UIMessageWindow.BTN_MODE.ONE,
								title, msg,
								buttonName, string.Empty,
								true, false,
								RetryCallBack
								);
		}

		/// <summary>
		/// Reuses the connection-error title key but shows a fatal message.
		/// </summary>
		private void OpenFatalWindow() {
			string title= MsgManager.GetText( "MSG_ID_SYS_ERROR_CONNECTION_TITLE", MsgType.ID.MSG_TYPE_SYSTEM );
			if( null == title ) {
				if( Sollanex.Work.config.IsLangType( Sollanex.LangType.ID.MSG_LANG_TYPE_JPN ) ) {
					title= "通信エラー";
				}
				else {
					title= "Connection Lost";
				}
			}

			string msg= MsgManager.GetText( "MSG_ID_SYS_ERROR_FATAL", MsgType.ID.MSG_TYPE_SYSTEM );
			if( null == msg ) {
				if( Sollanex.Work.config.IsLangType( Sollanex.LangType.ID.MSG_LANG_TYPE_JPN ) ) {
					msg= "エラーが発生しました\nゲームを再起動してください\nエラーコード：$$_NUM_$$";
				}
				else {
					msg= "An error has occured.\nPlease restart.\nError code: $$_NUM_$$ ";
				}
			}
			msg= MsgManager.ReplaceNum( msg, GetError( error ).code );

			// Opened with BTN_MODE.NONE, empty labels and a null callback, so nothing in this
			// class responds to it.
			UIErrorWindow.Open(
								Sollanex.UIMessageWindow.BTN_MODE.NONE,
								title, msg,
								string.Empty, string.Empty,
								true, false,
								null
								);
		}

		/// <summary>
		/// Same layout as the new-version window, but its button runs OpenPage.
		/// </summary>
		private void OpenMaintenanceWindow() {
			string _title= MsgManager.GetText( "MSG_ID_SYS_ERROR_MAINTENANCE_TITLE", MsgType.ID.MSG_TYPE_SYSTEM );
			if( null == _title ) {
				if( Sollanex.Work.config.IsLangType( Sollanex.LangType.ID.MSG_LANG_TYPE_JPN ) ) {
					_title= "メンテナンス";
				}
				else {
					_title= "Maintenance";
				}
			}

			string _msg= MsgManager.GetText( "MSG_ID_SYS_ERROR_MAINTENANCE", MsgType.ID.MSG_TYPE_SYSTEM );
			if( null == _msg ) {
				if( Sollanex.Work.config.IsLangType( Sollanex.LangType.ID.MSG_LANG_TYPE_JPN ) ) {
					_msg= "サーバメンテナンス中です\nご迷惑をおかけして申し訳ありませんが、しばらくお待ちください";
				}
				else {
					_msg= "The server is currently undergoing maintenance.\nWe apologize for the inconvenience. Please try again later. ";
				}
			}

			string _button= MsgManager.GetText( "MSG_ID_SYS_BUTTON_OK", MsgType.ID.MSG_TYPE_SYSTEM );
			if( null == _button ) {
				_button= "OK";
			}

			// メンテナンス
			UIErrorWindow.Open(
				0.0f, 0.0f,
				Sollanex.UIMessageWindow.BTN_MODE.ONE,
				_title,
				_msg,
				_button,
				string.Empty,
				0,
				true,
				false,
				OpenPage,
				false );
		}

		/// <summary>
		/// Picks the Japanese page when the configured language is Japanese, and the English one
		/// otherwise.
		/// </summary>
		private void OpenPage( EventBase _e ) {
			if( Work.config.IsLangType( LangType.ID.MSG_LANG_TYPE_JPN ) ) {
				Application.OpenURL( OFFICIAL_URL );
			}
			else {
				Application.OpenURL( OFFICIAL_URL_EN );
			}
		}

		private bool IsNetError( Sollanex.ErrorID.ID _error ) {
			bool ignore= true ? true : false;

			ErrorData data= errors_.SafeGetValue( _error );

			// True for errors in CATEGORY_SVR or CATEGORY_NET.
			return ((Sollanex.ErrorCategory.ID.CATEGORY_SVR.Equals( data.errorCate) || Sollanex.ErrorCategory.ID.CATEGORY_NET.Equals( data.errorCate ) ) == ignore );
		}

		private void RetryCallBack( EventBase _e ) {	// コールバックの引数はいらないのでわざわざ再設定しない
			NetworkManager.Retry();
		}

		/// <summary>
		/// 初期化処理.
		/// </summary>
		public override void OnInitialize() {
			Init();
		}

		/// <summary>
		/// 終了処理.
		/// </summary>
		public override void OnFinalize() {
			// After this, errors_ is empty until Init runs again.
			errors_.Clear();
		}

		private void Init() {
			errors_= new Dictionary<ErrorID.ID, ErrorData>();

			// Enum.GetValues covers every member, ERR_ID_NULL included, which isFatal_ relies on
			// when no error is set; if an aliased value appears twice, SafeAdd keeps it once.
			foreach( ErrorID.ID id in System.Enum.GetValues( typeof( ErrorID.ID ) ) ) {
				// Each lookup result goes through ImpOperator.Cast to fit the type the next call
				// expects.
				ErrorCategory.ID cate= ErrorCategory.IDX_TO_ID( ImpOperator.Cast( ErrorID.ID_TO_CATE( id ) ) );
				ErrorCommand.ID cmd= ErrorCommand.IDX_TO_ID( ImpOperator.Cast( ErrorID.ID_TO_CMD( id ) ) );
				int code= ImpOperator.Cast( ErrorID.ID_TO_CODE( id ) );

				ErrorData addData= new ErrorData( cate, cmd, code );
				errors_.SafeAdd( id, addData );
			}

			// error starts as ERR_ID_NULL, so isError stays false until SetError is called.
			error= ErrorID.ID.ERR_ID_NULL;
		}

		private ErrorData GetError( ErrorID.ID _errorID ) {
			return errors_.SafeGetValue( _errorID );
		}

		/// <summary>
		/// True for any ID except ERR_ID_NULL.
		/// </summary>
		private bool isError_ {
			get {
				return ( error != ErrorID.ID.ERR_ID_NULL );
			}
		}

		private bool isFatal_ {
			get {
				return ( errors_[ error ].errorCmd == ErrorCommand.ID.COMMAND_FATAL );
			}
		}
	}
}
