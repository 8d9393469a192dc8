/*
 * Describes one managed UI screen: its IDs, resource URLs, loaded objects, component, state and
 * depth settings. Init fills the fields for a screen loaded from a prefab and sets STATE.LOAD.
 * UIManager then calls Load, polls IsLoadComplete, fills go_, goUI_ and ui_ when building the
 * screen, and calls Destroy on removal.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
  public class UIParam
  {
    //----------
    //
    // 列挙
    //
    //----------
    // 実行状態
    public enum STATE
    {
      NOP = 0,    // 無効
      LOAD,       // ロード開始
      LOAD_WAIT,  // ロード待ち中
      RUN,        // 実行中
    }


    //----------
    //
    // パブリック変数
    //
    //----------
    // インスタンス生成時に発行したID
    public int innerID_;

    // UI種類ID
    public UIName.ID id_;

    // UI種類別のリソースURL
    public string url_;

    // マルチロードが必要ならば複数登録する
    public List<string> listURL_;

    // リソースから生成されたオブジェクト
    public GameObject go_;

    // UI種類別のコンポーネント
    public System.Type uiType_;

    // コンポーネント本体
    public UIBase ui_;

    // 状態
    public STATE state_;

    // 親オブジェクト用の名前
    public string panelName_;

    // Depthの初期値
    public int depthMin_;

    // Depthの最大値
    public int depthMax_;

    // Depthのずらし
    public int depthFix_;
    
    // DepthのFIRST
    public int depthFirst_;

    // 任意情報
    public Dictionary<string, object> param_;

    // 複数起動が可能かどうか
    public bool isMulti_;

    // フェードの使用/未使用
    public bool isUseFade_;


    //初期化
    public UIParam()
    {
      // Stays -1 until UIManager issues an ID on registration.
      innerID_ = -1;
      id_ = UIName.ID.NULL;
      url_ = null;
      listURL_ = new List<string>();
      go_ = null;
      uiType_ = null;
      ui_ = null;
      state_ = UIParam.STATE.NOP;
      panelName_ = null;
      depthMin_ = 0;
      depthMin_ = 0;
      depthFix_ = 0;
      depthFirst_ = 0;
      param_ = new Dictionary<string, object>();
      isMulti_ = false;
      isUseFade_ = false;

      // ※複合タイプでUIを扱うために作成する
      goUI_ = null;
      // When true, OnLoadFinished wraps the prefab instance in a separate parent object stored in
      // goUI_.
      isUseGoUI_ = false;

      // コールバック
      onClickFadeCB_ = null;
    }

    /// <summary>
    /// Only the ID, URL, type, panel and state are set; isMulti_, isUseFade_, depths and callbacks
    /// keep whatever the caller assigned. An empty or null URL leaves listURL_ empty, so the entry
    /// counts as loaded immediately.
    /// </summary>
    public void Init( UIName.ID _id, string _url, System.Type _type, string _panelName, Dictionary<string, object> _param = null )
    {
      id_ = _id;
      url_ = _url;

      listURL_.Clear();
      if( !string.IsNullOrEmpty( _url ) )
      {
        listURL_.Add( url_ );
      }

      uiType_ = _type;
      state_ = STATE.LOAD;
      panelName_ = _panelName;

      // 任意情報有効ならば更新
      if( null != _param )
      {
        // A null _param keeps the existing dictionary rather than clearing it.
        param_ = _param;
      }
    }

    public void Load()
    {
      // リソースロード開始
      foreach( var ul in listURL_ )
      {
        ResourceManager.Load( ul );
      }
    }

    /// <summary>
    /// True only when every URL is present in ResourceManager; an empty list gives true.
    /// </summary>
    public bool IsLoadComplete()
    {
      foreach( string ur in listURL_ )
      {
        // 未完了ならばloadを待つ
        if( !ResourceManager.IsExist( ur ) )
        {
          return false;
        }
      }

      return true;
    }

    //----------
    // 任意パラメータに EventBase のコールバックを登録するメソッド
    //----------
    public void AddEventCB( string _paramKey, string _evName, EventBase.EventCB _evCB )
    {
      AddEventCB( _paramKey, _evName, _evCB, null );
    }

    public void AddEventCB( string _paramKey, string _evName, EventBase.EventCB _evCB, Dictionary<string,object> _evParam )
    {
      // Stores the event under the key and replaces any earlier value there.
      param_[ _paramKey ] = new EventBase( _evName, _evCB, _evParam );
    }

    //------------------------------
    // 破棄
    //------------------------------
    public void Destroy()
    {
      // UI解除
      ui_ = null;

      // オブジェクト破棄
      if( null != go_ )
      {
        // Destroys whichever objects OnLoadFinished recorded; entries added through AddUI have
        // neither, so nothing is destroyed for them.
        GameObject.Destroy( go_ );
        go_ = null;
      }

      if( null != goUI_ )
      {
        GameObject.Destroy( goUI_ );
        goUI_ = null;
      }
    }
    // -----------------------------
    // 外部公開プロパティ.
    // -----------------------------
    // 親となるオブジェクトを保持する.
    public GameObject goUI_;
    // 親オブジェクトを使うかどうか.
    public bool isUseGoUI_;

    // 画面フェードのタップ用コールバック.
    public EventBase.EventCB onClickFadeCB_;
  }
}
