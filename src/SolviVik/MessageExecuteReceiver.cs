/*
 * Handles the reply to acting on messages. An optional "received" block carries granted items that
 * go through the base item handling. A fresh message list follows. Friend-limit and user-not-found
 * errors open specific windows.
 */
using System.Collections.Generic;
using Sollanex;
using SolviVik;

namespace SolviVik
{
	
	public class MessageExecuteReceiver : BaseReceiver
	{
		private List<MessageDataConverter> messages_;
		private List<ItemDataConverter> getItems_;
		
		// Properties
		public List<MessageDataConverter> messages { get { return this.messages_; } }
		public List<ItemDataConverter> getItems { get { return this.getItems_; } }
		

		// Constractors
		public MessageExecuteReceiver() : base() {}
		public MessageExecuteReceiver(Dictionary<string, object> _response) : base(_response) {}
		public MessageExecuteReceiver(ErrorID.ID _error) : base(_error) {}


		// Callbacks
				public override bool HandleError ()
		{
			if (!isError) return true;

			bool isHandled = false;

			switch (error) {

			// Each handled case clears the network error first. The two limit cases differ only in
			// the message ID they show.
			case ErrorID.ID.ERR_ID_SVR_USER_NOT_FOUND:
				NetworkManager.RemoveError();
				isHandled = true;
				OpenThroughWindow();
				break;

			case ErrorID.ID.ERR_ID_SVR_FRIEND_OVER:
				NetworkManager.RemoveError();
				OpenThroughWindowByMsgID("MSG_ID_SYS_REQ_RECV_MY_GUILD_MEMBER_OVER_MESSAGE");
				isHandled = true;
				break;

			case ErrorID.ID.ERR_ID_SVR_TARGET_FRIEND_OVER:
				NetworkManager.RemoveError();
				OpenThroughWindowByMsgID("MSG_ID_SYS_REQ_SEND_YOUR_GUILD_MEMBER_OVER_MESSAGE");
				isHandled = true;
				break;

			default:
				base.HandleError();
				break;
			}

			// Returns true only for the three listed errors.
			return isHandled;
		}

		protected override void Parse(Dictionary<string, object> _response)
		{
			// Item and user updates run only when "received" is present. Here SetReceivedValue
			// runs before SetUserData.
			if (_response.ContainsKey("received")) {
				string receivedJson = (string)_response["received"];
				var receivedDic = MiniJSON.Json.Deserialize(receivedJson) as Dictionary<string, object>;

				this.ParseItemInfo(receivedDic);

				// GetAddInfo reads what ParseItemInfo just stored, so it must follow it.
				this.getItems_ = this.GetAddInfo("RECEIVE_MESSAGE");

				// データを設定
				BaseReceiver.SetReceivedValue(this.currentItems);

				// ユーザ情報
				this.SetUserData();
			}

			// getItems is never null after Parse, even without "received".
			if (this.getItems_ == null ) {
				this.getItems_ = new List<ItemDataConverter>();
			}

			// Always a new list, left empty when "messages" is absent.
			this.messages_ = new List<MessageDataConverter>();
			if (_response.ContainsKey("messages")) {
				string messages = (string)_response["messages"];
				List<object> res = MiniJSON.Json.Deserialize(messages) as List<object>;
				foreach (object target in res) {
					string dataStr = (string)target;
					MessageDataConverter data = new MessageDataConverter(dataStr);
					this.messages_.Add(data);
				}
			}
		}
	}
}
