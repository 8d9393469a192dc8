//---------------------------------------------------------------------
//  説明画面.
//---------------------------------------------------------------------
using UnityEngine;
using SolviVik;

namespace Sollanex
{
    /// <summary>
    /// 説明画面.
    /// </summary>
    public class UIInfoWindow : UIWindowBase
    {
        /// <summary>
        /// Prefab loaded as the window root; CreateUI later looks up its children "L_PH_btn_common"
        /// and "bg_text" by name.
        /// </summary>
        private static readonly string UI_MESSAGE_WINDOW_L_FILE = "Prefab/ui/window/PH_info_root";
        /// <summary>
        /// Button prefab path. Open_ adds it to listURL_ next to the window prefab, and CreateUI
        /// instantiates it from ResourceManager when the button holder has no children.
        /// </summary>
        protected static readonly string UI_BTN_DECIDE_FILE     = "Prefab/ui/btn/PH_btn_common";
        
        /// <summary>
        /// Keys of the param_ dictionary. Open_ writes them and CreateUI and CreateHTML read them
        /// back, so a key renamed here changes on both sides at once.
        /// </summary>
        public static readonly string UI_BTN_MODE_PARAM_KEY = "btnMode";
        public static readonly string UI_STR_URL_PARAM_KEY  = "strURL";
        public static readonly string UI_STR_BTN_PARAM_KEY  = "strBtn";
        public static readonly string UI_BTN_CB_PARAM_KEY   = "cbBtn";

        /// <summary>
        /// Event name that CreateUI registers on the button; a click reaches OnClickEvent under
        /// this name.
        /// </summary>
        public static readonly string UI_BTN_EVENT_NAME = "MSG_WIN_BTN";

        /// <summary>
        /// メッセージを伴う画面を定型で開く用.
        /// </summary>
        public static int Open(BTN_MODE _btnMode, string _strURL, string _strBtn, EventBase.EventCB _eventCB)
        {
            // Shortest overload: the window is placed at local (0, 0) with fading on.
            return Open(0.0f, 0.0f, _btnMode, _strURL, _strBtn, true, _eventCB);
        }
        public static int Open(float _x, float _y, BTN_MODE _btnMode, string _strURL, string _strBtn, bool _isUseFade, EventBase.EventCB _eventCB)
        {
            // Fills in -20 as the first depth, which is the bottom of the depth range set in
            // Open_.
            return Open(_x, _y, _btnMode, _strURL, _strBtn, -20, _isUseFade, _eventCB);
        }
        public static int Open(float _x, float _y, BTN_MODE _btnMode, string _strURL, string _strBtn, int _depthFirst, bool _isUseFade, EventBase.EventCB _eventCB)
        {
            // Describes the window (UI id, prefab, this class as the component type, target
            // panel), lets Open_ add the per-call parameters, then hands everything to UIManager,
            // whose returned int identifies the created window.
            UIParam uiP = new UIParam();
            uiP.Init(
                UIName.ID.MESSAGE_WINDOW,
                UI_MESSAGE_WINDOW_L_FILE,
                typeof(UIInfoWindow),
                "panel20_UI");
            uiP = Open_(uiP, _x, _y, _btnMode, _strURL, _strBtn, true, _depthFirst, _isUseFade, _eventCB);
            return UIManager.CreateUI(uiP);
        }
        /// <summary>
        /// メッセージを伴う画面を開く用.
        /// </summary>
        protected static UIParam Open_(UIParam _uiP, float _x, float _y, BTN_MODE _btnMode, string _strURL, string _strBtn, bool _isMulti, bool _isUseFade, EventBase.EventCB _eventCB)
        {
            // Shorter overload: the first depth is 0, unlike the -20 that the public Open path
            // passes.
            return Open_(_uiP, _x, _y, _btnMode, _strURL, _strBtn, _isMulti, 0, _isUseFade, _eventCB);
        }
        protected static UIParam Open_(UIParam _uiP, float _x, float _y, BTN_MODE _btnMode, string _strURL, string _strBtn, bool _isMulti, int _depthFirst, bool _isUseFade, EventBase.EventCB _eventCB)
        {
            // The button prefab is listed with the window prefab because CreateUI may need to
            // instantiate it.
            _uiP.listURL_.Add(UI_BTN_DECIDE_FILE);
            // Stored as boxed floats. CreateUI casts param["x"] and param["y"] back to float
            // without checking for the keys, so every UIParam meant for this class has to pass
            // through here.
            _uiP.param_["x"] = _x;
            _uiP.param_["y"] = _y;
            // Stored boxed as BTN_MODE. CreateUI unboxes it through (int), which the runtime
            // allows because int is the enum's underlying type.
            _uiP.param_[UI_BTN_MODE_PARAM_KEY] = _btnMode;
            _uiP.param_[UI_STR_URL_PARAM_KEY]= _strURL;
            _uiP.param_[UI_STR_BTN_PARAM_KEY]  = _strBtn;
            // The callback key is written only for a non-null callback, so CreateUI's ContainsKey
            // check leaves funcCB_ null and clicks then invoke nothing.
            if (null != _eventCB) {
                _uiP.param_[UI_BTN_CB_PARAM_KEY] = _eventCB;
            }
            _uiP.isUseGoUI_     = true;
            _uiP.isMulti_       = _isMulti;
            _uiP.isUseFade_     = _isUseFade;
            // Fixed depth window of 100. For example, depthMin_ -20 gives depthMax_ 80, whatever
            // depthFirst_ is.
            _uiP.depthMin_      = -20;
            _uiP.depthMax_      = _uiP.depthMin_ + 100;
            _uiP.depthFirst_    = _depthFirst;
            return _uiP;
        }

        /// <summary>
        /// ボタン
        /// </summary>
        public enum BTN_MODE
        {
            /// <summary>
            /// Only ONE makes the button holder visible in CreateUI; both NONE and TWO hide it in
            /// this class.
            /// </summary>
            NONE = 0,
            ONE,
            TWO,
        }
        public enum BTN_TYPE
        {
            OK = 0,
            NG,
        }

        /// <summary>
        /// ステップ処理.
        /// </summary>
        private enum STAY_SUB
        {
            /// <summary>
            /// NOP enables the button and CREATE_HTML builds the web view. Each step bumps subStep,
            /// so both run once, on the first stay frame, and neither runs again after that.
            /// </summary>
            NOP = 0,
            CREATE_HTML,
        };

        /// <summary>
        /// Default used when the parameters have no button-mode entry.
        /// </summary>
        protected BTN_MODE btnMode_ = BTN_MODE.ONE;     // 使用しているボタン
        protected BTN_TYPE btnType_ = BTN_TYPE.NG;      // ボタンの文言
        protected string strBtn_ = string.Empty;        // ボタンに入れる文字列
        protected bool isAutoClose_ = true;             // ボタンタップ時自動クローズフラグ

        protected UILabel labelTitle_;                  // タイトル
        protected UILabel labelText_;                   // メッセージ
        protected GameObject goLBtn_;                   // 1ボタン
        protected UIBtnBase uiBtn_;                     // ボタン
        protected EventBase.EventCB funcCB_;            // ボタンコールバック関数
        /// <summary>
        /// Set by the strBtn setter and cleared by UpdateWindow. The open, stay and close updates
        /// poll it so a label change is applied once, on the next frame.
        /// </summary>
        protected bool isDirty_;

        /// <summary>
        /// Created in CreateHTML during the stay phase and null until then; OnClickEvent hides it
        /// before closing.
        /// </summary>
        private WebViewObject webView_;

        /// <summary>
        /// Write-only setter. It marks the window dirty so the new text reaches the button on the
        /// next update rather than at once.
        /// </summary>
        public string strBtn
        {
            set
            {
                strBtn_ = value;
                isDirty_ = true;
            }
        }
        /// <summary>
        /// With false, a click still runs the callback, but the window stays in STAY and takes
        /// further clicks.
        /// </summary>
        public bool isAutoClose
        {
            set
            {
                isAutoClose_ = value;
            }
        }

        public bool isDirty
        {
            get{ return isDirty_; }
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        protected override void UpdateInit()
        {
            // The UI is built from the parameters before the base initialisation step runs.
            CreateUI();
            base.UpdateInit();
        }

        /// <summary>
        /// 出現中.
        /// </summary>
        protected override void UpdateOpen()
        {
            // The base open step runs first, then any pending button-text change is applied.
            base.UpdateOpen();
            if (isDirty) {
                UpdateWindow();
            }
        }

        /// <summary>
        /// 常駐中.
        /// </summary>
        protected override void UpdateStay()
        {
            // The button is enabled only once the window reaches the stay phase.
            if (step_.IsSubStep((int)STAY_SUB.NOP)) {
                if (null != uiBtn_) {
                    uiBtn_.isEnableBtn = true;
                }
                ++step_.subStep;
            }

            // This check runs in the same frame as the NOP branch above. After the increment it
            // matches at once, so the web view is created on the first stay frame, and subStep
            // then ends at 2.
            if (step_.IsSubStep((int)STAY_SUB.CREATE_HTML)) {
                CreateHTML();
                ++step_.subStep;
            }
            if (isDirty) {
                UpdateWindow();
            }
        }

        /// <summary>
        /// 消滅中.
        /// </summary>
        protected override void UpdateClose()
        {
            // The button text can still change while the window closes, so the refresh continues
            // here.
            base.UpdateClose();
            if (isDirty) {
                UpdateWindow();
            }
        }

        /// <summary>
        /// ウィンドウの更新.
        /// </summary>
        protected virtual void UpdateWindow()
        {
            //--- UIの反映 ---
            SetUIBtn(uiBtn_, strBtn_);

            // Cleared after the apply, so each change is pushed once.
            isDirty_ = false;
        }

        /// <summary>
        /// UILabel設定.
        /// </summary>
        protected void SetUILabel(UILabel _label, string _str)
        {
            // A null label is skipped, so subclasses whose prefab lacks the widget can still share
            // this helper.
            if (null == _label) {
                return;
            }
            _label.text = _str;
        }

        /// <summary>
        /// UIBtn設定.
        /// </summary>
        protected void SetUIBtn(UIBtnBase _btn, string _str)
        {
            // A null button is skipped, in the same way as labels.
            if (null == _btn) {
                return;
            }
            _btn.SetText(_str);
        }

        /// <summary>
        /// テキストを変更する.
        /// </summary>
        public void SetText(string _str)
        {
            // Goes through SetUILabel, so nothing happens while labelText_ is null.
            SetUILabel(labelText_, _str);
        }

        /// <summary>
        /// クリックイベント.
        /// </summary>
        protected virtual void OnClickEvent(EventBase _e)
        {
            // Clicks during the open and close phases are ignored. With auto-close on, the switch
            // to CLOSE below also blocks later clicks, so the callback runs once.
            if (!step_.IsStep((int)STEP.STAY)) {
                return;
            }
            if (null != funcCB_) {
                funcCB_(_e);
            }

            if (isAutoClose_) {
                // The web view is hidden before the close step so that it is not left showing
                // while the window closes.
                if (null != webView_) webView_.SetVisibility(false);
                step_.step = (int)STEP.CLOSE;
            }
        }

        /// <summary>
        /// UIを作成.
        /// </summary>
        protected virtual void CreateUI()
        {
            // Each parameter except x and y is optional here, and a missing one keeps the field's
            // default.
            if (param.ContainsKey(UI_BTN_MODE_PARAM_KEY)) {
                btnMode_ = (BTN_MODE)(int)(param[UI_BTN_MODE_PARAM_KEY]);
            }
            if (param.ContainsKey(UI_STR_BTN_PARAM_KEY)) {
                strBtn_  = (string)(param[UI_STR_BTN_PARAM_KEY]);
            }
            if (param.ContainsKey(UI_BTN_CB_PARAM_KEY)) {
                funcCB_ = (EventBase.EventCB)(param[UI_BTN_CB_PARAM_KEY]);
            }

            // When the holder already has children, the prefab's own button is used and no copy is
            // instantiated.
            goLBtn_ = transform.SafeFindChildren("L_PH_btn_common").SafeGetGameObject();
            if (0 >= goLBtn_.transform.childCount) {
                //--- ボタン追加 ---
                goLBtn_.transform.SafeAddChild(GameObjectUtil.SafeInstantiate(ResourceManager.GetRes<Object>(UI_BTN_DECIDE_FILE)));
            }
            
            // The clickable object is found as the first child with a BoxCollider, and UIBtnBase
            // is attached to that object.
            uiBtn_ = goLBtn_.transform.SafeGetComponentInChildren<BoxCollider>().gameObject.SafeAddComponent<UIBtnBase>();
            // The holder is shown only in ONE mode, but the button component and its event are
            // still set up in the other modes.
            goLBtn_.SetActive(btnMode_.Equals(BTN_MODE.ONE));

            //--- ボタンにコールバックを登録 ---
            uiBtn_.AddEvent(new EventBase(
                UI_BTN_EVENT_NAME,
                new EventBase.EventCB(OnClickEvent)));

            // The position is applied after the widgets exist, and then depths are adjusted and
            // the button text is set once.
            transform.SetLocalPositionX((float)param["x"]);
            transform.SetLocalPositionY((float)param["y"]);
            AdjustUIWidgetDepth();
            UpdateWindow();
        }

        /// <summary>
        /// HTMLを作成.
        /// </summary>
        protected void CreateHTML()
        {
            // 位置とサイズを変える
            var bg_text = transform.SafeFindChildren("bg_text");
            // The web view is placed and sized from the "bg_text" sprite: its local position and
            // its pixel width and height.
            var uisprite = bg_text.GetComponent<UISprite>();
            CreateHTML((int)bg_text.localPosition.x, (int)bg_text.localPosition.y, uisprite.width, uisprite.height);
        }
        protected void CreateHTML(int _posX, int _posY, int _width, int _height)
        {
            // Converts layout units to screen pixels by the height ratio, and the view covers 95%
            // of the sprite. Example: a 1920x1080 screen with a layout height of 720 gives scale
            // 1.5; a width of 600 becomes 855 px, so offset_w = (1920 - 855) / 2 = 532.
            float scale = (float)Screen.height / GameConfig.SCREEN_HEIGHT;
            int offset_w = (int)((Screen.width - (_width * 0.95f) * scale) / 2);
            int offset_h = (int)((Screen.height - (_height * 0.95f) * scale) / 2);
            webView_ = NGUITools.AddChild<WebViewObject>(this.gameObject);
            webView_.Init();
            webView_.LoadURL((string)param[UI_STR_URL_PARAM_KEY]);
            // Margins are left, top, right, bottom in pixels. A positive x moves the view right
            // (left margin grows, right margin shrinks). A positive y moves it up (top margin
            // shrinks, bottom margin grows).
            int posX = (int)(_posX * scale);
            int posY = (int)(_posY * scale);
            webView_.SetMargins(offset_w+posX, offset_h-posY, offset_w-posX, offset_h+posY);
            webView_.SetVisibility(true);
        }

        protected override void OnDestroy()
        {
            // The web view is a child GameObject of this window, so it is destroyed along with it.
            base.OnDestroy();
        }
    }
}
