/// <summary>
/// Window UI name manager class.
/// </summary>
using UnityEngine;

namespace Sollanex
{
    /// <summary>
    /// Static holder only; the nested ID enum is the whole content, so no instance or state is kept
    /// here.
    /// </summary>
    public static class UIName
    {
        // UI表示プレハブ名
        public enum ID
        {
            /// <summary>
            /// Zero is the default of any unset ID field, so it stands for no window rather than a
            /// real one.
            /// </summary>
            NULL    = 0,

            /// <summary>
            /// Values are explicit and contiguous from 1, so anything that stores or compares them
            /// depends on each number staying fixed; add new entries at the end.
            /// </summary>
            FADE_WINDOW  = 1,
            /// <summary>
            /// プレイヤー名入力
            /// </summary>
            INPUT_WINDOW     = 2,
            /// <summary>
            /// プレイヤー名変更
            /// </summary>
            INPUT_NAME_WINDOW             = 3,
            /// <summary>
            /// ふれんど検索
            /// </summary>
            SEARCH_FRIEND_WINDOW         = 4,
            /// <summary>
            /// メッセージ（短）
            /// </summary>
            MESSAGE_WINDOW_S      = 5,
            /// <summary>
            /// メッセージ（長）
            /// </summary>
            MESSAGE_WINDOW     = 6,
            /// <summary>
            /// エラー.
            /// </summary>
            PURCHASE_LIMIT_ERROR_WINDOW  = 7,
            /// <summary>
            /// Window IDs without doc comments are named only here, so their role follows from the
            /// name alone.
            /// </summary>
            RANK_UP_WINDOW     = 8,
            /// <summary>
            /// エラー.
            /// </summary>
            ERROR_WINDOW    	= 9,
            WAIT_ORDER_WINDOW         = 10,
            COMMON_CARD_STATUS_S         = 11,
            COMMON_CARD_STATUS_EX         = 12,
            QUEST_RESULT_FRIEND          = 13,
            INFO_WINDOW                = 14,
            BATTLE                     = 15,
            BATTLE_ATTR_MANUAL           = 16,
            /// <summary>
            /// 特技確認ウィンドウ
            /// </summary>
            BATTLE_USE_SKILL_WINDOW      = 17,
            BATTLE_START_WINDOW          = 18,
            BATTLE_BOSS_START_WINDOW     = 19,
            BATTLE_RESULT_WINDOW_WIN     = 20,
            BATTLE_RESULT_WINDOW_LOSE    = 21,
            BATTLE_RESULT_WINDOW_QUEST_CLEAR = 22,
            BATTLE_DANGER                = 23,
            BATTLE_MESSAGE_WINDOW_T      = 24,


        }   //  名前のリスト
    };  //  class
}   //  namespace Sollanex
