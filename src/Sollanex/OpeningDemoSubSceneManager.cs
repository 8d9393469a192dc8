/*
 * Runs the opening demo as a single shared controller. Create builds it, and the first Update
 * finds UIOpeningDemo, maps the play and title-call views and opens play. ChangeSubScene closes
 * the current view and opens the next one from the close callback. Close closes the current view
 * and raises the end flag once it finishes, which OpeningDemoScene polls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Sollanex
{
	public class OpeningDemoSubSceneManager
	{
		public enum SCENE
		{
			NULL = 0,
			PLAY,
			TITLE_CALL,
		}

		private enum STATE
		{
			NULL = 0,
			INIT,
			PLAY,
			END,
		}

		private bool isSceneEnd_ 			= false;
		private OpeningDemoSubSceneManager.SCENE nowScene_	;
		private OpeningDemoSubSceneManager.SCENE nextScene_	;
		private OpeningDemoSubSceneManager.STATE sceneState_;
		private SceneType.ID reqScene_ 					= SceneType.ID.NULL;

		private UIEventInvalidPanel eEnablePanel_		= null;

		private Transform uiOpeningDemo;
		/// <summary>
		/// Filled once by UpdateInit with the NULL, PLAY and TITLE_CALL keys; PLAY is the first
		/// view opened.
		/// </summary>
		Dictionary<OpeningDemoSubSceneManager.SCENE, UIOpeningDemo_Base> uiList_ = null;

	static private OpeningDemoSubSceneManager instance_	= null;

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
			uiList_ = new Dictionary<OpeningDemoSubSceneManager.SCENE, UIOpeningDemo_Base>();

			sceneState_ = STATE.INIT;
		}

		// コンストラクタ
		private OpeningDemoSubSceneManager()
		{
			instance_ = this;
			// Init() forwards to Init_ only when instance is set, which is why instance_ is
			// assigned on the line before.
			Init();
		}

		// 生成
		public static OpeningDemoSubSceneManager Create()
		{
			if(instance == null) {	// インスタンス生成
				new OpeningDemoSubSceneManager();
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
			// Needs UpdateInit to have run; before that the dictionary has no key for nowScene_.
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
			uiOpeningDemo			= null;
			uiList_.Clear();

			// After this, the static Update, Close and Destroy return early until Create runs
			// again.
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
			// Only INIT and PLAY do work, so after Destroy_ sets NULL, any stray call here has no
			// effect.
			switch(sceneState_)
			{
			case STATE.INIT : UpdateInit(); break;
			case STATE.PLAY : UpdatePlay(); break;
			}
		}

		void UpdateInit()
		{
			this.uiOpeningDemo = GameObject.Find("UIOpeningDemo").transform;

			uiList_.Add( OpeningDemoSubSceneManager.SCENE.NULL,					null	);
			// FindChild looks up a child by name; if the child is missing, GetComponent is called
			// on null and throws.
			uiList_.Add( OpeningDemoSubSceneManager.SCENE.PLAY,		uiOpeningDemo.FindChild("UIOpeningDemoPlay"		).GetComponent<UIOpeningDemoPlay>());
			uiList_.Add( OpeningDemoSubSceneManager.SCENE.TITLE_CALL,		uiOpeningDemo.FindChild("UIOpeningDemoTitle"		).GetComponent<UIOpeningDemoTitle>());

			nowScene_ 				= OpeningDemoSubSceneManager.SCENE.PLAY;
			eEnablePanel_			= GameObject.Find("panelXX_EventBlocker").GetComponent<UIEventInvalidPanel>();
			sceneState_				= STATE.PLAY;

			uiList_[nowScene_].Create();
		}

		void UpdatePlay()
		{
			switch (nowScene_)
			{
			case SCENE.PLAY:
				break;
			case SCENE.TITLE_CALL:
				// Both cases are empty, so UpdatePlay does nothing per frame for either sub-scene.
				break;
			}
		}

		// シーン切り替えリクエスト
		static public void ChangeScene(SceneType.ID	_toScene)
		{
			instance.reqScene_ = _toScene;

			instance.eEnablePanel_.EventBlock(UIDepth.PANEL.UI + 1);

			SceneManager.ReqNextScene(instance.reqScene_);
		}

		// サブシーン切り替え
		static public void ChangeSubScene(SCENE _toScene) 
		{
			instance.nextScene_ = _toScene;		// シーン情報保存

			instance.eEnablePanel_.EventBlock(UIDepth.PANEL.UI - 1);

			// Example: ChangeSubScene(SCENE.TITLE_CALL) while on PLAY stores TITLE_CALL and closes
			// PLAY's view; the callback then makes TITLE_CALL current and creates its view.
			instance.uiList_[instance.nowScene_].Close(instance.ChangeSubScene_Callback);
		}
		private void ChangeSubScene_Callback() 
		{
			nowScene_	= nextScene_;
			nextScene_	= SCENE.NULL;

			instance.uiList_[instance.nowScene_].Create();

			eEnablePanel_.EventBlock(UIDepth.PANEL.BG - 1);
		}

		//-----------------------------
		// Methodf
		//-----------------------------
		/// インスタンス
		static private OpeningDemoSubSceneManager instance
		{
			get { return (instance_); }
		}

		void SceneEndCallback()
		{
			isSceneEnd_ = true;
		}

		public static IEnumerator WaitForSeconds(float _second, EventDelegate.Callback _callback)
		{
			yield return new WaitForSeconds(_second);
			_callback();
		}
		public static IEnumerator WaitForFrame(int _frame, EventDelegate.Callback _callback)
		{
			int frame = 0;
			while(frame < _frame) {
				// yield return 0 resumes on the next frame under Unity's coroutine scheduler.
				yield return 0;
				frame++;
			}
			_callback();
		}

		/// <summary>
		/// 無効化パネルプロパ
		/// </summary>
		public static UIEventInvalidPanel eEnablePanel{
			get{ return instance.eEnablePanel_; }
		}

		public static bool isSceneEnd{
			// Throws if read after Destroy, since instance is then null.
			get{ return instance.isSceneEnd_; }
		}

	}
}
