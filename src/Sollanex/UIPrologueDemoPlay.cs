/*
 * Plays the prologue's demo prefabs in order, then switches the sub-scene to TUTOR, and also
 * prepares the tutorial battle. Create logs the demo start and instantiates every configured
 * prefab under the demo locator. When networking is disabled, it fills Work.bag locally. In every
 * mode it then builds a battle deck from deck 0 and calls Work.quest.StartBattle. Update_Demo runs
 * a per-frame state machine: it starts one DemoSetting through UIPlayDemoAnimation, waits for
 * completion, pauses up to TIME_LIMIT seconds or until a click, and advances playIdx. Steps that
 * wait park in WAIT and resume from one-shot EventDelegate callbacks.
 */
using UnityEngine;

namespace Sollanex
{
    public class UIPrologueDemoPlay : UIPrologueDemo_Base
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
        /// Seconds that NEXT waits after a demo finishes before advancing without a click.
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
        /// Stays NULL until Create, so Update_Demo ignores any frame before it.
        /// </summary>
        PLAY_STATE pState = PLAY_STATE.NULL;

        public override void Create()
        {
            SolviVik.OpeningDemoDetail logDetail = new SolviVik.OpeningDemoDetail();
            logDetail.demoStep = UserFlagID.ID.USER_FLAG_SCENARIO_PROLOGUE.ToString();
            SolviVik.NetworkManager.Request_Log(LogActionCode.ID.OPENING_DEMO, logDetail);

            this.uiRoot.Active();

            var DemoSetting = PjTransformExtention.SafeGetComponentInChildren<DemoSetting>(this.transform);

            // Looks up an existing player among the children instead of adding one, so the
            // hierarchy must already contain a UIPlayDemoAnimation.
            this.demoPlayer = PjTransformExtention.SafeGetComponentInChildren<UIPlayDemoAnimation>(this.transform);

            playIdx = 0;
            waitTime = 0f;

            pState = PLAY_STATE.START;




            // Prefab order is the playback order. Each prefab needs DemoSetting on its root, and
            // the list must be non-empty because START reads demoList[playIdx].
            foreach(var setting in this.prefabBox.demoSettingList)
            {
                var demo = NGUITools.AddChild(this.uiRoot.demoLocator, setting);
                var demoSetting = demo.GetComponent<DemoSetting>();
                this.demoList.Add(demoSetting);
            }

            // デバッグ用 Work初期化.
            if( GameConfig.NET_MODE == GameConfig.NET_MODE_DISABLE )
            {
                // The bag is reset before two fixed cards and every card from GetCardHaveInit are
                // added.
                Work.bag.Init();

                string cardId = "CARD_ID_10000107";
                CardWork work  = new CardWork( cardId, -1 );
                Work.bag.Add( work );

                cardId = "CARD_ID_10000143";
                work  = new CardWork( cardId, -1 );
                Work.bag.Add( work );

                foreach(var cardId2 in GameDataManager.GetCardHaveInit())
                {
                    var cardWork2 = new CardWork(cardId2 , -1, 0, 0);
					    
                    Work.bag.Add(cardWork2);

                    // Each initial card is also registered through AddDeck under index 0, the same
                    // index that GetCloneDeck reads below.
                    Work.bag.AddDeck( cardWork2.innerID, 0 );
                }
            }

            //  チュートリアル戦闘の仕込み
            DeckWork deck = Work.bag.GetCloneDeck(0);
            // This runs whether or not networking is disabled. The prepared deck and a FriendWork
            // with its friend flag cleared go into the quest before StartBattle.
            FriendWork fw = new FriendWork();
            fw.SetFriendFlag(false);
            Work.quest.execData.friend = fw;
            deck.Add(new CardWork("CARD_ID_10000072_1000", -1, 15), true);
            deck.Swap(4, 5);
            // The battle start is requested here, while the demos play. The tutor screen waits for
            // Work.quest.isFinished and questStartData before moving to the battle scene.
            Work.quest.StartBattle(0, deck, QuestID.ID.QUEST_T0001, StageID.ID.STAGE_T001);


        }


        protected override void Update()
        {
            base.Update();
            Update_Demo();

            // A click skips the running animation in any state. During NEXT it also moves
            // Update_Demo to FADE.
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

                // WAIT parks the machine so the setup below runs once per demo.
                this.pState = PLAY_STATE.WAIT;

                this.demoPlayer.ForceDestroy();

                // デモ開始.
                EventDelegate.Add(this.demoPlayer.onFinished, ()=>
                {
                    // One-shot: the player's completion moves the machine to NEXT.
                    this.pState = PLAY_STATE.NEXT;
                }, true);

                // The previous demo container is destroyed and replaced with an empty child of
                // demoLocator.
                if (this.demo != null)
                {
                    NGUITools.Destroy(this.demo);
                }
                // create prefab
                this.demo = NGUITools.AddChild(this.uiRoot.demoLocator);
                EventDelegate.Add(PrologueDemoSubSceneManager.eEnablePanel.onFadeFinished, ()=>
                {
                    // Reads playIdx when the panel finishes; the value is unchanged because the
                    // machine sits in WAIT until then.
                    this.demoPlayer.CreateDemo(this.demoList[this.playIdx], this.demo.transform);
                }, true);
				// The handler above is registered before this call, so it is in the list whenever
				// onFadeFinished fires.
				PrologueDemoSubSceneManager.eEnablePanel.EventBlock(UIDepth.PANEL.UI + 1, 1.0f, 0.0f, 10);
                
                break;

            case PLAY_STATE.NEXT:
                // 待ち
                waitTime += Time.deltaTime;
                // The comparison is strict: at 60 fps, about 300 frames pass before waitTime
                // exceeds 5.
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
                // playIdx is incremented before the bound check. With two settings, leaving the
                // second gives playIdx 2, and since 2 >= 2, END follows.
                this.playIdx++;
                this.pState = PLAY_STATE.WAIT;

                // 次を再生するか、終了するか 判定
                var nextState = PLAY_STATE.START;
                if (this.playIdx >= this.demoList.Count)
                {
                    nextState = PLAY_STATE.END;
                }

                EventDelegate.Add(PrologueDemoSubSceneManager.eEnablePanel.onFadeFinished, ()=>
                {
                    // Applies the state chosen in FADE, kept in nextState, once the panel
                    // finishes.
                    this.pState = nextState;
                }, true);

			    PrologueDemoSubSceneManager.eEnablePanel.EventBlock(UIDepth.PANEL.UI + 1, 0.0f, 1.0f, 10);
                break;

            case PLAY_STATE.END:
                // WAIT ensures ChangeSubScene is requested only once.
                this.pState = PLAY_STATE.WAIT;

                PrologueDemoSubSceneManager.ChangeSubScene(PrologueDemoSubSceneManager.SCENE.TUTOR);
                break;
            }
        }

        public override void Close(EventDelegate.Callback _callback)
        {
            // Invoke is called directly, so the callback must be non-null.
            this.uiRoot.Sleep();
            _callback.Invoke();
        }

        public override void Destroy(EventDelegate.Callback _callback)
        {

        }
    }

}
