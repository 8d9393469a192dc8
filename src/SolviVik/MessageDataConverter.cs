using System.Collections.Generic;
using MiniJSON;
using Sollanex;

namespace SolviVik
{
	/// <summary>
	/// メッセージ: one message of the player's box. JSON {id: string, title: string (text or a
	/// MSG_TYPE_SYSTEM message ID), text: string, textType: MsgWindowData.TEXT_TYPE value
	/// (1 plain text, 2 message ID filled from params), senderID: string, senderType:
	/// MsgWindowData.MSG_TYPE value (1 guild, 2 official), contentType: MsgWindowData.CONTENTS_TYPE
	/// value (1 gift, 2 message only, 3 friend request), state: MsgWindowData.MSG_STATE value,
	/// created: long UTC ticks, item: item JSON text of the gift (optional), sender: friend JSON
	/// text (optional), params: [MessageReplaceParamConverter objects]}. The "messages" key is a
	/// JSON list of these JSON texts.
	/// </summary>
	public class MessageDataConverter
	{
		public string id { get; private set; }
		public string title { get; private set; }
		public string text { get; private set; }
		public MsgWindowData.TEXT_TYPE textType { get; private set; }
		public string senderID { get; private set; }
		public MsgWindowData.MSG_TYPE senderType { get; private set; }
		public MsgWindowData.CONTENTS_TYPE contentType { get; private set; }
		public MsgWindowData.MSG_STATE state { get; private set; }
		public long created { get; private set; }
		public ItemDataConverter item { get; private set; }
		public FriendDataConverter sender { get; private set; }
		public List<MessageReplaceParamConverter> paramList { get; private set; }

		public MessageDataConverter(string _json)
		{
			id = string.Empty;
			title = string.Empty;
			text = string.Empty;
			textType = MsgWindowData.TEXT_TYPE.TYPE_NULL;
			senderID = string.Empty;
			senderType = MsgWindowData.MSG_TYPE.TYPE_NULL;
			contentType = MsgWindowData.CONTENTS_TYPE.TYPE_NULL;
			state = MsgWindowData.MSG_STATE.STATE_CREATED;
			created = 0L;
			item = null;
			sender = null;
			paramList = new List<MessageReplaceParamConverter>();

			Dictionary<string, object> dic = string.IsNullOrEmpty(_json) ? null : Json.Deserialize(_json) as Dictionary<string, object>;
			if (null == dic) { return; }

			id = (string)dic.SafeGetObjectValue("id");
			title = (string)dic.SafeGetObjectValue("title");
			text = (string)dic.SafeGetObjectValue("text");
			textType = (MsgWindowData.TEXT_TYPE)(int)dic.SafeGetObjectValue("textType");
			senderID = (string)dic.SafeGetObjectValue("senderID");
			senderType = (MsgWindowData.MSG_TYPE)(int)dic.SafeGetObjectValue("senderType");
			contentType = (MsgWindowData.CONTENTS_TYPE)(int)dic.SafeGetObjectValue("contentType");
			state = (MsgWindowData.MSG_STATE)(int)dic.SafeGetObjectValue("state");
			created = (long)dic.SafeGetObjectValue("created");

			string itemJson = (string)dic.SafeGetObjectValue("item");
			if (!string.IsNullOrEmpty(itemJson))
			{
				item = ItemDataConverter.CreateItemParam(itemJson);
			}
			string senderJson = (string)dic.SafeGetObjectValue("sender");
			if (!string.IsNullOrEmpty(senderJson))
			{
				sender = new FriendDataConverter(senderJson);
			}
			paramList = MessageReplaceParamConverter.ConvertList(dic.SafeGetValue("params"));
		}

		public string GetDebugTrace()
		{
			return "id:" + id + " type:" + senderType + " content:" + contentType + " state:" + state + " title:" + title + " text:" + text;
		}
	}
}
