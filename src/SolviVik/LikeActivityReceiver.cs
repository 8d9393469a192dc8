using System.Collections.Generic;
using Sollanex;
using SolviVik;

namespace SolviVik
{
	public class LikeActivityReceiver : BaseReceiver
	{
		// Constractors
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public LikeActivityReceiver() : base() {}

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="_response">Response.</param>
		public LikeActivityReceiver(Dictionary<string, object> _response) : base(_response) {}

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="_error">Error.</param>
		public LikeActivityReceiver(ErrorID.ID _error) : base(_error) {}
		
		// Callbacks
		public override bool HandleError ()
		{
			if (!isError) return true;

			bool isHandled = false;

			switch (error) {

			// An already-settled action is cleared and shown with the default pass-through window.
			// Other errors return false after base handling.
			case ErrorID.ID.ERR_ID_SVR_DATA_SETTLED:
				NetworkManager.RemoveError();
				OpenThroughWindow();
				isHandled = true;
				break;

			default:
				base.HandleError();
				break;
			}

			return isHandled;
		}

		protected override void Parse(Dictionary<string, object> _response)
		{
			string str = string.Empty;
			foreach (var pair in _response)
			{
				str += pair.Key + " : " + pair.Value + "\n";
			}

			// The reply must carry "result" as a JSON string; there is no early return when it is
			// absent.
			string resultJson = (string)_response.SafeGetObjectValue("result");
			var resultDic = MiniJSON.Json.Deserialize(resultJson) as Dictionary<string, object>;

			// Same order as the other item replies: items, then user data, then publish current
			// items.
			this.ParseItemInfo(resultDic);
			
			// ユーザ情報
			this.SetUserData();

			// データを設定
			BaseReceiver.SetReceivedValue(this.currentItems);
		}
	}
}
