using System.Collections.Generic;


namespace SolviVik {

	/// <summary>
	/// 
	/// </summary>
	public class SellReceiver : BaseReceiver {

		/// <summary></summary>
		public SellReceiver () : base() {}
		/// <summary></summary>
		/// <param name="_response"></param>
		public SellReceiver (Dictionary<string, object> _response) : base(_response) {}
		/// <summary></summary>
		/// <param name="_error"></param>
		public SellReceiver (Sollanex.ErrorID.ID _error) : base(_error) {}

		/// <summary></summary>
		/// <param name="_response"></param>
		protected override void Parse (Dictionary<string, object> _response) {
			// Unlike most receivers, the reply itself is parsed, with no nested JSON string.
			ParseItemInfo(_response);
			
			var _cost =GetCollectInfo ("SELL_CARD");
			// A null collect list is skipped; the core total arrives with the current items.
			if (_cost != null) CollectItem (_cost);
			SetReceivedValue(currentItems);
			SetUserData();
		}
	}
}
