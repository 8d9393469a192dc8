/*
 * Runs the quest result screen as a lazily created singleton whose static methods forward to the
 * instance. The owner calls Create, then Update each frame. The first Update finds the result UI
 * objects and opens the battle result panel; later Updates do nothing. ChangeSubScene blocks
 * input, closes the current panel and opens the next one in a callback. Close sets the end flag
 * through a callback, and Destroy clears all references so the next Create builds a new instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	//	クエストリザルトのサブシーン管理
	public class QuestResultSubSceneManager
	{
		/// <summary>
		/// Set only by SceneEndCallback, which Close_ passes to the current panel, so isSceneEnd
		/// reads true once that panel has finished closing.
		/// </summary>
		private bool isSceneEnd_ = false;
		private SCENE nowScene_;
		private SCENE nextScene_;
		private STATE sceneState_;
		private SceneType.ID reqScene_;
		private UIEventInvalidPanel eInvalidPanel_;
		private Transform uiQuestResult;
		/// <summary>
		/// Maps each SCENE value to its panel; UpdateInit adds SCENE.NULL with a null panel next to
		/// the real BATTLE_RESULT entry.
		/// </summary>
		private Dictionary<SCENE, UIQuestResult_Base> uiList_;

		public enum SCENE
		{
			NULL,
			BATTLE_RESULT,
		};

		/// <summary>
		/// instance_ must be assigned before Init() runs, because the static Init returns early
		/// while instance is null.
		/// </summary>
		private	QuestResultSubSceneManager()
		{
			instance_ = this;
			Init();
		}
		static private	QuestResultSubSceneManager instance_	= null;

		//-------------------------------------------------
		//	静的メソッド
		//-------------------------------------------------
		static public string MSG_NEXT
		{
			get
			{
				return MsgManager.GetText( "MSG_ID_SYS_BUTTON_NEXT", MsgType.ID.MSG_TYPE_SYSTEM );
			}
		}
		static public string MSG_RANK_EXP
		{
			get
			{
				return MsgManager.GetText( "MSG_ID_SYS_RESULT_RANK_EXP", MsgType.ID.MSG_TYPE_QUEST );
			}
		}
		static public string MSG_CLEAR_REWARD
		{
			get
			{
				return MsgManager.GetText( "MSG_ID_SYS_RESULT_CLEAR_REWARD", MsgType.ID.MSG_TYPE_QUEST );
			}
		}
		static public string MSG_TOTAL_REWARD
		{
			get
			{
				return MsgManager.GetText( "MSG_ID_SYS_RESULT_TOTAL_REWARD", MsgType.ID.MSG_TYPE_QUEST );
			}
		}
		static public string MSG_STEP_REWARD
		{
			get
			{
				return MsgManager.GetText( "MSG_ID_SYS_RESULT_STEP_REWARD", MsgType.ID.MSG_TYPE_QUEST );
			}
		}
		static public string MSG_BATTLE_RESULT
		{
			get
			{
				return MsgManager.GetText( "MSG_ID_QUEST_RESULT_TITLE", MsgType.ID.MSG_TYPE_QUEST );
			}
		}
		static public string MSG_FRIEND_APPLY
		{
			get
			{
				return MsgManager.GetText( "MSG_ID_SYS_MESSAGE_TITLE_FRIEND_APPLY", MsgType.ID.MSG_TYPE_SYSTEM );
			}
		}
		static public string MSG_FRIEND_REQUEST
		{
			get
			{
				return MsgManager.GetText( "MSG_ID_SYS_REQ_RECV_CAPTION_INVITE", MsgType.ID.MSG_TYPE_SYSTEM );
			}
		}
		static public string MSG_FRIEND_INVITE
		{
			get
			{
				return MsgManager.GetText( "MSG_ID_SYS_INVITE_SUPPORT_GUEST", MsgType.ID.MSG_TYPE_SYSTEM );
			}
		}
		static public string MSG_CLOSE
		{
			get
			{
				return MsgManager.GetText( "MSG_ID_SYS_BUTTON_CLOSE", MsgType.ID.MSG_TYPE_SYSTEM );
			}
		}
		static public string MSG_ERROR_TITLE
		{
			get
			{
				return MsgManager.GetText( "MSG_ID_SYS_NAME_ENTRY_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM );
			}
		}
		static public string MSG_ERROR_WINDOW
		{
			get
			{
				return MsgManager.GetText( "MSG_ID_SYS_ERROR_WINDOW", MsgType.ID.MSG_TYPE_SYSTEM );
			}
		}
		static public string MSG_ERROR_FRIEND_OVER
		{
			get
			{
				return MsgManager.GetText( "MSG_ID_SYS_REQ_RECV_GUILD_MEMBER_OVER", MsgType.ID.MSG_TYPE_SYSTEM );
			}
		}
		static public string MSG_ERROR_FRIEND_OVER_TARGET
		{
			get
			{
				return MsgManager.GetText( "MSG_ID_SYS_REQ_SEND_GUILD_MEMBER_OVER", MsgType.ID.MSG_TYPE_SYSTEM );
			}
		}

		//初期化
		static public void Init()
		{
			// Does nothing before Create has run or after Destroy has cleared the instance.
			if ( instance == null )
				return;
			instance.Init_();
		}
		private void Init_()
		{
			// A new dictionary each time means UpdateInit's Add calls do not clash with keys from
			// an earlier run.
			uiList_ = new	Dictionary<SCENE, UIQuestResult_Base>();
			sceneState_ = STATE.INIT;
		}

		//インスタンス生成
		static public QuestResultSubSceneManager Create()
		{
			// Returns the existing instance if there is one, so repeated calls share one manager.
			if ( instance == null )
				return	new	QuestResultSubSceneManager();
			return	instance;
		}

		//終了処理
		static public void Close()
		{
			if ( instance == null )
				return;
			instance.Close_();
		}
		public void Close_()
		{
			// Lookup uses nowScene_ as it stands when Close is called; the callback fires once the
			// panel reports its close has finished.
			uiList_[nowScene_].Close( SceneEndCallback );
		}

		//!	「場所切り替え時の開放時」の全開放
		static public void Destroy()
		{
			if ( instance == null )
				return;
			instance.Destroy_();
		}
		private void Destroy_()
		{
			nowScene_	= SCENE.NULL;
			sceneState_	= STATE.NULL;
			eInvalidPanel_ = null;

			uiQuestResult = null;

			// Clearing the list and then instance_ makes later static calls no-ops, and the next
			// Create starts over in STATE.INIT.
			uiList_.Clear();
			instance_ = null;
		}


		//更新
		static public void Update()
		{
			if ( instance == null )
				return;
			instance.Update_();
		}
		void Update_()
		{
			// INIT runs setup once and PLAY runs per frame; NULL, set by Destroy_, and END are
			// idle.
			switch ( sceneState_ )
			{
			case	STATE.INIT	:UpdateInit();	break;
			case	STATE.PLAY	:UpdatePlay();	break;
			case	STATE.NULL			:
			default				:	break;
			}

			return;
		}

		private	enum	STATE
		{
			NULL,
			INIT,
			PLAY,
			END,
		};

		//初期化更新
		void UpdateInit()
		{
			// Looks up the scene objects by name, so it only works once the result scene with
			// these objects has loaded.
			uiQuestResult = GameObject.Find( "UIQuestResult" ).transform;
			//リストに登録
			uiList_.Add( SCENE.NULL, null );
			uiList_.Add( SCENE.BATTLE_RESULT,	uiQuestResult.FindChild( "UIBattleResult" ).GetComponent<UIBattleResult>() );

			nowScene_	= SCENE.BATTLE_RESULT;

			eInvalidPanel_ = GameObject.Find("panelXX_EventBlocker").GetComponent<UIEventInvalidPanel>();

			// The state changes to PLAY before the panel is created, so the lookups and Add calls
			// above run only once per Init_.
			sceneState_ = STATE.PLAY;
			uiList_[nowScene_].Create();
		}

		//プレイ中
		void UpdatePlay()
		{
			// Both cases are empty, so in PLAY each frame does no work and all changes come from
			// ChangeSubScene or ChangeScene.
			switch ( nowScene_ )
			{
			case	SCENE.NULL:	break;
			case	SCENE.BATTLE_RESULT:	break;
			}

			return;
		}

		static public void ChangeScene( SceneType.ID _toScene )
		{
			instance.reqScene_ = _toScene;
			// Raises the input blocker above the UI depth before asking SceneManager to change
			// scene, so taps are ignored during the switch.
			instance.eInvalidPanel_.EventBlock(UIDepth.PANEL.UI+1);
			SceneManager.ReqNextScene(instance.reqScene_);
		}

		static public void ChangeSubScene( SCENE _toScene )
		{
			instance.nextScene_ = _toScene;
			// Blocks input at UI+1 until ChangeSubScene_Callback lowers it again after the next
			// panel is created.
			instance.eInvalidPanel_.EventBlock(UIDepth.PANEL.UI+1);

			// The swap to nextScene_ is delayed until the current panel's Close calls back.
			instance.uiList_[instance.nowScene_].Close( instance.ChangeSubScene_Callback);
		}

		void ChangeSubScene_Callback()
		{
			// nextScene_ is reset to NULL so a leftover request is not reused.
			nowScene_ = nextScene_;
			nextScene_ = SCENE.NULL;

			instance.uiList_[instance.nowScene_].Create();
			// Dropping the blocker to BG-1 puts it below the UI so taps reach the new panel again.
			instance.eInvalidPanel_.EventBlock(UIDepth.PANEL.BG-1);
		}

	//----------------
	//	参照
	//----------------
		//	static singleton
		static private	QuestResultSubSceneManager	instance
		{
			get	{ return	instance_;	}
		}
		void	SceneEndCallback()	{	isSceneEnd_   = true;	}

		public	static	IEnumerator	WaitForSeconds(	float	_second, EventDelegate.Callback _callback )	{	yield return	new	WaitForSeconds ( _second );	_callback();	}
		/// <summary>
		/// Counts one yield per frame before the callback; for example _frame 3 yields three times
		/// and then calls, while 0 or less calls on the first step.
		/// </summary>
		public	static	IEnumerator	WaitForFrame(	int	_frame, EventDelegate.Callback _callback )	{	
			int	frame	= 0;
			while ( frame < _frame )	{	yield return	0;	frame++;	}	
			_callback();
		}

		//	public
		static public bool				isSceneEnd		{	get	{	return	instance.isSceneEnd_;		}	}
		/// <summary>
		/// Gives other code the blocker found in UpdateInit, which stays null until the first
		/// Update has run.
		/// </summary>
		static public UIEventInvalidPanel	eInvalidPanel		{	get	{	return	instance.eInvalidPanel_;	}	}
	}
}
