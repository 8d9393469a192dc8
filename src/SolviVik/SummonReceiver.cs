/*
 * Handles a summon response: passes the whole response to the item parser, keeps the SUMMON added
 * and collected lists, then applies received values and user data.
 */
using System.Collections.Generic;

namespace SolviVik {

	/// <summary>
	/// 
	/// </summary>
	public class SummonReceiver : BaseReceiver {

		/// <summary>
		/// Both lists are stored exactly as the lookups return them, with no empty-list
		/// substitution as in the quest-end receiver.
		/// </summary>
		private List<ItemDataConverter> add_;
		private List<ItemDataConverter> collect_;

		/// <summary></summary>
		public List<ItemDataConverter> add { get { return add_; } }
		public List<ItemDataConverter> collect { get { return collect_; } }

		/// <summary></summary>
		public SummonReceiver() : base() {}
		/// <summary></summary>
		/// <param name="_response"></param>
		public SummonReceiver (Dictionary<string, object> _response) : base(_response) {}
		/// <summary></summary>
		/// <param name="_error"></param>
		public SummonReceiver (Sollanex.ErrorID.ID _error) : base(_error) {}

		/// <summary></summary>
		/// <returns></returns>
		public override bool HandleError() {
			if (!isError) return true;

			var result = false;
			switch (error) {
				// Cost shortfall and holding limit each clear the error and show their own message
				// ID, reporting handled.
				case Sollanex.ErrorID.ID.ERR_ID_SVR_COST_NOT_ENOUGH :
					NetworkManager.RemoveError();
					OpenThroughWindowByMsgID(Sollanex.MsgID.CONST.MSG_ID_SYS_ERROR_COST_NOT_ENOUGH);
					result = true;
					break;
				case Sollanex.ErrorID.ID.ERR_ID_SVR_HAVELIMIT :
					NetworkManager.RemoveError();
					OpenThroughWindowByMsgID(Sollanex.MsgID.CONST.MSG_ID_SYS_BAG_OVER_CANNOT_ADD_CARD);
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
			// Unlike the compose and quest receivers, the item data sits in the top-level response
			// rather than in a nested JSON string.
			ParseItemInfo(_response);
			add_ = GetAddInfo ("SUMMON");
			collect_ = GetCollectInfo ("SUMMON");
			SetReceivedValue(currentItems);
			SetUserData();
		}
	}
}
