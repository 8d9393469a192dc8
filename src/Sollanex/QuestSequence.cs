/*
 * Drives the quest menu screens through one shared instance: Create builds it in the INIT state,
 * and each Update call advances a small state machine. The first Update collects the screen
 * components under UIQuest into a table keyed by SEQUENCE and starts on QUEST_SELECT; later
 * Updates create the current screen once. NextSequence, PrevSequence and SetSequence either
 * request the home or battle scene at the ends of the order, or raise an input blocker, destroy
 * the current screen and switch, so the next Update creates the new one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex {

/********************************************************//**
 * クエスト画面遷移管理クラス
***********************************************************/

  public class QuestSequence {
    //---------------------------
    // メンバー定義
    //---------------------------
    public enum SEQUENCE {
      NULL = 0,

      /// <summary>
      /// The numbers give the navigation order: back from QUEST_SELECT (2) is QUEST_TO_HOME (1),
      /// and on from QUEST_CHECK (6) is QUEST_TO_BATTLE (7). These two have no screen in the table
      /// and only change scene; the friend screens after them are reached through SetSequence.
      /// </summary>
      QUEST_TO_HOME,
      QUEST_SELECT,
      QUEST_DETAIL,
      QUEST_GM_SELECT,
      QUEST_GM_CHECK,
      QUEST_CHECK,
      QUEST_TO_BATTLE,
      FRIEND_VIEW,
      FRIEND_DETAIL,
    }

    private enum STATE {
      NULL = 0,
      INIT,
      PLAY,
      END,
    }

  


    //---------------------------
    // プロパティ
    //---------------------------
    
    private bool isSceneEnd_ = false;
    /// <summary>
    /// isSceneEnd, checkStageID and eventInvalidPanel read the instance without a null check, so
    /// they need Create to have run; nowSub returns NULL instead.
    /// </summary>
    public static bool isSceneEnd {
      get { return instance.isSceneEnd_; }
    }

    private StageID.ID checkStageID_ = StageID.ID.STAGE_ID_NULL;

    public static StageID.ID checkStageID {
      get { return instance.checkStageID_; }
      set { instance.checkStageID_ = value; }
    }


    /// <summary>
    /// Message properties fetch their text on every read rather than caching it.
    /// </summary>
    public static string MSG_LV { get { return MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_SORT_LV", MsgType.ID.MSG_TYPE_SYSTEM); } }
    public static string MSG_RANK { get { return MsgManager.GetText("MSG_ID_SYS_GAUGE_RANK", MsgType.ID.MSG_TYPE_SYSTEM); } }
    public static string MSG_NEXT { get { return MsgManager.GetText("MSG_ID_SYS_BUTTON_NEXT", MsgType.ID.MSG_TYPE_SYSTEM); } }
    public static string MSG_BACK { get { return MsgManager.GetText("MSG_ID_SYS_BUTTON_PREV", MsgType.ID.MSG_TYPE_SYSTEM); } }
    public static string MSG_CLOSE { get { return MsgManager.GetText("MSG_ID_SYS_BUTTON_CLOSE", MsgType.ID.MSG_TYPE_SYSTEM); } }
    public static string MSG_START { get { return MsgManager.GetText("MSG_ID_SYS_BUTTON_START", MsgType.ID.MSG_TYPE_SYSTEM); } }
    public static string MSG_FRIEND { get { return MsgManager.GetText("MSG_ID_SYS_HOMEBTN_FRIEND", MsgType.ID.MSG_TYPE_SYSTEM); } }
    public static string MSG_FRIEND_LIST { get { return MsgManager.GetText("MSG_ID_SYS_HOME_FRIEND_LIST", MsgType.ID.MSG_TYPE_SYSTEM); } }
    
    public static string MSG_CHANCE { get { return MsgManager.GetText("MSG_ID_QUEST_DEFEAT_CARD_TEXT", MsgType.ID.MSG_TYPE_QUEST); } }
    public static string MSG_REWARD_INFO {
      get { return MsgManager.GetText("MSG_ID_QUEST_ACHIEVEMENT_INFO", MsgType.ID.MSG_TYPE_QUEST); }
    }

    public static string MSG_DETAIL { get { return MsgManager.GetText("MSG_ID_GAME_HOME_BALLON_GUILDINFO", MsgType.ID.MSG_TYPE_GAME); } }




    public static string MSG_ERROR_NOT_ENOUGH { get { return MsgManager.GetText("MSG_ID_SYS_NOT_ENOUGH_SOMETHING", MsgType.ID.MSG_TYPE_SYSTEM); } }
    /// <summary>
    /// Inserts the stamina item's name into the generic not-enough template.
    /// </summary>
    public static string MSG_ERROR_STAMINA { get { return MsgManager.ReplaceName(MSG_ERROR_NOT_ENOUGH, new string[]{ ItemManager.GetCardName(ItemCategoryType.ID.CATE_STAMINA, "ITEM_ID_100007_00")}); } }
    public static string MSG_ERROR_CARD_OVER { get { return MsgManager.GetText("MSG_ID_SYS_BAG_OVER_CANNOT_ADD_CARD", MsgType.ID.MSG_TYPE_SYSTEM); } }
    public static string MSG_ERROR_WINDOW { get { return MsgManager.GetText("MSG_ID_SYS_ERROR_WINDOW", MsgType.ID.MSG_TYPE_SYSTEM); } }

    public static string MSG_ERROR_TITLE { get { return MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM); } }
    /// <summary>
    /// These return point amounts as text, not looked-up messages.
    /// </summary>
    public static string MSG_GUEST_FP { get { return GameDataManager.GetGetFPFromGuest().ToString(); } }
    public static string MSG_FRIEND_FP { get { return GameDataManager.GetGetFPFromFriend().ToString(); } }

    public static string MSG_LEADER_LOCK { get { return MsgManager.GetText("MSG_ID_SYS_GUEST_LEADER_SKILL_LOCK", MsgType.ID.MSG_TYPE_SYSTEM); } }
    public static string MSG_GUEST { get { return MsgManager.GetText("MSG_ID_SYS_GUEST", MsgType.ID.MSG_TYPE_QUEST); } }
    public static string MSG_STEP { get { return MsgManager.GetText("MSG_ID_SYS_STEP", MsgType.ID.MSG_TYPE_QUEST); } }
    public static string MSG_STANDBY { get { return MsgManager.GetText("MSG_ID_SYS_QUEST_STANDBY", MsgType.ID.MSG_TYPE_QUEST); } }
    public static string MSG_NON_DATA { get { return MsgManager.GetText("MSG_ID_SYS_CARD_DECK_EMPTY", MsgType.ID.MSG_TYPE_SYSTEM); } }
    public static string MSG_QUEST_START { get { return MsgManager.GetText("MSG_ID_SYS_QUEST_START", MsgType.ID.MSG_TYPE_QUEST); } }
    public static string MSG_LV_AVERAGE { get { return MsgManager.GetText("MSG_ID_SYS_QUEST_LV_AVERAGE", MsgType.ID.MSG_TYPE_SYSTEM); } } 
    //---------------------------
    // メソッド
    //---------------------------
    // 生成
    public static QuestSequence Create() {
      // Returns the existing instance if there is one, so repeated calls share it. The constructor
      // already stores itself in instance_, so the assignment here sets the same object.
      if( instance == null ) {
        instance_ = new QuestSequence();
      }
      return instance;
    }



    // クローズ
    public static void Close() {
      if( instance == null ) {
        return;
      }
      instance.Close_();
    }

    public void Close_() {
      // Asks the current screen to close; isSceneEnd turns true only when it reports back through
      // SceneEndCallback.
      this.uiList_[this.nowSequence_].Close( SceneEndCallback );
    }


    // 削除
    public static void Destroy() {
      if( instance == null ) {
        return;
      }
      instance.Destroy_();
    }
    private void Destroy_() {
      this.uiQuest_ = null;

      this.sequenceState_ = STATE.NULL;
      this.nowSequence_ = SEQUENCE.NULL;
      this.nextSequence_ = SEQUENCE.NULL;
      // A fresh table is needed, because UpdateInit fills it with Dictionary.Add, which throws on
      // keys already present. Clearing instance_ lets the next Create build a new object.
      this.uiList_ = new Dictionary<SEQUENCE,UIQuest_Base>();
      this.eventInvalidPanel_ = null;
      instance_ = null;
    }

    // 初期化
    public static void Init() {
      if( instance == null ) {
        return;
      }
      instance.Init_();
    }
    private void Init_() {
      // Only queues setup; the screen lookups happen on the next Update.
      this.sequenceState_ = STATE.INIT;
      Work.quest.selectedQuestID = QuestID.ID.QUEST_ID_NULL;
    }

    // アップデート
    public static void Update() {
      if( instance == null ) {
        return;
      }
      instance.Update_();
    }
    private void Update_() {
      // States other than INIT and PLAY do nothing here.
      switch( this.sequenceState_ ) {
      case STATE.INIT:
        this.UpdateInit();
        break;
      case STATE.PLAY:
        this.UpdatePlay();
        break;
      }
    }
    private void UpdateInit() {
      // 初期化
      QuestJunctionManager.CheckJunction();

      // 変数
      this.uiQuest_ = GameObject.Find("UIQuest").transform;

      // リスト設定
      this.uiList_.Add( SEQUENCE.NULL, null );
      // Screens are found by name under UIQuest. QUEST_TO_HOME and QUEST_TO_BATTLE get no entry,
      // since stepping onto them changes scene instead.
      this.uiList_.Add( SEQUENCE.QUEST_SELECT, this.uiQuest_.FindChild( "UISelectMap" ).GetComponent<UISelectMap>() );
      this.uiList_.Add( SEQUENCE.QUEST_DETAIL, this.uiQuest_.FindChild( "UIDetailView" ).GetComponent<UIDetailView>() );
      this.uiList_.Add( SEQUENCE.QUEST_GM_SELECT, this.uiQuest_.FindChild( "UISupportSelect" ).GetComponent<UISupportSelect>() );
      this.uiList_.Add( SEQUENCE.QUEST_GM_CHECK, this.uiQuest_.FindChild( "UISupportCheck" ).GetComponent<UISupportCheck>() );
      this.uiList_.Add( SEQUENCE.QUEST_CHECK, this.uiQuest_.FindChild( "UIFinalCheck" ).GetComponent<UIFinalCheck>() );
      this.uiList_.Add( SEQUENCE.FRIEND_VIEW, this.uiQuest_.FindChild( "UIQuestFriendView" ).GetComponent<UIQuestFriendView>() );
      this.uiList_.Add( SEQUENCE.FRIEND_DETAIL, this.uiQuest_.FindChild( "UIQuestFriendDetail" ).GetComponent<UIQuestFriendDetail>() );

      // イベントブロック
      this.eventInvalidPanel_ = GameObject.Find( "panelXX_EventBlocker" ).GetComponent<UIEventInvalidPanel>();

      // 遷移初期値設定
      this.sequenceState_ = STATE.PLAY;
      // Entering PLAY with sequenceStep_ at 0 makes the next Update create the map selection
      // screen.
      this.nowSequence_ = SEQUENCE.QUEST_SELECT;
    }
    private void UpdatePlay() {
      switch( this.nowSequence_ ) {
      case SEQUENCE.QUEST_SELECT:
        this.UpdatePlay_Select();
        break;
      case SEQUENCE.QUEST_DETAIL:
        this.UpdatePlay_Detail();
        break;
      case SEQUENCE.QUEST_GM_SELECT:
        this.UpdatePlay_Guild();
        break;
      case SEQUENCE.QUEST_GM_CHECK:
        this.UpdatePlay_GuildCheck();
        break;
      case SEQUENCE.QUEST_CHECK:
        this.UpdatePlay_Check();
        break;
      case SEQUENCE.FRIEND_VIEW:
        this.UpdatePlay_FriendView();
        break;
      case SEQUENCE.FRIEND_DETAIL:
        this.UpdatePlay_FriendDetail();
        break;
      }
    }
    /// <summary>
    /// Each of these handlers works the same way: at step 0 it creates the current screen and moves
    /// to step 1, then idles until a sequence change resets the step.
    /// </summary>
    private void UpdatePlay_Select() {
      switch( this.sequenceStep_ ) {
      case 0:
        this.uiList_[this.nowSequence_].Create();
        this.sequenceStep_++;
        break;
      }
    }
    private void UpdatePlay_Detail() {
      switch( this.sequenceStep_ ) {
      case 0:
        this.uiList_[this.nowSequence_].Create();
        this.sequenceStep_++;
        break;
      }
    }
    private void UpdatePlay_Guild() {
      switch( this.sequenceStep_ ) {
      case 0:
        this.uiList_[this.nowSequence_].Create();
        this.sequenceStep_++;
        break;
      }
    }
    private void UpdatePlay_GuildCheck() {
      switch( this.sequenceStep_ ) {
      case 0:
        this.uiList_[this.nowSequence_].Create();
        this.sequenceStep_++;
        break;
      }
    }
    private void UpdatePlay_Check() {
      switch( this.sequenceStep_ ) {
      case 0:
        this.uiList_[this.nowSequence_].Create();
        this.sequenceStep_++;
        break;
      }
    }
    private void UpdatePlay_FriendView() {
      switch( this.sequenceStep_ ) {
      case 0:
        this.uiList_[this.nowSequence_].Create();
        this.sequenceStep_++;
        break;
      }
    }

    private void UpdatePlay_FriendDetail() {
      switch( this.sequenceStep_ ) {
      case 0:
        this.uiList_[this.nowSequence_].Create();
        this.sequenceStep_++;
        break;
      }
    }

    // シーケンス変更
    public static void SetSequence( int _change ) {
      // Passes no quest ID, so a jump landing on QUEST_DETAIL records QUEST_ID_NULL as the
      // selected quest.
      NextSequence( QuestID.ID.QUEST_ID_NULL, _change );
    }

    public static void SetSequence( SEQUENCE _target ) {

        // Turns the target into an offset from the current screen: from QUEST_SELECT (2) to
        // FRIEND_VIEW (8) the offset is 6, and NextSequence adds it back to reach 8. Needs an
        // existing instance.
        SetSequence((int)(_target - instance.nowSequence_));
    }

    public static void NextSequence() 
    {

        NextSequence( QuestID.ID.QUEST_ID_NULL );
    }

    public static void NextSequence( QuestID.ID _questID, int _add = 1 ) {
      if( instance == null ) {
        return;
      }

      SEQUENCE next = EnumUtil.IdxToEnum<SEQUENCE>( (int)instance.nowSequence_ + _add );

      // Reaching QUEST_TO_BATTLE starts the battle scene without destroying the current screen.
      if( next == SEQUENCE.QUEST_TO_BATTLE ) {
        instance.BeginBattle();
      }
      else {

        // Only entering the detail screen records the chosen quest.
        if( next == SEQUENCE.QUEST_DETAIL ) {
          Work.quest.selectedQuestID = _questID;
        }

        instance.nextSequence_ = next;
        instance.ChangeSequence();
      }
    }
    
    public static void PrevSequence() {
      if( instance == null ) {
        return;
      }

      SEQUENCE next = EnumUtil.IdxToEnum<SEQUENCE>( (int)instance.nowSequence_ - 1 );

      // Stepping back from the map selection leaves for the home scene; returning to the map
      // selection clears the chosen quest.
      if( next == SEQUENCE.QUEST_TO_HOME ) {
        instance.BeginHome();
      }
      else {

        if( next == SEQUENCE.QUEST_SELECT ) {
          Work.quest.selectedQuestID = QuestID.ID.QUEST_ID_NULL;
        }

        instance.nextSequence_ = next;
        instance.ChangeSequence();
      }
    }
    private void ChangeSequence() {
      // Input is blocked above the UI while the current screen is destroyed. nowSequence_ changes
      // only in the callback, so until then the old screen's handler keeps running and does
      // nothing, as its step is already 1.
      this.eventInvalidPanel_.EventBlock( UIDepth.PANEL.UI + 1 );
      this.uiList_[this.nowSequence_].Destroy( ChangeSequence_Callback );
    }
    private void ChangeSequence_Callback() {
      // Resetting the step to 0 makes the next Update create the new screen, and the blocker then
      // drops to BG - 1 depth so input passes again.
      this.sequenceStep_ = 0;
      this.nowSequence_ = this.nextSequence_;
      this.nextSequence_ = SEQUENCE.NULL;
      this.eventInvalidPanel_.EventBlock( UIDepth.PANEL.BG - 1 );
    }

    /// <summary>
    /// Input stays blocked while the scene changes; the current screen is left as it is.
    /// </summary>
    private void BeginHome() {
      this.eventInvalidPanel_.EventBlock( UIDepth.PANEL.UI + 1 );
      SceneManager.ReqNextScene( SceneType.ID.HOME );
    }
    private void BeginBattle() {
      this.eventInvalidPanel_.EventBlock( UIDepth.PANEL.UI + 1 );
      SceneManager.ReqNextScene( SceneType.ID.BATTLE_NORMAL );
    }

    private static QuestSequence instance_ = null;
    private static QuestSequence instance { get { return instance_; } }
    private QuestSequence() {
      // instance_ must be set before Init(), because the static Init returns early while there is
      // no instance.
      instance_ = this;
      Init();
    }

    //--------------------------------
    // メンバー変数
    //--------------------------------
    private Transform uiQuest_ = null;
    
    /// <summary>
    /// Per-screen step: 0 means the current screen still has to be created.
    /// </summary>
    private int sequenceStep_ = 0;
    private STATE sequenceState_ = STATE.NULL;
    private SEQUENCE nowSequence_ = SEQUENCE.NULL;
    /// <summary>
    /// Holds the target only between ChangeSequence and its callback; otherwise it is NULL.
    /// </summary>
    private SEQUENCE nextSequence_ = SEQUENCE.NULL;
    private Dictionary<SEQUENCE, UIQuest_Base> uiList_ = new Dictionary<SEQUENCE,UIQuest_Base>();

    private UIEventInvalidPanel eventInvalidPanel_ = null;

    private void SceneEndCallback() {
      this.isSceneEnd_ = true;
    }

    /// <summary>
    /// Waits the given seconds with Unity's WaitForSeconds, then calls the callback.
    /// </summary>
    public static IEnumerator WaitForSeconds( float _second, EventDelegate.Callback _callback ) {
      yield return new WaitForSeconds( _second );
      _callback();
    }

    /// <summary>
    /// Yields once per frame, _frame times, before the callback. With 2 the callback runs on the
    /// third step, and with zero or less it runs on the first step without waiting.
    /// </summary>
    public static IEnumerator WaitForFrame( int _frame, EventDelegate.Callback _callback ) {
      int frame = 0;

      while( frame < _frame ) {
        yield return 0;
        frame++;
      }

      _callback();
    }

    public static QuestSequence.SEQUENCE nowSub {
      get {
        if( instance == null ) {
          return SEQUENCE.NULL;
        }
        return instance.nowSequence_;
      }
    }

    public static UIEventInvalidPanel eventInvalidPanel {
      get {
        return instance.eventInvalidPanel_;
      }
    }
  }
}
