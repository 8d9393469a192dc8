/*
 * Opens an error message window. It builds a UIParam that loads the error-window prefab on the
 * debug panel but uses UIMessageWindow as the window class. It then lets UIMessageWindow.Open_
 * fill in the common message options and adds the auto-close flag on top.
 */
using Sollanex;
using SolviVik;
using UnityEngine;

namespace Sollanex
{
    /// <summary>
    /// エラーウインドウです.
    /// </summary>
    public class UIErrorWindow : UIMessageWindow
    {
        // UIのプレハブパス
        private static readonly string UI_ERROR_WINDOW_FILE = "Prefab/ui/window/PH_window_01";

        /// <summary>
        /// エラーウインドウを開きます.
        /// </summary>
		/// <param name="_strTitle">ウインドウのタイトル文字</param>
		/// <param name="_strText">テキスト本文</param>
		/// <param name="_strBtn1">左ボタンの表示文字</param>
		/// <param name="_strBtn2">右ボタンの表示文字</param>
		/// <param name="_isUseFade">フェードを有効にするか</param>
		/// <param name="_isUseFadeCB">フェードを押したときにコールバックを呼ぶか</param>
		/// <param name="_eventCB">ボタンを押したときのイベントを受け取る関数</param>
		/// <returns></returns>
		public static int Open(BTN_MODE _btnMode,
			string _strTitle, string _strText,
			string _strBtn1, string _strBtn2,
			bool _isUseFade, bool _isUseFadeCB,
			EventBase.EventCB _eventCB)
		{
            // The short form places the window at (0,0) with depth 0 and auto-close on.
            return Open(0, 0,
                        _btnMode,
                        _strTitle, _strText,
                        _strBtn1, _strBtn2,
                        0,
                        _isUseFade, _isUseFadeCB,
                        _eventCB);
		}

        /// <summary>
        /// エラーウインドウを開きます.
        /// </summary>
        /// <param name="_x">作成X座標</param>
        /// <param name="_y">作成Y座標</param>
		/// <param name="_strTitle">ウインドウのタイトル文字</param>
		/// <param name="_strText">テキスト本文</param>
		/// <param name="_strBtn1">左ボタンの表示文字</param>
		/// <param name="_strBtn2">右ボタンの表示文字</param>
		/// <param name="_depthFirst">初期深度</param>
		/// <param name="_isUseFade">フェードを有効にするか</param>
		/// <param name="_isUseFadeCB">フェードを押したときにコールバックを呼ぶか</param>
		/// <param name="_eventCB">ボタンを押したときのイベントを受け取る関数</param>
		/// <param name="_isAutoClose">ボタン入力連打を無くすために,自動的にクローズ処理を行うかを表す.</param>
        /// <returns></returns>
        public static int Open(float _x, float _y,
            BTN_MODE _btnMode,
            string _strTitle, string _strText,
            string _strBtn1, string _strBtn2,
            int _depthFirst,
            bool _isUseFade, bool _isUseFadeCB,
            EventBase.EventCB _eventCB,
			bool _isAutoClose = true)
        {
            UIParam uiP = new UIParam();
            // The registered class is UIMessageWindow, so the opened window runs as a plain
            // message window that shows this prefab.
            uiP.Init(UIName.ID.ERROR_WINDOW, UI_ERROR_WINDOW_FILE,
                    typeof(UIMessageWindow),
                    "panel00_Debug",
                    null);    // 無理やりだけどいいや.

            // 親クラスにオプション項目を渡してパラメータを作成する.
            uiP = UIMessageWindow.Open_(uiP, _x, _y,
                _btnMode, _strTitle, _strText,
                _strBtn1, _strBtn2,
                true,
                _depthFirst,
                _isUseFade, _isUseFadeCB, _eventCB);

			// エラーウインドウ独自オプションを付け足す.
			uiP.param_.Add(UIMessageWindow.UI_AUTO_CLOSE_PARAM_KEY, _isAutoClose);

            // Returns the CreateUI result, which UIClientErrorWindow passes through to its own
            // callers.
            return UIManager.CreateUI(uiP);
        }
    }
}
