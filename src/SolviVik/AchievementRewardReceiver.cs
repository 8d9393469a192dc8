/*
 * Receives the result of claiming an achievement reward. Parse decodes the nested reward JSON,
 * applies the player data and stores the received items. HandleError treats not-yet-achieved and
 * already-obtained as errors the caller can carry on past.
 */
using System.Collections.Generic;
using MiniJSON;
using Sollanex;
using UnityEngine;

namespace SolviVik{
	public class AchievementRewardReceiver : BaseReceiver
    {
		public AchievementRewardReceiver(){
		}

		public AchievementRewardReceiver(Dictionary<string, object> _response) : base(_response){
        }

		public AchievementRewardReceiver(ErrorID.ID _error) : base(_error){
        }

		/// <summary>
		/// Both listed codes clear the pending error and show the generic through window, then
		/// return true so the caller carries on. Every other code gets the base handling.
		/// </summary>
		public override bool HandleError(){
			if (!isError) {
				return true;
			}

			bool returnState = false;
			switch (error) {
			case ErrorID.ID.ERR_ID_SVR_NOT_ACHIEVED:
			case ErrorID.ID.ERR_ID_SVR_OBTAINED_YET:
				NetworkManager.RemoveError();
				OpenThroughWindow();
				returnState = true;
				break;
			default:
				returnState = base.HandleError();
				break;
			}

			return returnState;
		}

		protected override void Parse (Dictionary<string, object> _response)
		{
			string debugLog = string.Empty;

			foreach(var item in _response)
			{
				debugLog += item.Key+" : "+item.Value+"\n";
			}
			// All reward work happens inside Parse, because the base constructor sets the parsed
			// item and player fields back to null once Parse returns.
			if (_response.ContainsKey("reward"))
			{
				var rewardJson = (string)_response["reward"];
				var reward = MiniJSON.Json.Deserialize(rewardJson) as Dictionary<string, object>;
                ParseItemInfo(reward);
	            SetUserData();
			    BaseReceiver.SetReceivedValue(currentItems);
			}
		}
	}
}
