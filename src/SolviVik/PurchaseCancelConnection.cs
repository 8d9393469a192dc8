/*
 * Cancels a purchase. None of the three overrides creates a receiver: each one returns null.
 */
namespace SolviVik
{
    using System.Collections.Generic;
    using UnityEngine;
    using Sollanex;


    public class PurchaseCancelConnection : ConnectionBase
    {
        public PurchaseCancelConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey)
        { }

        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return null;
        }

        protected override BaseReceiver CreateReceiver(ErrorID.ID _error)
        {
            return null;
        }

        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string str = string.Empty;
            foreach (var f in _data) str += f.Key + " : " + f.Value + "\n";

            // The offline path also returns null, so callers get no receiver object on any path.
            return null;
        }



    }

}
