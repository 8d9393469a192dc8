/*
 * Runs the card-edit tutorial as two per-frame state machines, one for the card edit top screen
 * and one for deck selection. Update picks which one runs from the current scenario flag. Each
 * step checks for the screens, loaded prefabs and message window it needs and returns early until
 * they exist. It then advances step_, so the next step block is tried in the same call. Tutorial
 * buttons and arrows are created in one step and kept in goBtn_, uiBtn_ and goArrow_ until a later
 * step sees the click. Finishing the top tutorial sets its flag, requests the deck-select sub
 * scene and resets step_ for the deck tutorial, which ends by requesting the home scene.
 */
using UnityEngine;
using SolviVik;

// カード編集チュートリアル.
namespace Sollanex
{
    /// <summary>
    /// Derives from ScenarioBase, which supplies step_, currentFlg_, dicFunc_, SCENARIO_PARAM_TBL
    /// and GetCurrentFlg used here.
    /// </summary>
    public class ScenarioCardEdit : ScenarioBase
    {
        //*********************************************************
        // 定数.

        private static readonly string URL_PH_WINDOW_CLICK = "Prefab/ui/battle/PH_window_click";    // クリック.
        /// <summary>
        /// Prefab path loaded only by the deck tutorial and cloned by CreateBtnCommon for the
        /// auto-set button; step 1 waits for it to exist before anything is cloned.
        /// </summary>
        private static readonly string URL_PH_BTN_COMMON = "Prefab/ui/btn/PH_btn_common";           // シーン移動ボタン.
        /// <summary>
        /// Only step 0 has a name; the later steps are compared with plain integers from 1 to 8.
        /// </summary>
        private enum STEP { STEP_NOP = 0 }  // 各段階の最初のステップ.

        //*********************************************************
        // メンバ.
        private GameObject goBtn_;  // ボタン.
        /// <summary>
        /// The button whose isClick the waiting step polls; it is set together with goBtn_ and
        /// goArrow_ when a button is shown, and cleared after the click.
        /// </summary>
        private UIBtnBase uiBtn_;   // ボタン.
        private GameObject goArrow_; // 矢印.

        //**********************************************************************
        // メソッド.

        //----------------------------------------------------------
        // コンストラクタ.
        public ScenarioCardEdit()
        {
            goBtn_ = null;
            uiBtn_ = null;
            goArrow_ = null;
        }

        //----------------------------------------------------------
        // 破棄.
        public override void Destroy()
        {
        }

        //----------------------------------------------------------
        // 更新.
        public override void Update()
        {
            // Only a handler registered under currentFlg_ runs; when none is registered the frame
            // does nothing.
            if (dicFunc_.ContainsKey(currentFlg_))
            {
                dicFunc_[currentFlg_]();
            }
        }

        //-------------------------------------------------------------------------
        // カード編集TOPチュートリアル.
        private void UpdateTuto_CardTop()
        {
            // 初期化.
            if (step_.IsStep((int)STEP.STEP_NOP))
            {
                // Step 0 waits until the card edit top sub scene is active, then starts loading
                // the arrow prefab and opens the fade window; because the blocks are separate ifs,
                // step 1 is tried in the same call.
                if (!CardEditSubSceneManager.IsNowSub(CardEditSubSceneManager.SUB_SCENE.TOP))
                {
                    return;
                }

                ResourceManager.Load(URL_PH_WINDOW_CLICK);

                UIFadeWindow.Open();

                // 次へ.
                step_.step++;
            }
            if (step_.IsStep(1))
            {
                // Both the fade window and the arrow prefab must be ready before any UI is
                // touched, because step 2 clones the prefab through GetRes.
                if (!UIManager.IsOpened(UIName.ID.FADE_WINDOW))
                {
                    return;
                }
                if (!ResourceManager.IsExist(URL_PH_WINDOW_CLICK))
                {
                    return;
                }

                // Each lookup below returns without advancing when it finds nothing, so the step
                // retries on the next frame until the header and the top screen both exist and the
                // top screen reports isOpened.
                GameObject goHeader = GameObject.Find("UICommonInfoAndMenu");
                if (null == goHeader)
                {
                    return;
                }
                var uiMenu = goHeader.transform.SafeGetComponentInChildren<UICommonMenu>();
                if (null == uiMenu)
                {
                    return;
                }
                // Turning off the common menu here and the top screen's buttons below keeps the
                // player on the tutorial's own button.
                uiMenu.isEnable = false;

                GameObject go = GameObject.Find("UICardEditTop(Clone)");
                if (null == go)
                {
                    return;
                }
                UICardEditTop uiTop = go.transform.SafeGetComponentInChildren<UICardEditTop>();
                if (null == uiTop)
                {
                    return;
                }
                if (!uiTop.isOpened)
                {
                    return;
                }

                uiTop.isEnableBtn = false;

                // 説明文を表示.
                string[] msg = {    SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_DECK_1-1", MsgType.ID.MSG_TYPE_SCENARIO),
                                    SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_DECK_1-2", MsgType.ID.MSG_TYPE_SCENARIO),
                                    SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_DECK_1-2", MsgType.ID.MSG_TYPE_SCENARIO)};
                // Opens the tutorial message window with the three texts; step 2 reads its
                // currentMsgIdx to know how far the player has read.
                UIMessageWindowBatTutor.Open(-1f, false, -20, 300, 100, true, msg);

                // 次へ.
                step_.step++;
            }

            if (step_.IsStep(2))
            {
                UIMessageWindowBatTutor uiMsg = UIManager.GetUI<UIMessageWindowBatTutor>(UIName.ID.BATTLE_MESSAGE_WINDOW_T);
                if (null == uiMsg)
                {
                    return;
                }
                // Waits until the window reaches the third text: at index 0 or 1 this returns, and
                // at index 2 the button and arrow are created.
                if (1 >= uiMsg.currentMsgIdx)
                {
                    return;
                }
                uiMsg.isDispClickAnim = false;

                var root = GameObject.Find("panel20_UI");
                if (null == root)
                {
                    return;
                }

                // The button is cloned from a template and the arrow from the loaded prefab; each
                // is checked for null before being parented.
                GameObject goBtnCard = CreateBtnCommonCard();
                if (null == goBtnCard)
                {
                    return;
                }
                // UIBtnBase is added to the clone's child named btn so that step 3 can read
                // isClick from it.
                UIBtnBase uiBtn = goBtnCard.transform.SafeFindChildren("btn").SafeGetGameObject().SafeAddComponent<UIBtnBase>();
                if (null == uiBtn)
                {
                    return;
                }
                GameObject goArrow = CreateArrow();
                if (null == goArrow)
                {
                    return;
                }

                uiBtn.SetText(SolviVik.MsgManager.GetText("MSG_ID_SYS_CARDMENU_DECK", MsgType.ID.MSG_TYPE_SYSTEM));
                uiBtn.isEnableBtn = true;

                // Both go under panel20_UI at height 300, with the arrow 200 units to the left of
                // the button. The arrow gets NGUI depth 200 against the button's 100, so it draws
                // over it.
                root.transform.SafeAddChild(goBtnCard);
                goBtnCard.transform.SetLocalPositionX(0f);
                goBtnCard.transform.SetLocalPositionY(300f);
                GameObjectUtil.AdjustNGUIDepth(goBtnCard, 100);
                root.transform.SafeAddChild(goArrow);
                goArrow.transform.SetLocalPositionX(-200f);
                goArrow.transform.SetLocalPositionY(300f);
                GameObjectUtil.AdjustNGUIDepth(goArrow, 200);

                // Kept in fields because step 3 runs on a later frame and needs them to detect the
                // click and destroy them.
                goBtn_ = goBtnCard;
                uiBtn_ = uiBtn;
                goArrow_ = goArrow;

                // 次へ.
                step_.step++;
            }

            if (step_.IsStep(3))
            {
                UIMessageWindowBatTutor uiMsg = UIManager.GetUI<UIMessageWindowBatTutor>(UIName.ID.BATTLE_MESSAGE_WINDOW_T);
                if (null == uiMsg)
                {
                    return;
                }

                if (!uiBtn_.isClick)
                {
                    return;
                }

                uiBtn_ = null;

                SolviVik.GameObjectUtil.SafeDestroy(goBtn_);
                SolviVik.GameObjectUtil.SafeDestroy(goArrow_);
                // Requests the deck-select sub scene that step 0 of UpdateTuto_EditDeck waits for.
                CardEditSubSceneManager.ReqNextSubScene(CardEditSubSceneManager.SUB_SCENE.DECK_SELECT_DECK);
                uiMsg.Close();

                // EndScenario marks the current flag done before SetNextScenario picks the next
                // flag and resets step_, so the deck tutorial starts from step 0.
                this.EndScenario();
                SetNextScenario();
            }
        }

        //-------------------------------------------------------------------------
        // カード編集デッキ編集チュートリアル.
        private void UpdateTuto_EditDeck()
        {
            // 初期化.
            if (step_.IsStep((int)STEP.STEP_NOP))
            {
                // Starts once the deck-select sub scene requested at the end of the top tutorial
                // is active. The fade window is opened only when it does not already exist, since
                // the top tutorial leaves it open.
                if (!CardEditSubSceneManager.IsNowSub(CardEditSubSceneManager.SUB_SCENE.DECK_SELECT_DECK))
                {
                    return;
                }

                ResourceManager.Load(URL_PH_WINDOW_CLICK);
                ResourceManager.Load(URL_PH_BTN_COMMON);
                if (!UIManager.IsExist(UIName.ID.FADE_WINDOW))
                {
                    UIFadeWindow.Open();
                }

                // 次へ.
                step_.step++;
            }
            if (step_.IsStep(1))
            {
                if (!UIManager.IsOpened(UIName.ID.FADE_WINDOW))
                {
                    return;
                }
                // Scenarioの都合でここは必要.
                if (!ResourceManager.IsExist(URL_PH_WINDOW_CLICK))
                {
                    return;
                }
                // The common button prefab is required too, because step 2 clones it for the
                // auto-set button.
                if (!ResourceManager.IsExist(URL_PH_BTN_COMMON))
                {
                    return;
                }

                GameObject goHeader = GameObject.Find("UICommonInfoAndMenu");
                if (null == goHeader)
                {
                    return;
                }
                var uiMenu = goHeader.transform.SafeGetComponentInChildren<UICommonMenu>();
                if (null == uiMenu)
                {
                    return;
                }
                uiMenu.isEnable = false;

                GameObject go = GameObject.Find("UICardEditDeck_SelectDeck(Clone)");
                if (null == go)
                {
                    return;
                }
                UIDragDropPj uiDragDrop = go.transform.SafeGetComponentInChildren<UIDragDropPj>();
                if (null == uiDragDrop)
                {
                    return;
                }
                UICardEditDeck_SelectDeck ui = go.transform.SafeGetComponentInChildren<UICardEditDeck_SelectDeck>();
                if (null == ui)
                {
                    return;
                }
                // The screen must be both open and complete, so its own setup is finished before
                // its parts are moved.
                if (!ui.isOpened || !ui.isComplete)
                {
                    return;
                }
                var root = GameObject.Find("panel20_UI");
                if (null == root)
                {
                    return;
                }

                GameObject goCard = ui.gameObject.transform.SafeFindChildren("img").SafeGetGameObject();
                if (null == goCard)
                {
                    return;
                }

                // Disables the screen's buttons and its drag and drop so the deck cannot be
                // changed by hand during the tutorial.
                ui.isEnableBtn = false;
                uiDragDrop.isEnable = false;
                // The card image and the common deck are moved to panel20_UI and given raised
                // depths, so they render in the same layer as the tutorial button and arrow.
                // NGUIMarkParentAsChanged tells NGUI the parent changed.
                goCard.transform.parent = root.transform;
                GameObjectUtil.AdjustNGUIDepth(goCard, 100);
                goCard.NGUIMarkParentAsChanged();

                ui.uiCommonDeck.isEnableBtn = false;
                ui.uiCommonDeck.gameObject.transform.parent = root.transform;

                // とりあえず上書き.
                foreach (var v in ui.uiCommonDeck.listCard)
                {
                    // Each card sprite in the deck list is set to depth 100 directly, then the
                    // whole deck object gets widget depth 100 and panel depth 110.
                    v.cardSp.SetDepth(100);
                }
                GameObjectUtil.AdjustNGUIPanelDepth(ui.uiCommonDeck.gameObject, 110);
                GameObjectUtil.AdjustNGUIDepth(ui.uiCommonDeck.gameObject, 100);
                ui.uiCommonDeck.gameObject.NGUIMarkParentAsChanged();


                // 説明文を表示.
                string[] msg = {    SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_DECK_2-1", MsgType.ID.MSG_TYPE_SCENARIO),
                                    SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_DECK_2-1", MsgType.ID.MSG_TYPE_SCENARIO)};
                // This overload also takes two leading position values. Step 2 proceeds once
                // currentMsgIdx is above 0, that is, when the second text is shown.
                UIMessageWindowBatTutor.Open(0f, -150f, -1f, false, -20, 300, 100, true, msg);

                // 次へ.
                step_.step++;
            }

            if (step_.IsStep(2))
            {
                UIMessageWindowBatTutor uiMsg = UIManager.GetUI<UIMessageWindowBatTutor>(UIName.ID.BATTLE_MESSAGE_WINDOW_T);
                if (null == uiMsg)
                {
                    return;
                }
                if (0 >= uiMsg.currentMsgIdx)
                {
                    return;
                }
                uiMsg.isDispClickAnim = false;

                var root = GameObject.Find("panel20_UI");
                if (null == root)
                {
                    return;
                }

                // The auto-set button is cloned from the common button prefab, and UIBtnBase is
                // added to its btn_common child. It is placed at (-154, -360) with the arrow at
                // (-200, -360), and the arrow is drawn at depth 200 over the button's 100.
                GameObject goBtnAuto = CreateBtnCommon();
                if (null == goBtnAuto)
                {
                    return;
                }
                UIBtnBase uiBtn = goBtnAuto.transform.SafeFindChildren("btn_common").SafeGetGameObject().SafeAddComponent<UIBtnBase>();
                if (null == uiBtn)
                {
                    return;
                }
                GameObject goArrow = CreateArrow();
                if (null == goArrow)
                {
                    return;
                }

                uiBtn.SetText(SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_DECK_BTN_AUTO_SET", MsgType.ID.MSG_TYPE_SYSTEM));
                uiBtn.isEnableBtn = true;

                root.transform.SafeAddChild(goBtnAuto);
                goBtnAuto.transform.SetLocalPositionX(-154f);
                goBtnAuto.transform.SetLocalPositionY(-360f);
                GameObjectUtil.AdjustNGUIDepth(goBtnAuto, 100);
                root.transform.SafeAddChild(goArrow);
                goArrow.transform.SetLocalPositionX(-200f);
                goArrow.transform.SetLocalPositionY(-360f);
                GameObjectUtil.AdjustNGUIDepth(goArrow, 200);

                goBtn_ = goBtnAuto;
                uiBtn_ = uiBtn;
                goArrow_ = goArrow;

                // 次へ.
                step_.step++;
            }

            if (step_.IsStep(3))
            {
                GameObject go = GameObject.Find("UICardEditDeck_SelectDeck(Clone)");
                if (null == go)
                {
                    return;
                }
                UICardEditDeck_SelectDeck ui = go.transform.SafeGetComponentInChildren<UICardEditDeck_SelectDeck>();
                if (null == ui)
                {
                    return;
                }

                // After the click, the deck screen builds the deck itself through AutoDeck, and
                // the tutorial button and arrow are removed.
                if (!uiBtn_.isClick)
                {
                    return;
                }

                // ここで自動編成したい.
                ui.AutoDeck();

                SolviVik.GameObjectUtil.SafeDestroy(goArrow_);
                SolviVik.GameObjectUtil.SafeDestroy(goBtn_);
                uiBtn_ = null;

                // 次へ.
                step_.step++;
            }

            if (step_.IsStep(4))
            {
                GameObject go = GameObject.Find("UICardEditDeck_SelectDeck(Clone)");
                if (null == go)
                {
                    return;
                }
                UICardEditDeck_SelectDeck ui = go.transform.SafeGetComponentInChildren<UICardEditDeck_SelectDeck>();
                if (null == ui)
                {
                    return;
                }
                UIMessageWindowBatTutor uiMsg = UIManager.GetUI<UIMessageWindowBatTutor>(UIName.ID.BATTLE_MESSAGE_WINDOW_T);
                if (null == uiMsg)
                {
                    return;
                }

                // Waits for ui.isComplete again after AutoDeck, then replaces the text of the open
                // window in place instead of reopening it.
                if (!ui.isComplete)
                {
                    return;
                }


			    string msg = SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_DECK_3-1", MsgType.ID.MSG_TYPE_SCENARIO);
			    uiMsg.SetMsg(msg);

                // 次へ.
                step_.step++;
            }
			
			/*
			 * ここからUI_CardEditChangeBtnSceneの処理追加用
			 * uiMsgに表示されているメッセージを変更するのが容易でないため、時間で間に挟むように処理を追加
			*/
			if(step_.IsStep(5))
			{
				//表示を変えるまでの待ち時間
                if (30 > step_.IncSubTime())
                {
                    // Returns while IncSubTime reports less than 30, which puts a pause between
                    // the text change and the home-button step.
                    return;
                }
                // 次へ.
                step_.step++;
			}
			
			// Takes the existing home button out of panel21_UI, moves it onto panel20_UI at (-280,
			// -578), and points an arrow at it from (-320, -570).
			if(step_.IsStep(6))
			{
                var root = GameObject.Find("panel20_UI");
                if (null == root)
                {
                    return;
                }

		    	var root1 = GameObject.Find("panel21_UI");
                if (null == root1)
                {
                    return;
                }
				
				GameObject btnObj =  root1.transform.SafeFindChildren("PH_meun_home").SafeGetGameObject();
				if(null == btnObj)
				{
					return;
				}
				
				UIBtnBase btn = btnObj.transform.SafeGetComponentInChildren<UIBtnBase>();
				if(null == btn)
				{
					return;
				}
				
				// 矢印を生成.
                GameObject arrow = CreateArrow();
                if (null == arrow)
                {
                    return;
                }
				
				//Extentionのbug用避け処理
                btnObj.transform.parent = root.transform;
				//位置を調整
				btnObj.transform.SetLocalPositionX(-280f);
                btnObj.transform.SetLocalPositionY(-578f);
                GameObjectUtil.AdjustNGUIDepth(btnObj, 100);
				btnObj.NGUIMarkParentAsChanged();
				
				
				//ボタンを設定
				btn.isEnableBtn = true;
				//イベントはチュートリアル用処理に変更するため、いったん削除
                btn.RemoveEvent("COMMON_MENU_BTN_C_HOME");
                // The handler registered as COMMON_MENU_BTN_C_HOME is removed and replaced by a
                // tutorial event bound to OnClickCB. Step 7 detects the click by polling
                // uiBtn_.isClick rather than through this callback.
                btn.AddEvent(new SolviVik.EventBase("COMMON_MENU_BTN_C_HOME_TUTO", OnClickCB));
                // 前面に配置.
                root.transform.SafeAddChild(arrow);
                arrow.transform.SetLocalPositionX(-320f);
                arrow.transform.SetLocalPositionY(-570f);
                GameObjectUtil.AdjustNGUIDepth(arrow, 200);

                // goBtn_ now holds the real menu button rather than a clone, which is why step 7
                // destroys only the arrow.
                goBtn_ = btnObj;
                uiBtn_ = btn;
                goArrow_ = arrow;

                // 次へ.
                step_.step++;
			}
			
	
            if (step_.IsStep(7))
            {
                UIMessageWindowBatTutor uiMsg = UIManager.GetUI<UIMessageWindowBatTutor>(UIName.ID.BATTLE_MESSAGE_WINDOW_T);
                if (null == uiMsg)
                {
                    return;
                }
                // HOME遷移時に閉じてしまうのでやめた方が良いかも.
	            UIFadeWindow uiFadeWindow = UIManager.GetUI<UIFadeWindow>(UIName.ID.FADE_WINDOW);
                if (null == uiFadeWindow)
                {
                    return;
                }

                // Needs the message window, the fade window and a click on the home button. The
                // arrow is then destroyed, the window closed and the flag set. currentFlg_ is left
                // unchanged, so this method keeps running for step 8.
                if (!uiBtn_.isClick)
                {
                    return;
                }


                SolviVik.GameObjectUtil.SafeDestroy(goArrow_);
                uiMsg.Close();

                this.EndScenario();
                step_.step++;
            }

            if (step_.IsStep(8))
            {
                UIMessageWindowBatTutor uiMsg = UIManager.GetUI<UIMessageWindowBatTutor>(UIName.ID.BATTLE_MESSAGE_WINDOW_T);
                // Returns each frame while GetUI still finds the message window, so the next
                // scenario and the home scene are requested only after the closed window is gone.
                // step_ is not advanced here because SetNextScenario resets it.
                if (null != uiMsg)
                {
                    return;
                }
                // HOME遷移時に閉じてしまうのでやめた方が良いかも.
                UIFadeWindow uiFadeWindow = UIManager.GetUI<UIFadeWindow>(UIName.ID.FADE_WINDOW);
                SetNextScenario();
                SceneManager.ReqNextScene(SceneType.ID.HOME);
            }
        }

        private void OnClickCB(SolviVik.EventBase _e)
        {
        }

        //-------------------------------------------------------------------------
        private void EndScenario()
        {
            // Marks the running tutorial's user flag as done in Work.flag.
            Work.flag.SetFlag(currentFlg_, true);
        }

        //-------------------------------------------------------------------------
        private void SetNextScenario()
        {
            // Chooses the next flag from SCENARIO_PARAM_TBL and restarts step_ through Init, so
            // the next tutorial method begins again at its first step.
            currentFlg_ = GetCurrentFlg(SCENARIO_PARAM_TBL);
            step_.Init();
        }

        //-------------------------------------------------------------------------
        private GameObject CreateBtnCommonCard()
        {
            // 生成.
            var goRoot = GameObject.Find("ResourceGameObject");
            if (null == goRoot)
            {
                return null;
            }
            // Clones a template kept under ResourceGameObject rather than a loaded prefab, and
            // returns null when the holder or the template is not found; step 2 treats null as
            // retry on the next frame.
            GameObject go = goRoot.transform.SafeFindChildren("L_PH_btn_common_card_0").SafeFindChildren("PH_btn_common_card").SafeGetGameObject();
            if (null == go)
            {
                return null;
            }

            return GameObjectUtil.SafeInstantiate(go);
        }

        //-------------------------------------------------------------------------
        private GameObject CreateArrow()
        {
            // 生成.
            return GameObjectUtil.SafeInstantiate(ResourceManager.GetRes<Object>(URL_PH_WINDOW_CLICK));
        }


        //-------------------------------------------------------------------------
        private GameObject CreateBtnCommon()
        {
            // 生成.
            return GameObjectUtil.SafeInstantiate(ResourceManager.GetRes<Object>(URL_PH_BTN_COMMON));
        }

        //-------------------------------------------------------------------------
        // シナリオテーブル.
        protected override SCENARIO_PARAM[] CreateParam()
        {
            // Two entries in order: USER_FLAG_TUTORIAL_CARD_TOP driven by UpdateTuto_CardTop, then
            // USER_FLAG_TUTORIAL_CARD_EDIT_DECK driven by UpdateTuto_EditDeck. The deck entry's
            // flag array holds the top tutorial's flag, and the top entry's array holds
            // USER_FLAG_TUTORIAL_GO_CARDEDIT.
            return new SCENARIO_PARAM[]
            {

                new SCENARIO_PARAM(UserFlagID.ID.USER_FLAG_TUTORIAL_CARD_TOP, UpdateTuto_CardTop, new UserFlagID.ID[] { UserFlagID.ID.USER_FLAG_TUTORIAL_GO_CARDEDIT }),
                new SCENARIO_PARAM(UserFlagID.ID.USER_FLAG_TUTORIAL_CARD_EDIT_DECK, UpdateTuto_EditDeck, new UserFlagID.ID[] { UserFlagID.ID.USER_FLAG_TUTORIAL_CARD_TOP }),

            };
        }
    }
}
