/*
 * Handles the end-of-quest response: parses the rewards JSON, splits it into battle, clear,
 * friend-point and rank reward lists, then applies received values and user data. Every error goes
 * to the base handler.
 */
using System.Collections.Generic;

namespace SolviVik {

	/// <summary>
	/// 
	/// </summary>
	public class QuestEndReceiver : BaseReceiver {

		/// <summary>
		/// All four lists are null until Parse runs.
		/// </summary>
		private List<ItemDataConverter> questClearRewards_;
		private List<ItemDataConverter> questBattleRewards_;
		private List<ItemDataConverter> questRankRewards_;
		private List<ItemDataConverter> friendPoint_;

		/// <summary></summary>
		public List<ItemDataConverter> questClearRewards { get { return questClearRewards_; } }
		/// <summary></summary>
		public List<ItemDataConverter> questBattleRewards { get { return questBattleRewards_; } }
		/// <summary></summary>
		public List<ItemDataConverter> questRankRewards { get { return questRankRewards_; } }
		/// <summary></summary>
		public List<ItemDataConverter> friendPoint { get { return friendPoint_; } }

		/// <summary></summary>
		/// <param name="_response"></param>
		public QuestEndReceiver (Dictionary<string, object> _response) : base(_response) {}
		/// <summary></summary>
		/// <param name="_error"></param>
		public QuestEndReceiver (Sollanex.ErrorID.ID _error) : base(_error) {}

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
			// The REWARDS key is read without a presence check, so a response lacking it throws
			// from the dictionary indexer.
			var _jsonStr = (string)_response[DL.LabelName.REWARDS];
			var _jsonRes = MiniJSON.Json.Deserialize(_jsonStr) as Dictionary<string, object>;
			ParseItemInfo(_jsonRes);
			// Each list that GetAddInfo returns as null is replaced by an empty one, so after
			// Parse all four getters return non-null lists that callers can iterate directly.
			questBattleRewards_ = GetAddInfo ("QUEST_BATTLE_REWARD");
			if (questBattleRewards_ == null) questBattleRewards_ = new List<ItemDataConverter>();

			questClearRewards_ = GetAddInfo ("QUEST_CLEAR_REWARD");
			if (questClearRewards_ == null) questClearRewards_ = new List<ItemDataConverter>();

			friendPoint_ = GetAddInfo ("QUEST_FRIEND_POINT");
			if (friendPoint_ == null) friendPoint_ = new List<ItemDataConverter>();

			questRankRewards_ = GetAddInfo ("QUEST_RANK_REWARD");
			if (questRankRewards_ == null) questRankRewards_ = new List<ItemDataConverter>();

			// Received values and user data are applied only after all four lists have been pulled
			// out.
			SetReceivedValue(currentItems);
			SetUserData();
		}
	}
}
