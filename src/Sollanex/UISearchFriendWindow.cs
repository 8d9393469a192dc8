/*
 * Turns a two-button message window into an input box for searching a friend by numeric ID.
 * CreateUI adds a trigger collider and a UIInput over the background sprite, and submitting text
 * stores it and enables the right button. A click on either button records the event name,
 * disables input and moves to VERIFY. There the left button cancels, a numeric entry calls back
 * and closes, and anything else opens a nested error dialog, after which input resumes. GetID
 * returns the entered text.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	public class UISearchFriendWindow : UIMessageWindow
	{
		/// <summary>
		/// UIウィンドウファイル
		/// </summary>
		private static readonly string UI_MESSAGE_WINDOW_S_FILE = "Prefab/ui/window/PH_window_id";
		//----------------------------------------------------------------------
		/// <summary>名前文言種別</summary>
		private enum STAY_SUB
		{
			NOP,
			INPUT_NAME,
			VERIFY,
			ERROR,
		}
		//----------------------------------------------------------------------
		private BoxCollider boxCol_;
		/// <summary>UIInput</summary>
		private UIInput uiInput_;
		/// <summary>名前文言データ</summary>
		private string strName_ = string.Empty;
		/// <summary>内部ウィンドウID</summary>
		private int uiInnerID_ = -1;
		/// <summary>エラー文言</summary>
		private string strError_ = string.Empty;
		/// <summary>内部イベント名</summary>
		private string eventName_ = string.Empty;
		
		private static readonly int NAME_LEN_MIN = 8;
		/// <summary>
		/// Becomes the input's character limit in CreateUI.
		/// </summary>
		private static readonly int NAME_LEN_MAX = 16;
		/// <summary>
		/// 生成
		/// </summary>
		/// <param name="_strTitle">文言(タイトル)</param>
		/// <param name="_strText">文言(ボディ)</param>
		/// <param name="_strBtn1">文言(ボタン1)</param>
		/// <param name="_strBtn2">文言(ボタン2)</param>
		/// <param name="_eventCB">ボタンが押されたときに飛んでくるCB</param>
		/// <returns>UIディレクタID</returns>
		public static int Open(
			string _strTitle,
			string _strText,
			string _strBtn1,
			string _strBtn2,
			EventBase.EventCB _eventCB)
		{
			//------------------------------------
			UIParam param = new UIParam();
			param.Init(
					   UIName.ID.SEARCH_FRIEND_WINDOW,
					   UI_MESSAGE_WINDOW_S_FILE,
					   typeof(UISearchFriendWindow),
					   "panel20_UI",
					   null);			
			param = UISearchFriendWindow.Open_(param,
									   0.0f,
									   0.0f,
									   UIMessageWindow.BTN_MODE.TWO,
									   _strTitle,
									   _strText,
									   _strBtn1,
									   _strBtn2,
									   false,
									   true,
									   _eventCB);
			// Set after Open_ so it replaces any leading depth that Open_ assigned.
			param.depthFirst_ = 100;
			return UIManager.CreateUI(param);
		}
		/// <summary>
		/// 滞留
		/// </summary>
		/// <remarks>
		/// ボタンの入力を処理する
		/// </remarks>
		protected override void UpdateStay ()
		{
			// テキスト入力を受け付ける状態にする
			if(step_.IsSubStep((int)STAY_SUB.NOP))
			{
				// Only the left button works until an ID is submitted, when OnSubmitEvent enables
				// the right one.
				uiBtnL_.isEnableBtn = true;
				uiBtnR_.isEnableBtn = false;
				
				// あり得ないけど入力終了イベント来ないと困るので
				boxCol_.enabled = true;
				
				// INPUT_NAME has no handler here. The window waits until a click in OnClickEvent
				// moves it to VERIFY.
				step_.subStep = (int)STAY_SUB.INPUT_NAME;
			}
			// 入力された、あるいは入力を棄却した文言について
			// オーダが規定外でないかを調べる
			if(step_.IsSubStep((int)STAY_SUB.VERIFY))
			{
				// 棄却したね
				if(eventName_ == UIMessageWindow.UI_BTN_L_EVENT_NAME)
				{
					// The callback runs before strName_ is cleared, so GetID inside it still
					// returns the typed text; afterwards it returns empty.
					if(null != funcCB_)
					{
						EventBase e = new EventBase(this.eventName_);
						funcCB_(e);
					}
					strName_ = string.Empty;
					step_.step = (int)STEP.CLOSE;
					return;
				}
				else
				{
					int id = 0;
					// Only text that parses as an int passes, for example "12345678". Empty text,
					// "12a", or a 16-digit number beyond the int range fails, while a signed value
					// such as "-5" passes.
					if(!int.TryParse(strName_, out id))
					{
						strError_ = MSG_FRIEND_NOT_FOUND;
						step_.subStep = (int)STAY_SUB.ERROR;
					}
					else
					{
						if(null != funcCB_)
						{
							EventBase e = new EventBase(this.eventName_);
							funcCB_(e);
						}
						step_.step = (int)STEP.CLOSE;
						return;
					}
				}
			}
			// NG、何かしらダイアログを出してNAMEに戻る
			if(step_.IsSubStep((int)STAY_SUB.ERROR))
			{
				// The first ERROR frame opens a one-button dialog and keeps its id. Later frames
				// poll until that dialog is closed.
				if(0 > uiInnerID_)
				{
					uiInnerID_ = UIMessageWindow.Open(
						UIMessageWindow.BTN_MODE.ONE, 
						MSG_ERROR_TITLE, 
						strError_, 
						MSG_OK,
						string.Empty,
						null);
				}
				else if(UIWindowBase.IsClosed(uiInnerID_))
				{
					// Resetting the id lets the next error open a fresh dialog, and re-enabling
					// the collider resumes text entry.
					uiInnerID_ = -1;
					uiBtnC_.isEnableBtn = false;
					boxCol_.enabled = true;
					step_.subStep = (int)STAY_SUB.INPUT_NAME;
				}
			}
			
			if(isDirty)
			{
				// Applies pending text changes, the same way the base STAY step does.
				UpdateWindow();
			}
		}
		protected override void CreateUI()
		{
			base.CreateUI();
			
			strName_ = string.Empty;
			
			if(null != labelText_)
			{
				// The body label becomes a single clamped line that shows the typed ID.
				labelText_.maxLineCount = 1;
				labelText_.overflowMethod = UILabel.Overflow.ClampContent;
			}
			// UIInput用のタッチデバイス
			UISprite sp = transform.SafeGetComponentInChildren<UISprite>("img_bg");
			if(null != sp)
			{
				// The trigger covers the sprite's full size. It stays disabled until the first
				// STAY frame enables it.
				boxCol_ = sp.gameObject.AddComponent<BoxCollider>();
				boxCol_.isTrigger = true;
				boxCol_.size = new Vector3(
					(float)sp.width, (float)sp.height, 0.0f);
				boxCol_.enabled = false;
				
				uiInput_ = sp.gameObject.AddComponent<UIInput>();
				// Typed text is written into the body label, replacing the body message.
				uiInput_.label = labelText_;
				uiInput_.inputType = UIInput.InputType.Standard;
				uiInput_.onReturnKey = UIInput.OnReturnKey.Default;
				// A number pad is requested but validation is None, so non-digit text can still
				// arrive; VERIFY rejects it.
				uiInput_.keyboardType = UIInput.KeyboardType.NumberPad;
				uiInput_.hideInput = false;
				uiInput_.selectAllTextOnFocus = false;
				uiInput_.validation = UIInput.Validation.None;
				uiInput_.characterLimit = NAME_LEN_MAX;
				EventDelegate.Add(uiInput_.onChange, OnChangeEvent);
				EventDelegate.Add(uiInput_.onSubmit, OnSubmitEvent);
				uiInput_.defaultText = MSG_FRIEND_SEARCH;
				// strName_ was just emptied, so the value is null and the defaultText placeholder
				// shows.
				uiInput_.value = 0 < strName_.Length? strName_ : null;
			}
			
			// Fixes the vertical position, overriding the y of 0 passed through Open_.
			transform.SetLocalPositionY(200.0f);
		}
		/// <summary>ボタンオンイベントアクション</summary>
		protected override void OnClickEvent(SolviVik.EventBase _e)
		{
			eventName_ = _e.name;
			
			// Disabling the collider stops further typing while VERIFY decides.
			boxCol_.enabled = false;
			step_.subStep = (int)STAY_SUB.VERIFY;
		}
		private void OnChangeEvent()
		{
		}
		private void OnSubmitEvent()
		{
			// UIInput.current is the input that raised the submit event. Only after this can the
			// right button be pressed.
			strName_ = UIInput.current.value;
			uiBtnR_.isEnableBtn = true;
		}
		
		/// <summary>
		/// Each of these properties looks up its text again on every read.
		/// </summary>
		private static string MSG_ERROR_TITLE
		{
			get { return MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM); }
		}
		private static string MSG_OK
		{
			get{ return MsgManager.GetText("MSG_ID_SYS_BUTTON_OK", MsgType.ID.MSG_TYPE_SYSTEM); }
		}
		private static string MSG_FRIEND_NOT_FOUND
		{
			get{ return MsgManager.GetText("MSG_ID_SYS_SEARCH_FRIEND_NOT_FOUND", MsgType.ID.MSG_TYPE_SYSTEM); }
		}
		private static string MSG_FRIEND_SEARCH
		{
			get{ return MsgManager.GetText("MSG_ID_SYS_FRIEND_SEARCH_TEXT", MsgType.ID.MSG_TYPE_SYSTEM); }
		}
		
		
		/// <summary>
		/// Returns the raw typed text, not the parsed number. It is empty after a cancel.
		/// </summary>
		public string GetID()
		{
			return strName_;
		}
	}
}
