/*
 * Runs one card battle from setup to result as a single shared instance, driven by the static
 * Update once per frame. The constructor registers the instance and creates the battle-effect and
 * skill-point managers. Update then moves step_ through INIT, START, SHOW_LEADER_SKILL (only on
 * the quest's first step), PLAY, RESULT and END, and each stage counts sub-steps and sub-time
 * within step_. In RESULT, the button callback OnContinueBtn and the server callback
 * QuestContinueResult write resultStep_, which UpdateResult polls to run the continue-or-retire
 * dialog. Destroy removes the battle UI, the managers and the card manager, then clears the shared
 * instance.
 */
using UnityEngine;

namespace Sollanex
{
    /**
    * カードバトル.
    */
    public class CardBattle
    {
        /// <summary>
        /// The one live battle. Only the constructor sets it, and Destroy_ clears it; the static
        /// accessors read it through the private instance property.
        /// </summary>
        static CardBattle instance_ = null;

        /**
        * カードバトルを生成する.
        * @return カードバトル
        */
        public static CardBattle Create()
        {
            // Returns the current battle when one exists. Otherwise the constructor stores the new
            // object in instance_ itself, so a second Create before Destroy returns the same
            // object.
            var instance = CardBattle.instance;
            if (null == instance)
            {
                instance = new CardBattle();
            }

            return instance;
        }

        /**
        * カードバトルを破棄する.
        */
        public static void Destroy()
        {
            // Does nothing when no battle exists, so it can be called more than once.
            var instance = CardBattle.instance;
            if (null == instance)
            {
                return;
            }

            instance.Destroy_();
        }

        /**
        * カードバトルを破棄する.
        */
        void Destroy_()
        {
            // Removes the battle UI, destroys both managers that the constructor created and
            // clears effects. instance_ is cleared last, so static accessors such as isEnd and
            // cardMng report no battle only after the teardown is finished.
            UIManager.DestroyUI(UIName.ID.BATTLE);

            BattleEffectManager.Destroy();
            DropSkillPointManager.Destroy();

            EffectManager.Clear(-1);

            this.cardMng_.Destroy();
            // Only the reference is dropped here; the UI object itself was handed to UIManager and
            // destroyed through it above.
            this.uiBtl_ = null;

            CardBattle.instance_ = null;
        }

        /**
        * 初期化する.
        */
        public static void Init()
        {
            // Ignored when no battle exists; otherwise it restarts the step machine at INIT.
            var instance = CardBattle.instance;
            if (null == instance)
            {
                return;
            }

            instance.Init_();
        }

        /**
        * 初期化する.
        */
        void Init_()
        {
            // Writes the shared battle work state as well as the local step, so other code reading
            // Work.battle sees the restart.
            Work.battle.state = BattleWork.BATTLE_STATE.STATE_INIT;
            this.step_.step = (int)CardBattle.STEP.INIT;
        }

        /** ステップ */
        public enum STEP
        {
            /// <summary>
            /// Stages in the order Update_ passes through them; NOP has no case in Update_ and does
            /// nothing.
            /// </summary>
            NOP,			// NOP.
            INIT,			// 初期化.
            START,		// 開始.
            SHOW_LEADER_SKILL,  // リーダースキル表示
            PLAY,			// 再生.
            STOP,			// 停止.
            RESULT,		// リザルト.
            END,			// 終了.
        }

        /// <summary>
        /// Holds the current STEP as an int plus a sub-step counter and elapsed sub-time; every
        /// Update* handler branches on these.
        /// </summary>
        SolviVik.Step       step_ = new SolviVik.Step();        // ステップ.
        /// <summary>
        /// Written by OnContinueBtn and QuestContinueResult, polled by UpdateResult sub-steps 55
        /// and 60.
        /// </summary>
        RESULT_STEP         resultStep_;                        // リザルトステップ.
        BattleCardUnionManager cardMng_ = null;                 // カード管理.
        UIBattle            uiBtl_ = null;                      // UI.
        /// <summary>
        /// Id that the leader-skill effect registration returns; UpdateLeaderSkill polls
        /// BattleEffectManager.IsEffect with it.
        /// </summary>
        int                 batEffId_ = -1;                     // バトルエフェクト登録ID.
        /// <summary>
        /// Handle from UIManager.CreateUI for the lose window, used later to fetch, check and
        /// destroy that window.
        /// </summary>
        int                 resultWindowInnerID_ = -1;          // リザルトウィンドウID
        /// <summary>
        /// Handle from UIMessageWindow.Open for the continue dialog.
        /// </summary>
        int                 continueWindowInnerID_ = -1;        // 戦闘続行ウィンドウID
        /// <summary>
        /// Recomputed on every pass of the PLAY loop; while true, battle time is not advanced.
        /// </summary>
        private bool        isPause_ = false;                   // 一時ポーズ
        private bool        isStopAction_ = false;              // アクションがストップするかどうか
        /// <summary>
        /// Copied from DebugBattleSetting in INIT sub-step 1; while true, the PLAY loop repeats
        /// within a frame and effects do not play.
        /// </summary>
        private bool        isSkipMode_ = false;                // スキップモード

        /**
        * 戦闘終了か.
        * @retval true 戦闘終了
        */
        public static bool isEnd
        {
            // Reports true when no battle exists, so code waiting for the end also stops waiting
            // after Destroy.
            get
            {
                var instance = CardBattle.instance;
                if (null == instance)
                {
                    return true;
                }

                return instance.step_.IsStep((int)CardBattle.STEP.END);
            }
        }

        /// 一時ポーズ
        public static bool isPause
        {
            // Without a battle, the getter returns false and the setter is ignored.
            get
            {
                var instance = CardBattle.instance;
                if (null == instance)
                {
                    return false;
                }
                return instance.isPause_;
            }
            set
            {
                var instance = CardBattle.instance;
                if (null == instance)
                {
                    return;
                }
                instance.isPause_= value;
            }
        }
        /// <summary>
        /// Needs a live battle: unlike isPause, it reads and writes the instance directly.
        /// </summary>
        public static bool isStopAction
        {
            get { return CardBattle.instance.isStopAction_; }
            set { CardBattle.instance.isStopAction_ = value; }
        }

        /**
        * 更新する.
        */
        public static void Update()
        {
            // Entry point called every frame; it does nothing when no battle exists.
            var instance = CardBattle.instance;
            if (null == instance)
            {
                return;
            }

            instance.Update_();
        }

        /**
        * 更新する.
        */
        void Update_()
        {
            // A time scale of zero freezes the whole battle, including the sub-time counters that
            // later stages wait on.
            if (0f == Time.timeScale)
            {
                return;
            }

            switch ((CardBattle.STEP)this.step_.step)
            {
                case CardBattle.STEP.INIT:
                    this.UpdateInit();
                    break;

                case CardBattle.STEP.START:
                    this.UpdateStart();
                    break;
                    
                case CardBattle.STEP.SHOW_LEADER_SKILL:
                    this.UpdateLeaderSkill();
                    break;

                case CardBattle.STEP.PLAY:
                    this.UpdatePlay();
                    break;

                case CardBattle.STEP.STOP:
                    this.UpdateStop();
                    break;

                case CardBattle.STEP.RESULT:
                    this.UpdateResult();
                    break;

                case CardBattle.STEP.END:
                    this.UpdateEnd();
                    break;
            }
        }


        /**
        * 初期化更新.
        */
        void UpdateInit()
        {
            // Sub-step 0 looks up the UIBattle object by name, binds it to the battle work and
            // registers it with UIManager. It advances even when the object is not found.
            if (this.step_.IsSubStep(0))
            {//UIをFindで探してセットする
                var objUIRoot = GameObject.Find("UIBattle");
                if (null != objUIRoot)
                {
                    this.uiBtl_ = objUIRoot.transform.SafeGetComponentInChildren<UIBattle>();
                    if (null != this.uiBtl_)
                    {
                        this.uiBtl_.Set(Work.battle);

                        UIManager.AddUI(UIName.ID.BATTLE, this.uiBtl_);
                    }
                }
                this.step_.subStep++;
            }

            if (this.step_.IsSubStep(1))
            {
                // Dereferences uiBtl_, so sub-step 0 must have found the UI. It waits until the UI
                // reports it is running before initialising the player cards.
                if (this.uiBtl_.isRun)
                {
                    this.isSkipMode_ = DebugBattleSetting.isSkipMode;

                    this.cardMng_.playerMng.Init(Work.battle.fieldPlayer);
                    this.step_.subStep++;
                }
            }

            if (this.step_.IsSubStep(2))
            {
                if (this.cardMng_.playerMng.IsInited())
                {
                    // Runs once the player cards report they are initialised.
                    SceneManager.nowScene.isAutoLoadingDestoryUI = true;
                    this.step_.subStep++;
                }
            }

            if (this.step_.IsSubStep(3))
            {
                // Waits until 3.5 seconds of sub-time, which IncSubTime at the end of each call
                // advances, have passed before initialising the enemy side.
                if (this.step_.subTime >= 3.5f)
                {
                    this.cardMng_.enemyMng.Init(Work.battle.fieldEnemy);
                    this.step_.subStep++;
                }
            }

            if (this.step_.IsSubStep(4))
            {
                // When the enemy side is ready, it raises the first battle-start flag, enables
                // dragging on every player card and moves to START.
                if (this.cardMng_.enemyMng.IsInited())
                {
                    //戦闘開始第1段階へ: リーダースキルの動作条件が整ったら動く段階
                    Work.flag.SetFlag(LocalFlagID.ID.LOCAL_FLAG_BATTLE_STEP_1, true);

                    UIDragDropItemPj_BattleCard uiDrag = null;
                    // CardBattle.cardMng resolves to this instance's cardMng_, so this loops over
                    // the same player manager initialised above.
                    for (int i = 0; i < CardBattle.cardMng.playerMng.listCard.Count; ++i)
                    {
                        BattleCardBase cardP = CardBattle.cardMng.playerMng.listCard[i];
                        // Each player card's UI object must carry the drag component, because its
                        // fields are set without a null check.
                        uiDrag = cardP.uiCard.gameObject.GetComponent<UIDragDropItemPj_BattleCard>();
                        uiDrag.isCanDrog = true;    //カードドラッグ可
                        uiDrag.enabled = true;
                    }

                    this.step_.step = (int)CardBattle.STEP.START;
                }
            }

            this.step_.IncSubTime();
        }


        /**
        * 開始更新.
        */
        void UpdateStart()
        {
            // Picks the boss opening or the normal opening from the enemy field each frame.
            if (Work.battle.fieldEnemy.IsBossBattle()) this.UpdateStartBoss();
            else this.UpdateStartNormal();
            
        }

        /**
        * ボス戦開始更新.
        */
        void UpdateStartBoss()
        {
            // Shows the danger banner once, then waits in sub-step 1 until it has closed itself.
            if (this.step_.IsSubStep(0))
            {
                UIManager.CreateUI(UIName.ID.BATTLE_DANGER);

                this.step_.subStep++;
            }

            if (this.step_.IsSubStep(1))
            {
                if (!UIManager.IsExist(UIName.ID.BATTLE_DANGER))
                {
                    this.step_.subStep++;
                }
            }

            if (this.step_.IsSubStep(2))
            {
                var prm = new System.Collections.Generic.Dictionary<string, object>();
                // Builds a one-based counter: for example, idxQuestStep 0 with three entries in
                // stepIDList gives "Step 1/3". The first step gets the start tap text; later steps
                // get the end tap text.
                prm["labelStep"] = "Step " + (Work.battle.idxQuestStep + 1) + "/" + Work.battle.qp.stepIDList.Count;

                prm["step"] = Work.battle.idxQuestStep;
                if (Work.battle.idxQuestStep == 0)
                {
                    prm["labelTap"] = SolviVik.MsgManager.GetText("MSG_ID_BATTLE_START_TAP_TEXT", MsgType.ID.MSG_TYPE_QUEST);
                }
                else
                {
                    prm["labelTap"] = SolviVik.MsgManager.GetText("MSG_ID_BATTLE_END_TAP_TEXT", MsgType.ID.MSG_TYPE_QUEST);
                }

                UIManager.CreateUI(UIName.ID.BATTLE_BOSS_START_WINDOW, prm);

                this.step_.subStep++;
            }

            if (this.step_.IsSubStep(3))
            {
                if (!UIManager.IsExist(UIName.ID.BATTLE_BOSS_START_WINDOW))
                {
                    // Battle music starts only after the start window has been closed.
                    Work.battle.PlayBattleBGM();

                    this.step_.subStep++;
                }
            }

            if (this.step_.IsSubStep(4))
            {
                // After more than 0.3 seconds, it sets the play state and the second start flag.
                // The leader-skill display runs only when execStep is 0; otherwise the battle goes
                // straight to PLAY.
                if (this.step_.subTime > 0.3f)
                {
                    Work.battle.state = BattleWork.BATTLE_STATE.STATE_PLAY;
                    //戦闘開始第2段階へ: エフェクト表示可能条件が整ったら動く段階
                    Work.flag.SetFlag(LocalFlagID.ID.LOCAL_FLAG_BATTLE_STEP_2, true);
                    if (Work.quest.execData.execStep == 0)
                    {
                        this.step_.step = (int)CardBattle.STEP.SHOW_LEADER_SKILL;
                    }
                    else
                    {
                        this.step_.step = (int)CardBattle.STEP.PLAY;
                    }
                }
            }

            this.step_.FxIncSubTime();
        }

        /// <summary>
        /// Same sequence as the boss opening, but without the danger banner, with a label from
        /// GetStepInfoString and without writing Work.battle.state.
        /// </summary>
        void UpdateStartNormal()
        {
            if (this.step_.IsSubStep(0))
            {
                var prm = new System.Collections.Generic.Dictionary<string, object>();
                prm["labelStep"] = Work.battle.GetStepInfoString();

                prm["step"] = Work.battle.idxQuestStep;
                if (Work.battle.idxQuestStep == 0)
                {
                    prm["labelTap"] = SolviVik.MsgManager.GetText("MSG_ID_BATTLE_START_TAP_TEXT", MsgType.ID.MSG_TYPE_QUEST);
                }
                else
                {
                    prm["labelTap"] = SolviVik.MsgManager.GetText("MSG_ID_BATTLE_END_TAP_TEXT", MsgType.ID.MSG_TYPE_QUEST);
                }

                UIManager.CreateUI(UIName.ID.BATTLE_START_WINDOW, prm);

                this.step_.subStep++;
            }

            if (this.step_.IsSubStep(1))
            {
                if (!UIManager.IsExist(UIName.ID.BATTLE_START_WINDOW))
                {
                    Work.battle.PlayBattleBGM();

                    this.step_.subStep++;
                }
            }

            if (this.step_.IsSubStep(2))
            {
                // Waits more than 0.3 seconds after the music starts; the execStep test and the
                // flag match the boss path.
                if (this.step_.subTime > 0.3f)
                {
                    if (Work.quest.execData.execStep == 0)
                    {
                        this.step_.step = (int)CardBattle.STEP.SHOW_LEADER_SKILL;
                    }
                    else
                    {
                        this.step_.step = (int)CardBattle.STEP.PLAY;
                    }
                    //戦闘開始第2段階へ: エフェクト表示可能条件が整ったら動く段階
                    Work.flag.SetFlag(LocalFlagID.ID.LOCAL_FLAG_BATTLE_STEP_2, true);
                }
            }

            this.step_.FxIncSubTime();
        }

        void UpdateLeaderSkill()
        {
            if (step_.IsSubStep(0))
            {
                // Registers the leader-skill effect once; isRunEffect decides whether it actually
                // plays, and it is false in skip mode.
                batEffId_ = cardMng_.showLeaderSkill.Regist(isRunEffect);
                step_.subStep++;
            }

            if (step_.IsSubStep(1))
            {
                // Moves to PLAY and the play state once the registered effect is no longer active.
                if (!BattleEffectManager.IsEffect(batEffId_))
                {
                    Work.battle.state = BattleWork.BATTLE_STATE.STATE_PLAY;
                    step_.step = (int)CardBattle.STEP.PLAY;
                }
            }

            // The effect managers must be updated here, or the leader-skill effect could never
            // finish.
            BattleEffectManager.Update();
            DropSkillPointManager.Update();
        }
        
        /**
        * 再生更新.
        */
        void UpdatePlay()
        {
            if (step_.IsSubStep(0))
            {
                // Sub-step 0 enables the pause button once, if the pause menu contains one.
                var pauseBtn = uiBtl_.uiPauseMenu.transform.GetComponentInChildren<UIPauseMenuBtn>();
                if(pauseBtn != null) pauseBtn.isEnableBtn = true;
                
                ++step_.subStep;
            }

            BattleEffectManager.Update();
            DropSkillPointManager.Update();
            // Each pass assumes a pause, clearing it only when a new effect can be registered, the
            // skill window is closed and all high-priority effects have ended; the card manager
            // then updates. The battle ends once Work.battle reports the end and every effect has
            // finished. Normal mode runs one pass per frame; skip mode repeats within the same
            // frame until the end is reached.
            while (true)
            {
                isPause_ = true;
                isStopAction_ = true;
                if (BattleEffectManager.CanRegist()
                 && UIWindowBase.IsClosed(UIName.ID.BATTLE_USE_SKILL_WINDOW)
                 && BattleEffectManager.IsAllEndEffect(BattleEffectManager.PRIORITY.HIGHT))
                {
                    isPause_ = false;
                    isStopAction_ = false;
                }

                this.cardMng_.Update();

                if (Work.battle.isEnd && BattleEffectManager.IsAllEnd())
                {
                    //生存していた(エフェクト表示中も含む)参加可能Enemyが全滅していたら勝利
                    Work.battle.state = (Work.battle.fieldEnemy.isAllDead) ? BattleWork.BATTLE_STATE.STATE_WIN : BattleWork.BATTLE_STATE.STATE_LOSE;
                    this.step_.step = (int)CardBattle.STEP.RESULT;
                    break;
                }
                if(isSkipMode == false) break;    //スキップモードで無い場合は一度抜ける。スキップモードなら繰り返しUpdate処理を行いタイミングが合えば一気に処理を行う
            }
            
            // Uses the pause value from the last loop pass, so battle time advances only in frames
            // where the gate was open.
            if(isPause_ == false) Work.battle.IncTime();
        }

        /**
        * 停止更新.
        */
        void UpdateStop()
        {
        }

        /**
        * リザルト更新.
        */
        void UpdateResult()
        {
            // Resets the cards, then waits, calling Reset every frame, until the losing side's
            // defeat display finishes. For a win that is the enemy side; for a loss, the player
            // side; a give-up moves on at once. The return keeps sub-step 1 from running in the
            // same frame.
            if (this.step_.IsSubStep(0))
            {
                this.cardMng_.Reset();

                if (Work.battle.IsState(BattleWork.BATTLE_STATE.STATE_WIN))
                {
                    if (Work.battle.fieldEnemy.isAllShowDead)
                    {
                        this.step_.subStep = 1;
                    }
                }
                else if (Work.battle.IsState(BattleWork.BATTLE_STATE.STATE_GIVEUP))
                {
                    this.step_.subStep = 1;
                }
                else
                {
                    if (Work.battle.fieldPlayer.isAllShowDead)
                    {
                        this.step_.subStep = 1;
                    }
                }
                return;
            }

            if (this.step_.IsSubStep(1))
            {
                if (Work.battle.IsState(BattleWork.BATTLE_STATE.STATE_WIN) == true)
                {//勝利/////////////////////
                    // Ends the quest step as won and refreshes the step label. A fully cleared
                    // quest opens the clear window and waits at 98; otherwise the background
                    // scrolls for 1.5 seconds at sub-step 10 before 99.
                    Work.quest.EndStep(true);
                    Work.battle.StopBattleBGM();

                    this.uiBtl_.uiCommonBar.UpdateStepLabel();
                    //すべてのステップを勝利で終了した場合は、全クリアウィンドウを開いて戦闘終了
                    if (Work.quest.execData.IsClear())
                    {
                        var prm = new System.Collections.Generic.Dictionary<string, object>();
                        prm["labelTap"] = SolviVik.MsgManager.GetText("MSG_ID_BATTLE_END_TAP_TEXT", MsgType.ID.MSG_TYPE_QUEST);

                        UIManager.CreateUI(UIName.ID.BATTLE_RESULT_WINDOW_QUEST_CLEAR, prm);
                        //クエスト全クリア画面が出現するのを待つ
                        this.step_.subStep = 98;
                    }
                    else
                    {
                        //全クリアではないので、次のステップ実行
                        this.uiBtl_.uiBg.ScrollStart();
                        this.step_.subStep = 10;
                    }
                }
                else
                {//敗北/////////////////////
                    // Fades the music and opens the lose window, keeping its handle. A real loss
                    // goes on to the continue offer at 50; a give-up skips it and ends the step at
                    // 97.
                    GameSound.FadeBGM(1.0f, 0.5f, 1.0f);
                    this.resultWindowInnerID_ = UIManager.CreateUI(UIName.ID.BATTLE_RESULT_WINDOW_LOSE);
                    if (Work.battle.IsState(BattleWork.BATTLE_STATE.STATE_LOSE))
                    {
                        this.step_.subStep = 50;
                    }
                    else
                    {
                        this.step_.subStep = 97;
                    }
                }
            }

            // Waits until the lose window has loaded and opened, stops it from closing on click,
            // then opens the two-button continue dialog. Its text fills in the cost of 10 and the
            // current crystal count, and button presses arrive in OnContinueBtn.
            if ((this.step_.IsSubStep(50)) && (UIManager.IsLoaded(this.resultWindowInnerID_)))
            {//敗北ウィンドウ表示完了待ち
                var uiLoseWindow = UIManager.GetUI(this.resultWindowInnerID_) as UIBattleResultWindow;
                uiLoseWindow.isClickCloseWindow = false;
                if (uiLoseWindow.isOpened)
                {
                    //戦闘続行のメッセージウィンドウを表示
                    string desc = SolviVik.MsgManager.GetText("MSG_ID_SYS_BATTLE_CONTINUE_1", MsgType.ID.MSG_TYPE_SYSTEM);
                    desc = SolviVik.MsgManager.ReplaceNum(desc, new int[] {10, ItemManager.GetNum(ItemCategoryType.ID.CATE_CRYSTAL, "ITEM_ID_100001_00")});
                    this.continueWindowInnerID_ = UIMessageWindow.Open(
                        0.0f, -200.0f,
                        UIMessageWindow.BTN_MODE.TWO,
                        SolviVik.MsgManager.GetText("MSG_ID_SYS_BATTLE_CONTINUE_TITLE", MsgType.ID.MSG_TYPE_SYSTEM),
                        desc,
                        SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_NO", MsgType.ID.MSG_TYPE_SYSTEM),
                        SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_YES", MsgType.ID.MSG_TYPE_SYSTEM),
                        false,
                        OnContinueBtn
                    );
                    this.step_.subStep = 51;
                }
            }

            if (this.step_.IsSubStep(51))
            {//確認中
                // Setting STAY is what lets OnContinueBtn accept the first button press. The text
                // is rewritten with the current crystal count, and auto-close is turned off so the
                // dialog stays open across the follow-up questions.
                this.resultStep_ = RESULT_STEP.STAY;
                {//文言変更：10クリスタルで復活させますか
                    var uiMessageWindow = UIManager.GetUI(this.continueWindowInnerID_) as UIMessageWindow;
                    if (uiMessageWindow != null)
                    {
                        string desc = SolviVik.MsgManager.GetText("MSG_ID_SYS_BATTLE_CONTINUE_1", MsgType.ID.MSG_TYPE_SYSTEM);
                        desc = SolviVik.MsgManager.ReplaceNum(desc, new int[] {10, ItemManager.GetNum(ItemCategoryType.ID.CATE_CRYSTAL, "ITEM_ID_100001_00")});
                        uiMessageWindow.strText = desc;
                        uiMessageWindow.isAutoClose = false;
                        this.step_.subStep = 55;
                    }
                }
            }


            // Reached after the cancel button; it swaps the dialog text for the retire
            // confirmation and returns to polling at 55.
            if (this.step_.IsSubStep(52))
            {//返答待ち
                {//文言：本当にリタイアしますか
                    var uiMessageWindow = UIManager.GetUI(this.continueWindowInnerID_) as UIMessageWindow;
                    if (uiMessageWindow != null)
                    {
                        uiMessageWindow.strText = SolviVik.MsgManager.GetText("MSG_ID_SYS_BATTLE_CONTINUE_2", MsgType.ID.MSG_TYPE_SYSTEM);
                        this.step_.subStep = 55;
                    }
                }
            }

            if (this.step_.IsSubStep(55))
            {//返答確認中//////////////////////////////////////////
                // Polls the answer. For a continue, it checks locally that the crystals cover the
                // cost of 10 before sending the server request, then waits at 60 for either
                // outcome. A cancel goes on to confirmation, and a confirmed cancel destroys both
                // windows and ends the step as lost at 97.
                if (this.resultStep_.Equals(RESULT_STEP.CONTINUE_COST_CHECK))
                {
                    //戦闘続行用の費用が足りていることをチェックする
                    if (ItemManager.IsCalcECrystalEx("ITEM_ID_100001_00", -10))
                    {
                        //戦闘続行のリクエスト
                        SolviVik.NetworkManager.Request_QuestContinue(Work.quest.execData.questStartData.innerID, QuestContinueResult);
                    }
                    else
                    {
                        this.resultStep_ = RESULT_STEP.CONTINUE_COST_NOT_ENOUGH;
                    }
                    this.step_.subStep = 60;
                }
                else if (this.resultStep_.Equals(RESULT_STEP.CONTINUE_CANCEL_CONFIR))
                {
                    this.step_.subStep = 52;
                }
                else if (this.resultStep_.Equals(RESULT_STEP.CONTINUE_CANCEL))
                {
                    //戦闘続行ウィンドウを閉じて、敗北ウィンドウを出しなおす
                    UIManager.DestroyUI(this.resultWindowInnerID_);
                    UIManager.DestroyUI(this.continueWindowInnerID_);
                    this.step_.subStep = 97;
                }
                else
                {
                    /// 返答確認中は無し
                }
            }

            if (this.step_.IsSubStep(60))
            {//↑の返答確認後//////////////////////////////////////
                // Once the server accepts, both windows are closed, the battle returns to PLAY
                // through ContinueInit and the all-resurrection effect is registered. The return
                // skips the rest of this frame's result handling.
                if (this.resultStep_.Equals(RESULT_STEP.CONTINUE_COST_ENOUGH))
                {
                    {//戦闘続行メッセージウィンドウを閉じる
                        var uiMessageWindow = UIManager.GetUI(this.continueWindowInnerID_) as UIMessageWindow;
                        if (uiMessageWindow != null)
                        {
                            uiMessageWindow.Close();
                        }
                    }
                    {//敗北ウィンドウを閉じる
                        var uiLoseWindow = UIManager.GetUI(this.resultWindowInnerID_) as UIBattleResultWindow;
                        if (uiLoseWindow != null)
                        {
                            uiLoseWindow.Close();
                        }
                    }

                    //戦闘データを初期化して、戦闘再開
                    this.ContinueInit();

                    //全滅復活エフェクト再生
                    BatEff_AllResurrection allResu = new BatEff_AllResurrection();
                    allResu.Set(null, Work.battle.fieldPlayer, Work.battle.fieldEnemy, true);
                    allResu.Regist();
                    return;
                }
                else if (this.resultStep_.Equals(RESULT_STEP.CONTINUE_COST_NOT_ENOUGH))
                {
                    //メッセージ: 戦闘続行用の費用が足りず～～～、ウィンドウを開いて戦闘終了の流れ
                    UIMessageWindowS.Open(
                        UIMessageWindow.BTN_MODE.ONE,
                        SolviVik.MsgManager.GetText("MSG_ID_SYS_BATTLE_CONTINUE_TITLE", MsgType.ID.MSG_TYPE_SYSTEM),
                        SolviVik.MsgManager.GetText("MSG_ID_SYS_BATTLE_CONTINUE_3", MsgType.ID.MSG_TYPE_SYSTEM),
                        SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_CLOSE", MsgType.ID.MSG_TYPE_SYSTEM),
                        string.Empty,
                        null
                    );
                    this.resultStep_ = RESULT_STEP.STAY;
                    this.step_.subStep = 55;
                }
                else
                {
                    /// リクエスト終了待ち中
                }
            }


            // After 1.5 seconds of scrolling between quest steps, the background stops and the
            // battle moves to 99.
            if ((this.step_.IsSubStep(10)) && (this.step_.subTime > 1.5f))
            {
                this.uiBtl_.uiBg.ScrollStop();
                this.step_.subStep = 99;
            }

            if (this.step_.IsSubStep(97))
            {//中断: 敗北ウィンドウから勝手にキャンセルして戻ってきた場合

                // Records the quest step as not cleared before waiting for the quest to finish.
                Work.quest.EndStep(false);
                this.uiBtl_.uiCommonBar.UpdateStepLabel();
                this.step_.subStep = 98;
            }

            // Waits until the quest reports it is finished, which the clear and lose paths both
            // pass through.
            if ((this.step_.IsSubStep(98)) && (Work.quest.isFinished))
            {
                //クエスト全クリアを通り過ぎて、リザルトウィンドウが出現した場合はここに合流
                this.step_.subStep = 99;
            }

            // Moves to END only after no result window remains open.
            if(this.step_.IsSubStep(99))
            {
                //enemy全滅の時はQuestClear、missで終了する場合はResultLose、give upで終了する場合はGiveUpLose
                if(!UIManager.IsExist(UIName.ID.BATTLE_RESULT_WINDOW_QUEST_CLEAR) && 
                !UIManager.IsExist(UIName.ID.BATTLE_RESULT_WINDOW_LOSE) && 
                !UIManager.IsExist(UIName.ID.BATTLE_RESULT_WINDOW_QUEST_CLEAR)){

                    this.step_.step = (int)CardBattle.STEP.END;
                }
            }

            this.step_.FxIncSubTime();
        }

        /**
        * 終了更新.
        */
        void UpdateEnd()
        {
            // END only advances its sub-step once; isEnd reads true for the whole stage, which is
            // how outside code detects completion.
            if (this.step_.IsSubStep(0))
            {

                this.step_.subStep++;
            }
        }


        /**
        * 戦闘を停止する.
        */
        public static void StopBattle()
        {
            // Toggles between PLAY and STOP; in any other step it has no effect. UpdateStop does
            // nothing, so STOP holds the battle until this is called again.
            CardBattle instance = CardBattle.instance;
            if (null == instance)
            {
                return;
            }

            if (instance.step_.IsStep((int)CardBattle.STEP.PLAY))
            {
                instance.step_.step = (int)CardBattle.STEP.STOP;
            }
            else if (instance.step_.IsStep((int)CardBattle.STEP.STOP))
            {
                instance.step_.step = (int)CardBattle.STEP.PLAY;
            }
        }


        /** 戦闘続行のリザルト */
        private enum RESULT_STEP
        {
            /// <summary>
            /// Progress of the continue dialog. OnContinueBtn, QuestContinueResult and UpdateResult
            /// each move it between these values.
            /// </summary>
            NOP = 0,
            STAY,                   /// 戦闘終了並びに戦闘続行待ち:
            CONTINUE,               /// 戦闘続行処理開始
            CONTINUE_CONFIR,        /// 戦闘続行確認(画面遷移)
            CONTINUE_COST_CHECK,    /// 戦闘続行費用確認
            CONTINUE_COST_ENOUGH,   /// 戦闘続行費用クレジット足
            CONTINUE_COST_NOT_ENOUGH, /// 戦闘続行費用クレジット不足
            CONTINUE_CANCEL_CONFIR, /// 戦闘続行キャンセル確認
            CONTINUE_CANCEL,        /// 戦闘続行キャンセル
        }

        /** 戦闘続行初期化 */
        public void ContinueInit()
        {
            // Clears the dialog progress so stale answers are not read in a later result, returns
            // to PLAY and fades the music back in.
            this.resultStep_ = RESULT_STEP.NOP;
            this.step_.step = (int)CardBattle.STEP.PLAY;
            GameSound.FadeBGM(0.5f, 1.0f, 1.0f);
        }

        /** ギブアップ */
        public static void GiveUp()
        {
            //戦闘終了のリザルトステップへ
            instance_.step_.step = (int)STEP.RESULT;
        }

        /** 戦闘続行である */
        void OnContinueBtn(SolviVik.EventBase _e)
        {
            // Button presses only count in two states. In STAY, the left button asks for cancel
            // confirmation and the right button starts the cost check. In CANCEL_CONFIR, the left
            // button returns to sub-step 51, which restores the continue text, and the right
            // button confirms the cancel. Presses in every other state are ignored.
            if (this.resultStep_ == RESULT_STEP.STAY)
            {
                if (_e.name == UIMessageWindow.UI_BTN_L_EVENT_NAME)
                {
                    this.resultStep_ = RESULT_STEP.CONTINUE_CANCEL_CONFIR;
                }
                else if (_e.name == UIMessageWindow.UI_BTN_R_EVENT_NAME)
                {
                    this.resultStep_ = RESULT_STEP.CONTINUE_COST_CHECK;
                }
                return;
            }
            else if (this.resultStep_ == RESULT_STEP.CONTINUE_CANCEL_CONFIR)
            {
                if (_e.name == UIMessageWindow.UI_BTN_L_EVENT_NAME)
                {
                    this.resultStep_ = RESULT_STEP.STAY;
                    this.step_.subStep = 51;
                }
                else if (_e.name == UIMessageWindow.UI_BTN_R_EVENT_NAME)
                {
                    this.resultStep_ = RESULT_STEP.CONTINUE_CANCEL;
                }
                return;
            }
        }

        /// <summary>
        /// 戦闘続行のリクエスト結果: RESULT_STEP.CONTINUE_COST_CHECKで送ったリクエストからコールされる
        /// </summary>
        private void QuestContinueResult(SolviVik.BaseReceiver _receiver)
        {
            // A cost-not-enough error becomes CONTINUE_COST_NOT_ENOUGH, and success becomes
            // CONTINUE_COST_ENOUGH. Any other error leaves resultStep_ unchanged.
            var receiver = _receiver as SolviVik.QuestContinueReceiver;
            if (receiver.isError)
            {
                if (ErrorID.ID.ERR_ID_SVR_COST_NOT_ENOUGH.Equals(receiver.error))
                {
                    //クレジット足りず
                    this.resultStep_ = RESULT_STEP.CONTINUE_COST_NOT_ENOUGH;
                }
                else
                {
                    //一応、エラーでは無いので、最後までいきます
                }
            }
            else
            {
                this.resultStep_ = RESULT_STEP.CONTINUE_COST_ENOUGH;
            }
        }

        /**
        * UIカード取得.
        * @param _idx カードインデックス
        * @return UIカード
        */
        public static UIBattleEnemyCard GetUIEnemyCard(int _idx)
        {
            // Returns null when no battle or no battle UI exists; otherwise it forwards the index
            // to the UI.
            var instance = CardBattle.instance;
            if (null == instance)
            {
                return null;
            }

            if (null == instance.uiBtl_)
            {
                return null;
            }

            return instance.uiBtl_.GetUICardE(_idx);
        }

        /**
        * PlayerUIカード取得.
        * @param _idx カードインデックス
        * @return UIカード
        */
        public static UIBattlePlayerCard GetUIPlayerCard(int _idx)
        {
            // Same null rules as GetUIEnemyCard, but for player cards.
            var instance = CardBattle.instance;
            if (null == instance)
            {
                return null;
            }

            if (null == instance.uiBtl_)
            {
                return null;
            }

            return instance.uiBtl_.GetUICardP(_idx);
        }

        /** UI戦闘を取得する */
        public static UIBattle uiBtl
        {
            get
            {
                // Null until INIT sub-step 0 has found the UI, and after Destroy.
                var instance = CardBattle.instance;
                if (null == instance)
                {
                    return null;
                }
                return instance.uiBtl_;
            }
        }

        /** カード管理を取得する */
        public static BattleCardUnionManager cardMng
        {
            get
            {
                // Null when no battle exists; otherwise it returns the manager created in the
                // constructor.
                return (CardBattle.instance == null) ? null : CardBattle.instance.cardMng_;
            }
        }

        /** プレイヤーカード管理を取得する */
        public static BattleCardManagerBase playerMng
        {
            get
            {
                // Goes through cardMng, so it is null only when no battle exists.
                return (CardBattle.instance == null) ? null : CardBattle.cardMng.playerMng;
            }
        }

        /** 敵カード管理を取得する */
        public static BattleCardManagerBase enemyMng
        {
            get
            {
                return (CardBattle.instance == null) ? null : CardBattle.cardMng.enemyMng;
            }
        }

        /** エフェクト再生するかどうか */
        public static bool isRunEffect
        {
            // Needs a live battle. Effects play only when the debug setting allows it and skip
            // mode is off.
            get { return DebugBattleSetting.isRunEffect && !instance.isSkipMode_; }
        }

        /** スキップモードかどうか */
        public static bool isSkipMode
        {
            // Needs a live battle; the value is fixed at INIT sub-step 1.
            get { return instance.isSkipMode_; }
        }

        /// ●STATIC化
        public static SolviVik.Step step
        {
            // Hands out the step object itself, so callers can read or change the live step and
            // sub-step.
            get { return instance_.step_; }
        }

        static CardBattle instance
        {
            get { return instance_; }
        }

        /// <summary>
        /// Reports only whether a battle instance is registered, unlike isEnd, which also tracks
        /// the END step.
        /// </summary>
        public static bool IsPresence()
        {
            return (instance_ != null);
        }

        /// コンストラクタ
        public CardBattle()
        {
            // Starts at INIT, creates the card manager and the two effect managers, and only then
            // registers itself. Calling the constructor directly bypasses Create's reuse and
            // replaces any existing instance_.
            step_.step = (int)CardBattle.STEP.INIT;
            cardMng_ = new BattleCardUnionManager();
                        
            BattleEffectManager.Create();
            DropSkillPointManager.Create();

            instance_ = this;
        }
    }
}
