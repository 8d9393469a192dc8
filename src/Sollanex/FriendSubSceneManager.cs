/*
 * Static facade over one FriendSubSceneManager instance, which switches the friend UIs TOP, VIEW
 * and SEARCH. Create builds the instance and resets it to INIT. The first Update then looks up the
 * three UIs under UIFriend and the panelXX_EventBlocker panel, and creates TOP. Sub-screen changes
 * close the current UI and create the next in its close callback, with input blocked in between.
 * Close closes the current UI and raises isSceneEnd, and Destroy clears everything and releases
 * the instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sollanex {
	public class FriendSubSceneManager {
		private enum STATE {
			NULL,
			INIT,
			PLAY,
			END,
		}
		public enum SCENE {
			NULL,
			TOP,
			VIEW,
			SEARCH,
		}
		
		/// <summary>
		/// Each read calls MsgManager.GetText again, so none of these texts are cached.
		/// </summary>
		public static string MSG_LIKE { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_ACTIVITY_GOOD", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_CANCEL { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_CANCEL", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_ACTIVITY { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_HOME_FRIEND_ACTIVITY", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_SEARCH { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_HOME_FRIEND_SERCH", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_FRIEND { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_FRIEND_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_FRIEND_LIST { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_HOME_FRIEND_LIST", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_LAST_LOGIN { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_MESSAGE_LAST_LOGIN", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_BACK { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_PREV", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_CLOSE { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_CLOSE", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_ID_INPUT { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_ID_INPUT", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_DETAIL { get{ return SolviVik.MsgManager.GetText("MSG_ID_GAME_HOME_BALLON_GUILDINFO", MsgType.ID.MSG_TYPE_GAME);} }
		public static string MSG_REMOVE { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_REMOVE", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_SEND { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_REQ_SEND_SENDBUTTON", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_INVITE { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_INVITE_FRIEND", MsgType.ID.MSG_TYPE_SYSTEM);} }
		
		public static string MSG_FRIEND_INVITE { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_MESSAGE_TITLE_FRIEND_APPLY", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_CONF_REMOVE { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_CONF_REMOVE_FRIEND", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_FRIEND_REMOVE { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_FRIEND_REMOVE_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);} }
		
		public static string MSG_FRIEND_SEARCH_TITLE { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_FRIEND_SEARCH_WINDOW_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_PLAYER_ID { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_MENU_PLAYER_ID", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_SEARCH_TEXT { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_FRIEND_SEARCH_TEXT", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_FRIEND_INVITE_TEXT { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_MESSAGE_TEXT_FRIEND_INVITE", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_ALREADY_FRIEND { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_MY_GUILD_MEMBER_ALREADY", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_ALREADY_FRIEND_TITLE { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_MY_GUILD_MEMBER_ALREADY_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_ERROR_TITLE { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_ERROR_WINDOW { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_ERROR_WINDOW", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_ERROR_FRIEND_OVER { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_REQ_RECV_GUILD_MEMBER_OVER", MsgType.ID.MSG_TYPE_SYSTEM);} }
		public static string MSG_ERROR_FRIEND_OVER_TARGET { get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_REQ_SEND_GUILD_MEMBER_OVER", MsgType.ID.MSG_TYPE_SYSTEM);} }
		
		
		private bool isSceneEnd_;
		/// <summary>
		/// Static, so these two outlive the instance; Destroy_ does not reset them.
		/// </summary>
		public static FriendWork selectFW;
		public static bool isMyFriend = false;
		
		private FriendSubSceneManager.SCENE nowScene_;
		private FriendSubSceneManager.SCENE nextScene_;
		private FriendSubSceneManager.STATE sceneState_;
		
		private SceneType.ID reqScene_;
		
		private UIEventInvalidPanel eEnablePanel_;
		private Transform uiFriend;
		/// <summary>
		/// Holds one UI per SCENE; SCENE.NULL maps to null so looking it up returns null instead of
		/// throwing.
		/// </summary>
		private Dictionary< FriendSubSceneManager.SCENE, UIFriend_Base > uiList_;
		
		
		#region static作法

		/** シングルトン */
		private static FriendSubSceneManager instance_ = null;
		/// <summary>
		/// Construction registers the object as the singleton before Init runs, because the static
		/// Init reads it through instance.
		/// </summary>
		private FriendSubSceneManager()
		{
			instance_ = this;
			Init();
		}

		/// <summary>
		/// Does nothing when there is no instance.
		/// </summary>
		public static void Init()
		{
			FriendSubSceneManager instance = FriendSubSceneManager.instance;
			if (instance == null) 
			{
				return;
			}
			instance.Init_ ();
		}
		/// <summary>
		/// Starts with an empty dictionary and INIT, so the next Update runs UpdateInit and fills
		/// it.
		/// </summary>
		private void Init_()
		{
			uiList_ = new Dictionary< SCENE, UIFriend_Base>();
			sceneState_ = STATE.INIT;
		}
		
		/** 生成 */
		public static FriendSubSceneManager Create()
		{
			// Returns the existing instance if there is one, so repeated calls never build a
			// second manager.
			FriendSubSceneManager instance = FriendSubSceneManager.instance;
			if (instance == null) 
			{
				instance = new FriendSubSceneManager ();
			}
			return instance;
		}
		
		/// <summary>
		/// Needs UpdateInit to have run; before that uiList_ has no entry for nowScene_.
		/// </summary>
		public static void Close()
		{
			FriendSubSceneManager instance = FriendSubSceneManager.instance;
			if (instance == null) 
			{
				return;
			}
			instance.Close_ ();
		}
		/** 削除 */
		public void Close_()
		{
			// SceneEndCallback is passed so that isSceneEnd becomes true only after the current UI
			// has finished closing.
			uiList_[nowScene_].Close( SceneEndCallback );
		}
		
		public static void Destroy()
		{
			FriendSubSceneManager instance = FriendSubSceneManager.instance;
			if (instance == null) 
			{
				return;
			}
			instance.Destroy_ ();
		}
		/** 削除 */
		private void Destroy_()
		{
			// After this the static wrappers become no-ops, but the properties and
			// ChangeScene/ChangeSubScene, which read instance directly, need a new Create first.
			nowScene_ = SCENE.NULL;
			sceneState_ = STATE.NULL;
			eEnablePanel_ = null;
			uiFriend = null;
			
			uiList_.Clear();
			instance_ = null;
		}
		
		public static void Update()
		{
			FriendSubSceneManager instance = FriendSubSceneManager.instance;
			if (instance == null) 
			{
				return;
			}
			instance.Update_ ();
		}
		/// <summary>
		/// Only INIT and PLAY do any work; NULL, set by Destroy_, leaves the manager idle.
		/// </summary>
		private void Update_()
		{
			switch( sceneState_ )
			{
				case STATE.INIT :
					UpdateInit();
					break;
				case STATE.PLAY :
					UpdatePlay();
					break;
				case STATE.NULL :
				default :
					break;
			}
		}
		
		/// <summary>
		/// Uses Dictionary.Add, which throws on a duplicate key, so it must run once per fresh
		/// uiList_; moving to PLAY ensures that.
		/// </summary>
		private void UpdateInit()
		{
			uiFriend = GameObject.Find("UIFriend").transform;
			uiList_.Add( SCENE.NULL, null);
			uiList_.Add( SCENE.TOP, uiFriend.FindChild("UIFriendTop").GetComponent<UIFriendTop>());
			uiList_.Add( SCENE.VIEW, uiFriend.FindChild("UIFriendView").GetComponent<UIFriendView>());
			uiList_.Add( SCENE.SEARCH, uiFriend.FindChild("UIFriendSearch").GetComponent<UIFriendSearch>());
			nowScene_ = SCENE.TOP;
			eEnablePanel_ = GameObject.Find("panelXX_EventBlocker").GetComponent<UIEventInvalidPanel>();
			
			sceneState_ = STATE.PLAY;
			// The TOP UI is created last, after the blocker panel and all entries are in place.
			uiList_[nowScene_].Create();
		}
		
		private void UpdatePlay()
		{
			switch( nowScene_ )
			{
				case SCENE.TOP :
					break;
				case SCENE.VIEW :
					break;
				case SCENE.SEARCH :
					break;
				case SCENE.NULL :
					break;
				default :
					break;
			}
		}
		
		/** シーン切り替え */
		public static void ChangeScene( SceneType.ID _toScene )
		{
			// Blocks input and hands the request to SceneManager; the current friend UI is not
			// closed here.
			instance.reqScene_ = _toScene;
			instance.eEnablePanel_.EventBlock( UIDepth.PANEL.UI + 1 );
			SceneManager.ReqNextScene( instance.reqScene_ );
		}
		public static void ChangeSubScene( SCENE _toScene )
		{
			// The blocker is raised above the UI layer while the current UI closes; the next scene
			// is only stored until the callback runs.
			instance.nextScene_ = _toScene;
			instance.eEnablePanel_.EventBlock( UIDepth.PANEL.UI + 1 );
			instance.uiList_[instance.nowScene_].Close( instance.ChangeSubScene_Callback ); 
		}
		private void ChangeSubScene_Callback()
		{
			// Runs after the old UI has closed: switches nowScene_, clears nextScene_, creates the
			// new UI, then moves the blocker below the background layer so input reaches the new
			// screen.
			nowScene_ = nextScene_;
			nextScene_ = SCENE.NULL;
			instance.uiList_[instance.nowScene_].Create();
			eEnablePanel_.EventBlock( UIDepth.PANEL.BG - 1 );
		}
		
		private static FriendSubSceneManager instance
		{
			get{ return instance_;}
		}
		
		private void SceneEndCallback()
		{
			isSceneEnd_ = true;
		}
		#endregion
		
		/// <summary>
		/// Must be run as a coroutine; the callback fires after the given number of seconds.
		/// </summary>
		public static IEnumerator WaitForSeconds( float _second, EventDelegate.Callback _callback )
		{
			yield return new WaitForSeconds( _second );
			_callback();
		}
		
		/// <summary>
		/// Yields once per frame, _frame times, then calls back; with _frame 2 the callback runs on
		/// the third step, and with 0 or less it runs on the first step without yielding.
		/// </summary>
		public static IEnumerator WaitForFrame( int _frame, EventDelegate.Callback _callback )
		{
			int frame = 0;
			while( frame < _frame )
			{
				yield return 0;
				frame++;
			}
			_callback();
		}
		
		
		#region 外部公開用作法

		/** プロパティ */
		public static UIEventInvalidPanel eEnablePanel { get{ return instance.eEnablePanel_;} }
		/// <summary>
		/// Read by FriendScene each frame; it throws if no instance exists.
		/// </summary>
		public static bool isSceneEnd { get{ return instance.isSceneEnd_;} }
		
		#endregion
	}
}
