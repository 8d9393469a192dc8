using System;
using UnityEngine;
using System.Collections.Generic;

namespace SolviVik {
/// <summary>
/// リソースリスト
/// </summary>
[Serializable]
public class ResourceList : MonoBehaviourPjBase {
    /// <summary>
    /// 状態
    /// </summary>
    protected enum STATE {
        NOP = Step.NOP,
        LOADING,
        COMPLETE,
    }

    /// <summary>
    /// 状態
    /// </summary>
    [SerializeField]
    protected Step state_ = new Step((int)STATE.NOP);
    /// <summary>
    /// URLリスト
    /// </summary>
    [SerializeField]
    protected List<string> listURL_ = new List<string>();

    /// <summary>
    /// サンプルのパス
    /// </summary>
    private static readonly string[] SAMPLE_URL_TBL = new string[0];

    /// <summary>
    /// 開始
    /// </summary>
    protected virtual void Start() {
        // Start only runs from NOP; Init clears listURL_, so URLs set in the inspector are dropped
        // unless a subclass overrides Init.
        if (state_.IsStep((int)STATE.NOP)) {
            Init();
            Load();
       }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public virtual void Init() {
        state_.step = (int)STATE.NOP;
        listURL_.Clear();
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected override void Update() {
        // Loading ends when every URL is present in ResourceManager; there is no error state.
        if (state_.IsStep((int)STATE.LOADING)) {
            state_.step = IsLoading() ? (int)STATE.LOADING : (int)STATE.COMPLETE;
        }
    }

    /// <summary>
    /// 開始
    /// </summary>
    public void Load() {
        foreach (string _url in listURL_) {
            ResourceManager.Load(_url);
        }
        // An empty list goes straight to COMPLETE.
        state_.step = (IsLoading()) ? (int)STATE.LOADING : (int)STATE.COMPLETE;
    }

    /// <summary>
    /// 開放
    /// </summary>
    public void UnLoad() {
        foreach (string _url in listURL_) {
            ResourceManager.UnLoad(_url);
        }
        // Unloads every URL, even ones other lists may still use.
        state_.step = (int)STATE.NOP;
    }

    /// <summary>
    /// 完了
    /// </summary>
    public override bool isComplete { get { return state_.IsStep((int)STATE.COMPLETE); } }

    /// <summary>
    /// ロード中
    /// </summary>
    /// <returns></returns>
    protected bool IsLoading() {
        return (0 < GetNumLoading());
    }

    /// <summary>
    /// ロード中数取得
    /// </summary>
    /// <returns></returns>
    protected int GetNumLoading() {
        int _num = 0;
        foreach (string _url in listURL_) {
            // A URL counts as loading until ResourceManager reports it present.
            if (!ResourceManager.IsExist(_url)) {
                _num++;
            }
        }
        return _num;
    }

    /// <summary>
    /// ロード済み
    /// </summary>
    /// <returns></returns>
    public bool IsLoaded() {
        return (!IsLoading());
    }

    /// <summary>
    /// URL取得
    /// </summary>
    /// <param name="_idx"></param>
    /// <returns></returns>
    public string GetURL(int _idx) {
        // Out-of-range indexes give null instead of throwing.
        if ((0 > _idx) || (_idx >= listURL_.Count)) {
            return null;
        }
        return listURL_[_idx];
    }

    /// <summary>
    /// リソース取得
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="_idx"></param>
    /// <returns></returns>
    public T GetRes<T>(int _idx) where T : UnityEngine.Object {
        return ResourceManager.GetRes<T>(GetURL(_idx));
    }

    /// <summary>
    /// リソースデータ取得
    /// </summary>
    /// <param name="_idx"></param>
    /// <returns></returns>
    public object GetRes(int _idx) {
        // Unlike the generic form, this reads row on whatever GetResData returns, even for an
        // index out of range.
        return ResourceManager.GetResData(GetURL(_idx)).row;
    }

    /// <summary>
    /// リソース取得
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="_url"></param>
    /// <returns></returns>
    public T GetRes<T>(string _url) where T : UnityEngine.Object {
        // IndexOf finds the first match, so duplicate URLs resolve to the first entry.
        int _idx = listURL_.IndexOf(_url);
        return (0 <= _idx) ? GetRes<T>(_idx) : null;
    }

    /// <summary>
    /// リソースデータ取得
    /// </summary>
    /// <param name="_url"></param>
    /// <returns></returns>
    public object GetRes(string _url) {
        int _idx = listURL_.IndexOf(_url);
        return (0 <= _idx) ? GetRes(_idx) : null;
    }

    /// <summary>
    /// リスト生成
    /// </summary>
    /// <param name="_aryURL"></param>
    public void CreateList(string[] _aryURL) {
        // Replaces the list without loading; Load must be called afterwards.
        listURL_.Clear();
        AddList(_aryURL);
    }

    /// <summary>
    /// リスト追加
    /// </summary>
    /// <param name="_aryURL"></param>
    public void AddList(string[] _aryURL) {
        foreach (string _url in _aryURL) {
            Add(_url);
        }
    }

    /// <summary>
    /// リスト追加
    /// </summary>
    /// <param name="_url"></param>
    public void Add(string _url) {
        // Duplicates are allowed and are loaded and counted once each.
        listURL_.Add(_url);
    }

    /// <summary>
    /// ロード中数
    /// </summary>
    public int numLoading { get { return GetNumLoading(); } }
    /// <summary>
    /// ロード最大数
    /// </summary>
    public int maxLoading { get { return listURL_.Count; } }
}

}
