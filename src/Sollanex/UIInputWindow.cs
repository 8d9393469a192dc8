//---------------------------------------------------------------------
//  テキスト入力画面.
//---------------------------------------------------------------------
using UnityEngine;
using SolviVik;

namespace Sollanex
{
    /// <summary>
    /// テキスト入力画面.
    /// </summary>
    public class UIInputWindow : UIMessageWindow
    {
        /// <summary>
        /// Layout prefab. CreateUI looks up its children label_title, text_1, text_2 and name, and
        /// the sprite bg under name.
        /// </summary>
        private static readonly string UI_INPUTNAME_WINDOW_FILE = "Prefab/ui/window/PH_window_name";

        /// <summary>
        /// Parameter keys. Open writes them and CreateUI reads them; INPUT_TEXT is also the key
        /// under which the entered text travels in the completion event.
        /// </summary>
        public static string UI_STR_TEXT2_PARAM_KEY = "strText2";
        // InputText
        public static string INPUT_TEXT = "inputText";
        // Max文字列
        public static string TEXT_LEN_MAX = "textLenMax";
        /// <summary>
        /// CreateUI reads this key without a ContainsKey check, so the window should only be
        /// created through Open, which always adds it.
        /// </summary>
        public static string KEYBOARD_TYPE = "keyboardType";

        /// <summary>
        /// 定型表示起動時.
        /// </summary>
        public static int Open(
            string _strTitle,
            string _strText,
            string _strText2,
            int _textLenMax,
            UIInput.KeyboardType _kbType,
            bool _isCancelable,
            EventBase.EventCB _eventCB)
        {
            // Builds the base message-window parameters with no buttons and a first depth of 100,
            // then adds the extra text, the length limit and the keyboard type.
            UIParam uiP = new UIParam();
            uiP.Init(
                UIName.ID.INPUT_WINDOW,
                UI_INPUTNAME_WINDOW_FILE,
                typeof(UIInputWindow),
                "panel20_UI");
            uiP = Open_(uiP, 0.0f, 0.0f, UIMessageWindow.BTN_MODE.NONE, _strTitle, _strText, string.Empty,
                        string.Empty, false, 100, true, _isCancelable, _eventCB);
            uiP.param_.Add(UI_STR_TEXT2_PARAM_KEY, _strText2);
            uiP.param_.Add(TEXT_LEN_MAX, _textLenMax);
            uiP.param_.Add(KEYBOARD_TYPE, _kbType);
            
            return UIManager.CreateUI(uiP);
        }

        /// <summary>
        /// 常駐中.
        /// </summary>
        protected override void UpdateStay()
        {
            // The input collider stays disabled from CreateUI until this first stay frame, so text
            // can only be entered once the window has fully opened. INPUT_NAME has no branch of
            // its own: the window waits there until OnSubmitEvent sets DONE.
            if (step_.IsSubStep((int)STAY_SUB.NOP)) {
                boxCol_.enabled = true;
                step_.subStep = (int)STAY_SUB.INPUT_NAME;
            }

            // Hands the submitted text to the caller under INPUT_TEXT in an "INPUT_DONE" event,
            // then closes. The return skips the refresh below, since the window is closing.
            if (step_.IsSubStep((int)STAY_SUB.DONE))
            {
                if (null != funcCB_) {
                    var e = new EventBase("INPUT_DONE");
                    e.SetParam(INPUT_TEXT, strName_);
                    funcCB_(e);
                }
                step_.step = (int)STEP.CLOSE;
                return;
            }

            if (isDirty) {
                UpdateWindow();
            }
        }

        /// <summary>
        /// ウィンドウの更新.
        /// </summary>
        protected override void UpdateWindow()
        {
            //--- UIの反映 ---
            SetUILabel(labelTitle_, strTitle_);
            // Null labels are skipped by SetUILabel, so a prefab without text_2 still works.
            SetUILabel(labelText_, strText_);
            SetUILabel(labelText2_, strText2_);

            isDirty_ = false;
        }

        /// <summary>
        /// ステップ処理.
        /// </summary>
        private enum STAY_SUB
        {
            /// <summary>
            /// NOP enables input, INPUT_NAME waits for submit, and DONE reports the text and
            /// closes.
            /// </summary>
            NOP = 0,
            INPUT_NAME,
            DONE,
        };

        private UILabel labelText2_;
        private UILabel labelInput_;

        private BoxCollider boxCol_;
        private UIInput uiInput_;

        private string strText2_ = string.Empty;
        private string strName_ = string.Empty;
        /// <summary>
        /// Stays 0 when the parameter is missing; it becomes the input's character limit.
        /// </summary>
        private int textLenMax_;

        /// <summary>
        /// UIを作成.
        /// </summary>
        protected override void CreateUI()
        {
            if (param.ContainsKey(UI_STR_TITLE_PARAM_KEY)) {
                strTitle_ = (string)(param[UI_STR_TITLE_PARAM_KEY]);
            }
            if (param.ContainsKey(UI_STR_TEXT_PARAM_KEY)) {
                strText_  = (string)(param[UI_STR_TEXT_PARAM_KEY]);
            }
            if (param.ContainsKey(UI_STR_TEXT2_PARAM_KEY)) {
                strText2_  = (string)(param[UI_STR_TEXT2_PARAM_KEY]);
            }
            if (param.ContainsKey(UI_BTN_CB_PARAM_KEY)) {
                funcCB_ = (EventBase.EventCB)(param[UI_BTN_CB_PARAM_KEY]);
            }
            if (param.ContainsKey(TEXT_LEN_MAX)) {
                textLenMax_ = (int)(param[TEXT_LEN_MAX]);
            }
            // Optional flag read from the base class's parameter key. When it is set, a click that
            // reaches the fade goes to OnClickEvent below.
            if (param.ContainsKey(UI_FLG_USE_FADE_CB_KEY)) {
                isUseFadeCB_ = (bool)(param[UI_FLG_USE_FADE_CB_KEY]);
            }

            labelTitle_ = transform.SafeGetComponentInChildren<UILabel>("label_title");
            labelText_ = transform.SafeGetComponentInChildren<UILabel>("text_1");
            labelText2_ = transform.SafeGetComponentInChildren<UILabel>("text_2");
            labelInput_ = transform.SafeGetComponentInChildren<UILabel>("name");
            AdjustUIWidgetDepth();
            UpdateWindow();

            // Input always starts empty; null is assigned below so that the empty default text
            // shows.
            strName_ = string.Empty;
            if (null != labelInput_) {
                // The name label is kept to one line and its content is clamped rather than
                // overflowing.
                labelInput_.maxLineCount = 1;
                labelInput_.overflowMethod = UILabel.Overflow.ClampContent;
            }
            if (isUseFadeCB_) {
                param_.onClickFadeCB_ = OnClickEvent;
            }

            // The touch area is a trigger collider sized to the "bg" sprite's pixel size. It is
            // disabled until the first stay frame; without a bg sprite there is no input and no
            // collider.
            var bg = transform.SafeFindChildren("name").SafeGetComponentInChildren<UISprite>("bg");
            if ( null != bg ) {
                boxCol_ = bg.gameObject.AddComponent<BoxCollider>();
                boxCol_.isTrigger = true;
                boxCol_.size = new Vector3(bg.width, bg.height, 0.0f);
                boxCol_.enabled = false;

                uiInput_ = bg.gameObject.AddComponent<UIInput>();
                uiInput_.label = labelInput_;
                uiInput_.inputType = UIInput.InputType.Standard;
                uiInput_.onReturnKey = UIInput.OnReturnKey.Default;
                // Unboxes the keyboard type stored by Open. Validation is off, so any character is
                // accepted up to textLenMax_.
                uiInput_.keyboardType = (UIInput.KeyboardType)param[KEYBOARD_TYPE];
                uiInput_.hideInput = false;
                uiInput_.selectAllTextOnFocus = false;
                uiInput_.validation = UIInput.Validation.None;
                uiInput_.characterLimit = textLenMax_;
                EventDelegate.Add( uiInput_.onSubmit, OnSubmitEvent);
                uiInput_.defaultText = string.Empty;
                uiInput_.value = (0 < strName_.Length) ? strName_ : null;
            }

            transform.SetLocalPositionY(200.0f);
        }

        /// <summary>
        /// クリックイベント.
        /// </summary>
        private void OnClickConfirmation(EventBase _e)
        {
            if (_e.name == UI_BTN_R_EVENT_NAME) {
                step_.subStep = (int)STAY_SUB.DONE;
            }else{
                boxCol_.enabled = true;
                step_.subStep = (int)STAY_SUB.INPUT_NAME;
            }
        }

        private void OnSubmitEvent()
        {
            // UIInput.current is the input that raised the submit. The text is taken as typed,
            // with no length or content check, and the collider is disabled so it cannot be edited
            // again before DONE runs.
            strName_ = UIInput.current.value;
            boxCol_.enabled = false;
            step_.subStep = (int)STAY_SUB.DONE;
        }

        protected virtual void OnClickEvent(EventBase _e)
        {
            // Clicks on the fade outside the stay phase are ignored.
            if (!step_.IsStep((int)STEP.STAY)) {
                return;
            }

            // Closes without running funcCB_, so the caller gets no event when input is dismissed
            // this way.
            step_.step = (int)STEP.CLOSE;
        }


    }
}
