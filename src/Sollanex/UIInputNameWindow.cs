//---------------------------------------------------------------------
//  名前入力画面.
//---------------------------------------------------------------------
using UnityEngine;
using SolviVik;

namespace Sollanex
{
    /// <summary>
    /// 名前入力画面.
    /// </summary>
    public class UIInputNameWindow : UIMessageWindow
    {
        private static readonly string UI_INPUTNAME_WINDOW_FILE = "Prefab/ui/window/PH_window_name";
        private static readonly int NAME_LEN_MIN = 3;   // 名前の最小文字数.
        private static readonly int NAME_LEN_MAX = 16;  // 名前の最大文字数.

        public static string UI_STR_TEXT2_PARAM_KEY = "strText2";

        private static readonly string STR_VALIDATE
            = "" +
            " !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~" +
            "   　、。，．・：；？！゛゜´｀¨＾￣＿ヽヾゝゞ〃仝々〆〇ー―‐／＼～∥｜…‥‘’“”（）〔〕［］｛｝〈〉《》「」『』【】＋－±×÷＝≠＜＞≦≧∞∴♂♀°′″℃￥＄￠￡％＃＆＊＠§☆★○●◎◇" +
            "    ◆□■△▲▽▼※〒→←↑↓〓" +
            "                      ∈∋⊆⊇⊂⊃∪∩                " +
            "                ∧∨￢⇒⇔∀∃                      " +
            "                      ∠⊥⌒∂∇≡≒≪≫√∽∝∵∫∬              " +
            "Å‰♯♭♪†‡¶        ◯  " +
            "０１２３４５６７８９              " +
            "ＡＢＣＤＥＦＧＨＩＪＫＬＭＮＯＰＱＲＳＴＵＶＷＸＹＺ            " +
            "ａｂｃｄｅｆｇｈｉｊｋｌｍｎｏｐｑｒｓｔｕｖｗｘｙｚ            " +
            "ぁあぃいぅうぇえぉおかがきぎくぐけげこごさざしじすずせぜそぞただちぢっつづてでとどなにぬねのはばぱひびぴふぶぷへべぺほぼぽまみむめもゃやゅゆょよらりるれろゎわゐゑをん                          " +
            "ァアィイゥウェエォオカガキギクグケゲコゴサザシジスズセゼソゾタダチヂッツヅテデトドナニヌネノハバパヒビピフブプヘベペホボポマミムメモャヤュユョヨラリルレロヮワヰヱヲンヴヵヶ                    " +
            "ΑΒΓΔΕΖΗΘΙΚΛΜΝΞΟΠΡΣΤΥΦΧΨΩ                αβγδεζηθικλμνξοπρστυφχψω                " +
            "АБВГДЕЁЖЗИЙКЛМНОПРСТУФХЦЧШЩЪЫЬЭЮЯ                              абвгдеёжзийклмнопрстуфхцчшщъыьэюя                            " +
        "";

        /// <summary>
        /// 定型表示起動時.
        /// </summary>
        public static int Open(
            string _strTitle,
            string _strText,
            string _strText2,
            EventBase.EventCB _eventCB)
        {
            UIParam uiP = new UIParam();
            uiP.Init(
                UIName.ID.INPUT_NAME_WINDOW,
                UI_INPUTNAME_WINDOW_FILE,
                typeof(UIInputNameWindow),
                "panel20_UI");
            uiP = Open_(uiP, 0.0f, 0.0f, UIMessageWindow.BTN_MODE.NONE, _strTitle, _strText, string.Empty, string.Empty, false, true, _eventCB);
            uiP.param_.Add(UI_STR_TEXT2_PARAM_KEY, _strText2);
            uiP.depthFirst_ = 100;
            return UIManager.CreateUI(uiP);
        }

        /// <summary>
        /// 常駐中.
        /// </summary>
        protected override void UpdateStay()
        {
            if (step_.IsSubStep((int)STAY_SUB.NOP)) {
                boxCol_.enabled = true;

                if (Work.flag.GetFlag(LocalFlagID.ID.LOCAL_FLAG_FORCE_NAME_CHAGE_REQUEST)) {
                    step_.subStep = (int)STAY_SUB.VERIFY;
                
                } else {
                    step_.subStep = (int)STAY_SUB.INPUT_NAME;
                }
            }

            if (step_.IsSubStep((int)STAY_SUB.VERIFY)) {
                string strWork = strName_;
                strWork = strWork.Replace(" ", string.Empty);
                strWork = strWork.Replace("　", string.Empty);
                if (string.IsNullOrEmpty(strName_) || NAME_LEN_MIN > strWork.Length || NAME_LEN_MAX < strName_.Length) {
                    strError_ = MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_ERROR", MsgType.ID.MSG_TYPE_SYSTEM);
                    strError_ = MsgManager.ReplaceName(strError_, strName_);
                    step_.subStep = (int)STAY_SUB.ERROR;

                } else if (Work.flag.GetFlag(LocalFlagID.ID.LOCAL_FLAG_FORCE_NAME_CHAGE_REQUEST) && strName_.Equals(strOrg_)) {
                    strError_ = MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_ERROR", MsgType.ID.MSG_TYPE_SYSTEM);
                    strError_ = MsgManager.ReplaceName(strError_, strName_);
                    step_.subStep = (int)STAY_SUB.ERROR;

                } else {
                    step_.subStep = (int)STAY_SUB.CONFIRMATION;
                }
            }

            if (step_.IsSubStep((int)STAY_SUB.CONFIRMATION)) {
                if (0 > uiInnerID_) {
                    string strTitle = MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_CHECK_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
                    string strText = MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_CHECK", MsgType.ID.MSG_TYPE_SYSTEM);
                    string strBtn1 = MsgManager.GetText("MSG_ID_SYS_BUTTON_NO", MsgType.ID.MSG_TYPE_SYSTEM);
                    string strBtn2 = MsgManager.GetText("MSG_ID_SYS_BUTTON_YES", MsgType.ID.MSG_TYPE_SYSTEM);
                    strText = MsgManager.ReplaceName(strText, strName_);
                    uiInnerID_ = UIMessageWindow.Open(BTN_MODE.TWO, strTitle, strText, strBtn1, strBtn2, OnClickConfirmation);
                }
            }

            if (step_.IsSubStep((int)STAY_SUB.DONE)) {
                if (0 > uiInnerID_) {
                    string strTitle = MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_CHECK_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
                    string strText = MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_DONE", MsgType.ID.MSG_TYPE_SYSTEM);
                    string strBtn  = MsgManager.GetText("MSG_ID_SYS_BUTTON_OK", MsgType.ID.MSG_TYPE_SYSTEM);
                    strText = MsgManager.ReplaceName(strText, strName_);
                    uiInnerID_ = UIMessageWindow.Open(BTN_MODE.ONE, strTitle, strText, strBtn);
                }else if (IsClosed(uiInnerID_)) {
                    Work.player.Set(strName_);
                    
                    //--- コールバック呼び出し ---
                    if (null != funcCB_) {
                        var e = new EventBase("INPUT_NAME");
                        funcCB_(e);
                    }

                    //--- ウィンドウ消去 ---
                    uiInnerID_ = -1;
                    step_.step = (int)STEP.CLOSE;
                    return;
                }
            }

            if (step_.IsSubStep((int)STAY_SUB.ERROR)) {
                if (0 > uiInnerID_) {
                    string strTitle = MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
                    string strBtn   = MsgManager.GetText("MSG_ID_SYS_BUTTON_OK", MsgType.ID.MSG_TYPE_SYSTEM);
                    uiInnerID_ = UIMessageWindow.Open(BTN_MODE.ONE, strTitle, strError_, strBtn);

                } else if(IsClosed(uiInnerID_)) {
                    uiInnerID_ = -1;
                    boxCol_.enabled = true;
                    step_.subStep = (int)STAY_SUB.INPUT_NAME;
                }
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
            SetUILabel(labelText_,  strText_);
            SetUILabel(labelText2_, strText2_);

            isDirty_ = false;
        }

        /// <summary>
        /// ステップ処理.
        /// </summary>
        private enum STAY_SUB
        {
            NOP = 0,
            INPUT_NAME,
            VERIFY,
            CONFIRMATION,
            DONE,
            ERROR,
            WAIT_CALLBACK,
        };

        private UILabel labelText2_;
        private UILabel labelInput_;

        private BoxCollider boxCol_;
        private UIInput uiInput_;

        private string strText2_ = string.Empty;
        private string strOrg_ = string.Empty;
        private string strName_ = string.Empty;
        private int uiInnerID_ = -1;
        private string strError_ = string.Empty;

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

            labelTitle_ = transform.SafeGetComponentInChildren<UILabel>("label_title");
            labelText_ = transform.SafeGetComponentInChildren<UILabel>("text_1");
            labelText2_ = transform.SafeGetComponentInChildren<UILabel>("text_2");
            labelInput_ = transform.SafeGetComponentInChildren<UILabel>("name");
            AdjustUIWidgetDepth();
            UpdateWindow();
            strOrg_ = Work.player.name;
            strName_ = Work.player.name;
            if (null != labelInput_) {
                labelInput_.maxLineCount = 1;
                labelInput_.overflowMethod = UILabel.Overflow.ClampContent;
            }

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
                uiInput_.keyboardType = UIInput.KeyboardType.ASCIICapable;
                uiInput_.hideInput = false;
                uiInput_.selectAllTextOnFocus = false;
                uiInput_.validation = UIInput.Validation.None;
                uiInput_.characterLimit = NAME_LEN_MAX;
                EventDelegate.Add( uiInput_.onChange, OnChangeEvent);
                EventDelegate.Add( uiInput_.onSubmit, OnSubmitEvent);
#if !UNITY_WEBGL
                uiInput_.onValidate = OnValidateEvent;
#endif
                uiInput_.defaultText = "UNKNOWN";
                uiInput_.value = (0 < strName_.Length) ? strName_ : null;
            }

            transform.SetLocalPositionY(200.0f);
        }

        /// <summary>
        /// クリックイベント.
        /// </summary>
        private void OnClickConfirmation(EventBase _e)
        {
            UIManager.GetUI<UIMessageWindow>(uiInnerID_).Close();
            uiInnerID_ = -1;
            if (_e.name == UI_BTN_R_EVENT_NAME) {
                step_.subStep = (int)STAY_SUB.WAIT_CALLBACK;
                NetworkManager.Request_UpdateName(strName_, OnUpdateName);
            }else{
                boxCol_.enabled = true;
                step_.subStep = (int)STAY_SUB.INPUT_NAME;
            }
        }

        /// <summary>
        /// 名前更新結果.
        /// </summary>
        private void OnUpdateName(BaseReceiver _receiver)
        {
            //--- エラー処理 ---
            if (null == _receiver || _receiver.isError) {
                strError_ = MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_ERROR", MsgType.ID.MSG_TYPE_SYSTEM);
                strError_ = MsgManager.ReplaceName(strError_, strName_);
                step_.subStep = (int)STAY_SUB.ERROR;
                return;
            }

            step_.subStep = (int)STAY_SUB.DONE;
        }

        private void OnChangeEvent()
        {
        }

        private void OnSubmitEvent()
        {
            strName_ = UIInput.current.value;
            boxCol_.enabled = false;
            step_.subStep = (int)STAY_SUB.VERIFY;
        }
        //  文字の置き換えコールバック関数．
        private char OnValidateEvent( string text, int charIndex, char addedChar ) {
            //入力許可文字以外なら空を返す．
            return STR_VALIDATE.IndexOf(addedChar) <= -1 ? '\0' : addedChar;
        }
    }
}
