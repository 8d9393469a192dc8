/*
 * Exchanges materials for goods. Offline, the reply is built from the exchange parameters in
 * ExchangeDataManager that match the request's exchangeID, and is then passed through
 * DummyItemHandler.
 */
namespace SolviVik
{
    using System.Collections.Generic;
    using UnityEngine;
    using MiniJSON;
    using Sollanex;

    public class ItemExchangeConnection : ConnectionBase
    {
        public ItemExchangeConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey)
        { }

        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new ItemExchangeReceiver(_response);
        }

        protected override BaseReceiver CreateReceiver(ErrorID.ID _error)
        {
            return new ItemExchangeReceiver(_error);
        }

        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string str = string.Empty;
            foreach (var f in _data) str += f.Key + " : " + f.Value + "\n";

            Dictionary<string, object> recvData = DummyParser(_data);
            // exchangeID must be present in the parsed request and must be a string. Otherwise the
            // key lookup or the cast throws before any exchange data is read.
            string pid = (string)recvData["exchangeID"];
            ExchangeParamData param = ExchangeDataManager.GetParamData(pid);


            // The goods entry and each material are copied into ItemDataConverter objects, with
            // the category enum stored as its int value.
            var goods = new ItemDataConverter();
            goods.itemID = param.goods.idName;
            goods.cate = (int)param.goods.cate;
            goods.num = param.goods.num;

            List<ItemDataConverter> mate = new List<ItemDataConverter>();
            foreach (var m in param.listMate)
            {
                var mc = new ItemDataConverter();
                mc.cate = (int)m.cate;
                mc.itemID = m.idName;
                mc.num = m.num;
                mate.Add(mc);
            }

            DummyItemHandler dh = new DummyItemHandler();
            foreach (ItemDataConverter m in mate)
            {
                // Every material goes to Collect before the goods go to Add, and both are tagged
                // ITEM_EXCHANGE. The handler's result dictionary is then the whole reply.
                dh.Collect(m, "ITEM_EXCHANGE");
            }
            dh.Add(goods, "ITEM_EXCHANGE");

            return new ItemExchangeReceiver(dh.GetResultDic());
        }


    }

}
