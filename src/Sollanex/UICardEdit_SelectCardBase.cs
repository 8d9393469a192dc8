/*
 * Shared base for card-selection screens. It finds the common widgets under fixed child names and
 * routes every button event by name through OnClickCB to virtual handlers. It also runs a step
 * machine that opens, holds and closes the screen with tweens. Awake calls CreateUI, which runs
 * the subclass's StartProc before any widget lookup; Start then wires events, sizes and fills the
 * scroll views and calls UpdateList once. Update waits in INIT, plays the open tween in OPEN and
 * idles in STAY. After Close_, it runs EndProc and the close tween in CLOSE before stopping at
 * END.
 */
using System.Collections.Generic;
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	public abstract class UICardEdit_SelectCardBase : UIBase
	{
		/// <summary>
		/// Card data for the card scroll view, filled by StartProc before Start passes it to Init;
		/// a subclass may replace the list object, as long as it does so before Start.
		/// </summary>
		protected List<CardWork_Base> listBagCard_ = new List<CardWork_Base>();
		protected List<CardWork_Base> listBagItem_ = new List<CardWork_Base>();

		protected GameObject goRoot_ = null;
		protected GameObject goLocCardCost_ = null;
		protected GameObject goLocBtnBagItem_ = null;
		protected UICommonMenuTitle uiMenuTitle_ = null;
		protected UICommonCardCount uiCardCount_ = null;
		protected UICommonCardCost uiCardCost_ = null;
		protected UIBtnBase uiBtnBagPhantom_ = null;
		protected UIBtnBase uiBtnBagItem_ = null;
		protected UICommonSort uiBtnBagSort_ = null;
		protected GameObject goLocBagCard_ = null;
		protected GameObject goLocBagItem_ = null;
		protected UICommonScrollView uiBagCard_ = null;
		protected UICommonScrollView uiBagItem_ = null;
		protected UIPlayTweenCtrlBase uiTweenCtrl_ = null;

		/// <summary>
		/// Tab flags ANDed with isEnableBtn_ in SetEnableBtn, so the phantom and item tabs can stay
		/// off while the rest of the screen is enabled.
		/// </summary>
		protected bool isEnableBtnPhantom_ = false;	// カードボタン活性フラグ.
		protected bool isEnableBtnItem_ = false;		// アイテムボタン活性フラグ.
		protected bool isEnableBtn_ = false;		// ボタン活性フラグ.

		//================================================================================
		protected abstract void StartProc();

		//================================================================================
		public virtual bool isEnableBtnPhantom {
			get {return isEnableBtnPhantom_;}
			// Each setter stores its flag and re-applies the whole enable state with the current
			// isEnableBtn_, so the flags can be changed in any order.
			set {
				isEnableBtnPhantom_ = value;
				SetEnableBtn(isEnableBtn_);
			}
		}

		//================================================================================
		public virtual bool isEnableBtnItem {
			get {return isEnableBtnItem_;}
			set {
				isEnableBtnItem_ = value;
				SetEnableBtn(isEnableBtn_);
			}
		}

		//================================================================================
		public virtual bool isEnableBtn {
			get {return isEnableBtn_;}
			set {
				isEnableBtn_ = value;
				SetEnableBtn(isEnableBtn_);
			}
		}

		//================================================================================
		protected virtual void SetEnableBtn(bool _isEnable)
		{
			if (null != uiMenuTitle_) {
				uiMenuTitle_.isEnableBtn = _isEnable;
			}
			if (null != uiBtnBagSort_) {
				uiBtnBagSort_.isEnableBtn = _isEnable;
			}
			if (null != uiBtnBagPhantom_) {
				// A tab button needs both the screen flag and its own; e.g. isEnableBtn_ true with
				// isEnableBtnPhantom_ false leaves the phantom tab disabled.
				uiBtnBagPhantom_.isEnableBtn = _isEnable && isEnableBtnPhantom;
			}
			if (null != uiBtnBagItem_) {
				uiBtnBagItem_.isEnableBtn = _isEnable && isEnableBtnItem;
			}
			if (null != uiBagCard_) {
				uiBagCard_.isEnable = _isEnable;
			}
			if (null != uiBagItem_) {
				uiBagItem_.isEnable = _isEnable;
			}
			return;
		}

		//================================================================================
		public void Close()
		{
			Close_();
		}

		//================================================================================
		protected override void Close_()
		{
			// Closing is accepted only from STAY, so a second call, or one made while opening,
			// does nothing.
			if (!step_.IsStep((int)STEP.STAY)) {return;}
			isOpened_ = false;
			step_.step = (int)STEP.CLOSE;
			// Disables every control at once, so no event arrives while the close tween plays.
			isEnableBtn = false;
			return;
		}

		//================================================================================
		protected override void Awake()
		{
			CreateUI();
		}

		//================================================================================
		protected override void Start()
		{
			CreateUI_StartInit();
			step_.step = (int)STEP.INIT;
			return;
		}

		//================================================================================
		// UpdateはMonoBehaviour.
		protected override void Update()
		{
			// Called once per frame; Start sets INIT, and Close_ and the update methods below
			// advance the step, while NOP and END do nothing.
			switch (step_.step) {
			case (int)STEP.NOP:									break;
			case (int)STEP.INIT:	UpdateInit();		break;
			case (int)STEP.OPEN:	UpdateOpen();		break;
			case (int)STEP.STAY:	UpdateStay();		break;
			case (int)STEP.CLOSE:	UpdateClose();		break;
			case (int)STEP.END:									break;
			default:											break;
			}
		}

		//================================================================================
		protected virtual void UpdateInit()		{
			if (!GameRootManager.isRun) {return;}
			const float CHECK_WAIT_SEC	= 4.0f;
			// Opening waits until the game root is running and then until IncSubTime reports at
			// least 4 seconds.
			if (CHECK_WAIT_SEC > step_.IncSubTime()) {return;}
			step_.step = (int)STEP.OPEN;
			return;
		}

		//================================================================================
		protected virtual void UpdateOpen()		{
			// Substep 0 runs once, showing the root that CreateUI hid and starting the open tween;
			// substep 1 then polls each frame until the tween stops.
			if (step_.IsSubStep(0)) {
				goRoot_.SetActive(true);
				uiTweenCtrl_.SetTweenGroup(UIPlayTweenCtrlBase.GROUP_MODE.MODE_OPEN);
				uiTweenCtrl_.Play();
				isClosed_ = false;
				++step_.subStep;
			}
			if (step_.IsSubStep(1) && !uiTweenCtrl_.isPlaying) {
				// The list is refreshed only after the tween ends, and then input is enabled as
				// the screen settles in STAY.
				UpdateList();
				isOpened_ = true;
				isEnableBtn = true;
				step_.step = (int)STEP.STAY;
			}
			return;
		}

		protected virtual void UpdateStay()		{
			return;
		}

		//================================================================================
		protected virtual void UpdateClose()		{
			if (step_.IsSubStep(0)) {
				// EndProc runs before the close tween starts, so subclasses save their state as
				// soon as closing begins.
				EndProc();
				uiTweenCtrl_.SetTweenGroup(UIPlayTweenCtrlBase.GROUP_MODE.MODE_CLOSE);
				uiTweenCtrl_.Play();
				isOpened_ = false;
				++step_.subStep;
			}
			if (step_.IsSubStep(1) && !uiTweenCtrl_.isPlaying) {
				isClosed_ = true;
				step_.step = (int)STEP.END;
			}
			return;
		}

		//================================================================================
		protected virtual void UpdateList()		{
			return;
		}

		//================================================================================
		protected virtual void EnableListPhantom()
		{
			goLocBagCard_.SetActive(true);
			goLocBagItem_.SetActive(false);
			isEnableBtnPhantom_ = false;
			isEnableBtnItem_ = true;
			// Assigning the property to itself re-runs SetEnableBtn with the new tab flags; here
			// the phantom tab turns off and the item tab on, and EnableListItem does the reverse.
			isEnableBtn = isEnableBtn;
			return;
		}

		//================================================================================
		protected virtual void EnableListItem()
		{
			goLocBagCard_.SetActive(false);
			goLocBagItem_.SetActive(true);
			isEnableBtnPhantom_ = true;
			isEnableBtnItem_ = false;
			isEnableBtn = isEnableBtn;
			return;
		}

		//================================================================================
		protected virtual void EndProc()
		{
			return;
		}

		//================================================================================
		protected virtual void CreateUI()
		{
			// StartProc runs before any widget lookup, so the lists it prepares already exist when
			// Start hands them to the scroll views.
			StartProc();
			goRoot_ = this.transform.SafeFindChildren("PH_card_deckedit_root").SafeGetGameObject();
			// The root stays hidden through INIT and is shown at the start of OPEN.
			goRoot_.SetActive(false);
			uiMenuTitle_ = this.transform.SafeFindChildren("PH_title").SafeGetGameObject().SafeAddComponent<UICommonMenuTitle>();
			goLocCardCost_ = this.transform.SafeFindChildren("L_PH_card_cost").SafeGetGameObject();
			goLocBtnBagItem_ = this.transform.SafeFindChildren("L_PH_btn_common2_1").SafeGetGameObject();
			uiCardCount_ = this.transform.SafeFindChildren("PH_card_cardcount").SafeGetGameObject().SafeAddComponent<UICommonCardCount>();
			uiCardCost_ = this.transform.SafeFindChildren("PH_card_cost").SafeGetGameObject().SafeAddComponent<UICommonCardCost>();
			uiBtnBagPhantom_ = this.transform.SafeFindChildren("L_PH_btn_common2_0").SafeFindChildren("btn").SafeGetGameObject().SafeAddComponent<UIBtnBase>();
			uiBtnBagItem_ = this.transform.SafeFindChildren("L_PH_btn_common2_1").SafeFindChildren("btn").SafeGetGameObject().SafeAddComponent<UIBtnBase>();
			this.transform.SafeFindChildren("PH_sort").SafeGetGameObject().SetActive(false);
			CreateUI_ScrollView();
			uiTweenCtrl_ = this.gameObject.SafeAddComponent<UIPlayTweenCtrlBase>();
			uiTweenCtrl_.SetTweenGroup(UIPlayTweenCtrlBase.GROUP_MODE.MODE_OPEN);
			// Applies the initial false flag to every control found above, so nothing can be
			// clicked before the screen opens.
			isEnableBtn = isEnableBtn_;
			return;
		}

		//================================================================================
		protected virtual void CreateUI_ScrollView()
		{
			GameObject goL = null;
			GameObject goPh = null;
			// カードバッグはここで作る.
			goL = this.transform.SafeFindChildren("L_PH_drag_scroll_view_phantom").SafeGetGameObject();
			// Both lists use a child named "PH_drag_scroll_view2" inside their own locator, and
			// CreateUI_SafeAddComponentSV chooses the scroll view type. If a locator is missing,
			// its fields stay null and later steps skip it.
			if (null != goL){
				goPh = goL.transform.SafeFindChildren("PH_drag_scroll_view2").SafeGetGameObject();
				uiBagCard_ = CreateUI_SafeAddComponentSV(goPh);
				goLocBagCard_ = goL;
			}
			// アイテムバッグはここで作る.
			goL = this.transform.SafeFindChildren("L_PH_drag_scroll_view_item").SafeGetGameObject();
			if (null != goL){
				goPh = goL.transform.SafeFindChildren("PH_drag_scroll_view2").SafeGetGameObject();
				uiBagItem_ = CreateUI_SafeAddComponentSV(goPh);
				goLocBagItem_ = goL;
			}
			return;
		}

		//================================================================================
		protected virtual UICommonScrollView CreateUI_SafeAddComponentSV(GameObject _go)
		{
			if (null == _go) {return null;}
			return _go.AddComponent<UICommonScrollView>();
		}

		//================================================================================
		protected virtual void CreateUI_StartInit()
		{
			// The event names registered here are the same strings OnClickCB switches on.
			if (null != uiMenuTitle_) {
				const string EVENT_NAME = "BTN_MENU_TITLE";
				EventBase e = new EventBase(EVENT_NAME, OnClickCB);
				uiMenuTitle_.AddEvent(e);
				uiMenuTitle_.SetTextTitle(strBtnTextTitle);
			}
			if (null != uiBtnBagPhantom_) {
				const string EVENT_NAME = "BTN_DISP_PHANTOM";
				EventBase e = new EventBase(EVENT_NAME, OnClickCB);
				uiBtnBagPhantom_.AddEvent(e);
				uiBtnBagPhantom_.SetText(strBtnTextPhantom);
			}
			if (null != uiBtnBagItem_) {
				const string EVENT_NAME = "BTN_DISP_ITEM";
				EventBase e = new EventBase(EVENT_NAME, OnClickCB);
				uiBtnBagItem_.AddEvent(e);
				uiBtnBagItem_.SetText(strBtnTextItem);
			}
			if (null != uiBtnBagSort_) {
				string strSort = MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_SORT_OBTAINING");
				const string EVENT_NAME = "BTN_CARD_SORT";
				EventBase e = new EventBase(EVENT_NAME, OnClickCB);
				uiBtnBagSort_.AddEvent(e);
				uiBtnBagSort_.SetTextSort(strSort);
			}
			// スクロールビュー.
			if (null != uiBagCard_) {
				CreateUI_StartInit_SVSize(uiBagCard_);
				CreateUI_StartInit_SVBag();
			}
			if (null != uiBagItem_) {
				CreateUI_StartInit_SVSize(uiBagItem_);
				CreateUI_StartInit_SVItem();
			}
			// 初回のリスト更新.
			UpdateList();
			// Set only after the first UpdateList has run.
			isInit_ = true;
			return;
		}

		protected virtual string strBtnTextTitle	{get{return string.Empty;}}
		protected virtual string strBtnTextPhantom	{get{return MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_SORT_CARD");}}
		protected virtual string strBtnTextItem	{get{return MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_SORT_ITEM");}}

		//================================================================================
		protected virtual void CreateUI_StartInit_SVBag()
		{
			// スクロールビュー.
			uiBagCard_.Init(listBagCard_, OnClickCB);
			return;
		}

		//================================================================================
		protected virtual void CreateUI_StartInit_SVItem()
		{
			// スクロールビュー.
			uiBagItem_.Init(listBagItem_, OnClickCB);
			return;
		}

		//================================================================================
		protected virtual void CreateUI_StartInit_SVSize(UICommonScrollView _uiSV)
		{
			// スクロールビュー.
			_uiSV.SetPanelSize(scrollViewPanelW, scrollViewPanelH);
			_uiSV.SetScrollBarSize(scrollBarH);
			return;
		}

		/// <summary>
		/// Default panel of 640 by 660 with a 660 scrollbar; subclasses override these values or
		/// CreateUI_StartInit_SVSize itself.
		/// </summary>
		protected virtual int scrollViewPanelW	{get{return 640;}}
		protected virtual int scrollViewPanelH	{get{return 660;}}
		protected virtual int scrollBarH			{get{return 660;}}

		//================================================================================
		protected virtual void OnClickCB(EventBase _e)
		{
			// Names not listed fall through; subclasses extend the dispatch by calling this first
			// and then switching on their own names.
			switch (_e.name) {
			case "BTN_MENU_TITLE":	OnClickCB_MenuTitle			(_e); break;
			case "BTN_CARD_SORT":	OnClickCB_BagCardSort		(_e); break;
			case "BTN_DISP_PHANTOM":OnClickCB_DispPhantom		(_e); break;
			case "BTN_DISP_ITEM":	OnClickCB_DispItem			(_e); break;
			case "BTN_BAG_CARD":	OnClickCB_Card				(_e); break;
			case "BTN_BAG_CARD_PRESS":	OnPressedClickCB_Card	(_e); break;
			default:																	break;
			}
			return;
		}

		//================================================================================
		protected virtual void OnClickCB_MenuTitle(EventBase _e)
		{
			// The default back action requests the TOP sub-scene and starts closing.
			CardEditSubSceneManager.ReqNextSubScene(CardEditSubSceneManager.SUB_SCENE.TOP);
			Close_();
			return;
		}

		//================================================================================
		protected virtual void OnClickCB_BagCardSort(EventBase _e)
		{
			return;
		}

		//================================================================================
		protected virtual void OnClickCB_DispPhantom(EventBase _e)
		{
			EnableListPhantom();
			UpdateList();
			return;
		}

		//================================================================================
		protected virtual void OnClickCB_DispItem(EventBase _e)
		{
			EnableListItem();
			UpdateList();
			return;
		}

		//================================================================================
		protected virtual void OnClickCB_Card(EventBase _e)
		{
			return;
		}

		//================================================================================
		protected virtual void OnPressedClickCB_Card(EventBase _e)
		{
			return;
		}
	}
}
