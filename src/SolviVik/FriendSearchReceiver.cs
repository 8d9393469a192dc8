/*
 * Holds the single user found by a friend search and reports a not-found result with its own
 * message.
 */
using System.Collections.Generic;
using Sollanex;
using SolviVik;

namespace SolviVik
{
	public class FriendSearchReceiver : BaseReceiver
	{
		private FriendDataConverter friend_;
		
		// Properties
		public FriendDataConverter friend { get { return this.friend_; } }
		

		// Constractors
		public FriendSearchReceiver() : base() {}
		public FriendSearchReceiver(Dictionary<string, object> _response) : base(_response) {}
		public FriendSearchReceiver(ErrorID.ID _error) : base(_error) {}
		

		// Callbacks
		public override bool HandleError ()
		{
			if (!isError) return true;

			bool isHandled = false;

			switch (error) {

			// A missing user is counted as handled and shown with a search-specific message rather
			// than the generic one.
			case ErrorID.ID.ERR_ID_SVR_USER_NOT_FOUND:
				NetworkManager.RemoveError();
				isHandled = true;
				OpenThroughWindowByMsgID("MSG_ID_SYS_SEARCH_FRIEND_NOT_FOUND");
				break;

			default:
				base.HandleError();
				break;
			}

			return isHandled;
		}

		protected override void Parse(Dictionary<string, object> _response)
		{
			// The whole reply dictionary, not a nested key, describes the found friend.
			this.friend_ = new FriendDataConverter(_response);
		}
	}
}
