/*
 * Starts a purchase with the server. Responses and error IDs both go to PurchaseStartReceiver.
 */
namespace SolviVik
{
    using System.Collections.Generic;
    using UnityEngine;
    using Sollanex;

    public class PurchaseStartConnection : ConnectionBase
    {
        public PurchaseStartConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey)
        { }

        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new PurchaseStartReceiver(_response);
        }

        protected override BaseReceiver CreateReceiver(ErrorID.ID _error)
        {
            return new PurchaseStartReceiver(_error);
        }

        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string str = string.Empty;
            foreach (var f in _data) str += f.Key + " : " + f.Value + "\n";

            // 応答用データ
            Dictionary<string, object> recvData = new Dictionary<string, object>();
            // The offline reply holds only a fixed purchaseID string and reads nothing from the
            // request, so every offline purchase start gets the same ID. PurchaseConnection's
            // offline path builds its result from purchaseInfo alone.
            recvData.Add("purchaseID", "111111");

            return new PurchaseStartReceiver(recvData);
        }


    }

}
