/*
 * Handles a compose response: applies the item changes from the nested result JSON, records any
 * card experience gained, and reads the bonus count and multiplier, defaulting both to 1.
 */
using System.Collections.Generic;

namespace SolviVik {

	/// <summary>
	/// 
	/// </summary>
	public class PhantomComposeReceiver : BaseReceiver {

		public int bonusNum { get; private set; }
		public float bonusMag { get; private set; }

		public int addExp { get; private set; }

		/// <summary></summary>
		public PhantomComposeReceiver () : base () {}
		/// <summary></summary>
		/// <param name="_response"></param>
		public PhantomComposeReceiver (Dictionary<string, object> _response) : base(_response) {}
		/// <summary></summary>
		/// <param name="_error"></param>
		public PhantomComposeReceiver (Sollanex.ErrorID.ID _error) : base(_error) {}

		/// <summary></summary>
		/// <returns></returns>
		public override bool HandleError() {
			// With no error there is nothing to handle, so the call reports success.
			if (!isError) return true;

			var result = false;
			switch (error) {
				// A cost shortfall is cleared from the network error state and shown as a message
				// window, and it counts as handled.
				case Sollanex.ErrorID.ID.ERR_ID_SVR_COST_NOT_ENOUGH :
					NetworkManager.RemoveError();
					OpenThroughWindowByMsgID(Sollanex.MsgID.CONST.MSG_ID_SYS_ERROR_COST_NOT_ENOUGH);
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
			var _jsonStr = (string)_response[DL.LabelName.COMPOSERESULT];
			var _jsonRes = MiniJSON.Json.Deserialize(_jsonStr) as Dictionary<string, object>;
			ParseItemInfo(_jsonRes);
			var _fuson = GetCollectInfo("PHANTOM_COMPOSE");
			var _exp =GetAddInfo("PHANTOM_COMPOSE");
			// Only the first added entry is examined; addExp changes only when that entry is in
			// the card-experience category, and otherwise it keeps its prior value.
			if(_exp.Count>0) {
				ItemDataConverter _idc= _exp[0];
				if (_idc !=null &&_idc.cate ==(int)Sollanex.ItemCategoryType.ID.CATE_CARD_EXP){
					this.addExp = _idc.num;
				}
			}
			if (_fuson != null ) CollectItem( _fuson );
			SetReceivedValue(currentItems);
			SetUserData();
			// Both bonus values are reset to 1 before the optional keys are read, so a response
			// without them reports no bonus.
			bonusNum=1;
			bonusMag=1;
			if (_response.ContainsKey(DL.LabelName.COMPOSEBONUSNUM))
			{
				bonusNum = (int)ImpOperator.Cast(_response[DL.LabelName.COMPOSEBONUSNUM]);	
			}
			if (_response.ContainsKey(DL.LabelName.COMPOSEBONUSMAG))
			{
				bonusMag =(float)ImpOperator.Cast(_response[DL.LabelName.COMPOSEBONUSMAG]);	
			}
		}
	}
}
