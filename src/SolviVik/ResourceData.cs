/*
 * Loads a single asset asynchronously, either from Resources or as UTF-8 text from
 * StreamingAssets, and notifies queued callbacks when done. Load picks the source and type from
 * the path and sets the LOADING state; the next Update starts LoadingCoroutine once, which stores
 * the result and calls LoadComplete to set COMPLETE or ERROR and fire the callbacks. UnLoad during
 * loading only sets a flag, and LoadComplete then releases the data and returns to NOP instead.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;

namespace SolviVik {

/// <summary>
/// リソースデータ
/// </summary>
public class ResourceData : MonoBehaviourPjBase {

    /// <summary>
    /// 読込完了イベント名.
    /// </summary>
    public const string RESOURCE_DATA = "RESOURCE_DATA";

    /// <summary>
    /// 読込タイプ
    /// </summary>
    protected enum LOAD_TYPE {
        TYPE_RESOURCE,              // Resources
        TYPE_STREAMING_ASSSETS,     // StreamingAsset
        TYPE_WWW                    // WWW外部DL
    };

    /// <summary>
    /// 状態
    /// </summary>
    protected enum RES_DATA_STATE {
        /// <summary>
        /// The states are numbered from Step.NOP so STATE_NOP matches the Step's idle value and the
        /// rest follow in order.
        /// </summary>
        STATE_NOP = Step.NOP,
        STATE_LOADING,
        STATE_COMPLETE,
        STATE_ERROR,
    }
    /// <summary>
    /// ファイルタイプ
    /// </summary>
    protected enum FILE_TYPE {
        /// <summary>
        /// Each value after DEFAULT is one more than its row in EXT_TBL and is also the index into
        /// SYSTEM_TYPE_TBL; for example, png sits in row 2, giving TEX2D, 3, which maps to
        /// Texture2D.
        /// </summary>
        DEFAULT = 0,
        GAMEOBJECT,
        TEXT,
        TEX2D,
        MAT,
        AUDIO,
        // -----------
        MAX
    }

    /// <summary>
    /// リソースリクエスト
    /// </summary>
    protected ResourceRequest resReq_; //Resources用
    /// <summary>
    /// タイプ
    /// </summary>
    protected LOAD_TYPE type_;
    /// <summary>
    /// ファイルタイプ
    /// </summary>
    protected FILE_TYPE fileType_;
    /// <summary>
    /// パス
    /// </summary>
    protected string url_;
    /// <summary>
    /// 拡張子
    /// </summary>
    protected string ext_;
    /// <summary>
    /// データ
    /// </summary>
    protected object res_;
    /// <summary>
    /// 破壊フラグ
    /// </summary>
    protected bool isDestroy_;
    /// <summary>
    /// 状態
    /// </summary>
    protected Step state_ = new Step((int)RES_DATA_STATE.STATE_NOP);
    /// <summary>
    /// 完了イベントリスト
    /// </summary>
    protected List<EventBase> listEvent_ = new List<EventBase>();
    /// <summary>
    /// 拡張子テーブル
    /// </summary>
    protected static readonly string[][] EXT_TBL = new string[][] {
        new string[] { 
            "prefab"
        },
        new string[] { 
                "txt", 
                "html", "htm", 
                "xml", 
                "bytes", 
                "json",
        },
        new string[] { 
            "png"
        },
        new string[] { 
            "mat"
        },
        new string[] { 
            "aif", "wav", "mp3", "ogg", "xm", "mod", "it", "s3m"
        },
    };
    /// <summary>
    /// システムタイプテーブル
    /// </summary>
    protected static readonly Type[] SYSTEM_TYPE_TBL = new Type[] {
                typeof(UnityEngine.Object),
                typeof(GameObject),
                typeof(TextAsset),
                typeof(Texture2D),
                typeof(Material),
                typeof(AudioClip),
        };

    /// <summary>
    /// 読込
    /// </summary>
    /// <param name="_url">パス(拡張子付)</param>
    public void Load(string _url) {
        // Same as loading with no completion callback.
        Load(_url, null);
    }

    /// <summary>
    /// 読込
    /// </summary>
    /// <param name="_url">パス(拡張子付)</param>
    /// <param name="_cbFunc">完了イベント関数</param>
    public void Load(string _url, EventBase.EventCB _cbFunc) {
        // A callback is wrapped in an event named RESOURCE_DATA with an empty argument dictionary;
        // without a callback, no event is queued.
        EventBase _event = null;
        if (_cbFunc != null) {
            var _eventArg = new Dictionary<string, object>();
            _event = new EventBase(RESOURCE_DATA, _cbFunc, _eventArg);
        }

        // A Load on an object that is not idle ignores the new path: during loading the callback
        // waits in the list, and once COMPLETE or ERROR it runs at once.
        if (!state_.IsStep((int)RES_DATA_STATE.STATE_NOP)) {    // NOP以外はNG
            if (_event != null) {
                if (isLoading) {
                    // ロード中だったらイベント追加待ち
                    EventManager.Add(listEvent_, _event);
                } else {
                    // ロード完了済み
                    _event.Exec(this);
                }
            }
            return;
        }

        type_ = GetLoadType(_url);
        fileType_ = GetFileType(_url, out ext_);
        url_ = _url;
        if (_event != null) EventManager.Add(listEvent_, _event);
        // Only the state changes here; the actual loading begins on the next Update.
        state_.step = (int)RES_DATA_STATE.STATE_LOADING;
    }

    /// <summary>
    /// 開放
    /// </summary>
    public void UnLoad() {
        // The flag makes LoadComplete release the data instead of finishing when UnLoad arrives
        // mid-load.
        isDestroy_ = true;

        if (state_.IsStep((int)RES_DATA_STATE.STATE_LOADING)) return; // ロード中は開放待ち
        Destroy();

    }

    /// <summary>
    /// ロード中
    /// </summary>
    public bool isLoading { get { return state_.IsStep((int)RES_DATA_STATE.STATE_LOADING); } }
    /// <summary>
    /// ロード完了
    /// </summary>
    public override bool isComplete { get { return state_.IsStep((int)RES_DATA_STATE.STATE_COMPLETE); } }
    /// <summary>
    /// エラー発生
    /// </summary>
    public bool isError { get { return state_.IsStep((int)RES_DATA_STATE.STATE_ERROR); } }
    /// <summary>
    /// パス
    /// </summary>
    public string url { get { return url_; } }
    /// <summary>
    /// リソース取得
    /// </summary>
    public UnityEngine.Object res { get { return res_ as UnityEngine.Object; } }
    /// <summary>
    /// リソースデータ取得
    /// </summary>
    public object row { get { return res_; } }

    /// <summary>
    /// 開放
    /// </summary>
    private void Destroy() {
        // GameObject results are dropped without Resources.UnloadAsset; other asset types are
        // unloaded explicitly.
        if (res_ != null) {
            if( !( res_ is GameObject ) ) {
                Resources.UnloadAsset(res);
            }
        }
        res_ = null;

        // Returning to NOP lets this object accept a new Load; any callbacks still queued are run
        // with it in that state and then cleared.
        state_.step = (int)RES_DATA_STATE.STATE_NOP;
        isDestroy_ = false;

        EventManager.Exec(listEvent_, this);
        EventManager.RemoveAll(listEvent_);
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected override void Update() {
        switch ((RES_DATA_STATE)state_.step) {
            case RES_DATA_STATE.STATE_NOP : {
                break;
            }

            case RES_DATA_STATE.STATE_LOADING : {
                    // The substep guard starts the coroutine only on the first frame it is 0,
                    // since the step stays LOADING until LoadComplete.
                    if ( state_.IsSubStep(0) ) {
                        state_.subStep++;
                        StartCoroutine(LoadingCoroutine());
                    }
                break;
            }

            case RES_DATA_STATE.STATE_COMPLETE : {
                break;
            }

            case RES_DATA_STATE.STATE_ERROR : {
                break;
            }
            default :
                break;
        }
    }

    /// <summary>
    /// ロード処理
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadingCoroutine() {
        // 読込(Resources)
        if (type_.Equals(LOAD_TYPE.TYPE_RESOURCE)) {
            Type _type = GetSystemType(fileType_);
            // Resources paths omit the extension, so the last occurrence of ext_ is removed:
            // "ui/icon.png" becomes "ui/icon". With no recognised extension the path is used
            // unchanged.
            string _urlRes = string.IsNullOrEmpty(ext_) ? url_ : url_.Remove(url_.LastIndexOf(ext_), ext_.Length);
            resReq_ = Resources.LoadAsync(_urlRes, _type);
            while (!resReq_.isDone) yield return 0;

            // A missing asset leaves null here, which LoadComplete turns into STATE_ERROR.
            res_ = resReq_.asset;
            LoadComplete();
        }
        // 読込(StreamingAssets)
        if (type_.Equals(LOAD_TYPE.TYPE_STREAMING_ASSSETS)) {
            // The leading "/StreamingAssets" is swapped for the platform path, so
            // "/StreamingAssets/data/a.json" becomes streamingAssetsPath plus "/data/a.json".
            string _urlOrg = Application.streamingAssetsPath + url_.Remove(0, "/StreamingAssets".Length);
            // A path containing "://" is fetched through WWW and awaited; any other path is read
            // synchronously with File.ReadAllBytes.
            if (_urlOrg.Contains("://")) { //Android
                WWW www = new WWW(_urlOrg);
                yield return www;
                string _txt = string.Empty;
                // StreamingAssets results are always decoded as UTF-8 strings whatever the
                // extension, so the res getter returns null for them and callers must use row.
                using (MemoryStream _stream = new MemoryStream(www.bytes)) {
                    using (StreamReader _reader = new StreamReader(_stream, Encoding.UTF8)) {
                        _txt = _reader.ReadToEnd();
                    }
                }
                res_ = _txt;
            } else { //Default
                byte[] _bytes = File.ReadAllBytes(_urlOrg);

                string _txt = string.Empty;
                using (MemoryStream _stream = new MemoryStream(_bytes)) {
                    using (StreamReader _reader = new StreamReader(_stream, Encoding.UTF8)) {
                        _txt = _reader.ReadToEnd();
                    }
                }
                res_ = _txt;
            }
            LoadComplete();
        }
    }

    /// <summary>
    /// ロード完了
    /// </summary>
    private void LoadComplete() {
        // A pending UnLoad wins over completion: the data is released and the callbacks run with
        // the object back in NOP.
        if (isDestroy_) {
            Destroy();
        } else {
            if (res_ == null) {
                state_.step = (int)RES_DATA_STATE.STATE_ERROR;
            } else {
                state_.step = (int)RES_DATA_STATE.STATE_COMPLETE;
            }
            // Callbacks run after the state is set so they can test isComplete or isError, and the
            // list is cleared so each fires once.
            EventManager.Exec(listEvent_, this);
            EventManager.RemoveAll(listEvent_);
        }
    }

    /// <summary>
    /// 読込タイプ取得
    /// </summary>
    /// <param name="_url"></param>
    /// <returns></returns>
    private LOAD_TYPE GetLoadType(string _url) {
        // Only paths starting with "/StreamingAssets" go to StreamingAssets; anything else,
        // including a URL, is loaded from Resources.
        if (Regex.IsMatch(_url, @"^/StreamingAssets")) {
            return LOAD_TYPE.TYPE_STREAMING_ASSSETS;
        }
        return LOAD_TYPE.TYPE_RESOURCE;
    }

    /// <summary>
    /// ファイルタイプ取得
    /// </summary>
    /// <param name="_url"></param>
    /// <param name="_ext"></param>
    /// <returns></returns>
    private FILE_TYPE GetFileType(string _url, out string _ext) {
        // The extension is the text after the last dot, compared case-sensitively, so "a.PNG"
        // finds no match and yields DEFAULT with ext_ set to null.
        string[] _split = _url.Split('.');
        if (0 < _split.Length) {
            string _strExt = _split[_split.Length - 1];
            for (int _idx = 0; _idx < EXT_TBL.Length; _idx++) {
                string[] _extTbl = EXT_TBL[_idx];
                foreach (string _ext2 in _extTbl) {
                    if (_strExt == _ext2) {
                        _ext = ("." + _strExt);
                        return (FILE_TYPE)(_idx + 1);
                    }
                }
            }
        }

        _ext = null;

        return FILE_TYPE.DEFAULT;
    }

    /// <summary>
    /// システムタイプ取得
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    private Type GetSystemType(FILE_TYPE _type) {
        // Indexes directly by enum value; DEFAULT maps to UnityEngine.Object.
        return SYSTEM_TYPE_TBL[(int)_type];
    }
}

}
