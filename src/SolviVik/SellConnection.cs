/*
 * Sells cards. The server's answer or an error ID is wrapped in SellReceiver. Offline, each sell
 * target is priced from Work.bag, and the reply lists the sold items together with the total core
 * earned.
 */
namespace SolviVik
{
    using System.Collections.Generic;
    using UnityEngine;
    using MiniJSON;
    using Sollanex;

    public class SellConnection : ConnectionBase
    {
        public SellConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey)
        { }

        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new SellReceiver(_response);
        }

        protected override BaseReceiver CreateReceiver(ErrorID.ID _error)
        {
            return new SellReceiver(_error);
        }

        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string str = string.Empty;
            foreach (var f in _data) str += f.Key + " : " + f.Value + "\n";

            // 受信データの解体
            Dictionary<string, object> recvData = DummyParser(_data);
            string sellTargetsJson = (string)recvData["sellTargets"];
            // sellTargets is a JSON string holding a list of UUIDs. Each UUID is resolved through
            // Work.bag and recorded with Collect under SELL_CARD.
            List<object> sellTargets = Json.Deserialize(sellTargetsJson) as List<object>;

            // 応答用データ
            int coreNum = 0;
            DummyItemHandler item = new DummyItemHandler();
            foreach(object obj in sellTargets)
            {
                int uuid = (int)ImpOperator.Cast(obj);
                CardWork_Base data = Work.bag.Find(uuid);
                int price = data.GetSellPrice();
                // Prices add up to one core total. For example, targets priced 100, 200 and 300
                // give 600, which is added once after the loop. With no targets, the core entry is
                // 0.
                coreNum += price;
                item.Collect(data.ToRecvParam() as ItemDataConverter, "SELL_CARD");
            }
            item.Add(ItemDataConverter.getCoreData(coreNum), "SELL_CARD");


            return new SellReceiver(item.GetResultDic());
        }


    }

}
