/*
 * Sends a friend removal whose result needs no parsing: server responses and error IDs both go to
 * NullReceiver.
 */
namespace SolviVik
{
    using System.Collections.Generic;
    using UnityEngine;
    using Sollanex;

    public class FriendRemoveConnection : ConnectionBase
    {
        public FriendRemoveConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey)
        { }

        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new NullReceiver(_response);
        }

        protected override BaseReceiver CreateReceiver(ErrorID.ID _error)
        {
            return new NullReceiver(_error);
        }

        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string str = string.Empty;
            foreach (var f in _data) str += f.Key + " : " + f.Value + "\n";

            // The offline reply is a NullReceiver built with no arguments. It carries no data, and
            // nothing from the request is read.
            return new NullReceiver();
        }

    }

}
