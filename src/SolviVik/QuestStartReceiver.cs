/*
 * Handles a quest-start response: applies the cost items and user data, then builds the quest's
 * cost and step lists and its data ID for the caller. QuestCost and QuestStep are plain read-only
 * holders filled once by their constructors. Three errors, cost shortfall, deck cost over and
 * holding limit, are shown as windows and reported handled; the rest go to the base handler.
 */
using System.Collections.Generic;
namespace SolviVik {

	/// <summary>
	/// 
	/// </summary>
	public class QuestStartReceiver : BaseReceiver {

		/// <summary>
		/// costs_ and steps_ are replaced with new lists on each Parse, so earlier results are not
		/// kept.
		/// </summary>
		private List<QuestCost> costs_;
		private List<QuestStep> steps_;
		private string questDataID_;

		public List<QuestCost> costs { get { return costs_; } }
		public List<QuestStep> steps { get { return steps_; } }
		public string questDataID { get{ return questDataID_; } }

		/// <summary></summary>
		public QuestStartReceiver () : base() {}
		/// <summary></summary>
		/// <param name="_response"></param>
		public QuestStartReceiver (Dictionary<string, object> _response) : base(_response) {}
		/// <summary></summary>
		/// <param name="_error"></param>
		public QuestStartReceiver (Sollanex.ErrorID.ID _error) : base(_error) {}

		/// <summary></summary>
		/// <returns></returns>
		public override bool HandleError() {
			if (!isError) return true;

			var result = false;
			switch (error) {
				case Sollanex.ErrorID.ID.ERR_ID_SVR_COST_NOT_ENOUGH :
					NetworkManager.RemoveError();
					OpenThroughWindowByMsgID(Sollanex.MsgID.CONST.MSG_ID_SYS_ERROR_COST_NOT_ENOUGH);
					result = true;
					break;
				// Deck cost over opens a window with no message argument, unlike the two cases
				// that pass a message ID.
				case Sollanex.ErrorID.ID.ERR_ID_SVR_DECKCOST_OVER :
					NetworkManager.RemoveError();
					OpenThroughWindow();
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
			//クエストのコスト
			var _jsonStrCost = (string)_response[DL.LabelName.COSTDATA];
			// COSTDATA, STEPDATA and QUESTDATAID are all read without presence checks, so each
			// must be in the response.
			var _jsonResCost = MiniJSON.Json.Deserialize(_jsonStrCost) as Dictionary<string, object>;
			ParseItemInfo(_jsonResCost);
			// The same cost list feeds both CollectItem and the costs loop below, which iterates
			// it and so needs it to be non-null.
			var _costInfo = GetCollectInfo ("QUEST_START");

			SetUserData();
			CollectItem( _costInfo );
			var _questSteps = MiniJSON.Json.Deserialize((string)_response [DL.LabelName.STEPDATA]) as List<object>;
			costs_ = new List<QuestCost>();
			steps_ = new List<QuestStep>();
			foreach( var _cost in _costInfo ) {
				// The category number is cast to ItemCategoryType and stored as the member's name;
				// a number with no matching member becomes its digits as text.
				var _prepareCost = new QuestCost( _cost.num , ((Sollanex.ItemCategoryType.ID)_cost.cate).ToString() , _cost.itemID );
				costs_.Add( _prepareCost );
			}
			// Each STEPDATA element is a JSON string that is deserialized again, and only its
			// stepID field is kept.
			foreach( string _step in _questSteps ) {
				var _jsonResStep = MiniJSON.Json.Deserialize( _step ) as Dictionary<string,object>;
				var _prepareStep = new QuestStep( (string)_jsonResStep["stepID"] );
				steps_.Add( _prepareStep );
			}
			questDataID_ = (string)_response [DL.LabelName.QUESTDATAID];
		}
	}

	/// <summary>
	/// クエスト開始時(スタミナ)の情報を受け取る窓口です
	/// </summary>
	public class QuestCost {
		/// <summary>
		/// 使用するコストの量
		/// </summary>
		private int costValue_;
		/// <summary>
		/// コストの種類
		/// </summary>
		private string costItemCate_;
		/// <summary>
		/// コストのID(石の種類)
		/// </summary>
		private string costItemID_;

		#region PrivateValueAccessor
		/// <summary>
		/// 使用するコストの量
		/// </summary>
		public int costValue { get { return costValue_; } }
		/// <summary>
		/// コストの種類
		/// </summary>
		public string costItemCate { get { return costItemCate_; } }
		/// <summary>
		/// コストのID(石の種類)
		/// </summary>
		public string costItemID { get { return costItemID_; } }
		#endregion

		/// <summary>
		/// 使用するコスト情報の取得
		/// </summary>
		/// <param name="_costValue">使用するコストの量</param>
		/// <param name="_costItemCate">コストの種類</param>
		/// <param name="_costItemID">コストのID(石の種類)</param>
		public QuestCost( int _costValue , string _costItemCate , string _costItemID ) {
			// Values are stored as given, with no validation.
			costValue_ = _costValue;
			costItemCate_ = _costItemCate;
			costItemID_ = _costItemID;
		}

	}

	public class QuestStep {
		/// <summary>
		/// クエストステップのID
		/// </summary>
		private string stepID_;
		#region PrivateValueAccessor
		public string stepID { get { return stepID_; } }
		#endregion

		public QuestStep( string _stepID ) {
			stepID_ = _stepID;
		}
	}
}
