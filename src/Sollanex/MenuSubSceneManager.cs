/*
 * Runs the menu screen's panels as a state machine held in one static instance. Create puts it in
 * INIT, and the first Update then finds the UIMenu object, registers a panel for each sub-scene,
 * opens TOP and moves to PLAY. A sub-scene switch closes the open panel and creates the next one
 * from the close callback, with the event blocker raised while the switch is under way. Leaving
 * for another top-level scene blocks input and asks SceneManager for it at once, without closing
 * the open panel first. MenuScene drives the manager: Create in Init, Update each frame, Close
 * when the scene is asked to end, and Destroy at teardown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
    /// <summary>
    /// The public members are static and forward to the object in instance_; the Init, Close,
    /// Destroy and Update wrappers return quietly when there is none.
    /// </summary>
    public class MenuSubSceneManager
    {
        //*************************************************
        // メッセージ
        //*************************************************
        public static string MSG_MENU
        {
            // Like every message property below, this fetches the system text by its ID from
            // MsgManager on each read rather than caching it.
            get
            {
                return MsgManager.GetText("MSG_ID_SYS_MENU_MENU", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_ACCOUNT
        {
            get
            {
                return MsgManager.GetText("MSG_ID_SYS_MENU_LINK_ACCOUNT", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_FB_UPPER_TEXT
        {
            get
            {
                return MsgManager.GetText("MSG_ID_SYS_FACEBOOK_TEXT_1", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_FB_LOWER_TEXT
        {
            get
            {
                return MsgManager.GetText("MSG_ID_SYS_FACEBOOK_TEXT_2", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_LINKED
        {
            get
            {
                return MsgManager.GetText("MSG_ID_SYS_BUTTON_FACEBOOK_CONNECTED", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_LOGOUT_TITLE
        {
            get
            {
                return MsgManager.GetText("MSG_ID_SYS_FACEBOOK_LOGOUT", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_LOGOUT_TEXT
        {
            get
            {
                return MsgManager.GetText("MSG_ID_SYS_FACEBOOK_LOGOUT_TEXT", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_LINK_FB
        {
            get
            {
                return MsgManager.GetText("MSG_ID_SYS_FACEBOOK_ACCOUNT_CONNECT_1", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_LINK_GAME
        {
            get
            {
                return MsgManager.GetText("MSG_ID_SYS_FACEBOOK_ACCOUNT_CONNECT_2", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_WINDOW_TEXT
        {
            get
            {
                return MsgManager.GetText("MSG_ID_SYS_FB_PHANTOM_LINK_REWARD_INFO", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_CARD_INFO
        {
            get
            {
                return MsgManager.GetText("MSG_ID_SYS_CARD_STAT_NAME_AND_RARE", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_GOT_REWARD
        {
            get
            {
                return MsgManager.GetText("MSG_ID_SYS_BUTTON_GOT_REWARD", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_OPTION
        {
            get
            {
                return SolviVik.MsgManager.GetText("MSG_ID_SYS_MENU_OPTION", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_USER_INFO
        {
            get
            {
                return SolviVik.MsgManager.GetText("MSG_ID_SYS_MENU_USERINFO", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_OK
        {
            get
            {
                return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_OK", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_BACK
        {
            get
            {
                return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_PREV", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_CLOSE
        {
            get
            { 
                return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_CLOSE", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_USER_ID
        {
            get
            {
                return SolviVik.MsgManager.GetText("MSG_ID_SYS_MENU_USER_ID", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_NAME_CHANGE
        {
            get
            {
                return SolviVik.MsgManager.GetText("MSG_ID_SYS_MENU_NAME_CHANGE", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_BUY_INFO
        {
            get
            {
                return SolviVik.MsgManager.GetText("MSG_ID_SYS_MENU_BUYING_INFO", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_BUY_TITLE
        {
            get
            {
                return SolviVik.MsgManager.GetText("MSG_ID_SYS_MENU_BUYING_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
            } 
        }
        public static string MSG_BTN_ON
        {
            get
            {
                return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_ON", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_BTN_OFF
        {
            get
            {
                return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_OFF", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_BTN_LANG_JPN
        {
            get
            {
                return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_LANG_JPN", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_BTN_LANG_ENG
        {
            get
            {
                return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_LANG_ENG", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_BGM
        {
            get
            {
                return SolviVik.MsgManager.GetText("MSG_ID_SYS_MENU_BGM", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_SE
        {
            get
            {
                return SolviVik.MsgManager.GetText("MSG_ID_SYS_MENU_SE", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_PUSH_NOTICE
        {
            get
            {
                return SolviVik.MsgManager.GetText("MSG_ID_SYS_MENU_PUSH_NOTICE", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }
        public static string MSG_LANGUAGE
        {
            get
            {
                return SolviVik.MsgManager.GetText("MSG_ID_SYS_MENU_LANGUAGE", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }

        //*************************************************
        // enum
        //*************************************************
        public enum SCENE
        {
            /// <summary>
            /// NULL maps to a null entry in uiList_; each other value has its own child panel under
            /// UIMenu, registered in UpdateInit.
            /// </summary>
            NULL,
            TOP,
            INFO,
            USER_INFO,
            CONFIG,
            ACCOUNT,
            DATA_MIGTATION,
        }

        /// <summary>
        /// Update_ acts only on INIT and PLAY; in any other state it does nothing.
        /// </summary>
        private enum STATE
        {
            NULL,
            INIT,
            PLAY,
            END,
        }

        //*************************************************
        // 変数
        //*************************************************
        private bool isSceneEnd_;                     // シーン処理が完全に終了したか？
        private SCENE nowScene_;                      // 現在のシーン
        private SCENE nextScene_;                     // 次のシーン
        private STATE sceneState_;                    // シーン処理(初期化、メイン、終了)
        /// <summary>
        /// Written and read within the same ChangeScene call, because no close callback sits
        /// between them here.
        /// </summary>
        private SceneType.ID reqScene_;               // 次に行くシーン
        private UIEventInvalidPanel eInvalidPanel_;
        /// <summary>
        /// Set by the constructor and cleared by Destroy_; the static wrappers test it before
        /// acting.
        /// </summary>
        private static MenuSubSceneManager instance_ = null;  // インスタンス用

        private Transform uiMenu;
        /// <summary>
        /// After UpdateInit this holds seven entries, one per SCENE value, including NULL.
        /// </summary>
        private Dictionary<SCENE, UIMenu_Base> uiList_;

        //*************************************************
        // コンストラクタ
        //*************************************************
        private MenuSubSceneManager()
        {
            // instance_ must be set before Init runs, since Init reaches the object only through
            // the static instance property and would otherwise return early.
            instance_ = this;
            Init();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public static void Init()
        {
            if (instance == null)
                return;
            instance.Init_();
        }
        private void Init_()
        {
            // A new dictionary is needed each time because UpdateInit uses Add, which throws on a
            // repeated key; going back to INIT makes the next Update fill it again.
            uiList_ = new Dictionary<SCENE, UIMenu_Base>();
            sceneState_ = STATE.INIT;
        }

        /// <summary>
        /// 作成
        /// </summary>
        public static MenuSubSceneManager Create()
        {
            // A second Create keeps the first instance; the constructor registers the new object
            // itself.
            if (instance == null)
                new MenuSubSceneManager();
            return instance;
        }

        /// <summary>
        /// 終了
        /// </summary>
        public static void Close()
        {
            if (instance == null)
                return;
            instance.Close_();
        }
        /// <summary>
        /// Closes the open panel and lets its completion call SceneEndCallback; nowScene_ must map
        /// to a non-null panel for that callback to run.
        /// </summary>
        public void Close_()
        {
            // 閉じる
            uiList_[nowScene_].Close(SceneEndCallback);
        }

        /// <summary>
        /// 破棄処理
        /// </summary>
        public static void Destroy()
        {
            if (instance == null)
                return;
            instance.Destroy_();
        }
        private void Destroy_()
        {
            // Clearing instance_ at the end means later static calls see no instance, and the next
            // Create builds a new object whose isSceneEnd_ starts false.
            nowScene_ = SCENE.NULL;
            sceneState_ = STATE.NULL;
            eInvalidPanel_ = null;

            uiMenu = null;
            uiList_.Clear();

            instance_ = null;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public static void Update()
        {
            if (instance == null)
                return;
            instance.Update_();
        }
        private void Update_()
        {
            // INIT runs UpdateInit once and PLAY runs UpdatePlay on every later frame.
            switch(sceneState_)
            {
                case STATE.INIT:   UpdateInit(); break;
                case STATE.PLAY:   UpdatePlay(); break;
            }
        }
        /// <summary>
        /// 更新(初期化)
        /// </summary>
        private void UpdateInit()
        {
            // The loaded level must contain an object named UIMenu: GameObject.Find returns null
            // otherwise, and reading transform then throws.
            uiMenu = GameObject.Find("UIMenu").transform;
            // いったんnullを突っ込む
            uiList_.Add(SCENE.NULL, null);
            // Each panel is found by child name under UIMenu; if a child is not found, FindChild
            // returns null and the GetComponent call on it throws.
            uiList_.Add(SCENE.TOP,       uiMenu.FindChild("UITop").GetComponent<UIMenuTop>());
            uiList_.Add(SCENE.INFO,      uiMenu.FindChild("UIInfomation").GetComponent<UIMenuInfo>());
            uiList_.Add(SCENE.USER_INFO, uiMenu.FindChild("UIUserInfo").GetComponent<UIMenuUserInfo>());
            uiList_.Add(SCENE.CONFIG,    uiMenu.FindChild("UIConfig").GetComponent<UIMenuConfig>());
            uiList_.Add(SCENE.ACCOUNT,   uiMenu.FindChild("UIAccount").GetComponent<UIMenuAccount>());
            uiList_.Add(SCENE.DATA_MIGTATION, uiMenu.FindChild("UIDataMigtation").GetComponent<UIMenuDataMigtation>());

            // 現在のシーンに遷移
            nowScene_ = SCENE.TOP;
            // The eInvalidPanel accessor returns this field as stored, so ChangeScene and
            // ChangeSubScene rely on this step having run.
            eInvalidPanel_ = GameObject.Find ("panelXX_EventBlocker").GetComponent<UIEventInvalidPanel> ();
            // The state moves to PLAY before TOP's Create, so later frames go to UpdatePlay and
            // never repeat these Add calls.
            sceneState_ = STATE.PLAY;

            uiList_[nowScene_].Create();
        }
        //===================================================
        /// <summary>
        /// 更新(プレイ)
        /// </summary>
        private void UpdatePlay()
        {
            // Every SCENE value has an empty case, so PLAY frames do nothing here; sub-scene
            // changes come only through ChangeSubScene.
            switch(nowScene_)
            {
                case SCENE.TOP:     break;
                case SCENE.INFO:    break;
                case SCENE.NULL:    break;
                case SCENE.USER_INFO:    break;
                case SCENE.CONFIG:    break;
                case SCENE.ACCOUNT:    break;
                case SCENE.DATA_MIGTATION:    break;
            }
        }

        /// <summary>
        /// 変更処理
        /// </summary>
        public static void ChangeScene(SceneType.ID _toScene)
        {
            // The open panel is not closed here: the next scene is requested in the same call,
            // right after the blocker is raised.
            instance.reqScene_ = _toScene;
            instance.eInvalidPanel_.EventBlock(UIDepth.PANEL.UI + 1);
            SceneManager.ReqNextScene(instance.reqScene_);
        }

        /// <summary>
        /// 次のシーンの変更する
        /// </summary>
        public static void ChangeSubScene(SCENE _toScene)
        {
            // Example: from TOP, ChangeSubScene(SCENE.CONFIG) records CONFIG, raises the blocker
            // to one above UIDepth.PANEL.UI and closes the TOP panel; the callback then makes
            // CONFIG current and creates the UIConfig panel.
            instance.nextScene_ = _toScene;
            instance.eInvalidPanel_.EventBlock(UIDepth.PANEL.UI + 1);
            instance.uiList_[instance.nowScene_].Close(instance.ChangeSubScene_Callback);
        }
        private void ChangeSubScene_Callback()
        {
            // nextScene_ is cleared once it has been copied, so it holds a value only while a
            // close is pending.
            nowScene_ = nextScene_;
            nextScene_ = SCENE.NULL;

            instance.uiList_[instance.nowScene_].Create();
            // The blocker moves down to one below UIDepth.PANEL.BG only after the new panel's
            // Create has been called.
            instance.eInvalidPanel_.EventBlock(UIDepth.PANEL.BG - 1);
        }

        /// <summary>
        /// インスタンスを取得する
        /// </summary>
        private static MenuSubSceneManager instance
        {
            get { return instance_; }
        }

        /// <summary>
        /// シーンが終了した？
        /// </summary>
        private void SceneEndCallback()
        {
            // MenuScene polls this flag through isSceneEnd on each Update and ends the scene once
            // it is true; nothing here sets it back to false.
            isSceneEnd_ = true;
        }
        /// <summary>
        /// Coroutine helper: the caller has to run it, for example with a MonoBehaviour's
        /// StartCoroutine, and the callback fires once after _second seconds of Unity's scaled
        /// time.
        /// </summary>
        public static IEnumerator WaitForSeconds(float _second, EventDelegate.Callback _callback)
        {
            yield return new WaitForSeconds(_second);
            _callback();
        }
        /// <summary>
        /// Each yield return 0 waits one frame. With _frame 2 it yields twice and runs the callback
        /// on the third step; with 0 or less it runs the callback on the first step.
        /// </summary>
        public static IEnumerator WaitForFrame(int _frame, EventDelegate.Callback _callback)
        {
            int frame = 0;
            while(frame < _frame)
            {
                yield return 0;
                frame++;
            }
            _callback();
        }

        //*************************************************
        // アクセサ
        //*************************************************
        public static bool isSceneEnd
        {
            // This reads the live instance, so it is only meaningful between Create and Destroy.
            get { return instance.isSceneEnd_; }
        }
        public static SCENE nowSub
        {
            // This also works when there is no instance, and in that case it reports TOP, the
            // sub-scene UpdateInit opens first.
            get { return (instance != null) ? instance.nowScene_ : SCENE.TOP; }
        }
        public static UIEventInvalidPanel eInvalidPanel
        {
            // Returns the stored field without a lookup; it is null until UpdateInit runs and
            // again after Destroy_.
            get { return instance.eInvalidPanel_; }
        }
    }
}
