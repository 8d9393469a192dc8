/*
 * Provides the base life cycle for a scene. The non-virtual InitBase and DestroyBase forward to
 * the virtual Init and Destroy. Update runs any attached scenario and then returns
 * UpdateFrameLimit. Derived scenes set the protected fields directly, for example isEnd_ to make
 * Update return true, or aoScene_ through ApplicationLoadLevelAsync, whose progress isSceneLoadEnd
 * reports. The remaining virtual hooks, such as OpenScene, GetPreloadUrl and the BGM methods, do
 * nothing here.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
    public class SceneBase
    {
        // 更新ステップ.
        protected enum STEP {
            /// <summary>
            /// STEP_NOP is 0 and the rest follow in order, so STEP_INIT is 1, the value step_
            /// starts at in the constructor.
            /// </summary>
            STEP_NOP = 0,
            STEP_INIT,      // 初期化.
            STEP_LOADING,   // ロード中.
            STEP_UPDATE,
        }

        //*********************************************************
        // メンバ.
        protected Step          step_;              // 更新ステップ.
        /// <summary>
        /// Set only by ApplicationLoadLevelAsync; while it is false, isSceneLoadEnd reports the
        /// load as finished.
        /// </summary>
        protected bool          isSceneLoad_;       // シーンロードフラグ.
        protected AsyncOperation    aoScene_;       // シーンオペレーション.
        protected bool          isEnd_;             // 終了フラグ.
        protected bool          isReqEnd_;          // 終了リクエストフラグ.

        /// <summary>
        /// Updated by Update on each call when not null; it starts as null.
        /// </summary>
        protected ScenarioBase  scenario_;          // シナリオ.

        protected SubSceneManager subMng_;  // サブシーンマネージャ.
        protected bool isAutoLoadingDestoryUI_; // Loadingが消えたタイミングで破棄するUIがあるか.

        //*********************************************************
        // メソッド.

        // コンストラクタ.
        public SceneBase()
        {
            step_ = new Step((int)STEP.STEP_INIT);

			// Defaults to true, unlike the other flags, which start false.
			isAutoLoadingDestoryUI_ = true;
            isSceneLoad_ = false;
            aoScene_ = null;
            isEnd_ = false;
            isReqEnd_ = false;

            scenario_ = null;

            subMng_ = null;
        }

        // シーンの開始処理.
        public virtual void OpenScene()
        {
        }


        //-------------------------------------------------------------
        // システムで呼ばれる初期化.
        public void InitBase()
        {
            Init();
        }

        //-------------------------------------------------------------
        // 初期化.
        public virtual void Init()
        {
        }

        //-------------------------------------------------------------
        // システムで呼ばれる破棄.
        public void DestroyBase()
        {
            Destroy();
        }

        //-------------------------------------------------------------
        // 破棄.
        public virtual void Destroy()
        {
        }

        //-------------------------------------------------------------
        // 事前ロード対象のURLリスト.
        public virtual string[] GetPreloadUrl()
        {
            // Returns an empty array rather than null when a scene preloads nothing.
            return new string[0];
        }

        //-------------------------------------------------------------
        // 更新.
        // 戻り値:フレーム処理を抜ける(ロード含む)
        public virtual bool Update()
        {
            // The scenario is updated before the frame limit check, so it still runs on the frame
            // where isEnd becomes true.
            if(scenario_ != null)
            {
                scenario_.Update();
            }


            return UpdateFrameLimit();
        }

        //-------------------------------------------------------------
        // フレーム処理リミット.
        public virtual bool UpdateFrameLimit()
        {
            // By default, Update returns true only once isEnd_ is set; derived scenes may override
            // this.
            return isEnd;
        }

        //-------------------------------------------------------------
        // シーンロードフラグ.
        public bool isSceneLoad
        {
            get
            {
                return isSceneLoad_;
            }
        }

        //-------------------------------------------------------------
        // シーンロード終了フラグ.
        public bool isSceneLoadEnd
        {
            get
            {
                // Reports finished when no load was started or no operation was stored, and
                // otherwise returns the operation's isDone.
                if (!isSceneLoad)
                {
                    return true;
                }

                if (null == aoScene_)
                {
                    return true;
                }

                return aoScene_.isDone;
            }
        }

        //-------------------------------------------------------------
        // 終了設定フラグ.
        public bool isEnd
        {
            get
            {
                return isEnd_;
            }
        }

        //-------------------------------------------------------------
        // リクエスト終了フラグ.
        public bool reqEnd
        {
            get
            {
                return isReqEnd_;
            }
            set
            {
                isReqEnd_ = value;
            }
        }
        



        //-------------------------------------------------------------------------
        // シナリオ.
        public ScenarioBase scenario
        {
            get
            {
                return scenario_;
            }
        }


        //-------------------------------------------------------------------------
        // Loadingが消えたタイミングで破棄するUIがあるか.
        public bool isAutoLoadingDestoryUI
        {
            get
            {
                return isAutoLoadingDestoryUI_;
            }
            set
            {
                isAutoLoadingDestoryUI_ = value;
            }
        }


        //-------------------------------------------------------------
        // BGM再生.
        public virtual void PlayBGM()
        {
        }

        //-------------------------------------------------------------
        // BGM停止.
        public virtual void StopBGM()
        {
        }

        //-------------------------------------------------------------
        // シーン遷移のための猶予を作ったApplication.LoadLevelAsync.
        protected void ApplicationLoadLevelAsync(string _sceneName, bool _isForceLoad = false)
        {
            // The flag is set first so that isSceneLoadEnd follows aoScene_ from now on; if
            // SceneManager returns null, the load reads as finished.
            isSceneLoad_ = true;
            aoScene_ = SceneManager.ApplicationLoadLevel(_sceneName, false, true);
        }

        //**********************************************************************
        // FPS表示.
        [System.Diagnostics.Conditional("DEBUG_ROM")]
        void DispFps()
        {
            // Because of the Conditional attribute, calls to DispFps are left out of the build
            // unless DEBUG_ROM is defined.
            GameObject goRoot = GameObject.Find("panel20_UI");
            if (null != goRoot)
            {
                // Adds the FPS display at (-295, 583) only when panel20_UI has no UIDispFps yet,
                // so repeated calls do not stack copies.
                if (null == goRoot.transform.GetComponentInChildren<UIDispFps>())
                {
                    GameObject go = Resources.Load<GameObject>("Prefab/ui/common/PH_disp_fps");
                    GameObject goNew = NGUITools.AddChild(goRoot, go);
                    goNew.transform.localPosition = new Vector3(-295f, 583f, 0f);
                }
            }
        }
    }
}
