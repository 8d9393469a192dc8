/*
 * Turns a Facebook OAuth reply into two reward lists. It also shows a dedicated message when the
 * server reports it could not reach Facebook. Parse decodes the JSON string stored under "result"
 * and hands it to the base item parsing. It then reads the "FACEBOOK_AUTH" and "LINKED_PC_APP"
 * reward lists and publishes currentItems through BaseReceiver.SetReceivedValue.
 */
using System.Collections.Generic;
using Sollanex;
using SolviVik;

namespace SolviVik
{
	public class FacebookOauthReceiver : BaseReceiver
	{
		private List<ItemDataConverter> authRewards_;
		private List<ItemDataConverter> linkRewards_;

		// Properties
		public List<ItemDataConverter> authRewards { get { return authRewards_; } }
		public List<ItemDataConverter> linkRewards { get { return linkRewards_; } }


		// Constractors
		public FacebookOauthReceiver() : base() {}
		public FacebookOauthReceiver(Dictionary<string, object> _response) : base(_response) {}
		public FacebookOauthReceiver(ErrorID.ID _error) : base(_error) {}


		// Callbacks
		public override bool HandleError()
		{
			// A reply without an error counts as handled.
			if (!isError) return true;

			bool isHandled = false;

			switch (error)
			{
				// This error is handled here: the pending network error is cleared and a system
				// message text is shown instead of the base handling.
				case ErrorID.ID.ERR_ID_SVR_FAILED_ACCESS_FACEBOOK:
					isHandled = true;
					NetworkManager.RemoveError();
					string msgText = MsgManager.GetText("MSG_ID_SYS_ERROR_FB_OAUTH", MsgType.ID.MSG_TYPE_SYSTEM);
					OpenThroughWindow(msgText);
					break;

				default:
					isHandled = base.HandleError();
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
							
			string resultJson = (string)_response.SafeGetObjectValue("result");
			// If "result" is absent, Parse returns before either reward list is set, so both stay
			// null.
			if (resultJson == null) return;
			var resultDic = MiniJSON.Json.Deserialize(resultJson) as Dictionary<string, object>;
			this.ParseItemInfo(resultDic);
			
			// ユーザ情報
			this.SetUserData();
			
			// 報酬取得
			this.authRewards_ = this.GetAddInfo("FACEBOOK_AUTH");
			this.linkRewards_ = this.GetAddInfo("LINKED_PC_APP");
			
			// Only authRewards_ gets an empty-list default; linkRewards_ keeps whatever GetAddInfo
			// returned, including null.
			if (this.authRewards_ == null) {
				this.authRewards_ = new List<ItemDataConverter>();
			}
			
			// データを設定
			BaseReceiver.SetReceivedValue(this.currentItems);
		}
	}
}
