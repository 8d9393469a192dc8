/*
 * Connection type for METHOD_FRIEND_ACTIVITY. The base class sends, decrypts and retries, and
 * every result reaches the caller as a FriendActivityReceiver.
 */
using UnityEngine;

using static Sollanex.ErrorID;
using SolviVik;

using System.Collections.Generic;

namespace SolviVik
{
    public class FriendActivityConnection:ConnectionBase
    {
        public FriendActivityConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey) {}
        #region Override
        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new FriendActivityReceiver(_response);
        }
        protected override BaseReceiver CreateReceiver(ID _error)
        {
            return new FriendActivityReceiver(_error);
        }
        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string debugStr = string.Empty;
            foreach(KeyValuePair<string, object> pair in _data)
            {
                debugStr += pair.Key + " : " + pair.Value + "\n";
            }
            // Offline mode builds an empty receiver with no data and passes it to OnSuccess.
            return new FriendActivityReceiver(); 
        }
        #endregion
    }
}
