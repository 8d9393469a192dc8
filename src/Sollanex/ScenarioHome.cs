/*
 * Runs the home-screen tutorial as a per-frame state machine built on ScenarioBase. The
 * constructor picks a current user flag from aryFlg_ and maps each of the four flags to a handler.
 * Update calls the handler for currentFlg_ every frame, and each handler walks its own numbered
 * steps on the shared step_ counter. Handlers open message, fade and name-entry windows and wait
 * for them to load, advance or close. Some lay copies of home menu buttons over the message window
 * to point the player at them. When a stage ends it sets its flag and calls GoToNextStep, which
 * re-picks the current flag; the last stage also sends the flags to the server and fires the
 * onFinished delegates.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sollanex {
    public class ScenarioHome : ScenarioBase {
        //! @brief メッセージウィンドウのクリックアニメ.
        private const string PH_CLICK_ANIM = "Prefab/ui/battle/PH_window_click";

        //! @brief クリック誘導用にコピーしたボタン.
        private GameObject cpPopupBtn = null;

        //! @brief コピーしたボタンのUIBtn.
        private UIBtn cpBtn = null;

        //! @brief メッセージウィンドウ.
        private UIMessageWindowBatTutor uiMsgWin_ = null;

        //! @brief シナリオに使用するフラグの配列.
        private UserFlagID.ID[] aryFlg_ = new[]{
            UserFlagID.ID.USER_FLAG_TUTORIAL_BACK_HOME,
            UserFlagID.ID.USER_FLAG_TUTORIAL_NAME_SET,
            UserFlagID.ID.USER_FLAG_TUTORIAL_GO_SUMMON, 
            UserFlagID.ID.USER_FLAG_TUTORIAL_END
        };

        //! @brief フェードウィンドウ.
        private int fadeInnerID_ = -1;

        //! @brief  表示ウィンドウ.
        private int winInnerID_ = -1;

        //! @brief  ホームチュートリアルの終了後にコールするデリゲート.
        private List<EventDelegate> onFinished_ = new List<EventDelegate>();

        //! @brief  ホームチュートリアルの終了後にコールするデリゲートを返却.
        public List<EventDelegate> onFinished{
            get{
                return this.onFinished_;
            }
        }

        //! @brief コンストラクタ.
        public ScenarioHome(){
	        // One step counter is shared by all four handlers; each handler reads and writes its
	        // own step numbers on it.
	        step_ = new SolviVik.Step();
            // Chosen at construction, so the first frame enters whichever stage GetCurrentFlg
            // picks from the flags already set.
            currentFlg_ = GetCurrentFlg(aryFlg_);
            dicFunc_ = new Dictionary<UserFlagID.ID, ScenarioBase.Func>(){
                {UserFlagID.ID.USER_FLAG_TUTORIAL_BACK_HOME, Update1},
                {UserFlagID.ID.USER_FLAG_TUTORIAL_NAME_SET, Update2},
                {UserFlagID.ID.USER_FLAG_TUTORIAL_GO_SUMMON, Update3},
                {UserFlagID.ID.USER_FLAG_TUTORIAL_END, Update4}
            };

            // Loading starts here so the click animation is more likely to be ready by the time a
            // stage needs it.
            SolviVik.ResourceManager.Load(PH_CLICK_ANIM);
        }

        //! @brief 使用したリソース等の解放.
        public override void Destroy(){
        }

        //! @brief 更新.
        public override void Update(){
            base.Update();

            // If currentFlg_ is not one of the four keys, nothing runs this frame.
            if(dicFunc_.ContainsKey(currentFlg_)){
                dicFunc_[currentFlg_]();
            }
        }

        private void Update1(){
            // The steps are tested as separate ifs in order, so a step set by one block is acted
            // on by the next block in the same call. Here step 0 sets 1 and the load check runs at
            // once.
            if(step_.IsStep(0)){
                if(fadeInnerID_ == -1){
                    fadeInnerID_ = UIFadeWindow.Open();
                }

                string[] str = new string[2] {
                    SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_ENTRY_1-1", MsgType.ID.MSG_TYPE_SCENARIO),
                    SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_ENTRY_1-2", MsgType.ID.MSG_TYPE_SCENARIO)
                };


                // Shows the two strings in str, in order.
                winInnerID_ = UIMessageWindowBatTutor.Open(-1.0f, true, -20, 300, 100, true, str);


                this.step_.step = 1;
            }

            if(step_.IsStep(1)){
                //会話ウィンドウが開くまで
                if(UIManager.IsLoaded(winInnerID_)){
                    uiMsgWin_ = UIManager.GetUI(winInnerID_) as UIMessageWindowBatTutor;
                    // Jumps straight to 5, where the stage only waits for the window to close.
                    this.step_.step = 5;
                }
			}

			if(step_.IsStep(5)) {
                //会話ウィンドウが閉じるまで
				if(UIWindowBase.IsClosed(winInnerID_)) {
                    // The flag is set before GoToNextStep so that re-picking the current flag
                    // moves past this stage.
                    Work.flag.SetFlag(UserFlagID.ID.USER_FLAG_TUTORIAL_BACK_HOME, true);
                    GoToNextStep();
				}
            }
        }

        private void Update2(){
            //名前の設定
            if(step_.IsStep(0)){
                if(fadeInnerID_ == -1){
                    fadeInnerID_ = UIFadeWindow.Open();
                }

                string titleStr   = SolviVik.MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
                string notesStr1 = SolviVik.MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_NOTES1", MsgType.ID.MSG_TYPE_SYSTEM);
                string notesStr2 = SolviVik.MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_NOTES2", MsgType.ID.MSG_TYPE_SYSTEM);

                // NameSetCB is the window's callback. Step 5 has no block here, so the stage idles
                // until the callback sets step 10.
                UIInputNameWindow.Open(titleStr, notesStr1, notesStr2, NameSetCB);
                step_.step = 5;
            }

            if(step_.IsStep(10)){
                Work.flag.SetFlag(UserFlagID.ID.USER_FLAG_TUTORIAL_NAME_SET, true);
                GoToNextStep();
			}
        }

        private void NameSetCB(SolviVik.EventBase _eb){
            // The event argument is ignored; any call to this callback moves the stage on.
            step_.step = 10;
        }


        private void Update3(){
            if(step_.IsStep(0)){
                if(fadeInnerID_ == -1){
                    fadeInnerID_ = UIFadeWindow.Open();
                }

                // The first two lines come from the same key at indices 0 and 1, and the third
                // from 1-2. As a result, message index 2 below is the 1-2 line.
                string[] str = new string[3] {
                    SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_SUMMON_1-1", MsgType.ID.MSG_TYPE_SCENARIO, 0),
                    SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_SUMMON_1-1", MsgType.ID.MSG_TYPE_SCENARIO, 1),
                    SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_SUMMON_1-2", MsgType.ID.MSG_TYPE_SCENARIO)
                };

                winInnerID_ = UIMessageWindowBatTutor.Open(-1.0f, false, -20, 300, 100, true, str);


                this.step_.step = 1;
            }

            if(step_.IsStep(1)){
                //会話ウィンドウが開くまで
                if(UIManager.IsLoaded(winInnerID_)){
                    uiMsgWin_ = UIManager.GetUI(winInnerID_) as UIMessageWindowBatTutor;
                    this.step_.step = 5;
                }
            }

            if(step_.IsStep(5)){
                //クリック誘導アニメのロード待ち
                if(SolviVik.ResourceManager.IsExist(PH_CLICK_ANIM)){
                    this.step_.step = 10;
                }
            }

            if(step_.IsStep(10)){
                // Index 2 is the third string; when it shows, the summon menu button is copied
                // over the message window.
                if(uiMsgWin_.currentMsgIdx == 2){
                    //召喚のメニューボタン
                    GameObject goTemp = GameObject.Find("L_PH_btn_menu_3");
                    cpPopupBtn = CopyToUIPanel(winInnerID_, goTemp);

                    //深度調整
                    UIWidget[] widgetAry = cpPopupBtn.GetComponentsInChildren<UIWidget>(true);
                    foreach(UIWidget widget in widgetAry){
                        // Raises every widget in the copy by 100. The click animation added next
                        // gets +200, so it draws above the copied button.
                        widget.depth = widget.depth + 100;
                    }
                    step_.step = 11;
                }
            }

            if(step_.IsStep(11)){
                //クリック誘導のアニメーション
                GameObject goTemp = NGUITools.AddChild(cpPopupBtn, SolviVik.ResourceManager.GetRes<GameObject>(PH_CLICK_ANIM));
                // Hides the window's own click prompt, so only the animation on the button guides
                // the player.
                uiMsgWin_.isDispClickAnim = false;

                //深度調整
                UIWidget[] widgetAry = goTemp.GetComponentsInChildren<UIWidget>(true);
                foreach(UIWidget widget in widgetAry){
                    widget.depth = widget.depth + 200;
                }

                BoxCollider[] boxCollAry = cpPopupBtn.GetComponentsInChildren<BoxCollider>(true);
                foreach(BoxCollider boxColl in boxCollAry){

                    // AddMissingComponent reuses an existing UIBtn. cpBtn ends up as the UIBtn of
                    // the last collider found, and that is the one step 12 polls.
                    cpBtn = NGUITools.AddMissingComponent<UIBtn>(boxColl.gameObject);
                    boxColl.enabled      = true;
                    cpBtn.isEnableBtn = true;
                }

                step_.step = 12;
            }

            if(step_.IsStep(12)){
                //クリックされるまで待機
                if(cpBtn.isClick){
                    // On click, the copy is removed and the message window closed. The fade window
                    // is looked up by UIName rather than by fadeInnerID_.
                    UnityEngine.Object.Destroy(cpPopupBtn);
                    uiMsgWin_.Close();

                    UIFadeWindow f = UIManager.GetUI(UIName.ID.FADE_WINDOW) as UIFadeWindow;
                    if(null != f){
                        f.Close();
                    }
                    step_.step = 100;
                }
            }


            if(step_.IsStep(100)){
                // Step 100 has no exit, so the stage stays here setting the flag while the window
                // reports closed.
                if(uiMsgWin_.isClosed){
                    Work.flag.SetFlag(UserFlagID.ID.USER_FLAG_TUTORIAL_GO_SUMMON, true);
                }
            }
        }
        

        private void Update4(){
            if(step_.IsStep(0)){
                string[] str = new string[4] {
                    SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_TUTEND_1-1", MsgType.ID.MSG_TYPE_SCENARIO),
                    SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_TUTEND_1-2", MsgType.ID.MSG_TYPE_SCENARIO),
                    SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_TUTEND_1-3", MsgType.ID.MSG_TYPE_SCENARIO),
                    SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_TUTEND_1-4", MsgType.ID.MSG_TYPE_SCENARIO)
                };

                // Uses the overload with two more leading values than the earlier stages; the
                // window shows four messages.
                winInnerID_ = UIMessageWindowBatTutor.Open(0.0f, 200.0f, -1.0f, true, -20, 300, 100, true, str);
                                                

                this.step_.step = 1;
            }



            if(step_.IsStep(1)){
                //会話ウィンドウが開くまで
                if(UIManager.IsLoaded(winInnerID_)){
                    uiMsgWin_ = UIManager.GetUI(winInnerID_) as UIMessageWindowBatTutor;
                    this.step_.step = 5;
                }
            }


            if(step_.IsStep(5)){
                // The menu_5 copy needs both the second message showing and the prefab loaded;
                // until both hold, the check repeats each frame.
                if(uiMsgWin_.currentMsgIdx == 1){
                    if(SolviVik.ResourceManager.IsExist(PH_CLICK_ANIM)){
                        GameObject goTemp = GameObject.Find("L_PH_btn_menu_5");
                        cpPopupBtn = CopyToUIPanel(winInnerID_, goTemp);

                        //深度調整
                        UIWidget[] widgetAry = cpPopupBtn.GetComponentsInChildren<UIWidget>(true);
                        foreach(UIWidget widget in widgetAry){
                            widget.depth = widget.depth + 100;
                        }

                        GameObject goTemp2 = NGUITools.AddChild(cpPopupBtn, SolviVik.ResourceManager.GetRes<GameObject>(PH_CLICK_ANIM));
                        widgetAry = goTemp2.GetComponentsInChildren<UIWidget>(true);
                        foreach(UIWidget widget in widgetAry){
                            widget.depth = widget.depth + 200;
                        }

                        BoxCollider[] boxCollAry = cpPopupBtn.GetComponentsInChildren<BoxCollider>(true);
                        foreach(BoxCollider boxColl in boxCollAry){
                            // Colliders on the copy are disabled, so it only points the player at
                            // the button; the player advances through the message window.
                            boxColl.enabled      = false;
                        }

                        step_.step = 10;
                    }
                }
            }

            if(step_.IsStep(10)){
                if(uiMsgWin_.currentMsgIdx == 2){
                    // At the third message the previous copy is replaced by a copy of the
                    // achievement button.
                    UnityEngine.Object.Destroy(cpPopupBtn);
                    GameObject goTemp = GameObject.Find("L_PH_btn_home_achievement");
                    cpPopupBtn = CopyToUIPanel(winInnerID_, goTemp);

                    //深度調整
                    UIWidget[] widgetAry = cpPopupBtn.GetComponentsInChildren<UIWidget>(true);
                    foreach(UIWidget widget in widgetAry){
                        widget.depth = widget.depth + 100;
                    }

                    GameObject goTemp2 = NGUITools.AddChild(cpPopupBtn, SolviVik.ResourceManager.GetRes<GameObject>(PH_CLICK_ANIM));
                    widgetAry = goTemp2.GetComponentsInChildren<UIWidget>(true);
                    foreach(UIWidget widget in widgetAry){
                        widget.depth = widget.depth + 200;
                    }

                    BoxCollider[] boxCollAry = cpPopupBtn.GetComponentsInChildren<BoxCollider>(true);
                    foreach(BoxCollider boxColl in boxCollAry){
                        boxColl.enabled      = false;
                    }

                    step_.step = 11;
                }
            }

            if(step_.IsStep(11)){
                if(uiMsgWin_.currentMsgIdx == 3){
                    // At the fourth message the copy is replaced again, this time with the home_0
                    // button.
                    UnityEngine.Object.Destroy(cpPopupBtn);

                    GameObject goTemp = GameObject.Find("L_PH_btn_home_0");
                    cpPopupBtn = CopyToUIPanel(winInnerID_, goTemp);

                    //深度調整
                    UIWidget[] widgetAry = cpPopupBtn.GetComponentsInChildren<UIWidget>(true);
                    foreach(UIWidget widget in widgetAry){
                        widget.depth = widget.depth + 100;
                    }

                    GameObject goTemp2 = NGUITools.AddChild(cpPopupBtn, SolviVik.ResourceManager.GetRes<GameObject>(PH_CLICK_ANIM));
                    widgetAry = goTemp2.GetComponentsInChildren<UIWidget>(true);
                    foreach(UIWidget widget in widgetAry){
                        widget.depth = widget.depth + 200;
                    }

                    BoxCollider[] boxCollAry = cpPopupBtn.GetComponentsInChildren<BoxCollider>(true);
                    foreach(BoxCollider boxColl in boxCollAry){
                        boxColl.enabled      = false;
                    }

                    step_.step = 15;
                }
            }


            if(step_.IsStep(15)){
                if(UIWindowBase.IsClosed(winInnerID_) ){
                    // Once the window has closed, the click animation is attached to the real
                    // home_0 button in the scene, not to a copy.
                    GameObject goTemp = GameObject.Find("L_PH_btn_home_0");
                    GameObject goTemp2 = NGUITools.AddChild(goTemp, SolviVik.ResourceManager.GetRes<GameObject>(PH_CLICK_ANIM));

                    UIWidget[] widgetAry = goTemp2.GetComponentsInChildren<UIWidget>(true);
                    foreach(UIWidget widget in widgetAry){
                        widget.depth = widget.depth + 200;
                    }

                    Work.flag.SetFlag(UserFlagID.ID.USER_FLAG_TUTORIAL_END, true);

                    // Sends the whole flag list and then the tutorial-end log, with null callbacks
                    // for both requests.
                    SolviVik.NetworkManager.Request_UpdateFlag(Work.flag.GetUserFlagList(), null);
                    SolviVik.NetworkManager.Request_Log(LogActionCode.ID.TUTORIAL_END, null);

                    GoToNextStep();

                    // Step 16 has no block, so this stage does nothing on later frames. The finish
                    // delegates run only after the step is set.
                    step_.step = 16;
                    EventDelegate.Execute(onFinished_);
                }
            }
        }


        //! @brief NGUIOffsetWidthカメラでクリックできる様にコピー
        private GameObject CopyToUIPanel(int _uiIdx, GameObject _srcGo){
            // The copy is parented under the UI object registered as _uiIdx.
            GameObject goParent = UIManager.GetUI(_uiIdx).gameObject;

            // AddChild instantiates _srcGo under goParent.
            GameObject goTemp = NGUITools.AddChild(goParent, _srcGo);

            // Copying world position and rotation lines the copy up with the original on screen;
            // localScale is copied as a local value.
            goTemp.transform.position       = _srcGo.transform.position;
            goTemp.transform.eulerAngles = _srcGo.transform.eulerAngles;
            goTemp.transform.localScale     = _srcGo.transform.localScale;

            return goTemp;
        }


        //! @brief 次のステップへ進む.
        protected override void GoToNextStep(){
            // The base call runs first. The current flag is then set (again, for stages that
            // already set it) before re-picking, because GetCurrentFlg reads the flag state.
            base.GoToNextStep();
            Work.flag.SetFlag(currentFlg_, true);

            currentFlg_ = GetCurrentFlg(aryFlg_);
        }
    }
}
