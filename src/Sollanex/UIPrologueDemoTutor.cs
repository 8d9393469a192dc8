/*
 * Runs the prologue's monolog and tutorial message, then hands off to the tutorial battle. Update
 * drives a state machine from WAKE_UP through MONOLOG, CLOSE_MONOLOG and TUTA_MESSAGE to
 * CLOSE_TUTA. Steps that wait on the panel or the animation set WAIT and are resumed by one-shot
 * EventDelegate callbacks. CLOSE_MONOLOG and CLOSE_TUTA instead poll each frame for a click or a
 * closed window. Scenario text is split on newlines and spread over the monolog labels or passed
 * to UIMessageWindowBatTutor. The final step moves to the battle scene only once Work.quest
 * reports its start data received without failure.
 */
using UnityEngine;

namespace Sollanex
{
    public class UIPrologueDemoTutor : UIPrologueDemo_Base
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
            private UIPlayAnimationPj animPlayer_ = null;
            public UIPlayAnimationPj animPlayer { get { return this.animPlayer_; } }

            [SerializeField]
            private GameObject bg_ = null;
            public GameObject bg { get { return this.bg_; } }


            [SerializeField]
            private System.Collections.Generic.List<UILabel> monologLabel_ = new System.Collections.Generic.List<UILabel>();
            public System.Collections.Generic.List<UILabel> monologLabel { get { return this.monologLabel_; } }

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

        private enum STATE
        {
            WAIT = 0,
            WAKE_UP,
            MONOLOG,
            CLOSE_MONOLOG,

            TUTA_MESSAGE,
            CLOSE_TUTA,

        }

        /// <summary>
        /// Current step; WAIT means a pending callback will set the next one.
        /// </summary>
        private STATE demoState;
        /// <summary>
        /// Handle returned by UIMessageWindowBatTutor.Open and polled with UIWindowBase.IsClosed in
        /// CLOSE_TUTA.
        /// </summary>
        private int winID;
        [SerializeField]
        private UiRoot uiRoot_ = new UiRoot();
        public UiRoot uiRoot { get { return this.uiRoot_; } }

        [SerializeField]
        private PrefabBox prefabBox_ = new PrefabBox();
        public PrefabBox prefabBox { get { return this.prefabBox_; } }

        public override void Create()
        {
            this.uiRoot.Active();
            // The animation object stays hidden until MONOLOG activates it.
            this.uiRoot.animPlayer.gameObject.SetActive(false);
            demoState = STATE.WAKE_UP;
        }

        protected override void Update()
        {
            base.Update();

            switch (demoState)
            {
            case STATE.WAIT:
                break;
            case STATE.WAKE_UP:
                // Setting WAIT first makes this setup run once. The one-shot handler then advances
                // to MONOLOG when the panel finishes.
                this.demoState = STATE.WAIT;

                EventDelegate.Add(PrologueDemoSubSceneManager.eEnablePanel.onFadeFinished, () =>
                {
                    this.demoState = STATE.MONOLOG;
                }, true);

                PrologueDemoSubSceneManager.eEnablePanel.EventBlock(UIDepth.PANEL.GAME + 3, 1.0f, 0.7f, 180);

                // The background is destroyed right after EventBlock is started, not when it
                // finishes.
                Object.Destroy(this.uiRoot.bg);
                break;
            case STATE.MONOLOG:
                this.demoState = STATE.WAIT;
                this.uiRoot.animPlayer.gameObject.SetActive(true);
                this.uiRoot.animPlayer.SetAnimation( this.uiRoot.animPlayer.animation );

                // All labels are cleared first, so any label not filled below stays empty,
                // including index 4, which neither loop writes.
                foreach( var label in this.uiRoot.monologLabel ){
                    label.text = string.Empty;
                }

				string[] split = null;
				var	     list = new System.Collections.Generic.List<string>();

                split = SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_OPENING_1-1", MsgType.ID.MSG_TYPE_SCENARIO, 0).Split( '\n' );
                // The first page fills labels 0 to 3; any lines beyond four are dropped.
                for( int idx = 0 ; idx < split.Length ; ++idx )
				{
                    if( idx == 4 ){
                        break;
                    }
                    this.uiRoot.monologLabel[idx].text = split[idx];
                }

                split = SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_OPENING_1-1", MsgType.ID.MSG_TYPE_SCENARIO, 1).Split( '\n' );
                // The second page fills labels from index 5, at most seven lines, so labels 5 to
                // 11. For example, three lines fill 5, 6 and 7. monologLabel needs an entry for
                // each index written.
                for( int idx = 0 ; idx < split.Length ; ++idx )
				{
                    if( idx == 7 ){
                        break;
                    }
                    this.uiRoot.monologLabel[(idx + 5)].text = split[idx];
                }

                // Registered before Play, so the handler is in place when the animation reports
                // completion.
                EventDelegate.Add(uiRoot.animPlayer.onFinished, () =>
                {
                    this.demoState = STATE.CLOSE_MONOLOG;
                }, true);
                uiRoot.animPlayer.Play(0, 0.0f);
                break;
            case STATE.CLOSE_MONOLOG:
                // Polled every frame, and only a click leaves this step.
                if (Input.GetMouseButtonDown(0))
                {
                    this.demoState = STATE.WAIT;

                    this.uiRoot.animPlayer.gameObject.SetActive(false);

                    EventDelegate.Add(PrologueDemoSubSceneManager.eEnablePanel.onFadeFinished, () =>
                    {
                        this.demoState = STATE.TUTA_MESSAGE;
                    }, true);

                    PrologueDemoSubSceneManager.eEnablePanel.EventBlock(UIDepth.PANEL.GAME + 3, 0.7f, 0.0f, 60);
                }
				break;
			case STATE.TUTA_MESSAGE:
				// The state is advanced first, so the window is opened only once.
				this.demoState = STATE.CLOSE_TUTA;
				
                string[] msgSplit = null;
                var      msgList = new System.Collections.Generic.List<string>();

                // The lines of pages 0 and 1 are concatenated in order, so the window receives all
                // of them as one array.
                for(int msgIdx = 0 ; msgIdx < 2 ; ++msgIdx){
                    msgSplit = SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_OPENING_1-2", MsgType.ID.MSG_TYPE_SCENARIO, msgIdx).Split( '\n' );
                    for( int idx = 0 ; idx < msgSplit.Length ; ++idx )
                    {
                        msgList.Add(msgSplit[idx]);
                    } 
                }
                msgSplit = msgList.ToArray();

				winID = UIMessageWindowBatTutor.Open(
						-1.0f,
						true,
						msgSplit
						);
				break;

            case STATE.CLOSE_TUTA:
                // Checked every frame. If the quest data is missing or failed, the state stays
                // CLOSE_TUTA and the check repeats.
                if( UIWindowBase.IsClosed( winID ) ){
                    // クエストの始まりが取れていたら、バトルに移行する.
                    var execData = Work.quest.execData;
                    if( Work.quest.isFinished && ! execData.questStartData.isNull ){
                        if( ! execData.questStartData.IsReceiveFailed() ){
                            this.demoState = STATE.WAIT;

							// Two flags are cleared before the scene change is requested, and
							// USER_FLAG_SCENARIO_PROLOGUE is set after it.
							Work.flag.SetFlag(UserFlagID.ID.USER_FLAG_SCENARIO_OPENING, false);
							Work.flag.SetFlag(UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_1, false);

							PrologueDemoSubSceneManager.ChangeScene(SceneType.ID.BATTLE_NORMAL);

							Work.flag.SetFlag(UserFlagID.ID.USER_FLAG_SCENARIO_PROLOGUE, true);
                        }
                    }
                }
				break;
            }
        }

        public override void Close(EventDelegate.Callback _callback)
        {
            // Invokes the callback at once without deactivating the root; the callback must be
            // non-null.
            _callback.Invoke();
        }

        public override void Destroy(EventDelegate.Callback _callback)
        {

        }
    }
}
