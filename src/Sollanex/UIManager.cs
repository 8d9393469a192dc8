/*
 * Singleton that loads, tracks and destroys game UI screens, each described by a UIParam and
 * identified by a UIName.ID and a unique integer inner ID. The static members forward to the
 * instance and return -1, false or null when none exists. CreateUI registers an entry, and Update
 * drives it from LOAD through LOAD_WAIT to RUN, builds it in OnLoadFinished and removes entries
 * whose UI reports isDestroy. Entries that use a fade share one UIEventInvalidObj overlay kept in
 * a stack and placed at the depth just under the newest such entry.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
  //------------------------------
  // UIマネージャ
  //------------------------------
  public class UIManager : SingletonMonoBehaviour<UIManager>
  {
    public const string BTN_UI_FADE_EVENT_NAME = "BTN_UI_FADE";

    private static readonly float UI_FADE_ALPHA_START = 0.01f;
    private static readonly float UI_FADE_ALPHA_END = 0.8f;
    private static readonly int   UI_FADE_FRAME = 10;

    //------------------------------
    // 初期化(継承必須・手動実行)
    //------------------------------
    public override void OnInitialize()
    {
      // Every list starts null, so this must run before any other member; innerID_ is not reset
      // here, so IDs keep counting across reinitialization.
      listUI_ = new List<UIParam>();
      listDestroyUI_ = new List<int>();
      listNeedFadeUI_ = new List<UIParam>();
      uiParamExecFade_ = null;
      goUIFade_ = null;
      uiFade_ = null;
    }


    //------------------------------
    // 終了処理(継承必須・手動実行)
    //------------------------------
    public override void OnFinalize()
    {
      // UI作成しているものがあるならば全て破棄する
      DestroyAllUI_();

      // ゲームUIのリスト破棄
      listUI_.Clear();
      // The lists are null afterwards, so OnInitialize must run again before the manager is used.
      listUI_ = null;

      // 実行中のゲームUI削除用のリスト破棄
      listDestroyUI_.Clear();
      listDestroyUI_ = null;
    }

    //----------
    //
    // UI作成
    //
    //----------
    //------------------------------------------------------
    // UI作成
    //------------------------------------------------------
    public static int CreateUI( UIName.ID _id )
    {
      return CreateUI( _id, null );
    }

    public static int CreateUI( UIName.ID _id, Dictionary<string, object> _param )
    {
      UIManager um = SingletonMonoBehaviour<UIManager>.instance;
      if( null == um )
      {
        return -1;
      }

      return um.CreateUI_( _id, _param );
    }

    private int CreateUI_( UIName.ID _id, Dictionary<string, object> _param )
    {
      // 重複チェック
      UIParam up = SearchUIParam( _id );
      // A single-instance screen that is already registered is not created twice, and its existing
      // inner ID is returned instead; entries with isMulti_ set fall through and are registered
      // again.
      if( null != up && false == up.isMulti_ )
      {
        return up.innerID_;
      }


      // 種類別に生成を決める


      up = null;


      // Each known ID maps to a prefab path, a UIBase type and the panel object to attach to; an
      // unlisted ID leaves up null, and the overload below then returns -1.
      switch( _id  )
      {
        case UIName.ID.BATTLE_START_WINDOW:
          {
            up = new UIParam();

            string url = "Prefab/ui/window/PH_battle_step_root";
            // Init puts the entry in LOAD, so Update starts loading it on its next pass.
            up.Init( _id, url, typeof( UIBattleStartWindow ), "panel20_UI", _param );
          }
          break;
        case UIName.ID.BATTLE_BOSS_START_WINDOW:
          {
            up = new UIParam();

            string url = "Prefab/ui/window/PH_battle_boss01_root";
            up.Init( _id, url, typeof( UIBattleBossStartWindow ), "panel20_UI", _param );
          }
          break;
        case UIName.ID.BATTLE_RESULT_WINDOW_WIN:
          {
            up = new UIParam();

            string url = "Prefab/ui/window/PH_battle_result_win_root";
            up.Init( _id, url, typeof( UIBattleResultWindow ), "panel20_UI", _param );
          }
          break;
        case UIName.ID.BATTLE_RESULT_WINDOW_LOSE:
          {
            up = new UIParam();

            string url = "Prefab/ui/window/PH_battle_result_lose_root";
            up.Init( _id, url, typeof( UIBattleResultWindow ), "panel20_UI", _param );
          }
          break;
        case UIName.ID.BATTLE_RESULT_WINDOW_QUEST_CLEAR:
          {
            up = new UIParam();

            // Uses the same prefab as the win result window but a different component type.
            string url = "Prefab/ui/window/PH_battle_result_win_root";
            up.Init( _id, url, typeof( UIBattleQuestClearWindow ), "panel20_UI", _param );
          }
          break;
        case UIName.ID.BATTLE_DANGER:
          {
            up = new UIParam();

            string url = "Prefab/ui/window/PH_battle_boss00_root";
            up.Init( _id, url, typeof( UIBattleDangerWindow ), "panel20_UI", _param );
          }
          break;
        default:
          break;
      }

      return CreateUI_( up );
    }

    public static int CreateUI( UIParam _uiP )
    {
      UIManager um = SingletonMonoBehaviour<UIManager>.instance;
      if( null == um )
      {
        return -1;
      }

      return um.CreateUI_( _uiP );
    }

    private int CreateUI_( UIParam _uiP )
    {
      // nullチェック
      if( null == _uiP )
      {
        return -1;
      }


      // 重複チェック
      UIParam up = SearchUIParam( _uiP.id_ );
      if( null != up && false == up.isMulti_ )
      {
        return up.innerID_;
      }


      // 内部ID付加
      _uiP.innerID_ = GetInnerID();


      // リストに追加
      listUI_.Add( _uiP );


      // フェードが必要なUIならば作る
      if( _uiP.isUseFade_ )
      {
        // フェードを描画するDepthの計算
        if( 0 < listNeedFadeUI_.Count )
        {
          // Stacks depths so the new entry's offset starts past the previous top's span. Example:
          // a previous top with depthMin_ 10, depthMax_ 15 and depthFix_ 0 gives (15 - 10) + 0 + 2
          // = 7; CreateUIFade then puts the overlay at the new entry's depthMin_ + 7 - 1.
          UIParam upBack = listNeedFadeUI_[ listNeedFadeUI_.Count - 1 ];
          _uiP.depthFix_ = ( upBack.depthMax_ - upBack.depthMin_ ) + upBack.depthFix_ + 2; // Depthを積み上げる
        }
        else
        {
          // The first fade-using entry takes its preset depthFirst_ as its offset.
          _uiP.depthFix_ = _uiP.depthFirst_;
        }

        CreateUIFade( _uiP );
      }


      // ロード済みならば即時生成
      if( IsLoaded( _uiP.innerID_ ) )
      {
        // When the resources are already present, the UI is built at once and the entry reaches
        // RUN before this returns; an entry with no URLs counts as loaded.
        OnLoadFinished( _uiP );
      }


      return _uiP.innerID_;
    }

    //------------------------------------------------------
    // UI追加
    //  ※このメソッドは管理外のUIを管理するために存在している
    //------------------------------------------------------
    public static int AddUI( UIName.ID _id, UIBase _ui )
    {
      UIManager um = SingletonMonoBehaviour<UIManager>.instance;
      if( null == um )
      {
        return -1;
      }

      return um.AddUI_( _id, _ui );
    }

    private int AddUI_( UIName.ID _id, UIBase _ui )
    {
      // 重複チェック
      UIParam up = SearchUIParam( _id );
      if( null != up && false == up.isMulti_ )
      {
        return up.innerID_;
      }

      // リストに登録
      up = new UIParam();
      // Externally built UIs skip loading and fade; go_ and goUI_ stay null, so destroying this
      // entry only unregisters it and leaves the UI's objects in place.
      up.id_ = _id;
      up.ui_ = _ui;
      up.state_ = UIParam.STATE.RUN; // 最初から実行中状態
      up.innerID_ = GetInnerID();
      listUI_.Add( up );

      return up.innerID_;
    }


    //----------
    //
    // UI削除
    //
    //----------
    //------------------------------------------------------
    // UI削除
    //------------------------------------------------------
    public static void DestroyUI( UIName.ID _id )
    {
      UIManager um = SingletonMonoBehaviour<UIManager>.instance;
      if( null == um )
      {
        return;
      }

      um.DestroyUI_( _id );
    }

    private void DestroyUI_( UIName.ID _id )
    {
      DestroyUI_( SearchUIParam( _id ) );
    }

    public static void DestroyUI( int _innerID )
    {
      UIManager um = SingletonMonoBehaviour<UIManager>.instance;
      if( null == um )
      {
        return;
      }

      um.DestroyUI_( _innerID );
    }

    private void DestroyUI_( int _innerID )
    {
      DestroyUI_( SearchUIParam( _innerID ) );
    }

    private void DestroyUI_( UIParam _uiP )
    {
      // nullチェック
      if( null == _uiP )
      {
        return;
      }

      // 管理リストから削除
      listUI_.Remove( _uiP );

      // フェード用GameObjectの削除
      DestroyUIFade_( _uiP );


      // 外部参照のUIクラスクリア
      _uiP.Destroy();
      _uiP = null;
    }

    //------------------------------------------------------
    // 全UI削除
    //------------------------------------------------------
    private void DestroyAllUI_()
    {
      if( 0 >= listUI_.Count )
      {
        return;
      }

      // Walks backwards because each DestroyUI_ removes its entry from listUI_.
      for( int i = ( listUI_.Count - 1 ); i >= 0 ; --i )
      {
        DestroyUI_( listUI_[ i ] );
      }
    }


    //----------
    //
    // UIの存在チェック
    //
    //----------
    //------------------------------------------------------
    // UIの存在チェック
    //------------------------------------------------------
    public static bool IsExist()
    {
      // UIName.ID.NULL means any UI: the result is true when at least one entry is registered.
      return IsExist( UIName.ID.NULL );
    }

    public static bool IsExist( UIName.ID _id )
    {
      UIManager um = SingletonMonoBehaviour<UIManager>.instance;
      if( null == um )
      {
        return false;
      }

      return um.IsExist_( _id );
    }

    private bool IsExist_( UIName.ID _id )
    {
      // 指定が無ければ存在を調べる
      if( _id.Equals( UIName.ID.NULL ) )
      {
        return ( 0 < listUI_.Count );
      }

      return ( null == SearchUIParam( _id ) ) ? false : true;
    }

    public static bool IsExist( int _innerID )
    {
      UIManager um = SingletonMonoBehaviour<UIManager>.instance;
      if( null == um )
      {
        return false;
      }

      return um.IsExist_( _innerID );
    }

    private bool IsExist_( int _innerID )
    {
      return ( null == SearchUIParam( _innerID ) ) ? false : true;
    }


    //------------------------------------------------------
    // UI取得
    //  ※存在しないUIは null
    //------------------------------------------------------
    public static UIBase GetUI( UIName.ID _id )
    {
      UIManager um = SingletonMonoBehaviour<UIManager>.instance;
      if( null == um )
      {
        return null;
      }

      UIParam up = um.SearchUIParam( _id );
      // ui_ is only set once OnLoadFinished has run, or by AddUI, so a registered but still
      // loading screen also yields null.
      return ( null != up ) ? up.ui_ : null;
    }

    public static T GetUI<T>( UIName.ID _id ) where T : UIBase
    {
      UIBase ui = GetUI( _id );
      // The cast throws InvalidCastException if the entry's component is not a T.
      return ( null != ui ) ? ( T )ui : null;
    }

    public static UIBase GetUI( int _innerID )
    {
      UIManager um = SingletonMonoBehaviour<UIManager>.instance;
      if( null == um )
      {
        return null;
      }

      UIParam up = um.SearchUIParam( _innerID );
      return ( null != up ) ? up.ui_ : null;
    }

    public static T GetUI<T>( int _innerID ) where T : UIBase
    {
      UIBase ui = GetUI( _innerID );
      return ( null != ui ) ? ( T )ui : null;
    }


    //------------------------------------------------------
    // UI取得完了
    //------------------------------------------------------
    public static bool IsLoaded( UIName.ID _id )
    {
      UIManager um = SingletonMonoBehaviour<UIManager>.instance;
      if( null == um )
      {
        return false;
      }

      UIParam up = um.SearchUIParam( _id );
      // True once every resource of the entry is present, which can be before OnLoadFinished has
      // built it.
      return ( null != up ? up.IsLoadComplete() : false );
    }

    public static bool IsLoaded( int _innerID )
    {
      UIManager um = SingletonMonoBehaviour<UIManager>.instance;
      if( null == um )
      {
        return false;
      }

      UIParam up = um.SearchUIParam( _innerID );
      return ( null != up ? up.IsLoadComplete() : false );
    }


    //------------------------------------------------------
    // UI開かれている状態か？
    //------------------------------------------------------
    public static bool IsOpened( UIName.ID _id )
    {
      UIBase ui = GetUI( _id );
      return ( null != ui ? ui.isOpened : false );
    }

    public static bool IsOpened( int _innerID )
    {
      UIBase ui = GetUI( _innerID );
      return ( null != ui ? ui.isOpened : false );
    }


    //----------
    //
    // パラメータ
    //
    //----------
    private List<UIParam> listUI_;
    /// <summary>
    /// Inner IDs of entries found destroyed in the current Update; the list is rebuilt every frame
    /// and is also avoided when issuing new IDs.
    /// </summary>
    private List<int> listDestroyUI_;
    /// <summary>
    /// Next inner ID candidate; it starts at 0 and wraps to 1 after int.MaxValue, so issued IDs are
    /// never negative and -1 can signal failure.
    /// </summary>
    private int innerID_;

    /// <summary>
    /// Stack of fade-using entries in creation order; the last one owns the overlay.
    /// </summary>
    private List<UIParam> listNeedFadeUI_;
    /// <summary>
    /// The entry the overlay is currently placed for.
    /// </summary>
    private UIParam uiParamExecFade_;
    private GameObject goUIFade_;
    private UIEventInvalidObj uiFade_;
    private EventBase.EventCB funcCB_;


    //----------
    // 管理UIを全て検索
    //----------
    private UIParam SearchUIParam( UIName.ID _id )
    {
      // Returns the first match in list order, so with several instances of one ID the oldest is
      // found.
      foreach( UIParam up in listUI_ )
      {
        if( _id.Equals( up.id_ ) )
        {
          return up;
        }
      }

      return null;
    }

    private UIParam SearchUIParam( int _innerID )
    {
      foreach( UIParam up in listUI_ )
      {
        if( _innerID == up.innerID_ )
        {
          return up;
        }
      }

      return null;
    }

    private void CreateUIFade( UIParam _uiP )
    {
      // UIFade用オブジェクト作成
      if( null == goUIFade_ )
      {
        // The overlay object is created once and reused until OnDestroyUIFade removes it after the
        // fade-out.
        goUIFade_ = new GameObject( "UIFade" );
        goUIFade_.layer = LayerName.UI;
      }

      // UIFade用オブジェクト内部に付いているスクリプト作成
      if( null == uiFade_ )
      {
        // Adding the component runs its Awake, which builds the collider and texture; blocking is
        // switched on here and stays on, also during the fade-out.
        uiFade_ = goUIFade_.AddComponent<UIEventInvalidObj>();
        uiFade_.SetEventInvalid( true );
        EventDelegate.Add( uiFade_.onClick, OnClickUIFade );
      }


      // 新規作成ならばフェード時間をセットする
      if( 0 >= listNeedFadeUI_.Count )
      {
        // Fades in only when no other fade-using entry is active, which includes while a fade-out
        // is still running; dropping the pending OnDestroyUIFade below then keeps that overlay
        // alive instead of destroying it.
        uiFade_.SetFade( UI_FADE_ALPHA_START, UI_FADE_ALPHA_END, UI_FADE_FRAME );
      }


      // フェード終了時のコールバック削除
      // ※後注: OnDestroyUIFade
      EventDelegate.Remove( uiFade_.onFadeFinished, OnDestroyUIFade );


      // UIFade用オブジェクトの親をはずして表示されていないオブジェクトにする
      goUIFade_.transform.parent = null;
      // 親のオブジェクトを検索する
      GameObject goParent = GameObject.Find( _uiP.panelName_ );
      // 親のオブジェクトに接続する
      goParent.transform.SafeAddChild( goUIFade_ );


      // Depthをセットする
      uiFade_.SetDepth( ( _uiP.depthMin_ + _uiP.depthFix_ ) - 1 );


      // 有効になったUIFadeをリストに追加
      if( false == listNeedFadeUI_.Contains( _uiP ) )
      {
        // Re-placing an entry already in the stack, as DestroyUIFade_ does for the new top, does
        // not add it twice.
        listNeedFadeUI_.Add( _uiP );
      }

      // 実行中のフェードUI更新
      uiParamExecFade_ = _uiP;
    }

    public static void DestroyUIFade( UIParam _uiP )
    {
      UIManager um = SingletonMonoBehaviour<UIManager>.instance;
      if( null == um )
      {
        return;
      }

      um.DestroyUIFade_( _uiP );
    }

    private void DestroyUIFade_( UIParam _uiP )
    {
      // UIが実行されていないならば何もしない
      if( null == goUIFade_ )
      {
        return;
      }

      // リストに存在しないUIならば何もしない
      // ※フェード用パラメータが不正になると困る
      if( false == listNeedFadeUI_.Contains( _uiP ) )
      {
        // Entries that never used the fade are ignored, so removing any UI can call this.
        return;
      }

      // フェード用リストから削除する
      listNeedFadeUI_.Remove( _uiP );


      // 実行中のフェードUIと違うならば何もしない
      if( false == uiParamExecFade_.Equals( _uiP ) )
      {
        // Removing an entry that is not the newest leaves the overlay where it is.
        return;
      }


      // 実行中のフェードUIを解除する
      uiParamExecFade_ = null;


      // フェードUIが残っているならば残っているUIの情報に切り替える
      if( 0 < listNeedFadeUI_.Count )
      {
        // The new top is re-placed at its own depth and panel; no fade runs, since the stack is
        // not empty.
        CreateUIFade( listNeedFadeUI_[ listNeedFadeUI_.Count - 1 ] );
      }

      // フェードUIが無いならば削除する
      else
      {
        // With the last entry gone, the overlay fades out from 0.8 to 0.01 and is destroyed once,
        // when that fade finishes; a fade-using UI created in the meantime cancels this teardown.
        uiFade_.SetFade( UI_FADE_ALPHA_END, UI_FADE_ALPHA_START, UI_FADE_FRAME );
        EventDelegate.Add( uiFade_.onFadeFinished, OnDestroyUIFade, true );
      }

      // ※注： ここではまだ goUIFade_ に代入されているオブジェクトは消さない
      //        EventDelegate でフェードが終了したタイミングで消す(OnDestroyUIFade)
    }

    private void OnDestroyUIFade()
    {
      EventDelegate.Remove( uiFade_.onClick, OnClickUIFade );

      // UIFade用オブジェクト破棄
      GameObject.Destroy( goUIFade_ );
      // Clearing the references makes the next CreateUIFade build a fresh overlay;
      // GameObject.Destroy itself takes effect at the end of the frame.
      goUIFade_ = null;
      uiFade_ = null;
    }

    private void OnClickUIFade()
    {
      // UIFade表示対象がなければ何もしない
      int fadeIndex = ( listNeedFadeUI_.Count - 1 );
      // Only the newest fade-using entry receives the overlay tap, as an EventBase named
      // BTN_UI_FADE whose target is the overlay.
      if( 0 > fadeIndex )
      {
        return;
      }

      // コールバックが無いならば呼ばない
      if( listNeedFadeUI_[ fadeIndex ].onClickFadeCB_ == null )
      {
        return;
      }

      // コールバック実行
      EventBase ev = new EventBase( BTN_UI_FADE_EVENT_NAME );
      ev.target = uiFade_;
      listNeedFadeUI_[ fadeIndex ].onClickFadeCB_( ev );
    }

    //------------------------------
    // 毎フレームの更新処理
    //------------------------------
    protected override void Update()
    {
      // Entries advance through LOAD (request resources), LOAD_WAIT (wait, then build) and RUN
      // (watch for isDestroy); an entry requested in this pass is checked for completion in the
      // same pass.
      listDestroyUI_.Clear();
      foreach( UIParam up in listUI_ )
      {
        // ロード開始
        if( up.state_.Equals( UIParam.STATE.LOAD ) )
        {
          up.Load();
          up.state_ = UIParam.STATE.LOAD_WAIT;
        }

        // ロード待ち？
        if( up.state_.Equals( UIParam.STATE.LOAD_WAIT ) )
        {
          // 未完了ならばロードを待ってループ抜ける
          if( false == up.IsLoadComplete() )
          {
            // Stops the whole pass: entries after an unfinished load are neither started nor
            // checked for destruction until it completes, so screens load in list order.
            break;
          }

          // ロードが完了したのでゲームオブジェクト更新
          OnLoadFinished( up );
        }

        // 実行中
        if( up.state_.Equals( UIParam.STATE.RUN ) )
        {
          // UIが破壊中ならば該当するパラメータを破棄対象にする
          if( up.ui_.isDestroy )
          {
            // Collected rather than removed here, since DestroyUI_ changes listUI_ and the foreach
            // over it would then throw.
            listDestroyUI_.Add( up.innerID_ );
          }
        }
      }

      // 破棄対象がＵＩが見つかったら削除する
      if( 0 < listDestroyUI_.Count )
      {
        foreach( int innerID in listDestroyUI_ )
        {
          DestroyUI_( innerID );
        }
      }
    }
    //------------------------------
    // ロード完了時の処理
    //------------------------------
    private void OnLoadFinished( UIParam _uiP )
    {
      // go ends as the object that carries the UIBase and is parented to the panel: either a
      // wrapper or the prefab instance itself. With no URL, an empty GameObject takes the place of
      // a prefab.
      GameObject go = null;

      // 使用対象のゲームオブジェクト作成
      GameObject goUrl = !string.IsNullOrEmpty( _uiP.url_ ) ? GameObjectUtil.SafeInstantiate( ResourceManager.GetRes<UnityEngine.Object>( _uiP.url_ ) ) : new GameObject();
      if( null != goUrl )
      {
        goUrl.layer = LayerName.UI;
      }

      // 親オブジェクトを使うならば作る
      if( _uiP.isUseGoUI_ )
      {
        if( null != goUrl )
        {
          // In wrapper mode, a new object named after the component type holds the prefab
          // instance, which gets an identity local transform and is left inactive.
          go = new GameObject( _uiP.uiType_.FullName );
          go.transform.SafeAddChild( goUrl );
          goUrl.transform.IdentityLocalSRT();
          // 非表示で読み込む( NGUIの初期設定が終わるまでの間だけ）
          goUrl.SetActive( false );
        }
      }
      else
      {
        go = goUrl;
      }

      if( null != go )
      {
        // UI付いているか？
        UIBase ui = go.GetComponentInChildren( _uiP.uiType_ ) as UIBase;

        // 付いていないならば付ける
        if( null == ui )
        {
          // The component is added when neither the object nor its children carry one.
          ui = go.AddComponent( _uiP.uiType_ ) as UIBase;
        }

        // パラメータに登録
        _uiP.goUI_ = ( _uiP.isUseGoUI_ ) ? go : null;
        // In wrapper mode goUI_ is the wrapper and go_ the prefab instance; otherwise go_ is the
        // single object and goUI_ stays null. UIParam.Destroy removes whichever of them are set.
        _uiP.go_ = ( _uiP.isUseGoUI_ ) ? goUrl : go;
        _uiP.ui_ = ui;
        _uiP.state_ = UIParam.STATE.RUN;
        _uiP.ui_.SetUIParam( _uiP );


        // 親を指定する
        GameObject goPanel = ( 0 < _uiP.panelName_.Length ) ? GameObject.Find( _uiP.panelName_ ) : null;
        // An empty panel name, or one that matches no object, leaves the object at the scene root;
        // the local transform is reset after parenting.
        go.transform.parent = ( null != goPanel ) ? goPanel.transform : null;
        go.transform.IdentityLocalSRT();


        // UIを描画する
        _uiP.ui_.enabled = true;
      }
    }


    //------------------------------
    // 内部ID発行処理
    //------------------------------
    private int GetInnerID()
    {
      // Example: with the counter at 0 and an entry already holding 0, the first loop tries 0 and
      // then 1, leaving the counter at 2. The second loop takes 2 if it is not in listDestroyUI_,
      // so 2 is returned and the counter becomes 3.
      int getID = 0;

      // ゲームUIリストに存在しないIDが発行されるまでループ
      do
      {
        getID = innerID_;

        // 一周するまで ++
        innerID_ = ( int.MaxValue > innerID_ ) ? ( innerID_ + 1 ) : ( 1 );
      }while( IsExistInnerID_ListUI( getID ) );
      // UIリストに存在しないIDが発行されるまでループ
      do
      {
        getID = innerID_;

        // 一周するまで ++
        innerID_ = ( int.MaxValue > innerID_ ) ? ( innerID_ + 1 ) : ( 1 );
      }while( IsExistInnerID_ListDestroyUI( getID ) );


      return getID;
    }

    private bool IsExistInnerID_ListUI( int _innerID )
    {
      foreach( UIParam up in listUI_ )
      {
        if( _innerID == up.innerID_ )
        {
          return true;
        }
      }

      return false;
    }

    private bool IsExistInnerID_ListDestroyUI( int _innerID )
    {
      foreach( int id in listDestroyUI_ )
      {
        if( _innerID == id )
        {
          return true;
        }
      }

      return false;
    }
  }
}
