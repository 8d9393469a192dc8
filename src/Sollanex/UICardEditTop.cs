/*
 * Drives the card-edit top menu: a title button and four menu buttons that each request a
 * card-edit sub scene, shown and hidden through open and close tweens. Awake builds references and
 * keeps everything hidden and disabled. Start wires click events and localized texts and enters
 * INIT. Update then steps INIT, OPEN, STAY, and enters CLOSE and END only from STAY. isEnableBtn
 * is true only from the end of the open tween until a close begins. Button i, text entry i and
 * sub-scene entry i share one index.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
    public class UICardEditTop : UIBase
    {
        /// <summary>
        /// Count of menu buttons built in CreateUI. It must not exceed the length of either table
        /// below, since button i reads entry i, and a larger value would make the
        /// ReadOnlyCollection indexer throw.
        /// </summary>
        private static readonly int MENU_NUM = 4;
        /// <summary>
        /// Message IDs for the menu button labels, looked up through MsgManager in
        /// CreateUI_StartInit. The order must match the button suffixes 0 to 3 and the sub-scene
        /// table that follows.
        /// </summary>
        private static readonly System.Collections.ObjectModel.ReadOnlyCollection<string>
            UICARD_EDIT_TOP_MENU_TEXT_TBL
            = new System.Collections.ObjectModel.ReadOnlyCollection<string>(
            new string[]
            {
                "MSG_ID_SYS_CARDMENU_DECK",       // デッキの編成(設定)
                "MSG_ID_SYS_CARDMENU_LEVEL_UP",   // カードを強化する(レベルアップ合成)
                "MSG_ID_SYS_CARDMENU_SELL",       // カードを売却する(売却)
                "MSG_ID_SYS_CARDMENU_ALBUM",      // カード画像を見る(カード画像閲覧)
            }
        );

        //----------------------------------------------
        private static readonly System.Collections.ObjectModel.ReadOnlyCollection<CardEditSubSceneManager.SUB_SCENE>
            UICARD_EDIT_TOP_MENU_SUB_SCENE_ID_TBL
            = new System.Collections.ObjectModel.ReadOnlyCollection<CardEditSubSceneManager.SUB_SCENE>(
            new CardEditSubSceneManager.SUB_SCENE[]
            {
                CardEditSubSceneManager.SUB_SCENE.DECK_SELECT_DECK,
                CardEditSubSceneManager.SUB_SCENE.LEVELUP_SELECT_CARD,
                CardEditSubSceneManager.SUB_SCENE.SELL_SELECT_CARD,
                CardEditSubSceneManager.SUB_SCENE.ALBUM_SELECT_CARD,
            }
        );

        //----------------------------------------------
        private GameObject                goRoot_;
        /// <summary>
        /// Title bar button; its click leaves the card edit scene through OnClickCB.
        /// </summary>
        private UICommonMenuTitle         uiMenuTitle_;
        /// <summary>
        /// Menu buttons in index order, filled once by CreateUI; loops over this list skip null
        /// entries.
        /// </summary>
        private List<UIBtnBase>           listGoBtnMenu_ = new List<UIBtnBase>();
        private UIPlayTweenCtrlBase       uiTweenCtrl_;
        /// <summary>
        /// Last value given to isEnableBtn; CreateUI_StartInit applies it again after wiring the
        /// buttons.
        /// </summary>
        private bool                      isEnableBtn_;

        //----------------------------------------------------------//
        //                                                          //
        //                          ベース機能                      //
        //                                                          //
        //----------------------------------------------------------//
        protected override void Awake()
        {
            // References are built in Awake so they exist before Start or any Open call uses them.
            CreateUI();
        }
        
        // Use this for initialization
        protected override void Start()
        {
            // Start also runs on each Open, so the state machine restarts at INIT every time the
            // menu is opened.
            CreateUI_StartInit();
            step_.step = (int)STEP.INIT;
        }
        
        //------------------------------------------------------------
        protected override void Update()
        {
            // Runs the handler for the current step each frame; NOP and END do nothing.
            switch((STEP)step_.step){
                 case STEP.NOP:
                    break;
                case STEP.INIT:  this.UpdateInit();  break;
                case STEP.OPEN:  this.UpdateOpen();  break;
                case STEP.STAY:  this.UpdateStay();  break;
                case STEP.CLOSE: this.UpdateClose(); break;
                case STEP.END:
                    break;
            }
           
        }
        //------------------------------------------------------------
        
        public bool isEnableBtn
        {
            get{return this.isEnableBtn_;}
            set
            {
                // Pushes the flag to the title and to every non-null menu button before storing
                // it, so the stored value and the buttons agree.
                if(null != this.uiMenuTitle_)
                    this.uiMenuTitle_.isEnableBtn = value;

                foreach(UIBtnBase btn in this.listGoBtnMenu_)
                {
                    if (null == btn) continue;
                    btn.isEnableBtn = value;
                }
                this.isEnableBtn_ = value;

            }
        }

        public void Open()
        {
            // Calls Start directly rather than waiting for Unity's single Start call, which resets
            // texts and restarts the sequence from INIT.
            this.Start();
        }
        public void Close()
        {
            this.Close_();
        }
        protected override void Close_()
        {
            // Closing is allowed only from STAY. Calls during INIT, OPEN, CLOSE or END are
            // ignored, so a second click cannot restart the close tween.
            if(!this.step_.IsStep((int)STEP.STAY))
                return;
            this.isOpened_    = false;
            this.step_.step = (int)STEP.CLOSE;
            // Buttons are disabled at once, before the close tween starts.
            this.isEnableBtn  =  false;
        }
        //======================================================
        private void UpdateInit()
        {
            //バトル画面からきたとき、0を指した後すぐ作られるので、
            //ロード開始後を見ているだけだと自然落下ちらつきが出てしまっていた。
            if (!GameRootManager.isRun)
                return;

            // Holds in INIT, after GameRootManager.isRun is true, until the sub-step timer
            // returned by IncSubTime reaches 4.
            if (4f > this.step_.IncSubTime())
                return;

            this.step_.step = (int)STEP.OPEN;
        }
        private void UpdateOpen()
        {  
            // Sub-step 0 runs once: it shows the root, starts the open tween and advances. The
            // sub-step 1 check below then runs in the same frame and returns until the tween stops
            // playing.
            if (this.step_.IsSubStep(0))
            {
                this.goRoot_.SetActive(true);
                this.uiTweenCtrl_.SetTweenGroup(UIPlayTweenCtrlBase.GROUP_MODE.MODE_OPEN);
                this.uiTweenCtrl_.Play();
                this.isClosed_ = false;
                this.step_.subStep++;
            }
            if (this.step_.IsSubStep(1))
            {
                if(this.uiTweenCtrl_.isPlaying)return;
                this.isOpened_    = true;
                // Buttons become clickable only here, after the open tween, so taps during the
                // animation are not taken.
                this.isEnableBtn  = true;
                   
                this.step_.step = (int)STEP.STAY;
            }
        }
        /// <summary>
        /// STAY has no per-frame work; the menu leaves it only through Close_, either directly or
        /// after a click.
        /// </summary>
        private void UpdateStay(){}
        private void UpdateClose()
        {
            // Mirrors UpdateOpen: it starts the close tween once, then waits in sub-step 1 until
            // the tween stops playing.
            if (this.step_.IsSubStep(0))
            {
                this.uiTweenCtrl_.SetTweenGroup(UIPlayTweenCtrlBase.GROUP_MODE.MODE_CLOSE);
                this.uiTweenCtrl_.Play();
                this.isOpened_ = false;
                this.step_.subStep++;
            }
            if (this.step_.IsSubStep(1))
            {
                if (this.uiTweenCtrl_.isPlaying) return;

                // isClosed_ is set only once the close tween has ended.
                this.isClosed_    = true;

                this.step_.step = (int)STEP.END;
            }
        }


        //======================================================

        private void CreateUI()
        {
            // The root starts inactive and is shown in UpdateOpen sub-step 0.
            this.goRoot_      = this.transform.SafeFindChildren("PH_card_main_root").SafeGetGameObject();
            this.goRoot_.SetActive(false);

            //title
            this.uiMenuTitle_ =
                this.transform.SafeFindChildren("PH_title")
                .SafeGetGameObject().SafeAddComponent<UICommonMenuTitle>();

            //menu
            for(int i = 0;i < MENU_NUM;i++)
            {
                // Buttons are found by suffix, L_PH_btn_common_card_0 to _3 for MENU_NUM 4, and
                // the UIBtnBase is added on their btn child.
                GameObject go = this.transform.SafeFindChildren("L_PH_btn_common_card_" + i).SafeGetGameObject();
                UIBtnBase btn =
                    go.transform.SafeFindChildren("btn")
                    .SafeGetGameObject().SafeAddComponent<UIBtnBase>();
                this.listGoBtnMenu_.Add(btn);           
            }
            //Tween
            this.uiTweenCtrl_ = this.gameObject.SafeAddComponent<UIPlayTweenCtrlBase>();
            this.uiTweenCtrl_.SetTweenGroup(UIPlayTweenCtrlBase.GROUP_MODE.MODE_OPEN);

            // Starts with all buttons disabled; UpdateOpen enables them.
            this.isEnableBtn = false;
        }
        private void CreateUI_StartInit()
        {
            //title
            if (null != this.uiMenuTitle_)
            {
                //名前
                string str = MsgManager.GetText("MSG_ID_SYS_BOTTOM_MENU_CARD", MsgType.ID.MSG_TYPE_SYSTEM);
                // A title click raises BTN_MENU_TITLE, which OnClickCB handles.
                EventBase evt = new EventBase("BTN_MENU_TITLE", this.OnClickCB);
                this.uiMenuTitle_.AddEvent(evt);
                this.uiMenuTitle_.SetTextTitle(str);
            }

            //menu btns
            for(int i = 0;i < this.listGoBtnMenu_.Count;i++)
            {
                UIBtnBase btn = this.listGoBtnMenu_[i];
                if (null == btn) continue;
                //
                EventBase evt = new EventBase("BTN_MENU_" + i, this.OnClickCB);
                // Button i raises BTN_MENU_i. For example, the third button (i = 2) raises
                // BTN_MENU_2, which OnClickCB maps to sub-scene entry 2, SELL_SELECT_CARD.
                btn.AddEvent(evt);

                // The label text comes from the text table at the same index as the button.
                string str = MsgManager.GetText(UICARD_EDIT_TOP_MENU_TEXT_TBL[i], MsgType.ID.MSG_TYPE_SYSTEM);
                btn.SetText(str);
            }
            // Applies the stored flag again so the newly wired buttons get the current enable
            // state, which is false until the open tween ends.
            this.isEnableBtn = this.isEnableBtn_;
        }
        private void OnClickCB(EventBase _e)
        {
            switch(_e.name)
            {
            case "BTN_MENU_TITLE":
                    // Returns to the previous scene when one is recorded; if the previous scene
                    // type is NULL, it requests CARD_EDIT instead.
                    SceneManager.ReqNextScene(!SceneManager.IsPrevSceneType(SceneType.ID.NULL) ? SceneManager.prevSceneType : SceneType.ID.CARD_EDIT);
                break;
            case "BTN_MENU_0":
                    // Each menu event picks the sub scene at its own index in
                    // UICARD_EDIT_TOP_MENU_SUB_SCENE_ID_TBL: deck select, level-up select, sell
                    // select and album select for 0 to 3.
                    CardEditSubSceneManager.ReqNextSubScene(UICARD_EDIT_TOP_MENU_SUB_SCENE_ID_TBL[0]);
                break;
            case "BTN_MENU_1":
                    CardEditSubSceneManager.ReqNextSubScene(UICARD_EDIT_TOP_MENU_SUB_SCENE_ID_TBL[1]);
                break;
            case "BTN_MENU_2":
                    CardEditSubSceneManager.ReqNextSubScene(UICARD_EDIT_TOP_MENU_SUB_SCENE_ID_TBL[2]);
                break;
            case "BTN_MENU_3":
                    CardEditSubSceneManager.ReqNextSubScene(UICARD_EDIT_TOP_MENU_SUB_SCENE_ID_TBL[3]);
                break;
            default:
                break;
            }     
            // Every click, including an unknown event name, starts the close; Close_ ignores it
            // unless the menu is in STAY.
            this.Close_();
        }
    }
}
