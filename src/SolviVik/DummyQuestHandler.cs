namespace SolviVik
{
    using System.Collections.Generic;
    using MiniJSON;
    using Sollanex;

    /// <summary>
    /// Offline stand-in for the server's quest start and end (QuestStartConnection,
    /// QuestEndConnection).
    /// </summary>
    public static class DummyQuestHandler
    {
        private static readonly string QUEST_START_TAG = "QUEST_START";

        /// <summary>
        /// The whole QUEST_START reply for the request {questID, deckNo, helper?}:
        ///   costData    : item info whose collectItemInfo["QUEST_START"] is the admission cost
        ///   stepData    : JSON list of JSON {stepID}, the quest's steps in order
        ///   questDataID : "questID_ticks", the ID the quest end sends back
        /// </summary>
        public static Dictionary<string, object> QuestStart(Dictionary<string, object> _req)
        {
            string questID = (string)ImpOperator.Cast(_req["questID"]);
            QuestParamData param = QuestDataManager.GetQuestData(QuestID.NAME_TO_ID(questID));

            DummyItemHandler item = new DummyItemHandler();
            ItemData cost = param.admissionItemData;
            if (cost != null && !cost.IsNull())
            {
                item.Collect(new ItemDataConverter(cost.idName, cost.num, cost.cate), QUEST_START_TAG);
            }
            else
            {
                item.Collect(new ItemDataConverter(string.Empty, 0, ItemCategoryType.ID.CATE_STAMINA), QUEST_START_TAG);
            }

            List<string> steps = new List<string>();
            foreach (string stepID in param.stepIDList)
            {
                Dictionary<string, object> step = new Dictionary<string, object>();
                step.Add("stepID", stepID);
                steps.Add(Json.Serialize(step));
            }

            Dictionary<string, object> ret = new Dictionary<string, object>();
            ret.Add(DL.LabelName.COSTDATA, item.GetResult());
            ret.Add(DL.LabelName.STEPDATA, Json.Serialize(steps));
            ret.Add(DL.LabelName.QUESTDATAID, questID + "_" + GameTime.ticks.ToString());
            return ret;
        }

        /// <summary>
        /// The "rewards" of the QUEST_END reply for the request {questDataID, result, log}: item
        /// info with the tags QUEST_RANK_REWARD, QUEST_CLEAR_REWARD, QUEST_BATTLE_REWARD and
        /// QUEST_FRIEND_POINT. Offline no reward table is rolled, so the lists are empty.
        /// </summary>
        public static object QuestEnd(Dictionary<string, object> _req)
        {
            Dictionary<string, object> tags = new Dictionary<string, object>();
            tags.Add("QUEST_RANK_REWARD", Json.Serialize(new List<string>()));
            tags.Add("QUEST_CLEAR_REWARD", Json.Serialize(new List<string>()));
            tags.Add("QUEST_BATTLE_REWARD", Json.Serialize(new List<string>()));
            tags.Add("QUEST_FRIEND_POINT", Json.Serialize(new List<string>()));

            Dictionary<string, object> ret = new Dictionary<string, object>();
            ret.Add("addItemInfo", Json.Serialize(tags));
            ret.Add("current", Json.Serialize(new List<string>()));
            return Json.Serialize(ret);
        }
    }
}
