/*
 * Builds a hidden debug toggle under the scene object "panel00_Debug" and opens or closes a fade
 * layer on quick repeated taps. Update creates the UI once through a ClickabletTextField whose
 * creation callback is InitUI and whose click handler is OnClick. Three taps, each within
 * TimeUtil.NSEC_SECOND ticks of the previous one, open the layer, and any tap while it is open
 * closes it.
 */
using SolviVik;
using UnityEngine;

namespace Sollanex
{
    public class DebugComponentManager : SingletonMonoBehaviour<DebugComponentManager>
    {
        GameObject goCtf_   = null;
        //--------------------------------------------------------------
        ClickabletTextField ctf_ = null;
        //--------------------------------------------------------------
        int  numClick_ = 0;
        long timeClick_ = 0;
        //--------------------------------------------------------------
        GameObject  goFade_  = null;
        UIEventInvalidObj fade_    = null;
        //--------------------------------------------------------------
        bool isOpen_   = false;
        bool isCreate_ = false;
        bool isInit_   = false;
        //--------------------------------------------------------------
        protected override void Update()
        {
            if(!GameRootManager.isRun) {
                return;
            }
            if(!isCreate_) {
                CreateUI();
            }
            if(!isInit_) {
                return;
            }
            // While the layer is closed and fewer than three taps are counted, the count resets
            // once more than TimeUtil.NSEC_SECOND ticks have passed since the last counted tap, so
            // slow taps never open the layer. This check runs only after InitUI has set isInit_.
            if(!isOpen_ && 3 > numClick_) {
                if(TimeUtil.NSEC_SECOND < GameTime.ticks - timeClick_) {
                    InitClick();
                }
            }
        }
        //--------------------------------------------------------------
        private void OpenComponent()
        {
            InitClick();
            goFade_.SetActive(true);
            isOpen_ = true;
        }
        //--------------------------------------------------------------
        private void CloseComponent()
        {
            InitClick();
            goFade_.SetActive(false);
            isOpen_ = false;
        }
        //--------------------------------------------------------------
        private void InitClick()
        {
            numClick_ = 0;
        }
        //--------------------------------------------------------------
        public void OnClick()
        {
            if(!isOpen_) {
                ++numClick_;
                if(3 > numClick_) {
                    // Only the first and second taps record a time; the third tap opens the layer
                    // at once.
                    timeClick_ = GameTime.ticks;
                } else {
                    OpenComponent();
                }
            } else {
                CloseComponent();
            }
        }
        //--------------------------------------------------------------
        private void CreateUI()
        {
            GameObject go = GameObject.Find("panel00_Debug");
            if(null != go) {
                goCtf_       = ClickabletTextField.CreateCTF(go.transform, 0f, 0f, new EventDelegate(this.InitUI));
                ctf_         = goCtf_.transform.SafeGetComponentInChildren<ClickabletTextField>();
                ctf_.dicParam.Add("eventCB", new EventDelegate(this.OnClick));
                goFade_      = new GameObject("UIEventInvalidObj");
                goFade_.layer     = LayerName.UI;
                go.transform.SafeAddChild(goFade_);
                fade_        = goFade_.AddComponent<UIEventInvalidObj>();

                goFade_.SetActive(false);
            }
            // This is set even when the panel is missing, so creation is attempted once and never
            // retried.
            isCreate_ = true;
        }
        //--------------------------------------------------------------
        private void InitUI()
        {
            // InitUI runs as the text field's creation callback, after its dicParam overrides, so
            // these settings replace the field's ResizeFreely default.
            ctf_.label.overflowMethod = UILabel.Overflow.ShrinkContent;
            ctf_.label.SetDimensions(100, 100);
            ctf_.label.depth = 10000;
            float w = GameConfig.SCREEN_WIDTH_MAX;
            float h = GameConfig.SCREEN_HEIGHT;
            w = Screen.currentResolution.width;
            h = Screen.currentResolution.height;
            // Converts the screen width to UI units by the height ratio and caps it: with a
            // 2400x1080 screen and a SCREEN_HEIGHT of 720, scl is 1.5 and pw is 1600 unless
            // SCREEN_WIDTH_MAX is smaller. The field is then placed at the left edge and top of
            // that area.
            float scl = h / GameConfig.SCREEN_HEIGHT;
            float pw  = w / scl;
            if(GameConfig.SCREEN_WIDTH_MAX < pw) {
                pw = GameConfig.SCREEN_WIDTH_MAX;
            }
            goCtf_.transform.SetLocalPositionX(-pw / 2f);
            goCtf_.transform.SetLocalPositionY(GameConfig.SCREEN_HEIGHT / 2f);

            fade_.SetFade(0.8f, 0.8f, 0);
            fade_.SetEventInvalid(true);

            isInit_ = true;
        }
    }
}
