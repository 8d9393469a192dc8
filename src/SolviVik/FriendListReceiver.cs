/*
 * Builds the friend list from a JSON array of strings under "friends", decoding each string with
 * FriendDataConverter.
 */
using System.Collections.Generic;
using Sollanex;
using SolviVik;

namespace SolviVik
{
	
	public class FriendListReceiver : BaseReceiver
	{
		private List<FriendDataConverter> friends_;

		// Properties
		public List<FriendDataConverter> friends { get { return this.friends_; } }


		// Constractors
		public FriendListReceiver() : base()
		{ 
			// Only the no-response constructor sets an empty list, so friends is readable before
			// any Parse.
			this.friends_ = new List<FriendDataConverter>();
		}
		public FriendListReceiver(Dictionary<string, object> _response) : base(_response) {}
		public FriendListReceiver(ErrorID.ID _error) : base(_error) {}
		
		
		// Callbacks
		public override bool HandleError ()
		{
			if (!isError) return true;

			bool isHandled = false;

			switch (error)
			{
				default:
					isHandled = base.HandleError();
					break;
			}

			return isHandled;
		}

		protected override void Parse(Dictionary<string, object> _response)
		{
			this.friends_ = new List<FriendDataConverter>();
			// Without "friends" the list is left empty, not null.
			if (_response.ContainsKey("friends")) {
				string friendsjson = (string)_response["friends"];
				// The value is itself a JSON string; each array element must be a string and is
				// passed whole to FriendDataConverter.
				List<object> res = MiniJSON.Json.Deserialize(friendsjson) as List<object>;

				foreach (object target in res) {
					string dataStr = (string)target;
					FriendDataConverter data = new FriendDataConverter(dataStr);
					this.friends_.Add(data);
				}
			}
		}
	}
}
