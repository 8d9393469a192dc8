/*
 * Runs a friend search. The server's response dictionary or an error ID becomes a
 * FriendSearchReceiver.
 */
namespace SolviVik
{
    using System.Collections.Generic;
    using UnityEngine;
    using Sollanex;

    public class FriendSearchConnection : ConnectionBase
    {
        public FriendSearchConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey)
        { }

        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new FriendSearchReceiver(_response);
        }

        protected override BaseReceiver CreateReceiver(ErrorID.ID _error)
        {
            return new FriendSearchReceiver(_error);
        }

        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string str = string.Empty;
            foreach (var f in _data) str += f.Key + " : " + f.Value + "\n";

            // Offline, the reply is a FriendSearchReceiver with no data, so callers get only what
            // its parameterless constructor sets.
            return new FriendSearchReceiver();
        }


    }

}
