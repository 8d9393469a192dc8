/*
 * Handles the reply to a friend request. A success carries nothing to parse, so the work is in
 * HandleError. It maps user-not-found and the two friend-limit errors to windows and passes other
 * errors to the base.
 */
using System.Collections.Generic;
using Sollanex;
using SolviVik;

namespace SolviVik
{
	public class FriendApplyReceiver : BaseReceiver
	{
		// Constractors
		public FriendApplyReceiver() : base() {}
		public FriendApplyReceiver(Dictionary<string, object> _response) : base(_response) {}
		public FriendApplyReceiver(ErrorID.ID _error) : base(_error) {}
		
		

		// Callbacks
		public override bool HandleError ()
		{
			if (!isError) return true;

			bool isHandled = false;

			switch (error) {

			// Each handled case clears the network error before opening its window. The two limit
			// cases differ only in the message ID: one for the sender's limit, one for the
			// target's.
			case ErrorID.ID.ERR_ID_SVR_USER_NOT_FOUND:
				NetworkManager.RemoveError();
				isHandled = true;
				OpenThroughWindow();
				break;

			case ErrorID.ID.ERR_ID_SVR_FRIEND_OVER:
				NetworkManager.RemoveError();
				OpenThroughWindowByMsgID("MSG_ID_SYS_REQ_SEND_MY_GUILD_MEMBER_OVER");
				isHandled = true;
				break;

			case ErrorID.ID.ERR_ID_SVR_TARGET_FRIEND_OVER:
				NetworkManager.RemoveError();
				OpenThroughWindowByMsgID("MSG_ID_SYS_REQ_SEND_YOUR_GUILD_MEMBER_OVER_QUEST");	// MSG_ID_SYS_REQ_SEND_YOUR_GUILD_MEMBER_OVER_QUEST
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
		}
	}
}
