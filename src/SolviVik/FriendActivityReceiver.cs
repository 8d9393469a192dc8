/*
 * Flattens a reply whose every value is a list of activity entries into one list of
 * FriendActivityConverter. Each entry is tagged with the key it came under. All errors go to the
 * base handler.
 */
using System.Collections.Generic;
using Sollanex;
using SolviVik;

namespace SolviVik
{
	public class FriendActivityReceiver : BaseReceiver
	{
		private List<FriendActivityConverter> activities_;

		// Properties
		public List<FriendActivityConverter> activities { get { return this.activities_; } }


		// Constractors
		public FriendActivityReceiver() : base() {}
		public FriendActivityReceiver(Dictionary<string, object> _response) : base(_response) {}
		public FriendActivityReceiver(ErrorID.ID _error) : base(_error) {}
		
		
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

			// isHandled is never set in this method, so every error returns false whatever
			// base.HandleError decides.
			return isHandled;
		}

		protected override void Parse(Dictionary<string, object> _response)
		{
			string str = string.Empty;
			// A new list on each Parse, so entries from an earlier reply never carry over.
			this.activities_ = new List<FriendActivityConverter>();
			
			foreach (var pair in _response)
			{
				str += pair.Key + " : " + pair.Value + "\n";
				// Each value must be a list whose items are dictionaries. For example, {"k": [a,
				// b]} adds two converters, both with key "k".
				var activityList = pair.Value as List<object>;
				foreach (var activity in activityList) {
					var activityData = new FriendActivityConverter(pair.Key, activity as Dictionary<string, object>);
					this.activities_.Add(activityData);
				}
			}
		}
	}
}
