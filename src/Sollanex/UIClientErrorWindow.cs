/*
 * Maps a few client-side error kinds to localized message text and shows it in a one-button error
 * window labelled with the back text. The cost message fills its placeholder from the values
 * passed in; the other messages take no values.
 */
using Sollanex;
using SolviVik;
using System.Collections.Generic;

namespace Sollanex
{
    /// <summary>
    /// クライアントから発信するエラーウインドウです.
    /// </summary>
    public class UIClientErrorWindow
    {
        public enum TEXT_TYPE
        {
            COST_NOT_ENOUGH,	// 「{0}が足りません」のエラー
            BAG_CAPACITY_OVER,	// 「カードの所持数がいっぱいです」のエラー
            FRIEND_OVER,    // 「フレンドの数がMAXです」のエラー
            MY_FRIEND_ALREADY, // 「すでにフレンドです」のエラー
        }

        /// <summary>
        /// An unknown type returns -1 without opening anything; otherwise the result of
        /// UIErrorWindow.Open is passed back.
        /// </summary>
        public static int Open(TEXT_TYPE _type, EventBase.EventCB _callback, params string[] _values)
        {
			// Only COST_NOT_ENOUGH uses these values; every other type ignores them.
			List<string> listVal = new List<string>(_values);
            switch (_type)
            {
                case TEXT_TYPE.COST_NOT_ENOUGH:
					return Open_(GetTextCostNotEnough(listVal), _callback);
                case TEXT_TYPE.BAG_CAPACITY_OVER:
					return Open_(GetTextBagCapacityOver(), _callback);
                case TEXT_TYPE.FRIEND_OVER:
                    return Open_(GetTextFriendOver(), _callback);
                case TEXT_TYPE.MY_FRIEND_ALREADY:
                    return Open_(GetTextMyFriendAlready(), _callback);
                default:
                    return -1;
            }
        }
		private static int Open_(string _text, EventBase.EventCB _callback)
		{
			// Opens with an empty title, MSG_BACK on the first button, an empty second button, and
			// both fade flags on.
			return UIErrorWindow.Open(UIMessageWindow.BTN_MODE.ONE, string.Empty, _text,
                                    MSG_BACK, string.Empty,
                                    true, true,
                                    _callback);
		}

		private static string GetTextCostNotEnough(List<string> _value)
        {
			// Applies a single item-name replace rule to the values in _value when filling the
			// message.
			List<MsgReplaceRuleType.ID> listTypeName = new List<MsgReplaceRuleType.ID>();
			listTypeName.Add(MsgReplaceRuleType.ID.REPLACE_TYPE_ITEM_NAME);

			return MsgReplaceManager.Replace("MSG_ID_SYS_NOT_ENOUGH_SOMETHING", _value, listTypeName);
        }
        private static string GetTextBagCapacityOver()
		{
			return MsgManager.GetText("MSG_ID_SYS_BAG_OVER_CANNOT_ADD_CARD", MsgType.ID.MSG_TYPE_SYSTEM);
		}
        private static string GetTextFriendOver()
        {
            return MsgManager.GetText("MSG_ID_SYS_REQ_RECV_GUILD_MEMBER_OVER", MsgType.ID.MSG_TYPE_SYSTEM);
        }
        private static string GetTextMyFriendAlready()
        {
            return MsgManager.GetText("MSG_ID_SYS_MY_GUILD_MEMBER_ALREADY", MsgType.ID.MSG_TYPE_SYSTEM);
        }
		
        /// <summary>
        /// Looks up the text again on every access rather than caching it.
        /// </summary>
        public static string MSG_BACK { get { return MsgManager.GetText("MSG_ID_SYS_BUTTON_PREV", MsgType.ID.MSG_TYPE_SYSTEM); } }
    }
}
