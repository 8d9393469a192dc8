/*
 * Runs the title screen as a small state machine kept in step_.subStep. Sub-step 0 picks what
 * comes next: 1 shows the terms window, 2 asks for a new name, and 3 waits for a tap on the title.
 * The window callbacks return to sub-step 0 so the choice is made again. Nothing happens until
 * message text has finished loading, and a tap moves to the prologue or to home, based on the
 * prologue flag.
 */
using SolviVik;
using UnityEngine;

namespace Sollanex
{
	//タイトルシーンクラス
	public class TitleScene : SceneBase
	{
		/// <summary>
		/// Holds the id of the open window; -1 means none, and the callbacks set it back to -1 so a
		/// new window can open.
		/// </summary>
		private int winInnerID_ = -1;

		private UITitle uiTitle_;
		/// <summary>
		/// Set when the terms are accepted, so sub-step 0 does not pick 1 again while the prologue
		/// flag is still unset.
		/// </summary>
		private bool isConditionOK_;
		
		public TitleScene()
		{
			//必要なシーン名を登録すると同時に読み込む
			ApplicationLoadLevelAsync(SceneName.Title);
		}
		
		//delete前処理
		public override void Destroy()
		{
		}
		
		//！！初期化系処理（ここから）！！
		public override void Init()
		{
		}
		//！！初期化系処理（ここまで）！！
		
		//更新
		public override bool Update()
		{
			// A reload request from SceneManager is handled before the completeness check, so the
			// wait below covers the reloaded text.
			if ( SceneManager.isReqMsgReload )
			{
				MsgManager.Reload();
				SceneManager.isReqMsgReload = false;
			}

			// Returns false while text is still loading, so the scene can neither end nor go on to
			// later steps.
			if ( !MsgManager.IsComplete() ) return	false;

			// Sets isEnd_ but does not return, so the steps below still run on this frame.
			if ( isReqEnd_ )
			{
				isEnd_	= true;
			}

			//	ゲーム開始にしか反応しなくていいので、インスタンスを受けられなかった時は生成しなおしません
			if (null == uiTitle_)
			{
				// Looks up the title object once; if it is missing, uiTitle_ stays null and
				// sub-step 3 never reacts to a tap.
				GameObject title		= GameObject.Find( "title_01" );
				uiTitle_		= title != null ? title.AddComponent<UITitle>() : null;
			}
			// Order of choice: terms first, if the prologue has not been seen and the terms are
			// not accepted; then a required name change; otherwise wait for a tap. Later checks
			// run on the same frame, so the chosen step begins at once.
			if ( step_.IsSubStep(0) )
			{
				if (!Work.flag.GetFlag( UserFlagID.ID.USER_FLAG_SCENARIO_PROLOGUE ) && !isConditionOK_)
					step_.subStep	= 1;
				else if (Work.flag.GetFlag( LocalFlagID.ID.LOCAL_FLAG_FORCE_NAME_CHAGE_REQUEST ))
					step_.subStep	= 2;
				else
					step_.subStep	= 3;
			}
			if ( step_.IsSubStep(1) )
			{
				// The -1 check keeps the terms window from opening again every frame while it is
				// on screen.
				if (winInnerID_ == -1)
				{
					// Japanese language settings pick one address and all others pick the other;
					// the button text and callback are the same for both.
					if(Work.config.IsLangType(LangType.ID.MSG_LANG_TYPE_JPN))
						winInnerID_	= UIInfoWindow.Open(
															UIInfoWindow.BTN_MODE.ONE,
															"http://www.studio-terms.example/conditions/",
															MsgManager.GetText( "MSG_ID_SYS_BUTTON_AGREE" , MsgType.ID.MSG_TYPE_SYSTEM ),
															OnConditionOK
						                                  );
					else
						winInnerID_	= UIInfoWindow.Open(
															UIInfoWindow.BTN_MODE.ONE,
						                                    "http://www.studio-terms.example/en/conditions/",
						                                    MsgManager.GetText( "MSG_ID_SYS_BUTTON_AGREE" , MsgType.ID.MSG_TYPE_SYSTEM ),
						                                    OnConditionOK
						                                    );
				}
			}
			if ( step_.IsSubStep(2) )
			{
				// Opens the name window only if no window id is stored, so it appears once until
				// OnSetNameCB runs.
				if( 0 > winInnerID_ )
				{
					string strTitle = MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
					string strNotes1 = MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_NOTES1", MsgType.ID.MSG_TYPE_SYSTEM);
					string strNotes2 = MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_NOTES2", MsgType.ID.MSG_TYPE_SYSTEM);
					winInnerID_ = UIInputNameWindow.Open(strTitle, strNotes1, strNotes2, OnSetNameCB);
				}
			}
			if ( step_.IsSubStep(3) )
			{
				if ( uiTitle_ != null && uiTitle_.isClick )
				{
					// A player who has not seen the prologue goes to the prologue demo; otherwise
					// the opening flag is set before going home.
					if (!Work.flag.GetFlag( UserFlagID.ID.USER_FLAG_SCENARIO_PROLOGUE ))
						SceneManager.ReqNextScene( SceneType.ID.PROLOGUE_DEMO );	
					else
					{
						Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_SCENARIO_OPENING, true );
						SceneManager.ReqNextScene( SceneType.ID.HOME );	
					}
				}
			}
			return	isEnd;
		}

		/// <summary>
		/// Going back to sub-step 0 lets the next frame go on to name entry or the title tap.
		/// </summary>
		void OnConditionOK(EventBase _eb) { step_.subStep = 0; isConditionOK_ = true; winInnerID_= -1; }

		void OnSetNameCB(EventBase _e)
		{
			step_.subStep = 0;
	        // Clears the name-change request so sub-step 0 then goes on to sub-step 3.
	        Work.flag.SetFlag(LocalFlagID.ID.LOCAL_FLAG_FORCE_NAME_CHAGE_REQUEST, false);
			winInnerID_= -1;
		}
	}
}
