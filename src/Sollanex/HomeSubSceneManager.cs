/*
 * Drives the home screen's panels as a small state machine held in one static instance. Create
 * builds the instance in INIT, and the first Update after that finds the UIHome object, registers
 * its TOP panel, opens it and moves to PLAY. A sub-scene switch closes the open panel and opens
 * the next one from the close callback, with the event blocker raised in between. ChangeScene also
 * closes the open panel, but then asks SceneManager for a different top-level scene. Close and
 * Destroy end and tear down the instance, so a later Create starts afresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Sollanex
{
    /// <summary>
    /// The public members are static and forward to the one object in instance_; the Init, Close,
    /// Destroy and Update wrappers return quietly when there is no instance.
    /// </summary>
    public class HomeSubSceneManager
    {
        //*************************************************
        // メッセージ
        //*************************************************
        public static string MSG_SHOP
        {
            // Each message property asks MsgManager for the system text by ID on every read, so
            // nothing is cached here.
            get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_BOTTOM_MENU_SHOP", MsgType.ID.MSG_TYPE_SYSTEM); }
        }
        public static string MSG_FRIEND
        {
            get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_HOMEBTN_FRIEND", MsgType.ID.MSG_TYPE_SYSTEM); }
        }
        public static string MSG_MESSAGE
        {
            get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_HOMEBTN_MESSAGE", MsgType.ID.MSG_TYPE_SYSTEM); }
        }
        public static string MSG_MISSION
        {
            get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_GAUGE_MISSION", MsgType.ID.MSG_TYPE_SYSTEM); }
        }
        public static string MSG_CLOSE
        {
            get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_CLOSE", MsgType.ID.MSG_TYPE_SYSTEM); }
        }
        public static string MSG_ERROR_TITLE
        {
            get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM); }
        }
        public static string MSG_ERROR_WINDOW
        {
            get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_ERROR_WINDOW", MsgType.ID.MSG_TYPE_SYSTEM); }
        }

        //*************************************************
        // enum
        //*************************************************
        public enum SCENE
        {
            /// <summary>
            /// NULL is registered in uiList_ with a null panel, so it stands for having no open
            /// panel.
            /// </summary>
            NULL,
            TOP,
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
        /// Held between ChangeScene and its close callback, which hands it to SceneManager.
        /// </summary>
        private SceneType.ID reqScene_;               // 次に行くシーン
        private UIEventInvalidPanel eInvalidPanel_;
        /// <summary>
        /// Set by the constructor and cleared by Destroy_; the static wrappers test it to decide
        /// whether there is anything to act on.
        /// </summary>
        private static HomeSubSceneManager instance_ = null;  // インスタンス用

        private Transform uiHome;
        /// <summary>
        /// Maps each sub-scene to its panel component; UpdateInit fills it once and Destroy_
        /// empties it.
        /// </summary>
        private Dictionary<SCENE, UIHome_Base> uiList_;

        //*************************************************
        // コンストラクタ
        //*************************************************
        private HomeSubSceneManager()
        {
            // instance_ must be set before Init runs, because Init reaches the object only through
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
            // key already present; going back to INIT makes the next Update fill it again.
            uiList_ = new Dictionary<SCENE, UIHome_Base>();
            sceneState_ = STATE.INIT;
        }

        /// <summary>
        /// 作成
        /// </summary>
        public static HomeSubSceneManager Create()
        {
            // A second Create keeps the first instance; the new object registers itself in its
            // constructor, so the result of new is not needed.
            if (instance == null)
                new HomeSubSceneManager();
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
        public void Close_()
        {
            // 閉じる
            if (uiList_.ContainsKey(nowScene_))
            {
                // After ChangeScene the panel has already closed (SCENE.NULL): the scene ends now.
                if (uiList_[nowScene_] == null)
                {
                    SceneEndCallback();
                    return;
                }
                // Otherwise the open panel's Close runs and calls SceneEndCallback when it
                // completes; if nowScene_ has no entry at all, nothing happens and isSceneEnd
                // stays false.
                uiList_[nowScene_].Close(SceneEndCallback);
            }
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
            // Clearing instance_ at the end of this method means later static calls see no
            // instance, and the next Create builds a new object whose isSceneEnd_ starts false.
            nowScene_ = SCENE.NULL;
            sceneState_ = STATE.NULL;
            eInvalidPanel_ = null;

            uiHome = null;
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
            // The loaded level must contain an object named UIHome: GameObject.Find returns null
            // otherwise, and reading transform then throws.
            uiHome = GameObject.Find("UIHome").transform;
            // いったんnullを突っ込む
            uiList_.Add(SCENE.NULL, null);
            // HOME
            uiList_.Add(SCENE.TOP, uiHome.FindChild("UITop").GetComponent<UIHomeTop>());

            // 現在のシーンに遷移
            nowScene_ = SCENE.TOP;
            // The blocker is stored here as well, so the lazy lookup in eInvalidPanel usually
            // finds it already set.
            eInvalidPanel_ = GameObject.Find ("panelXX_EventBlocker").GetComponent<UIEventInvalidPanel> ();
            // The state moves to PLAY before the panel's Create, so later frames go to UpdatePlay
            // and never repeat these Add calls.
            sceneState_ = STATE.PLAY;

            uiList_[nowScene_].Create();
        }
        //===================================================
        /// <summary>
        /// 更新(プレイ)
        /// </summary>
        private void UpdatePlay()
        {
            // Both cases are empty, so PLAY frames do no per-frame work here; panel changes come
            // only from the static change methods.
            switch(nowScene_)
            {
                case SCENE.TOP:     break;
                case SCENE.NULL:    break;
            }
        }

        /// <summary>
        /// 変更処理
        /// </summary>
        public static void ChangeScene(SceneType.ID _toScene)
        {
            // The current panel closes first, and only its callback requests the next scene, using
            // the value stored here.
            instance.reqScene_ = _toScene;
            // The blocker goes to one above UIDepth.PANEL.UI for the length of the transition.
            eInvalidPanel.EventBlock(UIDepth.PANEL.UI + 1);
            instance.uiList_[instance.nowScene_].Close(instance.ChangeScene_Callback);
        }
        private void ChangeScene_Callback()
        {
            // ロードが始まったら念のために参照を切っておく
            nowScene_ = SCENE.NULL;
            nextScene_ = SCENE.NULL;
            // Pointing both sub-scene fields at NULL before the request means a later Close_ finds
            // the null panel rather than the one just closed.
            SceneManager.ReqNextScene(reqScene_);
        }

        /// <summary>
        /// 次のシーンの変更する
        /// </summary>
        public static void ChangeSubScene(SCENE _toScene)
        {
            // Example: from TOP, ChangeSubScene(SCENE.TOP) records TOP, raises the blocker and
            // closes the TOP panel, and the callback then calls Create on the same panel again.
            instance.nextScene_ = _toScene;
            eInvalidPanel.EventBlock(UIDepth.PANEL.UI + 1);
            instance.uiList_[instance.nowScene_].Close(instance.ChangeSubScene_Callback);
        }
        private void ChangeSubScene_Callback()
        {
            nowScene_ = nextScene_;
            nextScene_ = SCENE.NULL;

            instance.uiList_[instance.nowScene_].Create();
            // The blocker moves down to one below UIDepth.PANEL.BG only after the new panel's
            // Create has been called.
            eInvalidPanel.EventBlock(UIDepth.PANEL.BG - 1);
        }

        /// <summary>
        /// インスタンスを取得する
        /// </summary>
        private static HomeSubSceneManager instance
        {
            get { return instance_; }
        }

        /// <summary>
        /// シーンが終了した？
        /// </summary>
        private void SceneEndCallback()
        {
            // Polled through isSceneEnd; nothing in this class sets it back to false, so it stays
            // true for the rest of this instance.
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
        /// Each yield return 0 waits one frame. With _frame 3 it yields three times and runs the
        /// callback on the fourth step; with 0 or a negative count it runs the callback on the
        /// first step.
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
        public static UIEventInvalidPanel eInvalidPanel
        {
            get
            {
                // The blocker is looked up on the first read if it is not yet stored, and kept for
                // later reads until Destroy_ clears it.
                if (instance.eInvalidPanel_ == null)
                    instance.eInvalidPanel_ = GameObject.Find("panelXX_EventBlocker").GetComponent<UIEventInvalidPanel>();
                return instance.eInvalidPanel_;
            }
        }
    }
}
