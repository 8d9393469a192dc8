/*
 * Runs the message screen as a single shared instance whose real setup happens in Update. The
 * first Update after Create finds the UIMessage object, maps each sub-scene to its view and opens
 * the top view. After that, Update does no more work. Switching sub-scenes and ending the scene
 * both go through the current view's Close, which calls back here when it finishes, so both are
 * asynchronous. The event-blocker panel found during that first Update holds off input during
 * transitions. The static MSG_ properties supply localized button and title text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Sollanex
{
	public class MessageSubSceneManager
	{
		public enum SCENE
		{
			NULL = 0,
			TOP,
		}

		private enum STATE
		{
			NULL = 0,
			INIT,
			PLAY,
			END,
		}

		/// <summary>
		/// Set only by SceneEndCallback, after the view closed by Close_ has finished; the owning
		/// scene polls it through isSceneEnd.
		/// </summary>
		private bool isSceneEnd_ 			= false;
		private MessageSubSceneManager.SCENE nowScene_	;
		private MessageSubSceneManager.SCENE nextScene_	;
		private MessageSubSceneManager.STATE sceneState_;
		/// <summary>
		/// Holds the last target given to ChangeScene; it is stored and forwarded to SceneManager
		/// but not read anywhere else here.
		/// </summary>
		private SceneType.ID reqScene_ 					= SceneType.ID.NULL;

		private UIEventInvalidPanel eEnablePanel_		= null;

		private Transform uiMessage;
		/// <summary>
		/// Null until Init_ runs and empty until UpdateInit fills it, so any lookup by nowScene_
		/// needs at least one Update after Create.
		/// </summary>
		Dictionary<MessageSubSceneManager.SCENE, UIMessage_Base> uiList_ = null;

	static private MessageSubSceneManager instance_	= null;

		/// <summary>
		/// Each getter asks MsgManager for the text on every access; nothing is kept here.
		/// </summary>
		public static string MSG_CHECK { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_CHECK", MsgType.ID.MSG_TYPE_SYSTEM); } }
		public static string MSG_BACK { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_PREV", MsgType.ID.MSG_TYPE_SYSTEM); } }
		public static string MSG_CLOSE { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_CLOSE", MsgType.ID.MSG_TYPE_SYSTEM); } }
		public static string MSG_APPOROVAL { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_APPOROVAL", MsgType.ID.MSG_TYPE_SYSTEM); } }
		public static string MSG_REJECT { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_REJECT", MsgType.ID.MSG_TYPE_SYSTEM); } }

		public static string MSG_RECEIVE { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_RECV", MsgType.ID.MSG_TYPE_SYSTEM); } }
		public static string MSG_REMOVE { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_REMOVE", MsgType.ID.MSG_TYPE_SYSTEM); } }
		public static string MSG_CANCEL { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_CANCEL", MsgType.ID.MSG_TYPE_SYSTEM); } }

		public static string MSG_MESSAGE { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_MESSAGE_TITLE", MsgType.ID.MSG_TYPE_SYSTEM); } }
		public static string MSG_TITLE_CHECK { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_MESSAGE_TITLE_CHECK", MsgType.ID.MSG_TYPE_SYSTEM); } }
		public static string MSG_MESSAGE_RECV { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_MESSAGE_RECEIVED", MsgType.ID.MSG_TYPE_SYSTEM); } }
		public static string MSG_TEXT_DELETE { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_MESSAGE_TEXT_DELETE", MsgType.ID.MSG_TYPE_SYSTEM); } }

		public static string MSG_RECV_PRESENT { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_MESSAGE_ACCEPT_GIFT", MsgType.ID.MSG_TYPE_SYSTEM); } }
		public static string MSG_TITLE_RECV_PRESENT { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_MESSAGE_TITLE_RECV_GIFT", MsgType.ID.MSG_TYPE_SYSTEM); } }
		public static string MSG_TITLE_PRESENT_RECEIVED { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_MESSAGE_GIFT_RECEIVED", MsgType.ID.MSG_TYPE_SYSTEM); } }

		public static string MSG_TEXT_FRIEND_REFUSE { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_MESSAGE_FRIEND_REFUSE", MsgType.ID.MSG_TYPE_SYSTEM); } }
		public static string MSG_TEXT_FRIEND_AGREE { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_MESSAGE_FRIEND_AGREEMENT", MsgType.ID.MSG_TYPE_SYSTEM); } }

		public static string MSG_RECEIVE_ALL { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_MESSAGE_RECEIVED_ALL", MsgType.ID.MSG_TYPE_SYSTEM); } }
		public static string MSG_TITLE_RECEIVE_ALL { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_MESSAGE_RECEIVED_TITLE", MsgType.ID.MSG_TYPE_SYSTEM); } }
		public static string MSG_TEXT_RECEIVE_ALL { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_MESSAGE_RECEIVED_TEXT", MsgType.ID.MSG_TYPE_SYSTEM); } }

		public static string MSG_ERROR_TITLE { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM); } }
		public static string MSG_ERROR_WINDOW { get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_ERROR_WINDOW", MsgType.ID.MSG_TYPE_SYSTEM); } }

	//-----------------------------
	// Method
	//-----------------------------
		// 初期化
		public static void Init()
		{
			if( instance == null) return;

			instance.Init_();
		}
		void Init_()
		{
			uiList_ = new Dictionary<MessageSubSceneManager.SCENE, UIMessage_Base>();

			sceneState_ = STATE.INIT;
		}

		// コンストラクタ
		private MessageSubSceneManager()
		{
			// instance_ must be set before Init() runs, because Init returns early while instance
			// is null.
			instance_ = this;
			Init();
		}

		// 生成
		public static MessageSubSceneManager Create()
		{
			// Repeated calls return the existing instance; a new one is built only after Destroy
			// has cleared it.
			if(instance == null) {	// インスタンス生成
				new MessageSubSceneManager();
			}

			return (instance);
		}

		// シーン終了要求
		public static void Close()
		{
			if(instance == null) return;

			instance.Close_();
		}
		public void Close_()
		{
			// Closing the current view ends the scene: when the view reports that it is done,
			// SceneEndCallback raises isSceneEnd_.
			uiList_[nowScene_].Close(SceneEndCallback);
		}

		// 破棄
		public static void Destroy()
		{
			if(instance == null) return;

			instance.Destroy_();
		}
		private void Destroy_()
		{
			nowScene_	= SCENE.NULL;

			sceneState_				= STATE.NULL;
			eEnablePanel_			= null;
			uiMessage					= null;
			uiList_.Clear();

			// Clearing the static reference lets the next Create build a fresh manager whose
			// isSceneEnd_ starts at false.
			instance_ = null;
		}

		// 更新
		public static void Update()
		{
			if(instance == null) return;

			instance.Update_();
		}
		private void Update_()
		{
			// NULL and END match no case, so nothing runs before Init_ or after Destroy_.
			switch(sceneState_)
			{
			case STATE.INIT : UpdateInit(); break;
			case STATE.PLAY : UpdatePlay(); break;
			}
		}

		void UpdateInit()
		{
			// GameObject.Find returns null when no active object has this exact name, and the
			// chained .transform then throws; the same holds for the blocker panel below.
			this.uiMessage = GameObject.Find("UIMessage").transform;

			uiList_.Add( MessageSubSceneManager.SCENE.NULL,					null	);
			uiList_.Add( MessageSubSceneManager.SCENE.TOP,		uiMessage.FindChild("UIMessageTop"		).GetComponent<UIMessageTop>());

			nowScene_ 				= MessageSubSceneManager.SCENE.TOP;
			eEnablePanel_			= GameObject.Find("panelXX_EventBlocker").GetComponent<UIEventInvalidPanel>();
			// The state moves to PLAY before the view is created, so later Updates skip this
			// method; running it twice would throw, because Dictionary.Add rejects an existing
			// key.
			sceneState_				= STATE.PLAY;

			uiList_[nowScene_].Create();
		}

		void UpdatePlay()
		{
			switch (nowScene_)
			{
			case SCENE.TOP:
				break;
			}
		}

		// シーン切り替えリクエスト
		static public void ChangeScene(SceneType.ID	_toScene)
		{
			instance.reqScene_ = _toScene;

			// Raising the blocker one step above the UI depth covers the screen while SceneManager
			// moves to the requested scene.
			instance.eEnablePanel_.EventBlock(UIDepth.PANEL.UI + 1);

			SceneManager.ReqNextScene(instance.reqScene_);
		}

		// サブシーン切り替え
		static public void ChangeSubScene(SCENE _toScene) 
		{
			instance.nextScene_ = _toScene;		// シーン情報保存

			// Input is blocked just under the UI depth; the switch itself finishes in
			// ChangeSubScene_Callback once the current view's close completes.
			instance.eEnablePanel_.EventBlock(UIDepth.PANEL.UI - 1);

			instance.uiList_[instance.nowScene_].Close(instance.ChangeSubScene_Callback);
		}
		private void ChangeSubScene_Callback() 
		{
			// Clearing nextScene_ after the copy leaves it NULL until the next ChangeSubScene
			// call.
			nowScene_	= nextScene_;
			nextScene_	= SCENE.NULL;

			instance.uiList_[instance.nowScene_].Create();

			// After the new view is created, the blocker is moved to one below the background
			// depth.
			eEnablePanel_.EventBlock(UIDepth.PANEL.BG - 1);
		}

		//-----------------------------
		// Methodf
		//-----------------------------
		/// インスタンス
		static private MessageSubSceneManager instance
		{
			get { return (instance_); }
		}

		void SceneEndCallback()
		{
			isSceneEnd_ = true;
		}

		/// <summary>
		/// Neither coroutine runs by itself, because this class is not a MonoBehaviour; a caller
		/// must drive the returned enumerator, for example with StartCoroutine.
		/// </summary>
		public static IEnumerator WaitForSeconds(float _second, EventDelegate.Callback _callback)
		{
			yield return new WaitForSeconds(_second);
			_callback();
		}
		public static IEnumerator WaitForFrame(int _frame, EventDelegate.Callback _callback)
		{
			int frame = 0;
			// Each yield waits one frame: with _frame = 3 it suspends three times and fires the
			// callback on the fourth resume; with zero or a negative count it fires on the first
			// step.
			while(frame < _frame) {
				yield return 0;
				frame++;
			}
			_callback();
		}

		/// <summary>
		/// 無効化パネルプロパ
		/// </summary>
		public static UIEventInvalidPanel eEnablePanel{
			// These static getters read through instance with no null check, so they need a live
			// manager.
			get{ return instance.eEnablePanel_; }
		}

		public static bool isSceneEnd{
			get{ return instance.isSceneEnd_; }
		}

	}
}
