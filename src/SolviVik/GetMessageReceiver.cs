/*
 * Reads the message list from a JSON array of strings under "messages". Any error goes to the base
 * handler.
 */
using System.Collections.Generic;
using Sollanex;
using SolviVik;

namespace SolviVik
{
	public class GetMessageReceiver : BaseReceiver
	{
		private List<MessageDataConverter> messages_;
		
		
		// Properties
		public List<MessageDataConverter> messages { get { return this.messages_; } }


		// Constractors
		public GetMessageReceiver() : base() {}
		public GetMessageReceiver(Dictionary<string, object> _response) : base(_response) {}
		public GetMessageReceiver(ErrorID.ID _error) : base(_error) {}


		// Callbacks
		public override bool HandleError()
		{
			if (!isError) return true;

			bool isHandled = false;

			switch (error)
			{
				default:
					base.HandleError();
					break;
			}

			// isHandled is never set here, so an error always returns false.
			return isHandled;
		}

		protected override void Parse(Dictionary<string, object> _response)
		{
			// Without "messages" the list stays null. MessageExecuteReceiver returns an empty list
			// in that case instead.
			if (_response.ContainsKey("messages")) {
				this.messages_ = new List<MessageDataConverter>();
				string messages = (string)_response["messages"];
				// Each array element must be a string, which MessageDataConverter decodes.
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
