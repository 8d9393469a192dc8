/*
 * Handles a purchase-completion response: applies the purchased items and user data from a nested
 * JSON string, flags a generic server error when that key is missing, and records the product ID
 * when present.
 */
using System.Collections.Generic;

namespace SolviVik {

	/// <summary>
	/// 
	/// </summary>
	public class PurchaseReceiver : BaseReceiver {

		private List<ItemDataConverter> purchasedProducts_ = null;

		/// <summary></summary>
		public PurchaseReceiver () : base() {}
		/// <summary></summary>
		/// <param name="_response"></param>
		public PurchaseReceiver (Dictionary<string, object> _response) : base(_response) {}
		/// <summary></summary>
		/// <param name="_error"></param>
		public PurchaseReceiver (Sollanex.ErrorID.ID _error) : base(_error) {}

		/// <summary></summary>
		/// <returns></returns>
		public override bool HandleError() {
			if (!isError) return true;

			var result = false;
			switch (error) {
				// These three purchase errors share one path: the error is cleared, a window is
				// opened with no message argument, and the call reports handled.
				case Sollanex.ErrorID.ID.ERR_ID_SVR_PLATFORM_UNKNOWN :
				case Sollanex.ErrorID.ID.ERR_ID_SVR_PURCHASE_NOT_FOUND :
				case Sollanex.ErrorID.ID.ERR_ID_SVR_PURCHASE_CANCELED :
					NetworkManager.RemoveError();
					OpenThroughWindow();
					result = true;
					break;
				default :
					result = base.HandleError();
					break;
			}
			return result;
		}

		public string productID { get; protected set; }

		/// <summary></summary>
		/// <param name="_response"></param>
		protected override void Parse (Dictionary<string, object> _response) {
			purchasedProducts_=null;
			// A missing PURCHASED key is turned into a generic server error, yet the product ID
			// below is still read.
			if (_response.ContainsKey (DL.LabelName.PURCHASED)) {
				var _jsonStr = (string)_response[DL.LabelName.PURCHASED];
				var _jsonRes = MiniJSON.Json.Deserialize(_jsonStr) as Dictionary<string, object>;
				ParseItemInfo(_jsonRes);
				SetReceivedValue(currentItems);
				SetUserData ();
			}else {
				error = Sollanex.ErrorID.ID.ERR_ID_SVR_SOMETHING;
			}
			// productID keeps its prior value, null on a new instance, when the key is absent.
			if (_response.ContainsKey(DL.LabelName.PRODUCTID))
				productID = (string)_response [DL.LabelName.PRODUCTID];
		}

		/// <summary></summary>
		public List<ItemDataConverter> purchasedProducts { get { return purchasedProducts_; } }
	}
}
