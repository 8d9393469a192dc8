/*
 * Reads the list of guest helpers offered for a quest, turning each JSON entry into a
 * FriendDataConverter; every error goes to the base handler.
 */
using System.Collections.Generic;

namespace SolviVik {

	/// <summary>
	/// クエストちょいヘルプの情報を受け取り所
	/// </summary>
	public class QuestHelperReceiver : BaseReceiver {

		/// <summary>
		/// Stays null when the response has no GUESTS key; an empty array yields an empty list.
		/// </summary>
		private List<FriendDataConverter> guests_;

		/// <summary></summary>
		public List<FriendDataConverter> guests { get{ return guests_ ; } }

		/// <summary></summary>
		public QuestHelperReceiver () : base() {}
		/// <summary></summary>
		/// <param name="_response"></param>
		public QuestHelperReceiver (Dictionary<string, object> _response) : base(_response) {}
		/// <summary></summary>
		/// <param name="_error"></param>
		public QuestHelperReceiver (Sollanex.ErrorID.ID _error) : base(_error) {}

		/// <summary></summary>
		/// <returns></returns>
		public override bool HandleError() {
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
			if (_response.ContainsKey(DL.LabelName.GUESTS)){
				guests_=new List<FriendDataConverter>();
				var _jsonStr = (string)_response [DL.LabelName.GUESTS];
				// GUESTS is a JSON string holding an array whose elements are themselves strings;
				// each is cast to string and passed whole to FriendDataConverter.
				var _arrJsonDat = MiniJSON.Json.Deserialize (_jsonStr) as List<object>;
				foreach (var _jsonFriend in _arrJsonDat) {
					var _jsonStrInner = (string) _jsonFriend;
					var _friend = new FriendDataConverter (_jsonStrInner);
					guests_.Add (_friend);
				}
			}
		}
	}
}
