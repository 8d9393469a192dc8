/*
 * Base for every encrypted request. A subclass comes from CreateConnection, the caller sets
 * OnSuccess and OnFail (and Timeout if wanted), then calls SendRequest once. SendRequest builds
 * the form (request ID hash, encrypted payload, key index, app and user fields). Unless net mode
 * is off, it then runs a coroutine that posts the form with WWW, polls until it finishes or times
 * out, and routes the reply. A reply counts as good only if its outer JSON has a "response" field
 * and no "error"; that field is decrypted with the keyIndex_ used for sending and passed to the
 * subclass's CreateReceiver. A failure with no parsed reply resends the same form until
 * retryCount_ passes 3; server errors and used-up retries reach OnFail as a receiver built from an
 * error ID.
 */
using UnityEngine;
using MiniJSON;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System;
using Sollanex;
using static Sollanex.ErrorID;

namespace SolviVik
{

    /// <summary>
    /// 通信基底.
    /// </summary>
    /// 
    public abstract class ConnectionBase
    {
        /// <summary>コルーチン実行用.</summary>
        private MonoBehaviour monoBehaviour_;

        /// <summary>アクセス先URL.</summary>
        private string url_;
        /// <summary>通信用.</summary>
        private WWW www_;
        /// <summary>送信データー格納用.</summary>
        protected WWWForm form_;
        /// <summary>HTTP通信用ヘッダー.</summary>
        private Dictionary<string, string> headers_;
        /// <summary>通信タイムアウト時間(デフォルトは-1、無制限)</summary>
        private float timeout_;
        /// <summary>成功時コールバック.</summary>
        private ConnectionBase.OnSuccessDelegate onSuccess_;
        /// <summary>失敗時コールバック.</summary>
        private ConnectionBase.OnErrorDelegate onFail_;

        /// <summary>
        /// Request fields from the caller; InitForm serializes and encrypts them as one JSON
        /// object. When this is null, InitForm adds no fields at all.
        /// </summary>
        protected Dictionary<string, object> data_;

        /// <summary>
        /// Outer JSON of the last reply, set only in OnSuccessFunc. OnErrorFunc reads it to choose
        /// between the server's error code and a retry, and it stays null while no reply body has
        /// parsed as a JSON object.
        /// </summary>
        private Dictionary<string, object> response_;

        /// <summary>
        /// True once the current WWW has been released by a timeout, an error, Destroy or Dispose.
        /// RequestCoroutine reads it as "released while waiting", and Retry runs only when it is
        /// set.
        /// </summary>
        private bool isDisposed_;
        /// <summary>
        /// Set by the first SendRequest and never cleared, which makes SendRequest one-shot; Retry
        /// also requires it.
        /// </summary>
        private bool isStarted_;

        /// <summary>
        /// Optional keys. When one is null, Encrypt or Decrypt falls back to CipherManager's
        /// overload without a key, and InitKeyIndex leaves it out when bounding keyIndex_.
        /// </summary>
        private string sendKey_;
        private string receiveKey_;

        /// <summary>
        /// キーインデックス
        /// </summary>
        private int keyIndex_;

        /// <summary>
        /// リトライカウント
        /// </summary>
        private int retryCount_;

        /// <summary>
        /// Computed once per connection by createRequestID and then cached, so every retry carries
        /// the same ID.
        /// </summary>
        private string requestID_;

        /// <summary>
        /// Form field names: the ciphertext of data_ goes under the first, and keyIndex_ as decimal
        /// text under the second.
        /// </summary>
        private static readonly string ENCRYPTED_CONTENTS_KEY_NAME = "encrypted";
        private static readonly string KEY_INDEX_KEY_NAME = "version";

        /// <summary>
        /// Form field names for UserManager's user, terminal and connect IDs; each is added only
        /// when its value is non-null.
        /// </summary>
        protected static readonly string USER_ID_KEY_NAME = "text";
        protected static readonly string TERMINAL_ID_KEY_NAME = "body";
        protected static readonly string CONNECT_ID_KEY_NAME = "query";

        /// <summary>
        /// Key under which the request ID is stored inside data_, so it is sent encrypted with the
        /// payload and not as a plain form field.
        /// </summary>
        private static readonly string REQUEST_ID_KEY_NAME = "number";

        /// <summary>通信相手のシステム識別キー</summary>
        public static readonly string HASH_KEY = "YOUR_HASH_KEY";

        #region private/protectedネストenum
        /// <summary>コネクションステート</summary>
        public enum ConnectionState
        {
            /// <summary>なにも起こしてないステート</summary>
            STATE_NONE,

            /// <summary>接続中</summary>
            STATE_ON_CONNECTION,

            /// <summary>接続が完了していて、成功した</summary>
            STATE_COMPLETE,

            /// <summary>エラーが起きた</summary>
            STATE_ERROR,
        }
        #endregion
        #region delegate
        /// <summary>通信失敗時デリゲート.</summary>
        /// <param name="_receiver">失敗時のレシーバ</param>
        public delegate void OnErrorDelegate(BaseReceiver _receiver);
        /// <summary>通信成功時デリゲート.</summary>
        /// <param name="_receive">成功時のレシーバ</param>
        public delegate void OnSuccessDelegate(BaseReceiver _receive);
        #endregion
        #region publicプロパティ
        /// <summary>通信先との指定タイムアウト時間.</summary>
        public float Timeout
        {
            // Measured in seconds of Time.time. The constructor sets -1, and CheckTimeout applies
            // a limit only when the value is above 0.
            get { return timeout_; }
            set { timeout_ = value; }
        }
        /// <summary>サーバーとの通信が成功した時に呼ばれるデリゲートをセットします.</summary>
        public ConnectionBase.OnSuccessDelegate OnSuccess
        {
            // Set before SendRequest. In offline mode it is called synchronously inside
            // SendRequest; online, without it, OnSuccessFunc skips parsing the decrypted JSON.
            set { onSuccess_ = value; }
        }
        /// <summary>サーバーとの通信が失敗した時に呼ばれるデリゲートをセットします.</summary>
        public ConnectionBase.OnErrorDelegate OnFail
        {
            // This callback also gates retrying: OnErrorFunc retries and builds an error receiver
            // only while it is set. Without it, a failure just ends in STATE_ERROR.
            set { onFail_ = value; }
        }
        /// <summary>情報取得のステート.</summary>
        public ConnectionBase.ConnectionState state { get; protected set; }
        /// <summary>サーバー更新しているステートがerrorかどうかを返します.</summary>
        public bool isError
        {
            get { return state == ConnectionBase.ConnectionState.STATE_ERROR; }
        }
        #endregion

        #region コンストラクタ・デストラクタ
        /// <summary>データのみで初期化・要Destroy.</summary>
        /// <param name="_monoBehaviour"></param>
        /// <param name="_data"></param>
        public ConnectionBase(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data)
        {
            monoBehaviour_ = _monoBehaviour;
            url_ = _url;
            headers_ = new Dictionary<string, string>();
            timeout_ = -1f;
            isDisposed_ = false;//生成時はdisposeしてないでOK、2回目のリクエストもOK
            isStarted_ = false;
            data_ = _data;
            onSuccess_ = null;
            onFail_ = null;
            response_ = null;
            state = ConnectionState.STATE_NONE;
            retryCount_ = 0;
            requestID_ = null;
        }

        /// <summary>
        /// Either key may be null. The three-argument constructor leaves both null, which selects
        /// CipherManager's overloads without a key.
        /// </summary>
        public ConnectionBase(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : this(_monoBehaviour, _url, _data)
        {
            sendKey_ = _sendKey;
            receiveKey_ = _receiveKey;
        }

        /// <summary>通信クラスを生成する</summary>
        /// <param name="_method">生成するコネクションのメソッド</param>
        /// <param name="_monoBehaviour">コルーチンを回すオブジェクト</param>
        /// <param name="_url">通信先Url</param>
        /// <param name="_data">送信Data</param>
        /// <param name="_sendKey">送信する暗号鍵</param>
        /// <param name="_receiveKey">受信する暗号鍵</param>
        /// <returns>生成されたコネクションオブジェクト</returns>
        public static ConnectionBase CreateConnection(NetworkManager.MethodCode _method, MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey)
        {
            ConnectionBase _result = null;
            // Maps each method code to its subclass. A code with no case leaves _result null, so
            // the caller gets null, not an exception.
            switch (_method)
            {
                case NetworkManager.MethodCode.METHOD_LOGIN: _result = new LoginConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_NEW_LOGIN: _result = new NewLoginConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_SETUP_TRANSFER: _result = new SetupTransferConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_GET_PASS: _result = new GetPassConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_TRANSFER: _result = new DatatransferConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_UPDATE_CONFIG: _result = new UpdateConfigConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_QUEST_START: _result = new QuestStartConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_QUEST_END: _result = new QuestEndConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_QUEST_CONTINUE: _result = new QuestContinueConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_SUMMON: _result = new SummonConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_PURCHASE_START: _result = new PurchaseStartConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_PURCHASE: _result = new PurchaseConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_CONSUME: _result = new ConsumeConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_PURCHASE_CANCEL: _result = new PurchaseCancelConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_CONFIRM_AGE: _result = new ConfirmAgeConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_UPDATE_FLAG: _result = new UpdateFlagConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_DOWNLOAD_FLAG: _result = new DownloadFlagConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_GET_ALL: _result = new GetAllDataConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_UPDATE_DECK: _result = new DeckUpdateConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_UPDATE_NAME: _result = new NameUpdateConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_CARD_SELL: _result = new SellConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_PHANTOM_LVUP: _result = new PhantomComposeConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_CARD_LOCK: _result = new LockCardConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_EXCHANGE: _result = new ItemExchangeConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_SEARCH_FRIEND: _result = new FriendSearchConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_FRIEND_REQUEST: _result = new FriendApplyConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_REMOVE_FRIEND: _result = new FriendRemoveConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_FRIEND_LIST: _result = new FriendListconnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_QUEST_HELPER_LIST: _result = new QuesthelperConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_FRIEND_ACTIVITY: _result = new FriendActivityConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_LIKE_ACTIVITY: _result = new LikeActivityConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_GET_MESSAGE: _result = new GetMessageConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_EXEC_MESSAGE: _result = new MessageExecuteConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_ACHIEVEMENT_REWARD: _result = new AchievementRewardConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_NOTICE_AHEAD: _result = new NoticeAheadConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_LOG: _result = new LogConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_FACEBOOK_AUTH: _result = new FacebookOauthConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_DEBUGINIT: _result = new DebugInitConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
                case NetworkManager.MethodCode.METHOD_DEBUGLOG: _result = new DebugLogConnection(_monoBehaviour, _url, _data, _sendKey, _receiveKey); break;
            }
            return _result;
        }

        /// <summary>デバッグログ用文字列連結アクセサ</summary>
        /// <param name="_title">文字列の先頭に追加する文字</param>
        /// <param name="_data">ディクショナリ形式で受け取った配列</param>
        protected static void DebugOut(string _title, Dictionary<string, object> _data)
        {
            string debugStr = _title + "\n";
            foreach (KeyValuePair<string, object> pair in _data)
            {
                debugStr += pair.Key + " : " + pair.Value + "\n";
            }
        }
        /// <summary>
        /// Callbacks are cleared before Dispose for the sake of an in-flight request. Dispose marks
        /// the WWW released, the coroutine takes the released branch into OnErrorFunc, and with
        /// onFail_ null it neither retries nor calls back. Before any request www_ is null, so
        /// Dispose changes nothing and isDisposed_ stays false.
        /// </summary>
        public void Destroy()
        {
            // コールバック削除
            if (onSuccess_ != null)
            {
                onSuccess_ = null;
            }
            if (onFail_ != null)
            {
                onFail_ = null;
            }
            Dispose();

            data_ = null;

            sendKey_ = null;
            receiveKey_ = null;
        }
        #endregion

        /// <summary>
        /// Picks a random start offset so that a window of KEY_WINDOW_LENGTH characters fits in the
        /// shortest key in use. The bound is the smallest of DEFAULT_KEY_LENGTH and the lengths of
        /// any non-null keys, and Next(n) returns 0..n-1. For example, a bound of 32 with a window
        /// of 16 gives an index from 0 to 15. If the window equals the bound the index is 0; if the
        /// window is longer, Next throws ArgumentOutOfRangeException.
        /// </summary>
        private void InitKeyIndex()
        {
            System.Random _rand = new System.Random();
            int _keyLength = CipherManager.DEFAULT_KEY_LENGTH;
            if (sendKey_ != null && sendKey_.Length < _keyLength)
            {
                _keyLength = sendKey_.Length;
            }
            if (receiveKey_ != null && receiveKey_.Length < _keyLength)
            {
                _keyLength = receiveKey_.Length;
            }
            keyIndex_ = _rand.Next(_keyLength - CipherManager.KEY_WINDOW_LENGTH);
        }

        /// <summary>送信データ初期化.</summary>
        protected virtual void InitForm()
        {
            // Recreated here, so anything added to form_ before this call is discarded.
            form_ = new WWWForm();

            // With no data nothing is encrypted, so no key index, request ID, app or user fields
            // are sent. keyIndex_ keeps its previous value (0 on a new object), and Decrypt later
            // uses that value.
            if (data_ == null)
            {
                return;
            }

            // キーインデックス初期化
            InitKeyIndex();
            string _userID = UserManager.userID;
            string _connectID = UserManager.connectID;
            string _terminalID = UserManager.terminalID;

            // Must run before the request ID is added to data_, so the hash covers only the
            // caller's fields.
            createRequestID();//ここでハッシュキーをフォームに加える

            data_.SafeAdd(REQUEST_ID_KEY_NAME, requestID_);

            // 暗号化
            string _encrypted = Encrypt(data_);
            // 送信データ追加
            AddData(ENCRYPTED_CONTENTS_KEY_NAME, _encrypted);
            // keyIndex_ is sent as plain text beside the ciphertext, and the same value is used
            // later to decrypt the reply.
            AddData(KEY_INDEX_KEY_NAME, keyIndex_.ToString());

            // Version and platform are plain form fields outside data_, so they are not encrypted.
            AddData("appVersion", GameConfig.GAME_VERSION_NUM.ToString());
            AddData("appPlatform", Application.platform.ToString());

            if (_userID != null)
            {
                AddData(USER_ID_KEY_NAME, _userID);
            }
            if (_connectID != null)
            {
                AddData(CONNECT_ID_KEY_NAME, _connectID);
            }
            if (_terminalID != null)
            {
                AddData(TERMINAL_ID_KEY_NAME, _terminalID);
            }
        }

        /// <summary>送信データからリクエストIDを生成し、hashKeyをpostにsetする</summary>
        private string createRequestID()
        {
            // Cached: a second call returns the first ID and does not add a second hashKey field.
            if (requestID_ != null) { return requestID_; }//存在したら返す

            long _clientTicks = DateTime.UtcNow.Ticks;
            // Sorting by key makes the hash independent of the order in which data_ was filled.
            // For example, {b:2, a:1} and {a:1, b:2} both give "a1b2" before the shared keys are
            // appended. Values are appended through their ToString.
            SortedDictionary<string, object> _sortedDic = new SortedDictionary<string, object>(data_);
            StringBuilder _sb = new StringBuilder();
            // ハッシュポストデータ生成
            foreach (KeyValuePair<string, object> pair in _sortedDic)
            {
                _sb.Append(pair.Key);
                _sb.Append(pair.Value);
            }

            //ハッシュキー
            string _hashStr = ConnectionBase.HASH_KEY + BaseReceiver.HASH_KEY + NetworkManager.HASH_KEY + CipherManager.HASH_KEY;

            _sb.Append(_hashStr);
            
            string _guid = CipherManager.GUID();
            // A new GUID is appended before hashing and also sent as the hashKey field, so two
            // requests with identical data still get different hashes.
            string _hashValue = CipherManager.GetHashStr(_sb + _guid);

            AddData("hashKey", _guid);

            // The format is "<UTC ticks>_<hash>"; the ticks are client time.
            requestID_ = _clientTicks + "_" + _hashValue;

            return requestID_;
        }

        /// <summary>暗号化.</summary>
        /// <param name="_data">フォームデータ.</param>
        private string Encrypt(Dictionary<string, object> _data)
        {
            // Serializes all of data_, including the request ID, to JSON, then encrypts it at
            // keyIndex_, using the overload without a key when sendKey_ is null.
            string _json = Json.Serialize(_data);
            string _encrypted = null;
            // 送るデータの暗号化
            if (sendKey_ == null)
            {
                _encrypted = CipherManager.Encrypt(_json, keyIndex_);
            }
            else
            {
                _encrypted = CipherManager.Encrypt(_json, sendKey_, keyIndex_);
            }
            return _encrypted;
        }

        /// <summary>返ってきた暗号化データを復号化する.</summary>
        /// <param name="_encrypted">通信により受け取った暗号化データ.</param>
        private string Decrypt(string _encrypted)
        {
            // Mirrors Encrypt with receiveKey_; keyIndex_ must still hold the value sent with this
            // request.
            string _json = null;
            // 受け取ったデータを復号
            if (receiveKey_ == null)
            {
                _json = CipherManager.Decrypt(_encrypted, keyIndex_);
            }
            else
            {
                _json = CipherManager.Decrypt(_encrypted, receiveKey_, keyIndex_);
            }
            return _json;
        }

        /// <summary>
        /// 情報取得処理を行います.
        /// </summary>
        public void SendRequest()
        {
            // One-shot: any call after the first does nothing, even after a failure, so Retry is
            // the only way to resend.
            if (isStarted_) return;
            if (isDisposed_) return;
            isStarted_ = true;
            InitForm();
            // Offline mode: the form is still built (request ID and encryption) but nothing is
            // sent. The dummy receiver goes to OnSuccess synchronously, and state stays
            // STATE_NONE.
            if (!GameConfig.IS_NET_MODE_ENABLE)
            {
                // 非接続時はダミーレシーバーを成功として返す
                BaseReceiver _receiver = CreateDummyReceiver(data_);
                // 成功時
                if (onSuccess_ != null)
                {
                    onSuccess_(_receiver);
                }
            }
            else
            {
                // StartCoroutine runs the coroutine up to its first yield at once, so the WWW
                // exists before SendRequest returns.
                monoBehaviour_.StartCoroutine(RequestCoroutine());
            }
        }

        /// <summary>
        /// リトライ処理
        /// </summary>
        public void Retry()
        {
            // Works only after a started request has released its WWW, that is, after a failure or
            // timeout; otherwise it does nothing. It resends the existing form_ without rebuilding
            // it, so the request ID, GUID, key index and ciphertext are all unchanged.
            if (!isStarted_) { return; }
            if (!isDisposed_) { return; }

            // Each retry counts toward the limit checked in OnErrorFunc.
            retryCount_++;
            isDisposed_ = false;

            monoBehaviour_.StartCoroutine(RequestCoroutine());
        }

        /// <summary>通信ヘッダーへデータを追加.</summary>
        /// <param name="_headerName"></param>
        /// <param name="_value"></param>
        public void AddHeader(string _headerName, string _value)
        {
            // Dictionary.Add throws ArgumentException for a name already present. InitWWW later
            // lets the form's own headers overwrite entries with the same name.
            headers_.Add(_headerName, _value);
        }

        /// <summary>送信データへ追加.</summary>
        /// <param name="_fieldName"></param>
        /// <param name="_value"></param>
        public void AddData(string _fieldName, string _value)
        {
            // form_ is created in InitForm, so this throws NullReferenceException if InitForm has
            // not run yet.
            form_.AddField(_fieldName, _value);
        }
        /// <summary>送信データへ追加.</summary>
        /// <param name="_fieldName"></param>
        /// <param name="_contents"></param>
        public void AddBinaryData(string _fieldName, byte[] _contents)
        {
            // Same precondition as AddData: form_ must already exist.
            form_.AddBinaryData(_fieldName, _contents);
        }
        /// <summary>送信データへ追加.</summary>
        /// <param name="_fieldName"></param>
        /// <param name="_contents"></param>
        /// <param name="_fileName"></param>
        public void AddBinaryData(string _fieldName, byte[] _contents, string _fileName)
        {
            form_.AddBinaryData(_fieldName, _contents, _fileName);
        }
        /// <summary>送信データへ追加.</summary>
        /// <param name="_fieldName"></param>
        /// <param name="_contents"></param>
        /// <param name="_fileName"></param>
        /// <param name="_mimeType"></param>
        public void AddBinaryData(string _fieldName, byte[] _contents, string _fileName, string _mimeType)
        {
            form_.AddBinaryData(_fieldName, _contents, _fileName, _mimeType);
        }
        #region private
        /// <summary>破棄.</summary>
        public void Dispose()
        {
            // Releases only an existing WWW that has not been released yet. With no WWW it leaves
            // isDisposed_ false, which is why Retry will not run before a request has actually
            // been made.
            if (www_ != null && !isDisposed_)
            {
                // 内部で作っているバイナリを開放
                www_.Dispose();
                www_ = null;
                isDisposed_ = true;
            }
        }
        /// <summary>コルーチン.</summary>
        private IEnumerator RequestCoroutine()
        {
            // Builds a new WWW from the current form_ on every run, which is how Retry resends the
            // same form.
            InitWWW();
            state = ConnectionState.STATE_ON_CONNECTION;

            // Resumes once the WWW finishes or CheckTimeout releases it.
            yield return monoBehaviour_.StartCoroutine(CheckTimeout());

            // Here isDisposed_ means the WWW was released while waiting, by the timeout or by
            // Destroy or Dispose from outside. www_ is then null, so this check must come before
            // reading www_.error.
            if (isDisposed_)
            {
                //タイムアウト失敗
                OnErrorFunc();
            }
            else if (string.IsNullOrEmpty(www_.error))
            {
                //成功
                OnSuccessFunc();
            }
            else
            {
                // OnErrorFunc disposes and may start a Retry coroutine.
                OnErrorFunc();
                yield break;
            }
        }
        /// <summary>通信初期化.</summary>
        private void InitWWW()
        {
            // ヘッダの上書きが2重に定義されている場合に備えて、上書き
            if (form_.data.Length > 0)
            {
                // The form's own headers, such as its content type, win over AddHeader entries
                // with the same name.
                foreach (DictionaryEntry _entry in form_.headers)
                {
                    headers_[Convert.ToString(_entry.Key)] = Convert.ToString(_entry.Value);
                }
                www_ = new WWW(url_, form_.data, headers_);
            }
            else
            {
                // With no body, WWW gets no post data, which Unity sends as a GET.
                www_ = new WWW(url_, null, headers_);
            }
        }
        /// <summary>タイムアウトチェック.</summary>
        private IEnumerator CheckTimeout()
        {
            // Uses scaled game time, so setting the time scale to 0 also stops the timeout.
            // Example: with Timeout 10 and a start at 3.0 s, the WWW is released on the first
            // frame where Time.time reaches 13.0. A Timeout of 0 or below waits with no limit.
            float _startTime = Time.time;

            // 通信が終わったか、タイムアウトしたらループを抜ける
            while (!isDisposed_ && !www_.isDone)
            {
                if (timeout_ > 0f && Time.time - _startTime >= timeout_)
                {
                    // タイムアウト時間超えたら
                    Dispose();
                    break;
                }
                yield return null;
            }
            // One more frame passes after the loop before the caller inspects the result.
            yield return null;
        }
        /// <summary>通信完了処理（成功）.</summary>
        private void OnSuccessFunc()
        {
            // An empty body is handled as a failure. response_ is not updated, so if it is still
            // null this leads to a retry.
            if (string.IsNullOrEmpty(www_.text))
            {
                // 情報取得出来なかったので、
                // エラー扱い
                OnErrorFunc();
                return;
            }

            // A body that is not a JSON object leaves response_ null, which
            // IsReceiveErrorFromServer rejects and OnErrorFunc then retries.
            response_ = Json.Deserialize(www_.text) as Dictionary<string, object>;

            // 受け取ったデータにエラー情報がないかチェック
            if (IsReceiveErrorFromServer(response_))
            {
                OnErrorFunc();
                return;
            }

            // res（暗号文）を取得
            string _response = Decrypt((string)response_["response"]);

            // Set after decryption and before the callback, so the callback already sees
            // STATE_COMPLETE.
            state = ConnectionState.STATE_COMPLETE;

            if (onSuccess_ != null)
            {
                // Parsed only when a success callback exists; if the decrypted text is not a JSON
                // object, CreateReceiver receives null.
                Dictionary<string, object> _data = Json.Deserialize(_response) as Dictionary<string, object>;
                BaseReceiver _receiver = CreateReceiver(_data);

                // コールバック実行
                onSuccess_(_receiver);
            }
        }

        /// <summary> サーバから受信したデータがerrorを含んでいるか、responseフィールドを含んでいるか</summary>
        private bool IsReceiveErrorFromServer(Dictionary<string, object> _receive)
        {
            // Example: {"response":"..."} passes, while {"error":5,"response":"..."}, {} and a
            // null parse all count as errors.
            return (_receive == null || _receive.ContainsKey("error") || !_receive.ContainsKey("response"));
        }

        /// <summary>通信完了処理（失敗）.</summary>
        private void OnErrorFunc()
        {
            // Dispose comes first so that Retry's isDisposed_ condition holds. After a timeout the
            // WWW is already released, and this call does nothing.
            state = ConnectionState.STATE_ERROR;

            Dispose();

            // エラー時にコールバック実行
            if (onFail_ != null)
            {
                // Default when a reply was parsed but carried no error code, such as an object
                // without a "response" field.
                ID _error = ID.ERR_ID_SVR_SOMETHING;
                if (response_ != null)
                {
                    if (response_.ContainsKey("error"))
                    {
                        // The server's number is cast directly to ID; Convert accepts the long
                        // values MiniJSON produces for integers.
                        int _errID = Convert.ToInt32(response_["error"]);
                        _error = (ID)_errID;
                    }
                }
                else
                {
                    // Failures with no parsed reply (transport error, timeout, empty or non-object
                    // body) are retried. Trace: failures at retryCount_ 0, 1, 2 and 3 each call
                    // Retry and raise the count; the fifth failure sees 4 > 3 and reports
                    // ERR_ID_NET_LOST_ERROR, so there is one send plus four retries.
                    if (retryCount_ > 3)
                    {
                        _error = ID.ERR_ID_NET_LOST_ERROR;
                    }
                    else {
                        Retry();    //まだやる
                        // The retried coroutine runs to its first yield inside Retry, so state is
                        // already STATE_ON_CONNECTION here, and onFail_ is not called.
                        return;
                    }
                }

                //失敗した時もreceiverでリソースに値を格納する
                BaseReceiver _receiver = CreateReceiver(_error);

                if (onFail_ != null)
                {
                    onFail_(_receiver);
                }
            }
        }
        /// <summary>
        /// Unwraps offline test data in which "message" holds a JSON string whose "greeting" field
        /// holds another JSON string; the inner object is returned. A missing key throws
        /// KeyNotFoundException, and a non-string value fails the cast.
        /// </summary>
        protected Dictionary<string, object> DummyParser(Dictionary<string, object> _data)
        {

            Dictionary<string, object> _message = Json.Deserialize((string)_data["message"]) as Dictionary<string, object>;
            return Json.Deserialize((string)_message["greeting"]) as Dictionary<string, object>;
        }


        //============================================
        //		抽象メソッド
        //============================================

        //受け取ったデータを処理し、ContentsDataManagerにセットし、
        //残りの処理を任意に実装する抽象メソッド
        //必ずオーバーライドして実装すること
        /// <summary>レシーバ生成するよ</summary>
        /// <param name="_response">戻ってきた値</param>
        /// <returns>処理が終わった値</returns>
        protected abstract BaseReceiver CreateReceiver(Dictionary<string, object> _response);
        /// <summary>受け取ったデータをリソースに格納⇒オプションある時はそっち</summary>
        /// <param name="_data">戻ってきた値</param>
        /// <returns></returns>
        protected abstract BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data);
        /// <summary>エラー⇒オプションある時はそっち</summary>
        /// <param name="_error">エラー時のID</param>
        protected abstract BaseReceiver CreateReceiver(ID _error);
        #endregion
    }
}
