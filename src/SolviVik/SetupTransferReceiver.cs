/*
 * Receiver for a transfer-setup call that parses nothing from the response; every error goes to
 * the base handler.
 */
using System.Collections.Generic;

namespace SolviVik {

	/// <summary>
	/// 
	/// </summary>
	public class SetupTransferReceiver : BaseReceiver {

		/// <summary></summary>
		public SetupTransferReceiver() : base() {
			// When built without a response while the network is enabled, the receiver starts with
			// a generic server error already set.
			if ( NetworkManager.IsNetEnable() ) {
				error = Sollanex.ErrorID.ID.ERR_ID_SVR_SOMETHING;
			}
		}
		/// <summary></summary>
		/// <param name="_response"></param>
		public SetupTransferReceiver (Dictionary<string, object> _response) : base(_response) {}
		/// <summary></summary>
		/// <param name="_error"></param>
		public SetupTransferReceiver (Sollanex.ErrorID.ID _error) : base(_error) {}

		/// <summary></summary>
		/// <returns></returns>
		public override bool HandleError() {
			// Error-free receivers return true at once.
			if (!isError) return true;

			var result = false;
			switch (error) {
				default :
					result = base.HandleError();
					break;
			}
			return result;
		}

		/// <summary></summary>
		/// <param name="_response"></param>
		protected override void Parse (Dictionary<string, object> _response) {
		}
	}
}
