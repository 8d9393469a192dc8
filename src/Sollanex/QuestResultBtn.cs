/*
 * Handles the continue control on the quest result screen. A press clears the stage's bonus and
 * clear animation flags, blocks input and plays a tween whose finish runs Callback. Callback then
 * requests the opening demo, shows a friend or guest follow-up window, or simply raises endFlag.
 * On the friend path a friend request can be sent and its outcome shown, and each branch hands
 * EndProc to its last window or calls it directly; EndProc closes the fade window and raises
 * endFlag. winInnerID and endFlag are static, so all instances share them.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex {
/************************************************************//**
* クエスト完了画面コンティニューボタンクラス
****************************************************************/

public class QuestResultBtn : UIBtnBase {
  //---------------------------
  // メソッド
  //---------------------------
 // 初期化
  protected override void Start() {
    // Resets the static state so a new result screen starts with endFlag false.
    base.Start();
    winInnerID = -1;
    isEnableBtn = true;
    endFlag     = false;
  }
  // バックプレスイベント
  public void Back() {
    isEnableBtn = false;

    // 次へプレスイベント
    this.Next();
  }
  // 入力イベント
  public void Next() 
  {
    //ステージボーナスのアニメーションフラグオフ
    for (int i = 0; i < Work.quest.selectedStage.bonusList.Count; ++i)
      Work.quest.selectedStage.bonusList[i].SetAnimFlg(false);

    //ステージクリアアニメーションフラグオフ
    Work.quest.selectedStage.SetCompleteAnim(false);
      
    // 操作制限
    UIEventInvalidPanel panel = GameObject.Find( "panelXX_EventBlocker" ).GetComponent<UIEventInvalidPanel>();
    // Blocks input through the panel found by name; nothing in this class lowers it again.
    panel.EventBlock( UIDepth.PANEL.UI - 1, 0, 0, 0 );

    // 次の画面遷移へ
    // シナリオチェック
    this.isEnableBtn = false;
    // The last argument registers Callback as one-shot, so it is not called again by a later play
    // of the tween.
    EventDelegate.Add( this.tweenPlayer.onFinished, Callback, true );
    this.tweenPlayer.Play();
  }

  public void Callback() {
    // An unseen opening scenario takes priority: the opening demo scene is requested and no friend
    // window appears.
    if( Work.flag.GetFlag( UserFlagID.ID.USER_FLAG_SCENARIO_OPENING ) == false ) {
      SceneManager.ReqNextScene( SceneType.ID.OPENING_DEMO );
      return;
    }

    if (Work.quest.execData.friend.isNull == false)
    {
      // The fade window's id is kept in the static winInnerID; EndProc later closes whatever fade
      // window UIManager returns.
      winInnerID = UIFadeWindow.Open();

      bool isFriend = Work.quest.execData.friend.isFriend;

      // 〜について詳しく(任意)
      if (isFriend == true) {
        // An existing friend only gets the friend reward window, ending in EndProc, while a guest
        // gets the guest reward and the chance to apply.
        UIResultFriendWindow.Open( isFriend, GameDataManager.GetGetFPFromFriend(), Work.quest.execData.friend, EndProc );
      }

      // フレンド申請
      else {
        UIResultFriendWindow.Open( isFriend, GameDataManager.GetGetFPFromGuest(), Work.quest.execData.friend, FriendRequest );
      }
    }
    else
    {
      endFlag     = true;
    }
  }

  #region フレンド申請
  //フレンド申請
  private void FriendRequest( EventBase _eb) {
    
    // xボタン以外
    if( _eb.name == "MSG_WIN_BTN_R" ) {
      
      // Only the button named MSG_WIN_BTN_R applies, and only when one more friend fits; otherwise
      // the own-limit message is shown. Any other button ends straight away.
      if (Work.friendList.IsAddFriend(1) == true)
      {
        //申請送信
        NetworkManager.Request_FriendApply(Work.quest.execData.friend.gameID, OnApply);
      }
      else
      {
        CreateFriendOverWindow(EndProc, true);
      }
    }
    else {
      EndProc( null );
    }
  }

    private void CreateFriendOverWindow(EventBase.EventCB _callback, bool _isSelf)
    {

        // _isSelf picks whether the limit message refers to the player's own friend list or to the
        // target's.
        if (_isSelf == true)
        {
            UIMessageWindowS.Open(UIMessageWindow.BTN_MODE.ONE, MSG_FRIEND_APPLY, MSG_ERROR_FRIEND_OVER, MSG_CLOSE, string.Empty, _callback);
        }
        else
        {
            UIMessageWindowS.Open(UIMessageWindow.BTN_MODE.ONE, MSG_FRIEND_APPLY, MSG_ERROR_FRIEND_OVER_TARGET, MSG_CLOSE, string.Empty, _callback);
        }
    }

    //フレンド申請送信時
    private void OnApply(BaseReceiver _receiver)
    {
        var result = (ReceivedFriendApplyData)ReceivedDataManager.Convert(_receiver);

        //エラー
        if (result.IsReceiveFailed() == true)
        {
            //フレンド申請側が上限
            if (result.GetErrorCode() == ErrorID.ID.ERR_ID_SVR_FRIEND_OVER)
            {
                CreateFriendOverWindow(EndProc, true);
            }
            //フレンド申請された側が上限
            else if (result.GetErrorCode() == ErrorID.ID.ERR_ID_SVR_TARGET_FRIEND_OVER)
            {
                CreateFriendOverWindow(EndProc, false);
            }
            else
            {
                //その他エラーはエラーウィンドウへ
                string msg = MsgManager.ReplaceName(MSG_ERROR_WINDOW, new string[]{ 
                  result.GetErrorCode().ToString() } );

                UIMessageWindowS.Open( UIMessageWindow.BTN_MODE.ONE, MSG_ERROR_TITLE, msg , MSG_CLOSE, string.Empty, EndProc);
            }
        }
        else
        {
            string msg = MsgManager.ReplaceName(MSG_FRIEND_INVITE, new string[]{ 
              Work.quest.execData.friend.name } );

            UIMessageWindowS.Open( UIMessageWindow.BTN_MODE.ONE, MSG_FRIEND_APPLY, msg , MSG_CLOSE, string.Empty, EndProc);
        }
    }

    #endregion

    /// <summary>
    /// Each message property looks its text up again on every read.
    /// </summary>
    private string MSG_FRIEND_APPLY { get { return MsgManager.GetText( "MSG_ID_SYS_MESSAGE_TITLE_FRIEND_APPLY", MsgType.ID.MSG_TYPE_SYSTEM ); } }
    private string MSG_FRIEND_REQUEST { get { return MsgManager.GetText( "MSG_ID_SYS_REQ_RECV_CAPTION_INVITE", MsgType.ID.MSG_TYPE_SYSTEM ); } }
    private string MSG_FRIEND_INVITE { get { return MsgManager.GetText( "MSG_ID_SYS_INVITE_SUPPORT_GUEST", MsgType.ID.MSG_TYPE_SYSTEM ); } }
    private string MSG_CLOSE { get { return MsgManager.GetText( "MSG_ID_SYS_BUTTON_CLOSE", MsgType.ID.MSG_TYPE_SYSTEM ); } }
    private string MSG_ERROR_TITLE { get { return MsgManager.GetText( "MSG_ID_SYS_NAME_ENTRY_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM ); } }
    private string MSG_ERROR_WINDOW { get { return MsgManager.GetText( "MSG_ID_SYS_ERROR_WINDOW", MsgType.ID.MSG_TYPE_SYSTEM ); } }

    private string MSG_ERROR_FRIEND_OVER { get { return MsgManager.GetText( "MSG_ID_SYS_REQ_RECV_GUILD_MEMBER_OVER", MsgType.ID.MSG_TYPE_SYSTEM ); } }
    private string MSG_ERROR_FRIEND_OVER_TARGET { get { return MsgManager.GetText( "MSG_ID_SYS_REQ_SEND_GUILD_MEMBER_OVER", MsgType.ID.MSG_TYPE_SYSTEM ); } }

    // 終了コールバック
    private void EndProc( EventBase _eb ) {
      // The fade window may already be gone, hence the null check; endFlag is raised either way.
      UIFadeWindow fw = UIManager.GetUI( UIName.ID.FADE_WINDOW ) as UIFadeWindow;
      if( fw != null ) {
        fw.Close();
      }
      endFlag = true;
    }

    [SerializeField]
    private UIPlayTweenPj tweenPlayer = null;
    
    public static int winInnerID = -1;

    public static bool endFlag = false;
}
}
