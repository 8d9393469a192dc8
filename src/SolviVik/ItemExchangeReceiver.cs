using System.Collections.Generic;
using Sollanex;
using SolviVik;

namespace SolviVik
{
	public class ItemExchangeReceiver : BaseReceiver
	{
		// Constractors
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public ItemExchangeReceiver() : base() {}

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="_response">Response.</param>
		public ItemExchangeReceiver(Dictionary<string, object> _response) : base(_response) {}

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="_error">Error.</param>
		public ItemExchangeReceiver(ErrorID.ID _error) : base(_error) {}

		// Callbacks
		public override bool HandleError ()
		{
			if (!isError) return true;

			bool isHandled = false;

			switch (error) {

			// Insufficient cost gets a dedicated message and counts as handled.
			case ErrorID.ID.ERR_ID_SVR_COST_NOT_ENOUGH:
				NetworkManager.RemoveError();
				OpenThroughWindowByMsgID("MSG_ID_SYS_ERROR_COST_NOT_ENOUGH");
				isHandled = true;
				break;

			default:
				isHandled = base.HandleError();
				break;
			}

			return isHandled;
		}

		protected override void Parse(Dictionary<string, object> _response)
		{
			// Order: parse items, set user data, collect, then publish current items.
			this.ParseItemInfo(_response);

			// ユーザ情報
			this.SetUserData();

			// Items under ITEM_EXCHANGE go to CollectItem; when that entry is absent, nothing is
			// collected.
			List<ItemDataConverter> collect = this.GetCollectInfo("ITEM_EXCHANGE");
			if(collect != null){
				this.CollectItem(collect);
			}

			// データを設定
			BaseReceiver.SetReceivedValue(this.currentItems);
		}
	}
}
