/*
 * Handles the age-confirmation reply. A purchase-over error shows the purchase limit window,
 * clears the error and returns true; other errors get the base handling.
 */
using System.Collections.Generic;
using Sollanex;
using UnityEngine;

namespace SolviVik{
	public class ConfirmAgeReceiver : BaseReceiver
	{
		public ConfirmAgeReceiver(){
		}

		public ConfirmAgeReceiver(Dictionary<string, object> _response) : base(_response){
        }

		public ConfirmAgeReceiver(ErrorID.ID _error) : base(_error){
        }

		public override bool HandleError() {
			if (!isError) {
				return true;
			}
			
			bool returnState = false;
			switch (error) {
				case ErrorID.ID.ERR_ID_SVR_PURCHASE_OVER:
					UIPurchaseLimitErrorWindow.Open(null);
					NetworkManager.RemoveError();
					returnState = true;
					break;
				default: returnState = base.HandleError();
					break;
			}
			return returnState;
		}

		protected override void Parse (Dictionary<string, object> _response)
		{
			if (_response.ContainsKey("confirm"))
			{
				var confirm = (bool)ImpOperator.Cast(_response["confirm"]);
			}
		}
	}
}
