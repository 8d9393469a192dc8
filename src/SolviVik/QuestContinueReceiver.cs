/*
 * Handles a quest-continue response: applies the item and user changes in the nested result JSON,
 * then collects the continue cost; a missing result becomes a generic server error.
 */
using System.Collections.Generic;

namespace SolviVik {

	/// <summary>
	/// 
	/// </summary>
	public class QuestContinueReceiver : BaseReceiver {

		/// <summary></summary>
		public QuestContinueReceiver () : base() {}
		/// <summary></summary>
		/// <param name="_response"></param>
		public QuestContinueReceiver (Dictionary<string, object> _response) : base(_response) {}
		/// <summary></summary>
		/// <param name="_error"></param>
		public QuestContinueReceiver (Sollanex.ErrorID.ID _error) : base(_error) {}

		/// <summary></summary>
		/// <returns></returns>
		public override bool HandleError() {
			// An error-free receiver reports true at once.
			if (!isError) return true;

			var result = false;
			switch (error) {
				// A cost shortfall clears the network error and shows the standard not-enough-cost
				// message, counting as handled.
				case Sollanex.ErrorID.ID.ERR_ID_SVR_COST_NOT_ENOUGH :
					NetworkManager.RemoveError();
					OpenThroughWindowByMsgID(Sollanex.MsgID.CONST.MSG_ID_SYS_ERROR_COST_NOT_ENOUGH);
					result = true;
					break;
				// Unlisted errors go to the base handler, whose result is returned.
				default :
					result = base.HandleError();
					break;
			}
			return result;
		}

		/// <summary></summary>
		/// <param name="_response"></param>
		protected override void Parse (Dictionary<string, object> _response) {
			if (_response.ContainsKey (DL.LabelName.RESULT)) {
				var _jsonStr = (string)_response[DL.LabelName.RESULT];
				var _jsonRes = MiniJSON.Json.Deserialize(_jsonStr) as Dictionary<string, object>;
				ParseItemInfo(_jsonRes);
				SetUserData();
				// The cost list is read after SetUserData has run and is handed to CollectItem as
				// returned.
				var _costInfo = GetCollectInfo ("QUEST_CONTINUE");
				CollectItem( _costInfo );
			} else {
				error = Sollanex.ErrorID.ID.ERR_ID_SVR_SOMETHING;
			}

		}
	}


}
