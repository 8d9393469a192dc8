/**
 * @file GameNet.cs
 * @brief ゲーム独自のネットワーク处理の关数
 */

using UnityEngine;
using SolviVik;

namespace Sollanex {
    /**
     * @brief ゲーム独自のネット通信したいlはこちらの关数を使う
     */
    public static class GameNet {

        /**
         * @brief カードのロックをサ`バ`に保存する
         */
        public static void ReqSave_LockCard(
            CardWork_Base _cwb
            , NetworkManager.RequestCallback _result = null
        ) {
            // A null card or an innerID of zero or below returns early, and _result is never
            // called on this path.
            if (_cwb == null || 0 >= _cwb.innerID) {
                return; };
            // With net mode off, no request is made and _result is not called.
            if (false == GameConfig.IS_NET_MODE_ENABLE) return;
            // The card's current isLock value is what gets sent, so callers set the flag to the
            // wanted state before calling.
            NetworkManager.Request_LockCard(_cwb.innerID, _cwb.isLock, _result);
        }
        
        /**
         * @brief シ`ン遷移のログoを送信
         */
        public static void Log_SceneTransition(SceneType.ID _fromScene, SceneType.ID _toScene) {
            // Scene IDs are sent as their enum member names through ToString, then go through the
            // string overload's checks.
            Log_SceneTransition(_fromScene.ToString(), _toScene.ToString());
        }
        
        /**
         * @brief シ`ン遷移のログoを送信
         */
        public static void Log_SceneTransition(string _fromScene, string _toScene) {
            // Both scene names are required; if either is null or empty, the log is dropped
            // without any error.
            if (string.IsNullOrEmpty(_fromScene) || string.IsNullOrEmpty(_toScene)) {
                return; }
            if (false == GameConfig.IS_NET_MODE_ENABLE) return;
            SceneTransitionDetail details = new SceneTransitionDetail();
            details.from = _fromScene;
            details.to = _toScene;
            // The detail object carries both names and is sent under the SCENE_TRANSITION action
            // code.
            NetworkManager.Request_Log(LogActionCode.ID.SCENE_TRANSITION, details);
        }
        
        /**
         * @brief ボタンを押したログを送信
         */
        public static void Log_PressButton(string _btnID) {
            // A null or empty button ID drops the log without any error.
            if (string.IsNullOrEmpty(_btnID)) {
                return;
            }
            if (false == GameConfig.IS_NET_MODE_ENABLE) return;
            PressButtonDetail details = new PressButtonDetail();
            details.btnID = _btnID;
            NetworkManager.Request_Log(LogActionCode.ID.PRESS_BUTTON, details);
        }
    }
}
