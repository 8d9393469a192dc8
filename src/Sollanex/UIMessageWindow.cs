/*
 * Builds and drives a modal message window with a title, body text and up to three buttons. The
 * static Open overloads pack their arguments into a UIParam through Open_, and UIManager.CreateUI
 * creates the window from it. On init, CreateUI unpacks those values, instantiates any missing
 * button prefabs, shows only the buttons the mode needs and wires every press to OnClickEvent.
 * Text setters only store values and raise isDirty_; the open, stay and close updates then push
 * them into the widgets through UpdateWindow. A press counts only during STAY: it goes to the
 * stored callback, then closes the window unless auto-close is off.
 */
namespace Sollanex {

  using UnityEngine;

  /// <summary>
  /// Titled message window with a NONE, ONE or TWO button layout. Each press is reported to the
  /// callback and, unless auto-close is off, moves the window to CLOSE.
  /// </summary>
  public class UIMessageWindow : UIWindowBase {

	private static readonly string UI_MESSAGE_WINDOW_L_FILE  = "Prefab/ui/window/PH_window_01";

	/// <summary>
	/// Both button prefabs are queued in listURL_ by Open_. CreateUI then instantiates the cancel
	/// prefab for the left slot and the decide prefab for the right and centre slots.
	/// </summary>
	protected static readonly string UI_BTN_DECIDE_FILE = "Prefab/ui/btn/PH_btn_common";
	protected static readonly string UI_BTN_CANCEL_FILE = "Prefab/ui/btn/PH_btn_common1";

	/// <summary>
	/// These are keys into the UIParam dictionary, so the writing and reading sides must use the
	/// same constants. Open_ writes them and CreateUI reads them back. The autoClose key is read
	/// when present, but Open_ does not write it.
	/// </summary>
	public static readonly string UI_BTN_MODE_PARAM_KEY  = "btnMode";
	public static readonly string UI_STR_TITLE_PARAM_KEY = "strTitle";
	public static readonly string UI_STR_TEXT_PARAM_KEY  = "strText";
	public static readonly string UI_STR_BTN_1_PARAM_KEY = "strBtn1";
	public static readonly string UI_STR_BTN_2_PARAM_KEY = "strBtn2";
	public static readonly string UI_BTN_CB_PARAM_KEY    = "cbBtn";
	public static readonly string UI_AUTO_CLOSE_PARAM_KEY    = "autoClose";
	public static readonly string UI_FLG_USE_FADE_CB_KEY = "useFadeCB";

	/// <summary>
	/// These are the names of the events built for the left, right and centre buttons; all three
	/// events call OnClickEvent.
	/// </summary>
	public static readonly string UI_BTN_L_EVENT_NAME = "MSG_WIN_BTN_L";
	public static readonly string UI_BTN_R_EVENT_NAME = "MSG_WIN_BTN_R";
	public static readonly string UI_BTN_C_EVENT_NAME = "MSG_WIN_BTN_C";

	/// <summary>
	/// NONE hides every button, ONE shows only the centre button, and TWO shows the left and right
	/// buttons.
	/// </summary>
	public enum BTN_MODE {
	  NONE = 0,
	  ONE,
	  TWO,
	}

	public enum BTN_TYPE {
	  OK = 0,
	  NG,
	}

	/// <summary>
	/// This default is used when the params carry no btnMode entry.
	/// </summary>
	protected BTN_MODE btnMode_ = BTN_MODE.ONE;
	protected BTN_TYPE btnTypeL_ = BTN_TYPE.NG;
	protected BTN_TYPE btnTypeR_= BTN_TYPE.OK;
	protected BTN_TYPE btnTypeC_= BTN_TYPE.NG;

	protected string strTitle_ = string.Empty;
	protected string strText_  = string.Empty;
	protected string strBtnL_  = string.Empty;
	protected string strBtnR_  = string.Empty;
	protected string strBtnC_  = string.Empty;
	/// <summary>
	/// It defaults to true. CreateUI overrides it only when the params hold the autoClose key, and
	/// the isAutoClose setter can change it afterwards.
	/// </summary>
	protected bool isAutoClose_ = true;

	protected UILabel labelTitle_   = null;
	protected UILabel labelText_    = null;

	protected GameObject goLBtnL_   = null;
	protected GameObject goLBtnR_   = null;
	protected GameObject goLBtnC_   = null;
	protected UIBtnBase uiBtnL_     = null;
	protected UIBtnBase uiBtnR_     = null;
	protected UIBtnBase uiBtnC_     = null;
	protected SolviVik.EventBase.EventCB funcCB_  = null;
	/// <summary>
	/// The text setters raise this flag and UpdateWindow clears it, so the update steps rewrite the
	/// widgets only after a change.
	/// </summary>
	protected bool isDirty_   = false;
	protected bool isUseFadeCB_		 = false;

	/// <summary>
	/// This overload places the window at (0, 0) with fade on. It forwards to the positional
	/// overload, which adds depthFirst 0 and leaves the fade-click callback off.
	/// </summary>
	public static int Open(BTN_MODE _btnMode, string _strTitle, string _strText, string _strBtn1, string _strBtn2 = "", SolviVik.EventBase.EventCB _eventCB = null) {
	  return Open(0f, 0f, _btnMode, _strTitle, _strText, _strBtn1, _strBtn2, true, _eventCB);
	}
	public static int Open(float _x, float _y, BTN_MODE _btnMode, string _strTitle, string _strText, string _strBtn1, string _strBtn2, bool _isUseFade, SolviVik.EventBase.EventCB _eventCB) {
	  return Open(_x, _y, _btnMode, _strTitle, _strText, _strBtn1, _strBtn2, 0, _isUseFade, _eventCB);
	}
	public static int Open(float _x, float _y, BTN_MODE _btnMode, string _strTitle, string _strText, string _strBtn1, string _strBtn2, int _depthFirst, bool _isUseFade, SolviVik.EventBase.EventCB _eventCB) {
	  UIParam uiP = new UIParam();
	  // This registers the window under MESSAGE_WINDOW with the large prefab and this type. Open_
	  // then adds buttons, texts and depths, with isMulti set to true.
	  uiP.Init(UIName.ID.MESSAGE_WINDOW, UI_MESSAGE_WINDOW_L_FILE, typeof(UIMessageWindow), "panel20_UI", null);
	  uiP = Open_(uiP, _x, _y, _btnMode, _strTitle, _strText, _strBtn1, _strBtn2, true, _depthFirst, _isUseFade, false, _eventCB);

	  return UIManager.CreateUI(uiP);
	}

	/// <summary>
	/// In this variant a click on the fade can act as a button press, through isUseFadeCB. It
	/// forwards with position (0, 0) and depthFirst 0.
	/// </summary>
	public static int Open(BTN_MODE _btnMode, string _strTitle, string _strText, string _strBtn1, string _strBtn2, bool _isUseFade, bool _isUseFadeCB = false, SolviVik.EventBase.EventCB _eventCB = null) {
	  return Open(0f, 0f, _btnMode, _strTitle, _strText, _strBtn1, _strBtn2, 0, _isUseFade, _isUseFadeCB, _eventCB);
	}
	public static int Open(float _x, float _y, BTN_MODE _btnMode, string _strTitle, string _strText, string _strBtn1, string _strBtn2, int _depthFirst, bool _isUseFade, bool _isUseFadeCB, SolviVik.EventBase.EventCB _eventCB) {
	  UIParam uiP = new UIParam();
	  uiP.Init(UIName.ID.MESSAGE_WINDOW, UI_MESSAGE_WINDOW_L_FILE, typeof(UIMessageWindow), "panel20_UI", null);
	  uiP = Open_(uiP, _x, _y, _btnMode, _strTitle, _strText, _strBtn1, _strBtn2, true, _depthFirst, _isUseFade, _isUseFadeCB, _eventCB);

	  return UIManager.CreateUI(uiP);
	}

	/// <summary>
	/// This short form is for subclasses: it uses depthFirst 0 and leaves the fade click off.
	/// </summary>
	protected static UIParam Open_(UIParam _uiP, float _x, float _y, BTN_MODE _btnMode, string _strTitle, string _strText, string _strBtn1, string _strBtn2, bool _isMulti, bool _isUseFade, SolviVik.EventBase.EventCB _eventCB) {
	  return Open_(_uiP, _x, _y, _btnMode, _strTitle, _strText, _strBtn1, _strBtn2, _isMulti, 0, _isUseFade, false, _eventCB);
	}

	/// <summary>
	/// Every Open path goes through this packing step. It queues both button prefabs for loading,
	/// stores position, mode, texts and flags in param_, and sets the depth range.
	/// </summary>
	protected static UIParam Open_(UIParam _uiP, float _x, float _y, BTN_MODE _btnMode, string _strTitle, string _strText, string _strBtn1, string _strBtn2, bool _isMulti, int _depthFirst, bool _isUseFade, bool _isUseFadeCB, SolviVik.EventBase.EventCB _eventCB) {
	  _uiP.listURL_.Add(UI_BTN_DECIDE_FILE);
	  _uiP.listURL_.Add(UI_BTN_CANCEL_FILE);
	  _uiP.param_["x"] = _x;
	  _uiP.param_["y"] = _y;
	  _uiP.param_[UI_BTN_MODE_PARAM_KEY] = _btnMode;
	  _uiP.param_[UI_STR_TITLE_PARAM_KEY] = _strTitle;
	  _uiP.param_[UI_STR_TEXT_PARAM_KEY] = _strText;
	  _uiP.param_[UI_STR_BTN_1_PARAM_KEY] = _strBtn1;
	  _uiP.param_[UI_STR_BTN_2_PARAM_KEY] = _strBtn2;
	  // The callback key is written only when a callback exists. Without it, CreateUI leaves
	  // funcCB_ null and a press just closes the window.
	  if (null != _eventCB) {
		_uiP.param_[UI_BTN_CB_PARAM_KEY] = _eventCB;
	  }
	  _uiP.param_[UI_FLG_USE_FADE_CB_KEY] = _isUseFadeCB;
	  _uiP.isUseGoUI_ = true;
	  _uiP.isMulti_ = _isMulti;
	  _uiP.isUseFade_ = _isUseFade;

	  // The depth range is always -20 to 80 for message windows built here; only depthFirst comes
	  // from the caller.
	  _uiP.depthMin_ = -20;
	  _uiP.depthMax_ = _uiP.depthMin_ + 100;
	  _uiP.depthFirst_ = _depthFirst;

	  return _uiP;
	}

	/// <summary>
	/// These write-only setters store the value and mark the window dirty. The widget changes on
	/// the next open, stay or close update, not at once.
	/// </summary>
	public string strTitle {
	  set {
		strTitle_ = value;
		isDirty_= true;
	  }
	}

	public string strText {
	  set {
		strText_ = value;
		isDirty_= true;
	  }
	}

	public string strBtnL {
	  set {
		strBtnL_ = value;
		isDirty_= true;
	  }
	}

	public string strBtnR {
	  set {
		strBtnR_ = value;
		isDirty_= true;
	  }
	}

	public string strBtnC {
	  set {
		strBtnC_ = value;
		isDirty_= true;
	  }
	}

	/// <summary>
	/// A new value takes effect on the next press; it needs no redraw, so it does not mark the
	/// window dirty.
	/// </summary>
	public bool isAutoClose {
	  set {
		isAutoClose_= value;
	  }
	}

	public bool isDirty {
	  get {
		return isDirty_;
	  }
	}

	public bool isUseFadeCB {
	  get {
		return isUseFadeCB_;
	  }
	}

	/// <summary>
	/// CreateUI runs before the base init step so that the params are read and the widgets exist
	/// before the window moves on.
	/// </summary>
	protected override void UpdateInit() {
	  CreateUI();
	  base.UpdateInit();
	}

	protected override void UpdateOpen() {
	  base.UpdateOpen();
	  if (isDirty) {
		UpdateWindow();
	  }
	}

	protected override void UpdateStay() {
	  // Buttons are enabled only on the first frame of STAY. Sub-step 0 runs once, then the
	  // step advances.
	  if (step_.IsSubStep(0)) {
		if ( null != uiBtnL_ ) {
		  uiBtnL_.isEnableBtn = true;
		}
		if ( null != uiBtnR_ ) {
		  uiBtnR_.isEnableBtn = true;
		}
		if ( null != uiBtnC_ ) {
		  uiBtnC_.isEnableBtn = true;
		}
		step_.subStep++;
	  }
	  if (isDirty) {
		UpdateWindow();
	  }
	}

	protected override void UpdateClose() {
	  base.UpdateClose();
	  if (isDirty) {
		UpdateWindow();
	  }
	}

	/// <summary>
	/// It copies all five stored strings into their widgets, skipping any widget that was not
	/// found, and then clears the dirty flag.
	/// </summary>
	protected virtual void UpdateWindow() {
	  SetUILabel(labelTitle_, strTitle_);
	  SetUILabel(labelText_, strText_);
	  SetUIBtn(uiBtnL_, strBtnL_);
	  SetUIBtn(uiBtnR_, strBtnR_);
	  SetUIBtn(uiBtnC_, strBtnC_);
	  isDirty_ = false;
	}

	protected void SetUILabel(UILabel _label, string _str) {
	  if (null == _label) {
		return;
	  }
	  _label.text = _str;
	}

	protected void SetUIBtn(UIBtnBase _btn, string _str) {
	  if (null == _btn) {
		return;
	  }
	  _btn.SetText(_str);
	}

	protected virtual void OnClickEvent(SolviVik.EventBase _e) {
	  // Presses outside STAY are ignored, so taps during the open or close animation do not
	  // reach the callback. A second press after closing starts is also dropped.
	  if (!step_.IsStep((int)STEP.STAY)) {
		return;
	  }
	  // The callback runs before the close step is set, so during the callback the window is still
	  // in STAY.
	  if (null != funcCB_) {
		funcCB_(_e);
	  }
	  if (isAutoClose_) {
		step_.step = (int)STEP.CLOSE;
	  }
	}

	protected virtual void CreateUI() {
	  // Each value is read only when its key is present; otherwise the field keeps its default.
	  if (param.ContainsKey(UI_BTN_MODE_PARAM_KEY)) {
		btnMode_ = (BTN_MODE)param[UI_BTN_MODE_PARAM_KEY];
	  }
	  if (param.ContainsKey(UI_STR_TITLE_PARAM_KEY)) {
		strTitle_ = (System.String)param[UI_STR_TITLE_PARAM_KEY];
	  }
	  if (param.ContainsKey(UI_STR_TEXT_PARAM_KEY)) {
		strText_ = (System.String)param[UI_STR_TEXT_PARAM_KEY];
	  }
	  // The first button string labels both the left and the centre button, because ONE mode shows
	  // only the centre one and TWO mode shows the left one. The second string always goes to the
	  // right button.
	  if (param.ContainsKey(UI_STR_BTN_1_PARAM_KEY)) {
		strBtnL_ = (System.String)param[UI_STR_BTN_1_PARAM_KEY];
		strBtnC_ = (System.String)param[UI_STR_BTN_1_PARAM_KEY];
	  }
	  if (param.ContainsKey(UI_STR_BTN_2_PARAM_KEY)) {
		strBtnR_ = (System.String)param[UI_STR_BTN_2_PARAM_KEY];
	  }
	  if (param.ContainsKey(UI_BTN_CB_PARAM_KEY)) {
		funcCB_ = (SolviVik.EventBase.EventCB)param[UI_BTN_CB_PARAM_KEY];
	  }
	  if (param.ContainsKey(UI_AUTO_CLOSE_PARAM_KEY)) {
		isAutoClose_ = (bool)param[UI_AUTO_CLOSE_PARAM_KEY];
	  }
	  if (param.ContainsKey(UI_FLG_USE_FADE_CB_KEY)) {
		isUseFadeCB_ = (bool)param[UI_FLG_USE_FADE_CB_KEY];
	  }

	  labelTitle_ = transform.SafeGetComponentInChildren<UILabel>("label_title");
	  labelText_  = transform.SafeGetComponentInChildren<UILabel>("text");

	  goLBtnL_ = transform.SafeFindChildren("L_PH_btn_common_1").SafeGetGameObject();
	  goLBtnR_ = transform.SafeFindChildren("L_PH_btn_common_0").SafeGetGameObject();
	  goLBtnC_ = transform.SafeFindChildren("L_PH_btn_common_2").SafeGetGameObject();

	  // A slot gets a fresh prefab instance only when it has no children, so a slot that already
	  // holds a button keeps it.
	  if (0 >= goLBtnL_.transform.childCount) {
		goLBtnL_.transform.SafeAddChild(SolviVik.GameObjectUtil.SafeInstantiate(SolviVik.ResourceManager.GetRes<Object>(UI_BTN_CANCEL_FILE)));	
	  }
	  if (0 >= goLBtnR_.transform.childCount) {
		goLBtnR_.transform.SafeAddChild(SolviVik.GameObjectUtil.SafeInstantiate(SolviVik.ResourceManager.GetRes<Object>(UI_BTN_DECIDE_FILE)));	
	  }
	  if (0 >= goLBtnC_.transform.childCount) {
		goLBtnC_.transform.SafeAddChild(SolviVik.GameObjectUtil.SafeInstantiate(SolviVik.ResourceManager.GetRes<Object>(UI_BTN_DECIDE_FILE)));	
	  }

	  // UIBtnBase is added to the object that holds the first BoxCollider under each slot.
	  uiBtnL_ = goLBtnL_.transform.SafeGetComponentInChildren<BoxCollider>().gameObject.SafeAddComponent<UIBtnBase>();
	  uiBtnR_ = goLBtnR_.transform.SafeGetComponentInChildren<BoxCollider>().gameObject.SafeAddComponent<UIBtnBase>();
	  uiBtnC_ = goLBtnC_.transform.SafeGetComponentInChildren<BoxCollider>().gameObject.SafeAddComponent<UIBtnBase>();

	  // With ONE only the centre slot is active; with TWO the left and right slots are active;
	  // with NONE all three are hidden.
	  goLBtnL_.SetActive(btnMode_.Equals(BTN_MODE.TWO));
	  goLBtnR_.SetActive(btnMode_.Equals(BTN_MODE.TWO));
	  goLBtnC_.SetActive(btnMode_.Equals(BTN_MODE.ONE));

	  uiBtnL_.AddEvent(new SolviVik.EventBase(UI_BTN_L_EVENT_NAME, OnClickEvent));
	  uiBtnR_.AddEvent(new SolviVik.EventBase(UI_BTN_R_EVENT_NAME, OnClickEvent));
	  uiBtnC_.AddEvent(new SolviVik.EventBase(UI_BTN_C_EVENT_NAME, OnClickEvent));

	  // 座標指定
	  transform.SetLocalPositionX((float)param["x"]);
	  transform.SetLocalPositionY((float)param["y"]);

	  // The fade's click is routed to OnClickEvent, so it is handled the same way as a button
	  // press, including the STAY check.
	  if (isUseFadeCB_) {
		param_.onClickFadeCB_ = OnClickEvent;
	  }

	  // In TWO mode the right button plays the decide sound when clicked.
	  if (btnMode_.Equals(UIMessageWindow.BTN_MODE.TWO)) {
		uiBtnR_.clickSE = SoundID.ID.SE_DECIDE;
	  }

	  // Depth is adjusted after the buttons are added, so the new widgets are included.
	  // UpdateWindow then writes the texts read above into the widgets.
	  AdjustUIWidgetDepth();

	  UpdateWindow();
	}
  }
}
