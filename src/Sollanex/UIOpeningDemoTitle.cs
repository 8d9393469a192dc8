/*
 * Shows a caption and then the title art, and waits for a click that marks the opening as seen and
 * moves to the home scene. Create makes both widgets transparent, loads the caption text and
 * starts the FadeString coroutine. The coroutine steps through caption fade-in, hold and fade-out,
 * then title fade-in and hold, timed by the serialized durations. At the end it logs the title
 * call and sets isFinished, which Update polls. The first click after that saves
 * USER_FLAG_SCENARIO_OPENING, sends the flag list, and registers a one-shot change to HOME that
 * runs when the panel's onFadeFinished fires.
 */
using UnityEngine;
using System.Collections;
using SolviVik;

namespace Sollanex
{
    public class UIOpeningDemoTitle : UIOpeningDemo_Base
    {

        //  テキストフェードインする時間
        [SerializeField]
        private float StringFadeInDuration;
        //  テキスト表示したままの時間
        [SerializeField]
        private float StringViewDuration;
        //  テキストフェードアウトする時間
        [SerializeField]
        private float StringFadeOutDuration;
        //  タイトルフェードインする時間
        [SerializeField]
        private float TitleFadeInDuration;
        //  タイトル表示したままの時間
        [SerializeField]
        private float TitleViewDuration;

        /// <summary>
        /// Set by FadeString when the sequence ends and cleared on the first click, so Update acts
        /// on input only once.
        /// </summary>
        private bool isFinished = false;

        /// <summary>
        /// Holds the current phase of FadeString; the coroutine replaces it and switches phases by
        /// assigning step.step.
        /// </summary>
        private Step step = new Step();

        [System.Serializable]
        public class UiRoot
        {
            [SerializeField]
            private GameObject UiFrameworkObject_ = null;

            [SerializeField]
            private Transform uiLocator_ = null;
            public Transform uiLocator { get { return this.uiLocator_; } }

            [SerializeField]
            private UILabel label_ = null;
            public UILabel label { get { return this.label_; } }

            [SerializeField]
            private UISprite title_=null;
            public UISprite title { get { return this.title_; } }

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
            public PrefabBox()
            {
            }
        }

        [SerializeField]
        private UiRoot uiRoot_ = new UiRoot();
        public UiRoot uiRoot { get { return this.uiRoot_; } }

        [SerializeField]
        private PrefabBox prefabBox_ = new PrefabBox();
        public PrefabBox prefabBox { get { return this.prefabBox_; } }


        public override void Create()
        {
            isFinished = false;
            // Both widgets start fully transparent, and FadeString raises their alpha from zero.
            uiRoot.title.alpha = 0f;
            uiRoot.label.alpha = 0f;
            uiRoot.label.text = MsgManager.GetText("MSG_ID_SCENARIO_OPENING_3", MsgType.ID.MSG_TYPE_SCENARIO);
            uiRoot.Active();
            // The coroutine runs alongside Update and drives the whole sequence; Update does
            // nothing until the coroutine sets isFinished.
            StartCoroutine(FadeString());
        }

        private IEnumerator FadeString()
        {
            const int STEP_STRING_FADEIN = 0;
            const int STEP_STRING_VIEW = 1;
            const int STEP_STRING_FADEOUT = 2;
            const int STEP_TITLE_FADEIN = 3;
            const int STEP_TITLE_VIEW = 4;
            const int STEP_ENABLE_INPUT = 5;
            const int STEP_IDLE = 6;

            float nowTime = 0;
            step = new Step(STEP_STRING_FADEIN);

            while (true)
            {
                // The phase checks below are separate ifs, not else-ifs. A phase that finishes
                // this frame therefore lets the next phase run in the same frame with nowTime at
                // zero.
                nowTime += Time.deltaTime;

                ///  テキストフェードイン
                if (step.IsStep(STEP_STRING_FADEIN))
                {
                    // A zero duration completes on the first check, so the division below is
                    // reached only with a positive duration.
                    if (nowTime >= StringFadeInDuration)
                    {
                        uiRoot.label.alpha = 1;
                        step.step = STEP_STRING_VIEW;
                        nowTime = 0;
                    }
                    else
                    {
                        // Linear ramp: with a 2 s fade-in, 0.5 s in gives an alpha of 0.25.
                        uiRoot.label.alpha = nowTime / StringFadeInDuration;
                    }
                }

                ///  テキスト表示
                if (step.IsStep(STEP_STRING_VIEW))
                {
                    if (nowTime >= StringViewDuration)
                    {
                        step.step = STEP_STRING_FADEOUT;
                        nowTime = 0;
                    }
                }

                ///  テキストフェードアウト
                if (step.IsStep(STEP_STRING_FADEOUT))
                {
                    if (nowTime >= StringFadeOutDuration)
                    {
                        uiRoot.label.alpha = 0;
                        step.step = STEP_TITLE_FADEIN;
                        nowTime = 0;
                    }
                    else
                    {
                        // Mirror of the fade-in: with a 2 s fade-out, 1.5 s in gives an alpha of
                        // 0.25.
                        uiRoot.label.alpha = 1 - nowTime / StringFadeOutDuration;
                    }
                }

                ///  タイトルフェードイン
                if (step.IsStep(STEP_TITLE_FADEIN))
                {
                    if (nowTime >= TitleFadeInDuration)
                    {
                        uiRoot.title.alpha = 1;
                        step.step = STEP_TITLE_VIEW;
                        nowTime = 0;
                    }
                    else
                    {
                        uiRoot.title.alpha = nowTime / TitleFadeInDuration;
                    }
                }

                ///  タイトル表示
                if (step.IsStep(STEP_TITLE_VIEW))
                {
                    if (nowTime >= TitleViewDuration)
                    {
                        step.step = STEP_ENABLE_INPUT;
                        nowTime = 0;
                    }
                }


                ///  入力を受け付ける
                if (step.IsStep(STEP_ENABLE_INPUT))
                {
                    // Reuses TitleViewDuration, so input is accepted only after the title has been
                    // held for twice that time. For example, with 1 s, input opens 2 s after the
                    // title fade-in ends.
                    if( nowTime >= TitleViewDuration )
                    {
                        NetworkManager.Request_Log(LogActionCode.ID.FIRST_TITLE_CALL, null);
                        isFinished = true;
                        // STEP_IDLE matches no block, so from here on the loop only yields each
                        // frame.
                        step.step = STEP_IDLE;
                        nowTime = 0;
                    }
                }

                // Yields once per frame, so nowTime accumulates one Time.deltaTime per pass.
                yield return 0;
            }
        }
		
	    protected override void Update () 
        {
            base.Update ();
            if (isFinished)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // Records the opening as seen locally before sending the full flag list to the
                    // server.
                    Work.flag.SetFlag(UserFlagID.ID.USER_FLAG_SCENARIO_OPENING, true);
					NetworkManager.Request_UpdateFlag(Work.flag.GetUserFlagList(), null);

                    EventDelegate.Add(OpeningDemoSubSceneManager.eEnablePanel.onFadeFinished, () =>
                    {
                        OpeningDemoSubSceneManager.ChangeScene(SceneType.ID.HOME);
                    }, true);
                    // The HOME change was registered just before this call, so it runs when this
                    // EventBlock's onFadeFinished fires.
                    OpeningDemoSubSceneManager.eEnablePanel.EventBlock(UIDepth.PANEL.UI + 1, 0.0f, 1.0f, 60);
                    // Cleared so that later clicks cannot send the flags or register the scene
                    // change again.
                    isFinished = false;
                }
            }
	    }

        public override void Close(EventDelegate.Callback _callback)
        {
            this.uiRoot.Sleep();
            _callback.Invoke();
        }

        public override void Destroy(EventDelegate.Callback _callback)
        {
        
        }
    }

}
