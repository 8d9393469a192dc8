/*
 * Handles the response that opens a purchase: stores the purchase ID issued by the server, or
 * records a generic error if none came back.
 */
using System.Collections.Generic;

namespace SolviVik {

	/// <summary>
	/// 
	/// </summary>
	public class PurchaseStartReceiver : BaseReceiver {

		public string purchaseID { get; private set; }

		/// <summary></summary>
		public PurchaseStartReceiver () : base() {}
		/// <summary></summary>
		/// <param name="_response"></param>
		public PurchaseStartReceiver (Dictionary<string, object> _response) : base(_response) {}
		/// <summary></summary>
		/// <param name="_error"></param>
		public PurchaseStartReceiver (Sollanex.ErrorID.ID _error) : base(_error) {}

		/// <summary></summary>
		/// <returns></returns>
		public override bool HandleError() {
			if (!isError) return true;

			var result = false;
			switch (error) {
				// The holding-limit error shows a system text fetched by message key rather than
				// by message ID.
				case Sollanex.ErrorID.ID.ERR_ID_SVR_HAVELIMIT :
					NetworkManager.RemoveError();
					var text = MsgManager.GetText("MSG_ID_SYS_OVER_E_CRYSTAL",Sollanex.MsgType.ID.MSG_TYPE_SYSTEM);
					OpenThroughWindow(text);
					result = true;
					break;
				// This case opens the limit window before clearing the error, the reverse of the
				// order in the other cases.
				case Sollanex.ErrorID.ID.ERR_ID_SVR_PURCHASE_OVER :
						Sollanex.UIPurchaseLimitErrorWindow.Open(null) ;
						NetworkManager.RemoveError();
						result = true;
						break;
				default :
					result = base.HandleError();
					break;
			}
			return result;
		}

		/// <summary></summary>
		/// <param name="_response"></param>
		protected override void Parse (Dictionary<string, object> _response) {
			// When the key is missing, purchaseID stays unset and the generic server error is
			// recorded instead.
			if (_response.ContainsKey (DL.LabelName.PURCHASEID))
				purchaseID = (string)_response [DL.LabelName.PURCHASEID];
			else
				error = Sollanex.ErrorID.ID.ERR_ID_SVR_SOMETHING;
		}
	}
}
