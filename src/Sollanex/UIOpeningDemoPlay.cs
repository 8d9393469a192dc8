/*
 * Plays a list of demo prefabs one after another, then asks OpeningDemoSubSceneManager to switch
 * to the TITLE_CALL sub-scene. Create logs the demo start and instantiates every configured prefab
 * under the demo locator. It also collects each prefab's DemoSetting into demoList, whose order is
 * the playback order. Update_Demo then runs a per-frame state machine: it starts one setting
 * through UIPlayDemoAnimation, waits for it to finish, pauses up to TIME_LIMIT seconds or until a
 * click, and advances playIdx. Steps that depend on the animation or the panel finishing park the
 * machine in WAIT and resume from one-shot EventDelegate callbacks.
 */
using UnityEngine;

namespace Sollanex
{
    public class UIOpeningDemoPlay : UIOpeningDemo_Base
    {
        [System.Serializable]
        public class UiRoot
        {
            [SerializeField]
            private GameObject UiFrameworkObject_ = null;

            [SerializeField]
            private Transform uiLocator_ = null;
            public Transform uiLocator { get { return this.uiLocator_; } }

            [SerializeField]
            private GameObject demoLocator_ = null;
            public GameObject demoLocator { get { return this.demoLocator_; } }

            public void Sleep()
            {
                this.UiFrameworkObject_.SetActive(false);
            }
            public void Active()
            {
                this.UiFrameworkObject_.SetActive(true);
            }
        }
        [System.Serializable]
        public class PrefabBox
        {
            [SerializeField]
            private System.Collections.Generic.List<GameObject> demoSettingList_ = new System.Collections.Generic.List<GameObject>();
            public System.Collections.Generic.List<GameObject> demoSettingList { get { return this.demoSettingList_; } }

            public PrefabBox()
            {
            }
        }


        /// <summary>
        /// Seconds that NEXT waits after a demo finishes before advancing on its own; a click ends
        /// the wait early.
        /// </summary>
        const float TIME_LIMIT = 5.0F;
        enum PLAY_STATE
        {
            NULL = 0,
            WAIT,
            START,
            PLAY,
            FADE,
            NEXT,
            END,
        }

        int playIdx;
        float waitTime = 0f;

        System.Collections.Generic.List<DemoSetting> demoList = new System.Collections.Generic.List<DemoSetting>();
        GameObject demo = null;
        UIPlayDemoAnimation demoPlayer = null;

        [SerializeField]
        private UiRoot uiRoot_ = new UiRoot();
        public UiRoot uiRoot { get { return this.uiRoot_; } }

        [SerializeField]
        private PrefabBox prefabBox_ = new PrefabBox();
        public PrefabBox prefabBox { get { return this.prefabBox_; } }

        /// <summary>
        /// Stays NULL until Create sets START, so Update_Demo ignores frames before Create. WAIT is
        /// the parked state while a callback is pending.
        /// </summary>
        PLAY_STATE pState = PLAY_STATE.NULL;

        public override void Create()
        {
            SolviVik.OpeningDemoDetail logDetail = new SolviVik.OpeningDemoDetail();
            logDetail.demoStep = UserFlagID.ID.USER_FLAG_SCENARIO_OPENING.ToString();
            SolviVik.NetworkManager.Request_Log(LogActionCode.ID.OPENING_DEMO, logDetail);

            this.uiRoot.Active();

            var DemoSetting = PjTransformExtention.SafeGetComponentInChildren<DemoSetting>(this.transform);

            // NGUITools.AddMissingComponent adds the player only if the object lacks one, so a
            // repeated Create reuses the existing component.
            this.demoPlayer = NGUITools.AddMissingComponent<UIPlayDemoAnimation>(this.gameObject);

            playIdx = 0;
            waitTime = 0f;

            pState = PLAY_STATE.START;




            // Each prefab must carry DemoSetting on its root, because the GetComponent result goes
            // straight into demoList. The list must not be empty, since START reads
            // demoList[playIdx] with playIdx starting at 0.
            foreach(var setting in this.prefabBox.demoSettingList)
            {
                var demo = NGUITools.AddChild(this.uiRoot.demoLocator, setting);
                var demoSetting = demo.GetComponent<DemoSetting>();
                this.demoList.Add(demoSetting);
            }
        }


        protected override void Update()
        {
            base.Update();
            Update_Demo();

            // A click skips the running animation in any state. During NEXT the same click also
            // moves Update_Demo to FADE.
            if (Input.GetMouseButtonDown(0))
            {
                UIPlayDemoAnimation ani = PjTransformExtention.SafeGetComponentInChildren<UIPlayDemoAnimation>(this.transform);
                ani.SkipAnim();
            }
        }

        void Update_Demo()
        {
            switch(this.pState){
            case PLAY_STATE.START:
                // The demo starts only once every DemoData of the current setting reports its
                // animation present; otherwise the method returns and rechecks on the next frame.
                for (int i = 0; i < demoList[playIdx].count; i++)
                {
                    DemoData data = demoList[playIdx].GetDemoData(i);
                    if( data.isExsitAnim() == false)
                    {
                        return;
                    }
                }

                // Parking in WAIT makes the setup below run once per demo while its callbacks are
                // pending.
                this.pState = PLAY_STATE.WAIT;

                this.demoPlayer.ForceDestroy();

                // デモ開始.
                EventDelegate.Add(this.demoPlayer.onFinished, ()=>
                {
                    // One-shot handler: when the player reports completion, the machine moves to
                    // NEXT and the inter-demo wait begins.
                    this.pState = PLAY_STATE.NEXT;
                }, true);

                // The previous demo's container is destroyed and replaced with a fresh empty child
                // of demoLocator.
                if (this.demo != null)
                {
                    NGUITools.Destroy(this.demo);
                }
                // create prefab
                this.demo = NGUITools.AddChild(this.uiRoot.demoLocator);
                EventDelegate.Add(OpeningDemoSubSceneManager.eEnablePanel.onFadeFinished, ()=>
                {
                    // Reads playIdx when the panel finishes; the value is unchanged because the
                    // machine sits in WAIT until then.
                    this.demoPlayer.CreateDemo(this.demoList[this.playIdx], this.demo.transform);
                }, true);
                // The handler above is registered before EventBlock is called, so it is already in
                // the list whenever onFadeFinished fires.
                OpeningDemoSubSceneManager.eEnablePanel.EventBlock(UIDepth.PANEL.UI + 1, 1.0f, 0.0f, 10);
                
                break;

            case PLAY_STATE.NEXT:
                // 待ち
                waitTime += Time.deltaTime;
                // The comparison is strict: at 60 fps, about 0.0167 s per frame, waitTime passes
                // 5.0 after roughly 300 frames.
                if (TIME_LIMIT < waitTime)
                {
                    this.waitTime = 0f;
                    this.pState = PLAY_STATE.FADE;
                }

                // 早送り.
                if( Input.GetMouseButtonDown(0))
                {
                    this.waitTime = 0f;
                    this.pState = PLAY_STATE.FADE;
                }

                break;

            case PLAY_STATE.FADE:
                // playIdx is incremented before the bound check. With three settings, leaving the
                // third gives playIdx 3, and since 3 >= 3 the next state is END.
                this.playIdx++;
                this.pState = PLAY_STATE.WAIT;

                // 次を再生するか、終了するか 判定
                var nextState = PLAY_STATE.START;
                if (this.playIdx >= this.demoList.Count)
                {
                    nextState = PLAY_STATE.END;
                }

                EventDelegate.Add(OpeningDemoSubSceneManager.eEnablePanel.onFadeFinished, ()=>
                {
                    // Applies the state chosen when FADE ran, captured in nextState, once the
                    // panel finishes.
                    this.pState = nextState;
                }, true);
                OpeningDemoSubSceneManager.eEnablePanel.EventBlock(UIDepth.PANEL.UI + 1, 0.0f, 1.0f, 10);
                break;

            case PLAY_STATE.END:
                // Parking in WAIT means the sub-scene change is requested only once.
                this.pState = PLAY_STATE.WAIT;

                OpeningDemoSubSceneManager.ChangeSubScene(OpeningDemoSubSceneManager.SCENE.TITLE_CALL);
                break;
            }
        }

        public override void Close(EventDelegate.Callback _callback)
        {
            // Deactivates the framework object before signalling completion. The callback must be
            // non-null, since Invoke is called on it directly.
            this.uiRoot.Sleep();
            _callback.Invoke();
        }

        public override void Destroy(EventDelegate.Callback _callback)
        {

        }
    }

}
