namespace SolviVik
{
    using System.Collections.Generic;
    using UnityEngine;
    using Sollanex;

    /// <summary>
    /// Request to summon (data "summonID", "count"). The reply is item info under the tag
    /// "SUMMON": the cost in collectItemInfo, the cards drawn in addItemInfo and current.
    /// </summary>
    public class SummonConnection : ConnectionBase
    {
        private static readonly string SUMMON_TAG = "SUMMON";

        public SummonConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey)
        { }

        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new SummonReceiver(_response);
        }

        protected override BaseReceiver CreateReceiver(ErrorID.ID _error)
        {
            return new SummonReceiver(_error);
        }

        /// <summary>
        /// Offline draw: the cost of the summon times count is collected, then for each draw a
        /// group of the summon's drop table is picked by its rate and a card of that group at
        /// random.
        /// </summary>
        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            Dictionary<string, object> recvData = DummyParser(_data);
            string summonID = (string)ImpOperator.Cast(recvData["summonID"]);
            int count = (int)ImpOperator.Cast(recvData["count"]);

            SummonParamData param = SummonDataManager.GetSummonParam(summonID);
            if (param.IsNull() || count <= 0)
            {
                return new SummonReceiver(ErrorID.ID.ERR_ID_SVR_SOMETHING);
            }

            int cost = param.costNum * count;
            if (!ItemManager.IsCalcEx(param.costItemCate, param.costItemID, -cost))
            {
                return new SummonReceiver(ErrorID.ID.ERR_ID_SVR_COST_NOT_ENOUGH);
            }
            if (!Work.bag.IsAdd(count))
            {
                return new SummonReceiver(ErrorID.ID.ERR_ID_SVR_HAVELIMIT);
            }

            DummyItemHandler item = new DummyItemHandler();
            item.Collect(new ItemDataConverter(param.costItemID, cost, param.costItemCate), SUMMON_TAG);

            DropParamData drop = DropDataManager.GetDropParam(param.dropID);
            for (int i = 0; i < count; i++)
            {
                DropItemParam card = Draw(drop);
                if (card != null)
                {
                    item.Add(new ItemDataConverter(card.itemID, 1, ItemCategoryType.ID.CATE_CARD), SUMMON_TAG);
                }
            }

            return new SummonReceiver(item.GetResultDic());
        }

        /// <summary>
        /// Null when the table has no group with cards.
        /// </summary>
        private static DropItemParam Draw(DropParamData _drop)
        {
            int total = 0;
            foreach (KeyValuePair<string, int> pair in _drop.groupRateDic)
            {
                if (_drop.groupDic.ContainsKey(pair.Key) && 0 < _drop.groupDic[pair.Key].Count) { total += pair.Value; }
            }
            if (total <= 0)
            {
                return null;
            }

            int rand = Random.Range(0, total);
            foreach (KeyValuePair<string, int> pair in _drop.groupRateDic)
            {
                if (!_drop.groupDic.ContainsKey(pair.Key) || 0 >= _drop.groupDic[pair.Key].Count) { continue; }
                if (rand < pair.Value)
                {
                    List<DropItemParam> cards = _drop.groupDic[pair.Key];
                    return cards[Random.Range(0, cards.Count)];
                }
                rand -= pair.Value;
            }
            return null;
        }
    }
}
