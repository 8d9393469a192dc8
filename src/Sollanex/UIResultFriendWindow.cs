/*
 * Builds a post-quest window about a support friend, showing the friend's leader card, a title, a
 * body text and either one centre button or two side buttons. Open builds the texts from message
 * ids, switches to two buttons with an invite label when the player is not yet a friend, and packs
 * everything into the UIParam through Open_ before calling UIManager.CreateUI. When UpdateInit
 * runs, CreateUI reads those keys back, finds the labels and button anchors, fills any empty
 * anchor with a button prefab, and routes all three buttons to OnClickEvent. The string setters
 * only mark the window dirty. The OPEN, STAY and CLOSE updates then push the stored strings to the
 * widgets through UpdateWindow.
 */
using UnityEngine;
using System;
using SolviVik;

namespace Sollanex
{
	public class UIResultFriendWindow : UIWindowBase
	{
		
		/// <summary>
		/// In CreateUI, TWO shows the left and right buttons and ONE shows only the centre one.
		/// NONE matches neither, so no button is shown.
		/// </summary>
		public enum BTN_MODE
		{
			NONE,
			ONE,
			TWO
		}
		
		public enum BTN_TYPE
		{
			OK,
			NG
		}
		
		//----------------------------------------------------------------------
		/// <summary>
		/// UIウィンドウファイル
		/// </summary>
		private static readonly string UI_RESULT_WINDOW_FILE = "Prefab/ui/window/PH_quest_result_guild_root";
		/// <summary>
		/// UIボタンファイル(OK)
		/// </summary>
		protected static readonly string UI_BTN_DECIDE_FILE = "Prefab/ui/btn/PH_btn_common";
		/// <summary>
		/// UIボタンファイル(CANCEL)
		/// </summary>
		protected static readonly string UI_BTN_CANCEL_FILE = "Prefab/ui/btn/PH_btn_common1";
		/// <summary>
		/// Used for the right anchor when it is empty, and queued by Open_ next to the decide
		/// prefab.
		/// </summary>
		protected static readonly string UI_BTN_INVITE_FILE = "Prefab/ui/btn/PH_btn_invite";
		//----------------------------------------------------------------------
		/// <summary>
		/// モード
		/// </summary>
		protected BTN_MODE btnMode_ = BTN_MODE.ONE;
		//----------------------------------------------------------------------
		//----------------------------------------------------------------------
		/// <summary>
		/// BTNタイプ(R)
		/// </summary>
		protected BTN_TYPE btnTypeR_ = BTN_TYPE.OK;
		/// <summary>
		/// BTNタイプ(C)
		/// </summary>
		protected BTN_TYPE btnTypeC_ = BTN_TYPE.OK;
		/// <summary>
		/// BTNタイプ(L)
		/// </summary>
		protected BTN_TYPE btnTypeL_ = BTN_TYPE.NG;
		//----------------------------------------------------------------------
		/// <summary>
		/// UIラベル(タイトル)
		/// </summary>
		protected UILabel labelTitle_;
		/// <summary>
		/// UIラベル(ボディ)
		/// </summary>
		protected UILabel labelText_;
		/// <summary>
		/// UIゲームオブジェクトボタンL
		/// </summary>
		protected GameObject goLBtnL_;
		/// <summary>
		/// UIゲームオブジェクトボタンR
		/// </summary>
		protected GameObject goLBtnR_;
		/// <summary>
		/// UIゲームオブジェクトボタンC
		/// </summary>
		protected GameObject goLBtnC_;
		/// <summary>
		/// カードオブジェクト
		/// </summary>
		protected CardWork fLeader_;
		/// <summary>
		/// Anchor on which CreateUI builds the card sprite for the leader card passed under
		/// "friend".
		/// </summary>
		protected Transform goLCard_;
		/// <summary>
		/// UIボタンコンポーネントL
		/// </summary>
		protected UIBtnBase uiBtnL_;
		/// <summary>
		/// UIボタンコンポーネントR
		/// </summary>
		protected UIBtnBase uiBtnR_;
		/// <summary>
		/// UIボタンコンポーネントC
		/// </summary>
		protected UIBtnBase uiBtnC_;
		/// <summary>
		/// ボタン選択時のコールバック
		/// (ねくすと置き換え用)
		/// </summary>
		protected EventBase.EventCB			funcCB_;
		//----------------------------------------------------------------------
		/// <summary>
		/// 文言(タイトル)
		/// </summary>
		protected string strTitle_ = string.Empty;
		/// <summary>
		/// 文言(ボディ)
		/// </summary>
		protected string strText_ = string.Empty;
		/// <summary>
		/// 文言(Lボタン)
		/// </summary>
		protected string strBtnL_ = string.Empty;
		/// <summary>
		/// 文言(Rボタン)
		/// </summary>
		protected string strBtnR_ = string.Empty;
		/// <summary>
		/// 文言(Cボタン)
		/// </summary>
		protected string strBtnC_ = string.Empty;
		//----------------------------------------------------------------------
		/// <summary>
		/// 自動クローズフラグ
		/// </summary>
		protected bool	isAutoClose_ = true;
		//----------------------------------------------------------------------
		/// <summary>
		/// データ更新フラグ
		/// </summary>
		protected bool	isDirty_ = false;
		//----------------------------------------------------------------------
		//----------------------------------------------------------------------
		//----------------------------------------------------------------------
		/// <summary>
		/// UIパラメータキー(モード)
		/// </summary>
		public static string UI_BTN_MODE_PARAM_KEY = "btnMode";
		/// <summary>
		/// UIパラメータキー(タイトル)
		/// </summary>
		public static string UI_STR_TITLE_PARAM_KEY = "strTitle";
		/// <summary>
		/// UIパラメータキー(ボディ)
		/// </summary>
		public static string UI_STR_TEXT_PARAM_KEY = "strText";
		/// <summary>
		/// UIパラメータキー(ボタン1)
		/// </summary>
		public static string UI_STR_BTN_1_PARAM_KEY = "strBtn1";
		/// <summary>
		/// UIパラメータキー(ボタン2)
		/// </summary>
		public static string UI_STR_BTN_2_PARAM_KEY = "strBtn2";
		/// <summary>
		/// UIパラメータキー(ボタン)
		/// </summary>
		public static string UI_BTN_CB_PARAM_KEY = "cbBtn";
		//----------------------------------------------------------------------
		/// <summary>
		/// イベント名文言(ボタンL)
		/// </summary>
		public static string UI_BTN_L_EVENT_NAME = "MSG_WIN_BTN_L";
		/// <summary>
		/// イベント名文言(ボタンR)
		/// </summary>
		public static string UI_BTN_R_EVENT_NAME = "MSG_WIN_BTN_R";
		/// <summary>
		/// イベント名文言(ボタンC)
		/// </summary>
		public static string UI_BTN_C_EVENT_NAME = "MSG_WIN_BTN_C";
		//----------------------------------------------------------------------
		/// <summary>
		/// 生成
		/// </summary>
		public static int Open(bool _isFriend, int _getGP, FriendWork _fw, EventBase.EventCB _eventCB)
		{
			//------------------------------------
			UIResultFriendWindow.BTN_MODE uiMode = UIResultFriendWindow.BTN_MODE.ONE;
			//------------------------------------
			string str0 = MsgManager.GetText("MSG_ID_SYS_SUPPORT_FRIEND", MsgType.ID.MSG_TYPE_SYSTEM);
			// The friend's name fills the name placeholder of the title text.
			str0 = MsgManager.ReplaceName(str0, new string[] { _fw.name });
			string str1 = MsgManager.GetText("MSG_ID_SYS_SEND_THX_GIFT_FOR_SUPPORT_FRIEND", MsgType.ID.MSG_TYPE_SYSTEM);
			// The item is created only to get its display name for the body text.
			ItemWork iw = new ItemWork("ITEM_ID_100008_00");
			str1 = MsgManager.ReplaceName(str1, new string[] { iw.GetItemName() });
			// The GP amount fills the number placeholder after the item name has been filled in.
			str1 = MsgManager.ReplaceNum(str1, new int[] { _getGP });
			string str2 = MsgManager.GetText("MSG_ID_SYS_BUTTON_NEXT", MsgType.ID.MSG_TYPE_SYSTEM);
			// This stays empty for a friend, because in ONE mode only the centre button shows and
			// it takes button 1's text.
			string str3 = string.Empty;
			//------------------------------------
			if (!_isFriend)
			{
				// For a non-friend, the left button shows the "next" text and the right button
				// shows the invite text (button 2).
				uiMode = UIResultFriendWindow.BTN_MODE.TWO;
				str3 = MsgManager.GetText("MSG_ID_SYS_BUTTON_INVITE_FRIEND", MsgType.ID.MSG_TYPE_SYSTEM);
			}
			//------------------------------------
			UIParam param = new UIParam();
			param.Init(UIName.ID.QUEST_RESULT_FRIEND,
					   UI_RESULT_WINDOW_FILE,
					   typeof(UIResultFriendWindow),
					   "panel20_UI",
					   null);
			// The leader card is picked by idxLeader from the friend's deck. It is set after Init
			// so CreateUI can read it.
			param.param_["friend"] = _fw.deck.listCard[_fw.deck.idxLeader];
			// Calls the overload without depth, with multi-open and fade both on.
			param = UIResultFriendWindow.Open_(param,
											   0.0f,
											   0.0f,
											   uiMode,
											   str0,
											   str1,
											   str2,
											   str3,
											   true,
											   true,
											   _eventCB);
			return UIManager.CreateUI(param);
		}	
		/// <summary>
		/// パラメータ封入用関数
		/// </summary>
		/// <param name="_uiP">UIパラメーター</param>
		/// <param name="_btnMode">モード</param>
		/// <param name="_strTitle">文言(タイトル)</param>
		/// <param name="_strText">文言(ボディ)</param>
		/// <param name="_strBtn1">文言(ボタン1)</param>
		/// <param name="_strBtn2">文言(ボタン2)</param>
		/// <param name="_isMulti">マルチ起動フラグ</param>
		/// <param name="_isUseFade">フェードを使用するフラグ</param>
		/// <param name="_eventCB">ボタンが押されたときに飛んでくるCB</param>
		/// <returns>UIパラメーター</returns>
		protected static UIParam Open_(UIParam _uiP,
									   float _x,
									   float _y,
									   BTN_MODE _btnMode,
									   string _strTitle,
									   string _strText,
									   string _strBtn1,
									   string _strBtn2,
									   bool _isMulti,
									   bool _isUseFade,
									   EventBase.EventCB _eventCB)
		{
			// Forwards with a leading depth of 0.
			return Open_(_uiP, _x, _y, _btnMode, _strTitle, _strText, _strBtn1, _strBtn2,
						 _isMulti, 0, _isUseFade, _eventCB);
		}
		
		/// <summary>
		/// パラメータ封入用関数(前空きDepthあり)
		/// </summary>
		/// <param name="_uiP">UIパラメーター</param>
		/// <param name="_btnMode">モード</param>
		/// <param name="_strTitle">文言(タイトル)</param>
		/// <param name="_strText">文言(ボディ)</param>
		/// <param name="_strBtn1">文言(ボタン1)</param>
		/// <param name="_strBtn2">文言(ボタン2)</param>
		/// <param name="_isMulti">マルチ起動フラグ</param>
		/// <param name="_depthFirst">前空きDepth</param>
		/// <param name="_isUseFade">フェードを使用するフラグ</param>
		/// <param name="_eventCB">ボタンが押されたときに飛んでくるCB</param>
		/// <returns>UIパラメーター</returns>
		protected static UIParam Open_(UIParam _uiP,
									   float _x,
									   float _y,
									   BTN_MODE _btnMode,
									   string _strTitle,
									   string _strText,
									   string _strBtn1,
									   string _strBtn2,
									   bool _isMulti,
									   int _depthFirst,
									   bool _isUseFade,
									   EventBase.EventCB _eventCB)
		{
			// 非同期で生成するUIのファイル名
			_uiP.listURL_.Add(UI_BTN_DECIDE_FILE);

			// Queues both prefabs that CreateUI may instantiate; the cancel prefab is not queued.
			_uiP.listURL_.Add(UI_BTN_INVITE_FILE);
			
			// UI独自パラメータを封入
			_uiP.param_["x"] = _x;
			_uiP.param_["y"] = _y;
			//------------------------------------			
			_uiP.param_[UI_BTN_MODE_PARAM_KEY] = _btnMode;
			_uiP.param_[UI_STR_TITLE_PARAM_KEY] = _strTitle;
			_uiP.param_[UI_STR_TEXT_PARAM_KEY] = _strText;
			_uiP.param_[UI_STR_BTN_1_PARAM_KEY] = _strBtn1;
			_uiP.param_[UI_STR_BTN_2_PARAM_KEY] = _strBtn2;
			// The callback is stored only when given. Without it, CreateUI leaves funcCB_ null and
			// a click only closes the window when auto-close is on. The literal matches
			// UI_BTN_CB_PARAM_KEY.
			if (null != _eventCB)
			{
				_uiP.param_["cbBtn"] = _eventCB;
			}
			//------------------------------------
			// 汎用的なUIパラメータ以外の設定
			_uiP.isUseGoUI_ = true;
			_uiP.isMulti_ = _isMulti;
			_uiP.isUseFade_ = _isUseFade;
			_uiP.depthMin_ = -20;
			// The depth range is fixed at -20 to 80, and the leading depth comes from the caller.
			_uiP.depthMax_ = _uiP.depthMin_ + 100;
			_uiP.depthFirst_ = _depthFirst;
			return _uiP;
		}
		
		/// <summary>
		/// 文字列設定用プロパティ
		/// </summary>
		public string strTitle
		{
			// Setters only store the text and set the dirty flag. The widgets change on the next
			// OPEN, STAY or CLOSE frame.
			set {
				strTitle_ = value;
				isDirty_ = true;
			}
		}
		public string strText
		{
			set {
				strText_ = value;
				isDirty_ = true;
			}
		}
		public string strBtnL
		{
			set {
				strBtnL_ = value;
				isDirty_ = true;
			}
		}
		public string strBtnR
		{
			set {
				strBtnR_ = value;
				isDirty_ = true;
			}
		}
		public string strBtnC
		{
			set {
				strBtnC_ = value;
				isDirty_ = true;
			}
		}
		
		/// <summary>
		/// 自動クローズ設定
		/// </summary>
		public bool isAutoClose
		{
			// With auto-close off, a click leaves the window in STAY, so closing is left to other
			// code.
			set {
				isAutoClose_ = value;
			}
		}
		
		/// <summary>
		/// ダーティフラグ
		/// </summary>
		public bool isDirty
		{
			get { return isDirty_; }
		}

		/// <summary>初期化</summary>
		protected override void UpdateInit()
		{
			CreateUI();
			base.UpdateInit();

		}
		/// <summary>オープン</summary>
		protected override void UpdateOpen()
		{
			base.UpdateOpen();
			
			// The base open step runs first, then any pending text changes are applied.
			if(isDirty)
			{
				UpdateWindow();
			}
		}

		/// <summary>滞留</summary>
		protected override void UpdateStay()
		{
			// The buttons are enabled once, on the first STAY frame. The substep then moves past
			// NOP so this does not repeat.
			if(step_.IsSubStep((int)UIWindowBase.STAY_SUB.NOP))
			{
				if(null != uiBtnL_)
				{
					uiBtnL_.isEnableBtn = true;
				}
				if(null != uiBtnR_)
				{
					uiBtnR_.isEnableBtn = true;
				}
				if(null != uiBtnC_)
				{
					uiBtnC_.isEnableBtn = true;
				}
				
				++step_.subStep;
			}

			if(isDirty)
			{
				UpdateWindow();
			}
		}
		
		/// <summary>クローズ</summary>
		protected override void UpdateClose()
		{
			base.UpdateClose();
			
			if(isDirty)
			{
				UpdateWindow();
			}
		}
		
		/// <summary>
		/// Pushes all five strings, skipping any widget that is null, then clears the dirty flag.
		/// </summary>
		protected virtual void UpdateWindow()
		{
			SetUILabel(labelTitle_, strTitle_);
			SetUILabel(labelText_, strText_);
			SetUIBtn(uiBtnL_, strBtnL_);
			SetUIBtn(uiBtnR_, strBtnR_);
			SetUIBtn(uiBtnC_, strBtnC_);
			isDirty_ = false;
		}
		
		protected void SetUILabel(UILabel _label, string _str)
		{
			if(null == _label){ return; }
			_label.text = _str;
		}
		
		protected void SetUIBtn(UIBtnBase _btn, string _str)
		{
			if(null == _btn){ return; }
			_btn.SetText(_str);
		}
		
		/// <summary>
		/// Updates the label at once, bypassing the dirty flag. Storing strText_ as well keeps a
		/// later UpdateWindow from restoring the old body text.
		/// </summary>
		public void SetText(string _str)
		{
			strText_ = _str;
			SetUILabel(labelText_, _str);
		}
		
		/// <summary>ボタンオンイベントアクション</summary>
		protected virtual void OnClickEvent(SolviVik.EventBase _e)
		{
			// Clicks outside STAY are ignored, for example during opening or once closing has
			// begun.
			if(!step_.IsStep((int)STEP.STAY))
			{
				return;
			}
			
			if(null != funcCB_)
			{
				// The callback runs before the step changes, so it sees the window still in STAY.
				funcCB_(_e);
			}
			
			if(isAutoClose_)
			{
				step_.step = (int)STEP.CLOSE;
			}
		}
		
		/// <summary>UI作成</summary>
		protected virtual void CreateUI()
		{
			//------------------------------------
			if(param.ContainsKey(UI_BTN_MODE_PARAM_KEY))
			{
				// Every key is optional. A missing key leaves the field default: ONE mode, empty
				// strings and no callback.
				btnMode_ = (UIResultFriendWindow.BTN_MODE)param[UI_BTN_MODE_PARAM_KEY];
			}
			if(param.ContainsKey(UI_STR_TITLE_PARAM_KEY))
			{
				strTitle_ = (string)param[UI_STR_TITLE_PARAM_KEY];
			}
			if(param.ContainsKey(UI_STR_TEXT_PARAM_KEY))
			{
				strText_ = (string)param[UI_STR_TEXT_PARAM_KEY];
			}
			if(param.ContainsKey(UI_STR_BTN_1_PARAM_KEY))
			{
				// Button 1 text feeds both left and centre, since each mode shows only one of
				// them.
				strBtnL_ = (string)param[UI_STR_BTN_1_PARAM_KEY];
				strBtnC_ = (string)param[UI_STR_BTN_1_PARAM_KEY];
			}
			if(param.ContainsKey(UI_STR_BTN_2_PARAM_KEY))
			{
				strBtnR_ = (string)param[UI_STR_BTN_2_PARAM_KEY];
			}
			if(param.ContainsKey(UI_BTN_CB_PARAM_KEY))
			{
				funcCB_ = (EventBase.EventCB)param[UI_BTN_CB_PARAM_KEY];
			}
			
			//------------------------------------
			labelTitle_ = transform.SafeGetComponentInChildren<UILabel>("label_title");
			labelText_ = transform.SafeGetComponentInChildren<UILabel>("text");
			goLCard_ = transform.SafeFindChildren("L_card");
			// Open stores the leader card here. A value of another type becomes null through `as`.
			CardWork cw = param["friend"] as CardWork;
			// AddMissingComponent reuses an existing CardSprite rather than adding a second one.
			NGUITools.AddMissingComponent<CardSprite>(goLCard_.gameObject).CreateBundle(cw, CardSpriteBase.SIZE_TYPE.MEDIUM);
			goLBtnR_ = transform.SafeFindChildren("L_PH_btn_common_1").SafeGetGameObject();
			goLBtnL_ = transform.SafeFindChildren("L_PH_btn_common_0").SafeGetGameObject();
			goLBtnC_ = transform.SafeFindChildren("L_PH_btn_common_2").SafeGetGameObject();
			// Only an empty anchor gets a new button instance; an anchor that already has children
			// is used as it is. Left and centre get the decide prefab, and right gets the invite
			// prefab.
			if(0 >= goLBtnL_.transform.childCount)
			{
				goLBtnL_.transform.SafeAddChild(GameObjectUtil.SafeInstantiate(
					ResourceManager.GetRes<UnityEngine.Object>(UI_BTN_DECIDE_FILE)));
			}
			if(0 >= goLBtnR_.transform.childCount)
			{
				goLBtnR_.transform.SafeAddChild(GameObjectUtil.SafeInstantiate(
					ResourceManager.GetRes<UnityEngine.Object>(UI_BTN_INVITE_FILE)));
			}
			if(0 >= goLBtnC_.transform.childCount)
			{
				goLBtnC_.transform.SafeAddChild(GameObjectUtil.SafeInstantiate(
					ResourceManager.GetRes<UnityEngine.Object>(UI_BTN_DECIDE_FILE)));
			}
			// The button component goes on the object holding the first BoxCollider under each
			// anchor, so every button must carry a collider.
			uiBtnL_ = goLBtnL_.transform.SafeGetComponentInChildren<BoxCollider>().gameObject.
				SafeAddComponent<UIBtnBase>();
			uiBtnR_ = goLBtnR_.transform.SafeGetComponentInChildren<BoxCollider>().gameObject.
				SafeAddComponent<UIBtnBase>();
			uiBtnC_ = goLBtnC_.transform.SafeGetComponentInChildren<BoxCollider>().gameObject.
				SafeAddComponent<UIBtnBase>();
			goLBtnL_.SetActive( btnMode_.Equals(UIResultFriendWindow.BTN_MODE.TWO) );
			goLBtnR_.SetActive( btnMode_.Equals(UIResultFriendWindow.BTN_MODE.TWO) );
			goLBtnC_.SetActive( btnMode_.Equals(UIResultFriendWindow.BTN_MODE.ONE) );
			
			// All three buttons share one handler. The event name passed with each click tells
			// them apart for the callback.
			uiBtnL_.AddEvent(
				new EventBase(UI_BTN_L_EVENT_NAME, OnClickEvent));
			uiBtnR_.AddEvent(
				new EventBase(UI_BTN_R_EVENT_NAME, OnClickEvent));
			uiBtnC_.AddEvent(
				new EventBase(UI_BTN_C_EVENT_NAME, OnClickEvent));
			
			//------------------------------------
			transform.SetLocalPositionX( (float)ImpOperator.Cast(param["x"]) );
			transform.SetLocalPositionY( (float)ImpOperator.Cast(param["y"]) );			
			
			//------------------------------------
			AdjustUIWidgetDepth();
			
			// The first push clears the dirty flag, so OPEN redraws only if a setter has run
			// since.
			UpdateWindow();
		}
	}
}
