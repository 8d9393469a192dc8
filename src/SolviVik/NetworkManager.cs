/*
 * Builds game-server requests and runs them one at a time through a first-in, first-out queue
 * owned by a singleton. Each static Request_ helper fills a data dictionary, wraps it with
 * CreateRequestData, and passes it to Request, which forwards it to the instance's SendRequest.
 * SendRequest creates a ConnectionBase, attaches success and error delegates in SetCallback,
 * enqueues the connection and calls NextRequest, which starts the head connection only while no
 * other connection is current. A success removes the current connection and starts the next one. A
 * handled error leaves the connection current, so the queue waits until Retry or RemoveError is
 * called.
 */
using UnityEngine;
using System.Collections.Generic;

using MiniJSON;
using Sollanex;

namespace SolviVik
{
	/// <summary>
	/// Singleton component. The static entry points reach the one live object through instance, so
	/// every queued request shares the connectionQueue_ and currentConnection_ state below.
	/// OnInitialize must run before any queued request, because the queue is created there.
	/// </summary>
	public class NetworkManager : SingletonMonoBehaviour<NetworkManager>
	{	
		#region キー項目
		/// <summary>
		/// Key for the request code in the outer envelope built by CreateRequestData. The two login
		/// helpers put it in their flat payload instead. Its value is the same text that
		/// CreateErrorJSON uses as its key.
		/// </summary>
		private static readonly string REQUEST_CODE_KEY_NAME   = "error";
		/// <summary>
		/// Key in the outer envelope whose value is the inner dictionary, already serialized to a
		/// JSON string.
		/// </summary>
		private static readonly string REQUEST_JSON_KEY_NAME   = "message";
		/// <summary>
		/// Key for the method code. It sits inside the inner dictionary, or in the flat payload of
		/// the new-login and transfer helpers.
		/// </summary>
		private static readonly string REQUEST_METHOD_KEY_NAME = "temporally";
		/// <summary>
		/// Key for the caller's data dictionary. That dictionary is serialized to a JSON string and
		/// nested inside the inner dictionary.
		/// </summary>
		private static readonly string REQUEST_DATA_KEY_NAME   = "greeting";
		#endregion

		#region URL項目
		/// <summary>
		/// Path appended to the root URL for every request sent through the three-argument Request
		/// overload, which covers all Request_ helpers except the login, transfer and debug-log
		/// ones.
		/// </summary>
		private static readonly string GAMESERVICE_URL = "game/gameService";
		/// <summary>
		/// Path used only by Request_DebugLog, which sends outside the queue.
		/// </summary>
		private static readonly string DEBUGLOG_URL = "game/debugLog";
		#endregion

		#region 環境情報
		private static readonly string GAE_VAERSION = "20150220-01";
		
		/// <summary>
		/// Root URLs indexed by GameConfig.NET_MODE, both in GetRootURL and directly in
		/// Request_DebugLog. NET_MODE must therefore stay within 0 to 4.
		/// </summary>
		private static readonly string[] GAMEROOT_URL =
		{
			"https://game-server.example/",				// リリース
			null,										// PM検証
			"http://localhost:8888/",					// localhost
			"https://game-server-test.example/",		// 負荷検証
			"https://game-server-staging.example/",		// staging
		};
		#endregion

		#region ハッシュキー
		// 通信に使う.
		public static readonly string HASH_KEY = "YOUR_HASH_KEY";
		#endregion

		#region SingletonMonoBehaviour
		/// <summary>
		/// Creates the empty queue through Init. Until this runs, connectionQueue_ is null, and
		/// SendRequest would fail at Enqueue.
		/// </summary>
		public override void OnInitialize()
		{
			this.Init();
		}
		
		/// <summary>
		/// Empties the queue and disposes the connection in flight. Queued connections are only
		/// removed from the queue, not disposed or destroyed. Afterwards connectionQueue_ is null,
		/// so IsComplete returns false.
		/// </summary>
		public override void OnFinalize()
		{
			if (this.connectionQueue_ != null)
			{
				this.connectionQueue_.Clear();
				this.connectionQueue_ = null;
			}
			
			if (this.currentConnection_ != null)
			{
				this.currentConnection_.Dispose();
				this.currentConnection_ = null;
			}
		}
		#endregion

		/// <summary>
		/// Invoked with the server result on success. It is also invoked with the error receiver
		/// when that receiver's HandleError returns true. It is not invoked for errors whose
		/// HandleError returns false.
		/// </summary>
		public delegate void RequestCallback(BaseReceiver _result);

		#region 列挙型
		/// <summary>
		/// Request category codes, sent as integers under REQUEST_CODE_KEY_NAME. For example,
		/// REQUEST_USER goes out as 3001 and REQUEST_ITEM as 3010.
		/// </summary>
		public enum RequestCode
		{
			REQUEST_NULL		= 3000,		// リクエスト種別無しのエラーコード.
			REQUEST_USER		= 3001,		// ユーザー作成,ロード,各パラメータ更新など
			REQUEST_QUEST		= 3004,		// クエスト開始,終了など
			REQUEST_SUMMON		= 3006,		// 召喚
			REQUEST_PURCHASE	= 3008,		// 課金
			REQUEST_ITEM		= 3010,		// カード売却、強化など所持物操作
			REQUEST_FRIEND		= 3015,		// フレンド管理
			REQUEST_MESSAGE		= 3017,		// メッセージ関係
			REQUEST_FACEBOOK	= 3018,		// Facebook
			REQUEST_LOG			= 3022,		// ログ送信
			REQUEST_DEBUGLOG	= 3999,		// デバックログ
		}

		// リクエスト時のメソッド
		public enum MethodCode
		{
			/// <summary>
			/// Method codes are sent as integers under REQUEST_METHOD_KEY_NAME. They are also
			/// passed to ConnectionBase.CreateConnection, so each connection is created with the
			/// code of the call it carries.
			/// </summary>
			METHOD_NULL				= 5000,	// サーバーの開発支援以外では使われないメソッドコード.				

			METHOD_LOGIN			= 5001,	// ログイン
			METHOD_NEW_LOGIN		= 5002,	// 新規ユーザー作成
			METHOD_TRANSFER			= 5003,	// アカウント移行
			METHOD_SETUP_TRANSFER	= 5004,	// アカウント移行の初期設定
			METHOD_GET_PASS			= 5005,	// パスワード取得

			METHOD_UPDATE_FLAG		= 5006,	// フラグ情報更新
			METHOD_DOWNLOAD_FLAG	= 5007,	// フラグ情報ダウンロード
			METHOD_GET_ALL			= 5008,	// 全ユーザー情報取得

			METHOD_UPDATE_DECK		= 5009,	// デッキ設定
			METHOD_UPDATE_NAME		= 5010,	// プレーヤー名変更
			METHOD_UPDATE_CONFIG	= 5012,	// コンフィグ設定

			METHOD_QUEST_START		= 5013,	// クエスト開始
			METHOD_QUEST_END		= 5015,	// クエスト終了
			METHOD_QUEST_CONTINUE	= 5016,	// 続きから遊ぶ (コンティニュー)

			METHOD_SUMMON			= 5021,	// ガチャ召喚

			METHOD_PURCHASE_START	= 5030,	// 課金開始
			METHOD_PURCHASE			= 5031,	// 課金結果

			METHOD_CONSUME			= 5032,	// 消費型課金消費

			METHOD_PURCHASE_CANCEL	= 5033,	// 課金キャンセル
			METHOD_CONFIRM_AGE		= 5034,	// 課金制限年齢確認

			METHOD_CARD_SELL		= 5041,	// カード売却
			METHOD_PHANTOM_LVUP		= 5042,	// カード合成
			METHOD_EXCHANGE			= 5043,	// カード交換
			METHOD_CARD_LOCK		= 5045,	// カード売却ロック
			
			METHOD_PHANTOM_LIMIT_BREAK	= 5046,	// カード再合成(限界突破)

			METHOD_SEARCH_FRIEND	= 5050,	// フレンド検索
			METHOD_FRIEND_REQUEST	= 5051,	// フレンド申請
			METHOD_REMOVE_FRIEND	= 5052,	// フレンド解除
			METHOD_FRIEND_LIST		= 5054,	// フレンド一覧取得
			METHOD_QUEST_HELPER_LIST= 5055,	// 助っ人用(フレンド)リスト取得
            METHOD_FRIEND_ACTIVITY  = 5056, // フレンドアクティビティ中
            METHOD_LIKE_ACTIVITY    = 5057, // フレンドアクティビティのいいね
            METHOD_NOTICE_AHEAD     = 5058, // 先行プレイ情報発信

			METHOD_ACHIEVEMENT_REWARD = 5060,	// 実績報酬受け取り

			METHOD_EXEC_MESSAGE		= 5100,	// メッセージ実行

			METHOD_GET_MESSAGE		= 5104,	// メッセージ取得		

			METHOD_FACEBOOK_AUTH    = 5200, // Facebook情報送信

			METHOD_LOG				= 5804,	//AppsFlyerログ

			METHOD_DEBUGINIT		= 5998,	//ツール通信用のデバッグログの初期化
			METHOD_DEBUGLOG			= 5999,	//ツール通信用のデバッグログの送信
		}

		// クエストリザルトの種類
		public enum QuestResult
		{
			/// <summary>
			/// Request_QuestEnd sends these as decimal text, so RESULT_CLEAR goes out as 9001 and
			/// RESULT_FAILED as 9004.
			/// </summary>
			RESULT_NULL		= 9000,	// NULL
			RESULT_CLEAR	= 9001,	// クリア
			RESULT_QUIT		= 9002,	// エレベーターから出る
			RESULT_FAILED	= 9004,	// リタイア
		}
		#endregion
		
		/// <summary>
		/// Pending connections in arrival order. A connection leaves the queue only when
		/// NextRequest dequeues it into currentConnection_, or when the whole queue is cleared.
		/// </summary>
		private Queue<ConnectionBase> connectionQueue_;
		/// <summary>
		/// The one connection that is in flight or stalled on an error. While it is non-null,
		/// NextRequest starts nothing, so queued requests never overlap.
		/// </summary>
		private ConnectionBase currentConnection_;

		
#region 外部受付
		/// <summary>
		/// 通信が有効かどうかを取得します
		/// </summary>
		/// <returns>有効：true, 無効：false</returns>
		public static bool IsNetEnable()
		{
			// Reads GameConfig.IS_NET_MODE_ENABLE directly. The request methods in this class do
			// not consult it before sending.
			return GameConfig.IS_NET_MODE_ENABLE;
		}

		/// <summary>
		/// リトライ。
		/// エラーでの編処理を継続する場合のみ使用
		/// それ以外ではRemoveErrorを使用すること
		/// </summary>
		public static void Retry()
		{
			// Resends the current connection in place without dequeuing or reordering anything. It
			// does nothing when no connection is current.
			instance.RetryRequest();
		}
		
		/// <summary>
		/// エラーのリクエストを削除する
		/// </summary>
		public static void RemoveError()
		{
			// Drops the current connection only if it is flagged isError, then moves the queue on.
			// If the current connection is healthy or missing, this only calls NextRequest.
			instance.RemoveErrorRequest();
		}

		/// <summary>
		/// ログデータのリクエストを作成、登録
		/// </summary>
		/// <param name="_logText">ログデータ</param>
		[System.Diagnostics.Conditional("RELEASE_ROM"), System.Diagnostics.Conditional("DEBUG_ROM")]
		public static void Request_DebugLog(params string[] _logText)
		{
			// Because of the Conditional attributes, calls to this method are removed at compile
			// time unless RELEASE_ROM or DEBUG_ROM is defined. It builds its own connection and
			// sends it at once. This bypasses the queue and currentConnection_, with no callback
			// and null for both key arguments.
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			string sendText = string.Empty;
			// Each fragment gets a trailing newline, so the arguments a and b become a, newline,
			// b, newline. With no arguments the log text stays empty.
			foreach(string text in _logText)
			{
				sendText += text + "\n";
			}
			data.Add("log", sendText);

			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_DEBUGLOG, NetworkManager.MethodCode.METHOD_DEBUGLOG, data);
			// The URL is the root for the current NET_MODE plus DEBUGLOG_URL, not GAMESERVICE_URL.
			// The connection is never enqueued, so it cannot block or be blocked by queued
			// requests.
			ConnectionBase connection = ConnectionBase.CreateConnection(NetworkManager.MethodCode.METHOD_DEBUGLOG, instance, (GAMEROOT_URL[GameConfig.NET_MODE]+DEBUGLOG_URL), json, null, null);
			connection.SendRequest();
		}
        
		/// <summary>
		/// ログデータとして、共通情報を送信するリクエストを作成、登録
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG_ROM"), System.Diagnostics.Conditional("RELEASE_ROM")]
		public static void Request_DebugInit(RequestCallback _callback)
		{
			// This is also compiled out unless DEBUG_ROM or RELEASE_ROM is defined. Unlike
			// Request_DebugLog, it goes through the queue and reports back through _callback.
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			// The payload is a single entry keyed by an empty string, the same shape the other
			// parameterless requests use.
			data.Add(string.Empty, string.Empty);
			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_USER, NetworkManager.MethodCode.METHOD_DEBUGINIT, data);

			Request(json, _callback, NetworkManager.MethodCode.METHOD_DEBUGINIT);
		}

		/// <summary>
		/// ログデータのリクエストを作成、登録
		/// </summary>
		/// <param name="_action">アクションコード</param>
		/// <param name="_detail">ログ詳細. nullなら無し</param>
		public static void Request_Log(LogActionCode.ID _action, BaseLogDetailStructure _detail)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			// The action enum is sent as its integer value in decimal text.
			data.Add("action", ((int)_action).ToString());
			// A null detail leaves out the detail key entirely instead of sending a null value.
			if (_detail != null)
			{
				data.Add("detail", _detail.GetJSON());
			}

			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_LOG, NetworkManager.MethodCode.METHOD_LOG, data);
			// There is no callback. The success path still removes the connection and starts the
			// next queued request.
			Request(json, null, NetworkManager.MethodCode.METHOD_LOG);
		}

		/// <summary>
		/// フェイスブックの情報を送信するためのリクエストを作成し、登録
		/// </summary>
		public static void Request_FacebookAuth(FacebookAcountInfoConverter _fbInfo, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			// Whatever GetDic returns is stored as an object and serialized together with the rest
			// of data by Json.Serialize in CreateRequestData.
			data.Add("fbInfo", _fbInfo.GetDic());

			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_FACEBOOK, NetworkManager.MethodCode.METHOD_FACEBOOK_AUTH, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_FACEBOOK_AUTH);
		}

		/// <summary>
		/// コンフィグ更新のリクエストを作成し、登録
		/// </summary>
		public static void Request_UpdateConfig(ConfigDataConverter _config)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			data.Add("config", _config.GetDic());

			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_USER, NetworkManager.MethodCode.METHOD_UPDATE_CONFIG, data);
			Request(json, null, NetworkManager.MethodCode.METHOD_UPDATE_CONFIG);
		}

        /// <summary>
		/// まだリリースされていないステージに関して、先行でプレイするときに通知するリクエストを作成し、登録
		/// マルチキャスト
        /// </summary>
        /// <param name="_stageID">クエストID</param>
        /// <param name="_friendIDs">送信するフレンドのIDリスト</param>
		public static void Request_NoticeAhead(string _stageID, List<string> _friendIDs)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			// The friend ID list is serialized to a JSON string here and is encoded again when
			// CreateRequestData serializes data. The list therefore arrives as a string inside the
			// data string, not as a nested array.
			data.Add("friends", Json.Serialize(_friendIDs));
			data.Add("stageID", _stageID);

			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_FRIEND, NetworkManager.MethodCode.METHOD_NOTICE_AHEAD, data);
			Request(json, null, NetworkManager.MethodCode.METHOD_NOTICE_AHEAD);
		}

        /// <summary>
        /// フレンドのアクティビティのいいねリクエスト。
        /// </summary>
        /// <param name="_friendID">フレンドのID</param>
        /// <param name="_activityID">アクティビティのID</param>
        public static void Request_LikeActivity(string _friendID, string _activityID, RequestCallback _callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("friendID", _friendID);
            data.Add("activityID", _activityID);

            // Both IDs are sent as given. The result comes back only through _callback, since this
            // request has no other consumer here.
            Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_FRIEND, NetworkManager.MethodCode.METHOD_LIKE_ACTIVITY, data);
            Request(json, _callback, NetworkManager.MethodCode.METHOD_LIKE_ACTIVITY);
        }
        
        /// <summary>
        /// フレンドのアクティビティを貰うリクエスト。
        /// </summary>
        public static void Request_FriendActivity(RequestCallback _callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add(string.Empty, string.Empty);

            Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_FRIEND, NetworkManager.MethodCode.METHOD_FRIEND_ACTIVITY, data);
            Request(json, _callback, NetworkManager.MethodCode.METHOD_FRIEND_ACTIVITY);
        }

		/// <summary>
		/// クエストの続きから遊ぶためのリクエストを作成し、登録
		/// </summary>
		/// <param name="_questDataID">クエストで管理しているマイページに登録しているＩＤ</param>
		public static void Request_QuestContinue(string _questDataID, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			data.Add("questDataID", _questDataID);
			data.Add("continueID", string.Empty);
			
			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_QUEST, NetworkManager.MethodCode.METHOD_QUEST_CONTINUE, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_QUEST_CONTINUE);
		}
		
		/// <summary>
		/// 実績報酬を受け取るためのリクエストを作成し、登録
		/// </summary>
		/// <param name="_rootID">実績ルートのＩＤ</param>
		/// <param name="_dataID">報酬を受け取っていないデータのＩＤ</param>
		public static void Request_GetAchievementReward(string _rootID, string _dataID, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			data.Add("rootID", _rootID);
			data.Add("dataID", _dataID);
			
			// Grouped under REQUEST_USER rather than a separate category. Only the method code
			// distinguishes it from the other user requests.
			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_USER, NetworkManager.MethodCode.METHOD_ACHIEVEMENT_REWARD, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_ACHIEVEMENT_REWARD);
		}
		
		/// <summary>
		/// カードをロックするリクエストを作成し、登録
		/// </summary>
		/// <param name="_lockTarget">ロックするinnerID</param>
		/// <param name="_lock">ロックならtrue. ロック解除ならfalse</param>
		/// <param name="_callback">接続完了時のコールバック</param>
		public static void Request_LockCard(int _lockTarget, bool _lock, RequestCallback _callback)
		{
			// Wraps the single innerID in a one-element list and delegates to the list overload,
			// so both overloads send the same payload shape.
			List<int> _lockTargets = new List<int>();
			_lockTargets.Add(_lockTarget);

			Request_LockCard(_lockTargets, _lock, _callback);
		}

		/// <summary>
		/// カードを複数ロックするリクエストを作成し、登録
		/// </summary>
		/// <param name="_lockTargets">ロックするinnerIDのリスト</param>
		/// <param name="_lock">ロックならtrue. ロック解除ならfalse</param>
		/// <param name="_callback">接続完了時のコールバック</param>
		public static void Request_LockCard(List<int> _lockTargets, bool _lock, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			// bool.ToString gives True or False with a capital first letter, so locking sends the
			// text True.
			data.Add("lock", _lock.ToString());
			// The innerIDs go out as a JSON array string, for example [12,34], nested inside data.
			data.Add("lockTargets", Json.Serialize(_lockTargets));
			
			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_ITEM, NetworkManager.MethodCode.METHOD_CARD_LOCK, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_CARD_LOCK);
		}
		
		/// <summary>
		/// フレンドを削除するリクエストを作成し、登録
		/// </summary>
		/// <param name="searchID">フレンドのsearchID</param>
		/// <param name="_callback">接続完了時のコールバック</param>
		public static void Request_RemoveFriend(string searchID, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			// The searchID key is shared with Request_FriendApply and Request_FriendSearch, so the
			// server tells them apart only by method code.
			data.Add("searchID", searchID);

			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_FRIEND, NetworkManager.MethodCode.METHOD_REMOVE_FRIEND, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_REMOVE_FRIEND);
		}
		
		/// <summary>
		/// 助っ人用にランダムで選出したフレンドのリストを取得
		/// </summary>
		/// <param name="_callback">接続完了時のコールバック</param>
		public static void Request_HelperList(RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add(string.Empty, string.Empty);

			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_FRIEND, NetworkManager.MethodCode.METHOD_QUEST_HELPER_LIST, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_QUEST_HELPER_LIST);
		}
		
		/// <summary>
		/// フレンドリストを取得
		/// </summary>
		/// <param name="_callback">接続完了時のコールバック</param>
		public static void Request_FriendList(RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add(string.Empty, string.Empty);

			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_FRIEND, NetworkManager.MethodCode.METHOD_FRIEND_LIST, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_FRIEND_LIST);
		}

		/// <summary>
		/// メッセージ実行のリクエストを作成し、登録
		/// </summary>
		/// <param name="_ids">指定しているメッセージＩＤのリスト</param>
		/// <param name="_execCode">実行コード</param>
		public static void Request_MessageExecute(List<string> _ids, MsgWindowData.MessageExecuteCode _execCode, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			// 言語を格納
			data.Add("lang", Application.systemLanguage.ToString());
			
			// The execute code is sent as its integer value in decimal text. messageIDs carries a
			// JSON array string of the IDs, encoded again when data is serialized.
			data.Add("execCode", ((int)_execCode).ToString());
			data.Add("messageIDs", Json.Serialize(_ids));

			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_MESSAGE, NetworkManager.MethodCode.METHOD_EXEC_MESSAGE, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_EXEC_MESSAGE);
		}
		
		/// <summary>
		/// メッセージ実行のリクエストを作成し、登録
		/// </summary>
		/// <param name="_execCode">実行コード</param>
		/// <param name="_ids">指定しているメッセージＩＤ</param>
		public static void Request_MessageExecute(MsgWindowData.MessageExecuteCode _execCode, RequestCallback _callback, params string[] _ids)
		{
			// Copies the params array into a list and delegates. With no IDs, the list overload
			// sends an empty JSON array.
			List<string> idList = new List<string>();
			idList.AddRange(_ids);
			
			Request_MessageExecute(idList, _execCode, _callback);
		}
		
		/// <summary>
		/// メッセージ取得のリクエストを作成し、登録
		/// </summary>
		public static void Request_GetMessage(RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			// 言語を格納
			data.Add("lang", Application.systemLanguage.ToString());

			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_MESSAGE, NetworkManager.MethodCode.METHOD_GET_MESSAGE, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_GET_MESSAGE);
		}
		
		/// <summary>
		/// フレンド申請のリクエストを作成し、登録
		/// </summary>
		/// <param name="addresseeID">申請相手の検索ＩＤ</param>
		public static void Request_FriendApply(string addresseeID, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			// The addressee's ID goes under searchID, the same key Request_FriendSearch and
			// Request_RemoveFriend use.
			data.Add("searchID", addresseeID);

			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_FRIEND, NetworkManager.MethodCode.METHOD_FRIEND_REQUEST, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_FRIEND_REQUEST);
		}
		
		/// <summary>
		/// フレンド検索のリクエストを作成し、登録
		/// </summary>
		/// <param name="searchID">検索するフレンドの検索ＩＤ</param>
		public static void Request_FriendSearch(string searchID, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			data.Add("searchID", searchID);

			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_FRIEND, NetworkManager.MethodCode.METHOD_SEARCH_FRIEND, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_SEARCH_FRIEND);
		}
		
		/// <summary>
		/// 課金制限年齢確認のリクエストを作成し、登録
		/// </summary>
		/// <param name="_limitID">添付する課金制限ＩＤ</param>
		/// <param name="_currency">通化コード</param>
		public static void Request_ConfirmAge(string _limitID, string _currency, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			// _limitID is sent under the key ageID, not under a key named after the parameter.
			data.Add("ageID", _limitID);
			data.Add("currency", _currency);
			
			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_PURCHASE, NetworkManager.MethodCode.METHOD_CONFIRM_AGE, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_CONFIRM_AGE);
		}

		/// <summary>
		/// 交換のリクエストを作成し、登録
		/// </summary>
		/// <param name="_exchangeID">交換するデータのExchangeID</param>
		/// <param name="_callback">接続完了時のコールバック</param>
		public static void Request_Exchange(string _exchangeID, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			data.Add("exchangeID", _exchangeID);

			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_ITEM, NetworkManager.MethodCode.METHOD_EXCHANGE, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_EXCHANGE);
		}
		
		/// <summary>
		/// カード合成のリクエストを作成し、登録
		/// </summary>
		/// <param name="_targetInnerID">合成後のカードのinnerID</param>
		/// <param name="_materials">素材にするinnerIDのリスト</param>
		/// <param name="_callback">接続完了時のコールバック</param>
		public static void Request_PhantomCompose(int _targetInnerID, List<int> _materials, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			// The target innerID is sent as decimal text. materialTargets is a JSON array string
			// of innerIDs.
			data.Add("target", _targetInnerID.ToString());
			data.Add("materialTargets", Json.Serialize(_materials));
			
			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_ITEM, NetworkManager.MethodCode.METHOD_PHANTOM_LVUP, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_PHANTOM_LVUP);
		}
		
		/// <summary>
		/// カードの売却リクエストを作成し、登録
		/// </summary>
		/// <param name="_sellTargets">売却するinnerIDのリスト</param>
		/// <param name="_callback">接続完了時のコールバック</param>
		public static void Request_Sell(List<int> _sellTargets, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			// The innerIDs are serialized to a JSON array string before data itself is serialized.
			data.Add("sellTargets", Json.Serialize(_sellTargets));
			
			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_ITEM, NetworkManager.MethodCode.METHOD_CARD_SELL, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_CARD_SELL);
		}
		
		/// <summary>
		/// プレイヤー名変更リクエストを作成し、登録
		/// </summary>
		/// <param name="_name">変更後のプレイヤー名</param>
		/// <param name="_callback">接続完了時のコールバック</param>
		public static void Request_UpdateName(string _name, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			data.Add("name", _name);
			
			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_USER, NetworkManager.MethodCode.METHOD_UPDATE_NAME, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_UPDATE_NAME);
		}
		
		/// <summary>
		/// デッキセットリクエストを作成し、登録
		/// </summary>
		/// <param name="_deckNo">登録するデッキの番号</param>
		/// <param name="_decks">登録するデッキの情報のリスト</param>
		/// <param name="_callback">接続完了時のコールバック</param>
		public static void Request_UpdateDeck(int _deckNo, List<DeckInfoConverter> _decks, RequestCallback _callback = null)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			List<string> decksStr = new List<string>();
			// Each deck is serialized on its own, then the list of those strings is serialized
			// again, so decks is a JSON array of JSON strings. A null _decks throws here, before
			// anything is queued.
			foreach (DeckInfoConverter deck in _decks)
			{
				decksStr.Add(deck.GetJson());
			}
			data.Add("decks", Json.Serialize(decksStr));
			data.Add("deckNo", _deckNo.ToString());
			
			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_USER, NetworkManager.MethodCode.METHOD_UPDATE_DECK, data);
			// _callback defaults to null, so a call without it queues the update with no
			// notification.
			Request(json, _callback, NetworkManager.MethodCode.METHOD_UPDATE_DECK);
		}
		
		/// <summary>
		/// ID検索でSaveDataを取得リクエストを作成、登録
		/// </summary>
		/// <param name="_callback">接続完了時のコールバック</param>
		public static void Request_GetAll(RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add(string.Empty, string.Empty);

			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_USER, NetworkManager.MethodCode.METHOD_GET_ALL, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_GET_ALL);
		}

		/// <summary>
		/// フラグ情報を取得
		/// </summary>
		/// <param name="_callback">接続完了時のコールバック</param>
		public static void Request_DownloadFlag(RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add(string.Empty, string.Empty);
			
			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_USER, NetworkManager.MethodCode.METHOD_DOWNLOAD_FLAG, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_DOWNLOAD_FLAG);
		}

		/// <summary>
		/// フラグ情報を更新
		/// </summary>
		/// <param name="_flagBytes">フラグバイトリスト</param>
		/// <param name="_callback">接続完了時のコールバック</param>
		public static void Request_UpdateFlag(List<byte> _flagBytes, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			// The flag bytes are serialized as a JSON array of numbers before data is serialized
			// again in CreateRequestData.
			data.Add("bytes", Json.Serialize(_flagBytes));
			
			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_USER, NetworkManager.MethodCode.METHOD_UPDATE_FLAG, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_UPDATE_FLAG);
		}
		
		/// <summary>
		/// 課金キャンセルのリクエストを作成し、登録
		/// </summary>
		/// <param name="_purchaseID">キャンセルする課金ＩＤ</param>
		public static void Request_PurchaseCancel(string _purchaseID, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			data.Add("purchaseID", _purchaseID);
			
			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_PURCHASE, NetworkManager.MethodCode.METHOD_PURCHASE_CANCEL, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_PURCHASE_CANCEL);
		}
		
		/// <summary>
		/// 課金開始リクエストを作成し、登録
		/// </summary>
		/// <param name="_platform">プラットフォームコード</param>
		/// <param name="_productID">最初に取得した課金ＩＤ</param>
		public static void Request_PurchaseStart(PurchaseServiceBase.PurchasePlatformCode _platform, string _productID, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			// The platform code is sent as its integer value in decimal text.
			data.Add("platform", ((int)_platform).ToString());
			data.Add("productID", _productID);
			
			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_PURCHASE, NetworkManager.MethodCode.METHOD_PURCHASE_START, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_PURCHASE_START);
		}
		
		/// <summary>
		/// 消費型課金の消費リクエストを作成し、登録
		/// </summary>
		public static void Request_Consume(string _purchaseID, PurchaseServiceBase.PurchasePlatformCode _platform, string _purchaseInfo, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			// Same payload shape as Request_Purchase. Only the method code differs, so the server
			// tells them apart by METHOD_CONSUME versus METHOD_PURCHASE.
			data.Add("platform", ((int)_platform).ToString());
			data.Add("purchaseID", _purchaseID);
			data.Add("purchaseInfo", _purchaseInfo);
			
			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_PURCHASE, NetworkManager.MethodCode.METHOD_CONSUME, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_CONSUME);
		}
		
		/// <summary>
		/// 課金終了リクエストを作成し、登録
		/// </summary>
		/// <param name="_purchaseID">課金ＩＤ</param>
		/// <param name="_platform">プラットフォームコード</param>
		/// <param name="_purchaseInfo">課金時のレシート情報</param>
		public static void Request_Purchase(string _purchaseID, PurchaseServiceBase.PurchasePlatformCode _platform, string _purchaseInfo, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			data.Add("platform", ((int)_platform).ToString());
			data.Add("purchaseID", _purchaseID);
			data.Add("purchaseInfo", _purchaseInfo);
			
			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_PURCHASE, NetworkManager.MethodCode.METHOD_PURCHASE, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_PURCHASE);
		}
		
		/// <summary>
		/// 召喚リクエストを作成し、登録
		/// </summary>
		/// <param name="_summonID">召喚ＩＤ</param>
		/// <param name="_count">召喚回数</param>
		public static void Request_Summon(string _summonID, int _count, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			data.Add("summonID", _summonID);
			// The count goes out as decimal text, so a count of 10 is sent as the string 10.
			data.Add("count", _count.ToString());

			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_SUMMON, NetworkManager.MethodCode.METHOD_SUMMON, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_SUMMON);
		}

		/// <summary>
		/// パスワード取得リクエストを作成し、登録
		/// </summary>
		/// <param name="_callback">接続完了時のコールバック</param>
		public static void Request_GetTransferPass(RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			// The value under pass is the fixed text pass, not anything the caller supplies.
			data.Add("pass", "pass");

			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_USER, NetworkManager.MethodCode.METHOD_GET_PASS, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_GET_PASS);
		}
		
		/// <summary>
		/// アカウント移行の初期設定リクエストを作成し、登録
		/// </summary>
		/// <param name="_pass">設定したいパスワード</param>
		/// <param name="_callback">接続完了時のコールバック</param>
		public static void Request_SetupTransfer(string _pass, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("pass", _pass);

			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_USER, NetworkManager.MethodCode.METHOD_SETUP_TRANSFER, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_SETUP_TRANSFER);
		}

		/// <summary>
		/// クエスト開始リクエストを作成し、登録
		/// </summary>
		/// <param name="_deckNo">デッキ番号</param>
		/// <param name="_questID">クエストＩＤ</param>
		/// <param name="_helper">添付する助っ人情報. 助っ人なしの場合は null を渡す</param>
		public static void Request_QuestStart(int _deckNo, string _questID, PhantomDataConverter _helper, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			data.Add("questID", _questID);
			data.Add("deckNo", _deckNo.ToString());

			// With no helper, the helper key is left out entirely rather than sent as null.
			if (_helper != null)
			{
				data.Add("helper", _helper.GetJson());
			}
			
			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_QUEST, NetworkManager.MethodCode.METHOD_QUEST_START, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_QUEST_START);
		}
		
		/// <summary>
		/// クエスト終了リクエストを作成し、登録
		/// </summary>
		/// <param name="_questDataID">クエストで管理しているマイページに登録しているＩＤ</param>
		/// <param name="_result">クエスト終了形態</param>
		/// <param name="_log">出現イベント記憶ログ</param>
		public static void Request_QuestEnd(string _questDataID, QuestResult _result, string _log, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			data.Add("questDataID", _questDataID);
			// The QuestResult value goes out as decimal text, so RESULT_QUIT is sent as 9002.
			data.Add("result", ((int)_result).ToString());
			data.Add("log", _log);
			
			Dictionary<string, object> json = CreateRequestData(NetworkManager.RequestCode.REQUEST_QUEST, NetworkManager.MethodCode.METHOD_QUEST_END, data);
			Request(json, _callback, NetworkManager.MethodCode.METHOD_QUEST_END);
		}

		/// <summary>
		/// 新規ユーザー作成リクエストを作成し、登録
		/// </summary>
		/// <param name="_tmpKey">一時キー。受送信で使用する</param>
		/// <param name="_url">エンドポイントＵＲＬ</param>
		public static void Request_NewLogin(string _tmpKey, string _url, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			// Builds a flat payload instead of the CreateRequestData envelope. The method and
			// request codes sit beside the user fields as integers, and data is neither nested nor
			// serialized in advance.
			data.Add("userID", _tmpKey);
			data.Add(REQUEST_METHOD_KEY_NAME, (int)MethodCode.METHOD_NEW_LOGIN);
			data.Add(REQUEST_CODE_KEY_NAME, (int)RequestCode.REQUEST_USER);
			data.Add("clientTime", TimeUtil.ToUnixTime(System.DateTime.UtcNow.Ticks));
			data.Add("lang", Application.systemLanguage.ToString());

			// Uses the overload with an explicit receive key, so SendRequest uses _tmpKey instead
			// of UserManager.key. _url is appended to the current root URL.
			Request(_url, data, _callback, _tmpKey, MethodCode.METHOD_NEW_LOGIN);
		}
		
		/// <summary>
		/// アカウント移行リクエストを作成し、登録
		/// </summary>
		/// <param name="_tmpKey">一時キー。受送信で使用する</param>
		/// <param name="_searchID">移行元キー</param>
		/// <param name="_serverPass">データ取得用のパスワード</param>
		/// <param name="_userPass">データ取得用のパスワード</param>
		public static void Request_Transfer(string _tmpKey, string _searchID, string _serverPass, string _userPass, string _url, RequestCallback _callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			data.Add("userID", _tmpKey);
			data.Add("serverPass", _serverPass);
			data.Add("userPass", _userPass);
			data.Add("searchID", _searchID);
			// Same flat layout as Request_NewLogin, with the transfer fields added and no lang
			// entry.
			data.Add(REQUEST_METHOD_KEY_NAME, (int)MethodCode.METHOD_TRANSFER);
			data.Add(REQUEST_CODE_KEY_NAME, (int)RequestCode.REQUEST_USER);
			data.Add("clientTime", TimeUtil.ToUnixTime(System.DateTime.UtcNow.Ticks));

			// As in Request_NewLogin, the receive key is _tmpKey, so the connection does not use
			// UserManager.key.
			Request(_url, data, _callback, _tmpKey, MethodCode.METHOD_TRANSFER);
		}
#endregion

		/// <summary>
		/// リクエストデータの生成
		/// </summary>
		/// <param name="_requestCode">リクエストコード</param>
		/// <param name="_method">メソッドコード</param>
		/// <param name="_data">送信データ</param>
		/// <returns>送信用のデータ</returns>
		public static Dictionary<string, object> CreateRequestData(RequestCode _requestCode, MethodCode _method, Dictionary<string, object> _data)
		{
			// Worked example: REQUEST_ITEM with METHOD_CARD_SELL and a sellTargets entry gives an
			// inner dictionary holding 5041, clientTime and the data serialized to a string. The
			// outer dictionary then holds 3010 and the inner dictionary serialized to a string, so
			// the data is JSON nested twice inside JSON.
			Dictionary<string, object> json = new Dictionary<string, object>();
			
			json.Add(REQUEST_METHOD_KEY_NAME, (int)_method);
			json.Add("clientTime", TimeUtil.ToUnixTime(System.DateTime.UtcNow.Ticks));
			// A null _data leaves out the data key but still produces a complete envelope.
			if (_data != null)
			{
				json.Add(REQUEST_DATA_KEY_NAME, Json.Serialize(_data));
			}
			
			Dictionary<string, object> sendJson = new Dictionary<string, object>();
			sendJson.Add(REQUEST_CODE_KEY_NAME, (int)_requestCode);
			sendJson.Add(REQUEST_JSON_KEY_NAME, Json.Serialize(json));
			
			return sendJson;
		}
		
		/// <summary>
		/// Reports whether the singleton exists and its queue has been created and not yet torn
		/// down by OnFinalize. It checks instance_ first and returns false when that is null. It
		/// does not look at whether requests are still pending.
		/// </summary>
		public static bool IsComplete()
		{
			if (instance_ == null)
			{
				return false;
			}
			
			return (instance.connectionQueue_ != null);
		}
		
		/// <summary>
		/// Sends to the root URL plus GAMESERVICE_URL with UserManager.key. A null dictionary is
		/// ignored, and no callback fires for it.
		/// </summary>
		public static void Request(Dictionary<string, object> _data, RequestCallback _callback, MethodCode _method)
		{
			if (_data == null)
			{
				return;
			}

			instance.SendRequest(_data, _callback, _method);
		}
		
		/// <summary>
		/// Sends to the root URL plus _url with UserManager.key as the key. A null dictionary is
		/// ignored.
		/// </summary>
		public static void Request(string _url, Dictionary<string, object> _data, RequestCallback _callback, MethodCode _method)
		{
			if (_data == null)
			{
				return;
			}

			instance.SendRequest(GetRootURL() + _url, _data, _callback, null, _method);
		}
		
		/// <summary>
		/// Unlike the other overloads, this one has no null check on _data. A non-null _receiveKey
		/// replaces UserManager.key, and a null one falls back to it.
		/// </summary>
		public static void Request(string _url, Dictionary<string, object> _data, RequestCallback _callback, string _receiveKey, MethodCode _method)
		{
			instance.SendRequest(GetRootURL() + _url, _data, _callback, _receiveKey, _method);
		}

		/// <summary>
		/// Starts with an empty queue and nothing in flight. It is reached through OnInitialize.
		/// </summary>
		private void Init()
		{
			this.connectionQueue_  = new Queue<ConnectionBase>();
			this.currentConnection_ = null;
		}
		
		private void SendRequest(Dictionary<string, object> _data, RequestCallback _callback, MethodCode _method)
		{
			this.SendRequest(GetRootURL() + GAMESERVICE_URL, _data, _callback, null, _method);
		}
		
		private void SendRequest(string _url, Dictionary<string, object> _data, RequestCallback _callback, string _receiveKey, MethodCode _method)
		{
			// A null key selects UserManager.key, which is passed in both key positions of
			// CreateConnection. An explicit key, as from the login helpers, goes only in the last
			// position, with null before it.
			string receiveKey = _receiveKey;
			ConnectionBase connection = null;
			
			if (receiveKey == null)
			{
				receiveKey = UserManager.key;
				connection = ConnectionBase.CreateConnection(_method, this, _url, _data, receiveKey, receiveKey);
			}
			else
			{
				connection = ConnectionBase.CreateConnection(_method, this, _url, _data, null, receiveKey);
			}

			// The callbacks are attached before the connection can be started by the NextRequest
			// call below.
			connection = SetCallback(connection, _callback);
			this.connectionQueue_.Enqueue(connection);
			
			// Starts this connection at once only if nothing is current. Otherwise it waits behind
			// the connections ahead of it.
			this.NextRequest();
		}
		
		/// <summary>
		/// Drops every pending connection and forgets the current one without calling Destroy or
		/// Dispose on it. It does nothing while the queue is null.
		/// </summary>
		private void ClearQueue()
		{
			if (this.connectionQueue_ != null)
			{
				this.connectionQueue_.Clear();
				currentConnection_ = null;
			}			
		}
		
		/// <summary>
		/// Starts at most one connection. It returns if one is already current; otherwise it
		/// dequeues the head, if any, and sends it. With an empty queue, currentConnection_ stays
		/// null and nothing happens.
		/// </summary>
		private void NextRequest()
		{
			if (currentConnection_ != null){
				return;
			}

			if (connectionQueue_.Count > 0){
				currentConnection_ = connectionQueue_.Dequeue();
			}

			if (currentConnection_ != null){
				currentConnection_.SendRequest();
			}
		}
		
		/// <summary>
		/// The identity check keeps a late callback from an earlier connection from destroying
		/// whichever connection is now current.
		/// </summary>
		private void RemoveCurrentRequest(ConnectionBase _connection)
		{
			if (currentConnection_ == _connection) {
				currentConnection_.Destroy();
				currentConnection_ = null;
			}
		}
		
		private void RemoveErrorRequest()
		{
			// Calls NextRequest even when nothing was removed. That call starts nothing while a
			// connection is still current.
			if(currentConnection_ != null && currentConnection_.isError){
				RemoveCurrentRequest(currentConnection_);
			}
			NextRequest();
		}

		private void RetryRequest()
		{
			if(currentConnection_ != null){
				currentConnection_.Retry();
			}
		}
		
		/// <summary>
		/// Wraps the caller's callback so that success also moves the queue on. The delegates
		/// capture _connection, which RemoveCurrentRequest compares against the current connection.
		/// </summary>
		private static ConnectionBase SetCallback(ConnectionBase _connection, RequestCallback _callback)
		{
			ConnectionBase.OnSuccessDelegate success = delegate(BaseReceiver _result)
			{
				if (_callback != null)
				{
					_callback(_result);
				}
				
				// This runs after the caller's callback. A request queued inside that callback is
				// enqueued while this connection is still current, so it starts only through the
				// NextRequest call below.
				NetworkManager.instance.RemoveCurrentRequest(_connection);
				NetworkManager.instance.NextRequest();
			};
			_connection.OnSuccess = success;
			
			ConnectionBase.OnErrorDelegate error = delegate(BaseReceiver _error)
			{
				// When HandleError returns true, the caller receives the error receiver. In either
				// case the connection stays current, so later requests wait until Retry or
				// RemoveError is called.
				if(_error.HandleError())
				{
					if(_callback != null)
					{
						_callback(_error);
					}
				}else{
					//エラーハンドリングが必要な項目ならそれ以上は何もしない。
				}
			};
			_connection.OnFail = error;
			
			return _connection;
		}

		/// <summary>
		/// Builds a one-entry dictionary with the given text under the key error.
		/// </summary>
		private static Dictionary<string, object> CreateErrorJSON(string _error)
		{
			Dictionary<string, object> json = new Dictionary<string, object>();
			json.Add("error", _error);
			return json;
		}

		/// <summary>
		/// GameConfig.NET_MODE must be a valid index into GAMEROOT_URL, or the array access throws
		/// IndexOutOfRangeException.
		/// </summary>
		private static string GetRootURL()
		{
			return GAMEROOT_URL[GameConfig.NET_MODE];
		}
	}
}
