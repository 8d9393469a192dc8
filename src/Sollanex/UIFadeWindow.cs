/*
 * Opens a window that has no prefab and exists only to show the fade, going straight from init to
 * a set step without the usual open step.
 */
using Sollanex;
using SolviVik;
using UnityEngine;

namespace Sollanex
{
    /// <summary>
    /// フェードを出します.
    /// </summary>
    public class UIFadeWindow : UIWindowBase
    {
        public static int Open()
        {
            UIParam uiP = new UIParam();
            // Passing a null file means no root prefab is loaded; only the fade, enabled below, is
            // visible.
            uiP.Init(UIName.ID.FADE_WINDOW, null,
                    typeof(UIFadeWindow),
                    "panel20_UI",
                    null);    // 無理やりだけどいいや.

            uiP.isUseGoUI_ = true;
            uiP.isUseFade_ = true;

            return UIManager.CreateUI(uiP);
        }

        protected override void UpdateInit()
        {
            // ゲームオブジェクトを生成する.
            CreateUI();
            // 次の状態へ.
            isOpened_ = true;
            isClosed_ = false;
            step_.step = 3;

            // This is set directly because the base UpdateInit is not called.
            isInit_ = true;
        }
        protected override void UpdateClose()
        {
            // Guiデバイスを破棄する.
            if (param_.isUseFade_) UIManager.DestroyUIFade(param_);

            // フラグ処理
            isOpened_ = false;
            isClosed_ = true;
            setActiveUI = false;        // このフレームから表示しない.
            isDestroy_ = true;

            // 初めの状態に戻す.
            step_.step = 0;
        }

        /// <summary>
        /// Only adjusts widget depth here; an override can build its own objects and should still
        /// adjust the depth.
        /// </summary>
        protected virtual void CreateUI()
        {
            // UI Widgetの深度調査・設定.
            AdjustUIWidgetDepth();
        }
    }
}
