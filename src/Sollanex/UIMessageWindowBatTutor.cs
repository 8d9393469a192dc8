/*
 * Shows a series of tutorial messages in one window, one message at a time. Open stores the
 * messages, a lifetime and a close-on-touch flag in the UIParam, and CreateUI reads them on init
 * and shows the first message. During STAY the window waits one second and shows the click marker.
 * It then advances one message per touch, waiting for release between touches. It closes after the
 * last message if close-on-touch is set, or when the lifetime runs out. Windows opened with
 * explicit depths are queued in a static list, which the next Update of any instance drains.
 */
namespace Sollanex {

  using System.Collections.Generic;
  using UnityEngine;

  public class UIMessageWindowBatTutor : UIWindowBase {

	private static string UI_FILE = "Prefab/ui/window/PH_window_tuta";

	public static string DIC_KEY_MSG = "DIC_KEY_MSG";
	public static string DIC_KEY_TIME = "DIC_KEY_TIME";
	public static string DIC_KEY_CLOSE_WITH_TOUCH = "DIC_KEY_CLOSE_WITH_TOUCH";

	/// <summary>
	/// This is the number of seconds before the window closes on its own; zero or less means no
	/// timeout. nowTIme_ counts scaled time toward it.
	/// </summary>
	private float lifeTime_;
	private float nowTIme_;
	private bool isCloseWithTouch_;

	private UILabel uiLabel_;
	private GameObject goClick_;
	private string[] aryMsg_;
	private int currentMsgIdx_;

	private bool isDispClickAnim_ = true;

	/// <summary>
	/// This list of IDs is shared by all instances and is drained by ResizeDepth.
	/// </summary>
	private static List<int> adjustList = new List<int>();

	protected override void Awake () {}

	protected override void Start () {
	  base.Start();
	  GameSound.PlaySE(SoundID.ID.SE_OPEN_DEMO_MESSAGE_WINDOW);
	}

	protected override void Update () {
	  base.Update();
	  ResizeDepth();
	}

	protected override void UpdateInit() {
	  CreateUI();
	  base.UpdateInit();
	}

	protected override void UpdateOpen() {
	  base.UpdateOpen();
	}

	protected override void UpdateStay() {

	  // subTime is advanced by unscaled time at the end of this method, so the marker appears
	  // after one real second even when game time is slowed.
	  if (step_.IsSubStep(0) && 1f < step_.subTime) {
		if (isDispClickAnim_) {
		  goClick_.SetActive(true);
		}
		step_.subStep = 10;
	  }

	  // Sub-step 10 waits for exactly one touch and sub-step 20 waits until no touch remains, so a
	  // held finger advances only one message. Example with three messages: touches move the index
	  // to 1 and then 2. The third touch makes it 3, which is past the end, and the window closes
	  // if isCloseWithTouch_ is set. Otherwise the last message stays and each further touch keeps
	  // raising the index.
	  if (step_.IsSubStep(10) && 1 == UICamera.touchCount) {
		++currentMsgIdx_;
		if(aryMsg_.Length <= currentMsgIdx_) {
		  if (isCloseWithTouch_) {
			step_.step = (int)STEP.CLOSE;
			return;
		  }
		} else {
		  GameSound.PlaySE(SoundID.ID.SE_CLICK_MESSAGE);
		  SetMsg(aryMsg_[currentMsgIdx_]);
		}
		step_.subStep = 20;
	  }

	  if (step_.IsSubStep(20) && 0 == UICamera.touchCount) {
		step_.subStep = 10;
	  }

	  // This uses scaled time, so pausing time also pauses the lifetime. A lifetime of 0 never
	  // triggers the close.
	  nowTIme_ += Time.deltaTime;
	  if (lifeTime_ <= nowTIme_ && lifeTime_ > 0f) {
		step_.step = (int)STEP.CLOSE;
		return;
	  }

	  step_.subTime += Time.unscaledDeltaTime;
	}

	protected override void UpdateClose() {
	  base.UpdateClose();
	}

	/// <summary>
	/// It adjusts the depth of each queued window that still exists and removes every entry in one
	/// pass, so each window is adjusted once. Indices are removed from the end so that earlier ones
	/// stay valid: for the IDs [5, 9], index 1 is removed before index 0.
	/// </summary>
	private void ResizeDepth() {
	  List<int> removeList = new List<int>();

	  for (int i = 0; i < adjustList.Count; ++i) {
		if (UIManager.IsExist(adjustList[i])) {
		  UIMessageWindowBatTutor tmpTutor = UIManager.GetUI(adjustList[i]) as UIMessageWindowBatTutor;
		  tmpTutor.AdjustUIWidgetDepth();
		  removeList.Add(i);
		} else {
		  removeList.Add(i);
		}
	  }

	  removeList.Reverse();
	  foreach (int removeIdx in removeList) {
		adjustList.RemoveAt(removeIdx);
	  }
	}

	private void CreateUI () {
	  setActiveUI = true;
	  uiLabel_ = gameObject.GetComponentInChildren<UILabel>();
	  // These casts rely on Open storing a float, a bool and a string array under these keys.
	  lifeTime_ = (float)param_.param_[DIC_KEY_TIME];
	  nowTIme_ = 0.0f;
	  isCloseWithTouch_ = (bool)param_.param_[DIC_KEY_CLOSE_WITH_TOUCH];
	  setActiveUI = false;

	  aryMsg_ = (string[])param_.param_[DIC_KEY_MSG];
	  currentMsgIdx_ = 0;
	  // At least one message is required, because an empty array throws here.
	  SetMsg(aryMsg_[0]);

	  goClick_ = transform.SafeFindChildren( "L_PH_window_click").gameObject;
	  goClick_.SetActive(false);

	  // 座標指定
	  transform.SetLocalPositionX((float)param["x"]);
	  transform.SetLocalPositionY((float)param["y"]);
	}

	public void SetMsg (string _msg) {
	  if(uiLabel_ == null) {
		return;
	  }
	  uiLabel_.text = _msg;
	}

	/// <summary>
	/// This overload opens at (0, 0) without setting depth or fade, and the window is not queued
	/// for depth adjustment.
	/// </summary>
	public static int Open(float _lifeTime, bool _isCloseWithTouch, params string[] _aryMsg) {
	  return Open(0f, 0f,
		  _lifeTime, _isCloseWithTouch, _aryMsg);
	}

	public static int Open(float _x, float _y, float _lifeTime, bool _isCloseWithTouch, params string[] _aryMsg) {
	  UIParam uiP = new UIParam();
	  Dictionary<string, object> dic = new Dictionary<string, object>{{ DIC_KEY_MSG, _aryMsg }, { DIC_KEY_TIME, _lifeTime} , {DIC_KEY_CLOSE_WITH_TOUCH, _isCloseWithTouch}};
	  uiP.Init(UIName.ID.BATTLE_MESSAGE_WINDOW_T, UI_FILE, typeof(UIMessageWindowBatTutor), "panel20_UI", dic);
	  uiP.param_["x"] = _x;
	  uiP.param_["y"] = _y;
	  uiP.isUseGoUI_ = true;
	  uiP.isMulti_ = false;

	  return UIManager.CreateUI(uiP);
	}

	public static int Open(float _lifeTime, bool _isCloseWithTouch, int _depthMin, int _depthMax, int _depthFirst, bool _isFade, params string[] _aryMsg) {
	  return Open(0f, 0f,
		  _lifeTime, _isCloseWithTouch, _depthMin, _depthMax, _depthFirst, _isFade, _aryMsg);
	}

	/// <summary>
	/// Only this form sets the depths and fade, and only windows opened through it are queued, so
	/// ResizeDepth adjusts their widget depth once.
	/// </summary>
	public static int Open(float _x, float _y, float _lifeTime, bool _isCloseWithTouch, int _depthMin, int _depthMax, int _depthFirst, bool _isFade, params string[] _aryMsg) {
	  UIParam uiP = new UIParam();
	  Dictionary<string, object> dic = new Dictionary<string, object>{{ DIC_KEY_MSG, _aryMsg }, { DIC_KEY_TIME, _lifeTime} , {DIC_KEY_CLOSE_WITH_TOUCH, _isCloseWithTouch}};
	  uiP.Init(UIName.ID.BATTLE_MESSAGE_WINDOW_T, UI_FILE, typeof(UIMessageWindowBatTutor), "panel20_UI", dic);
	  uiP.param_["x"] = _x;
	  uiP.param_["y"] = _y;
	  uiP.isUseGoUI_ = true;
	  uiP.isMulti_ = false;
	  uiP.isUseFade_ = _isFade;
	  uiP.depthMin_ = _depthMin;
	  uiP.depthMax_ = _depthMax;
	  uiP.depthFirst_ = _depthFirst;

	  int uiID = UIManager.CreateUI(uiP);
	  adjustList.Add(uiID);

	  return uiID;
	}

	/// isFadeがfalseのとき固定modalの場合に呼ぶ
	public void AdjustUIWidgetDepth() {
	  AdjustUIWidgetDepth(param_.depthFix_);
	}

	public int currentMsgIdx {
	  get {
		return currentMsgIdx_;
	  }
	}

	/// <summary>
	/// It becomes true once the index reaches the message count, and only after init.
	/// </summary>
	public bool isMaxMsgIdx {
	  get {
		return isInit && !(currentMsgIdx_ < aryMsg_.Length);
	  }
	}

	public bool isDispClickAnim {
	  set {
		isDispClickAnim_ = value;
	  }
	}
  }
}
