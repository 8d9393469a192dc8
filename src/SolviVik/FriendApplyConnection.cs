/*
 * Connection type for METHOD_FRIEND_REQUEST. The base class runs the request cycle, and replies,
 * error IDs and offline results are each wrapped in a FriendApplyReceiver.
 */
using UnityEngine;

using static Sollanex.ErrorID;
using SolviVik;

using System.Collections.Generic;

namespace SolviVik
{
    public class FriendApplyConnection:ConnectionBase
    {
        public FriendApplyConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey) {}
        #region Override
        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new FriendApplyReceiver(_response);
        }
        protected override BaseReceiver CreateReceiver(ID _error)
        {
            return new FriendApplyReceiver(_error);
        }
        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string debugStr = string.Empty;
            foreach(KeyValuePair<string, object> pair in _data)
            {
                debugStr += pair.Key + " : " + pair.Value + "\n";
            }
            // Offline mode returns an empty receiver, delivered synchronously as a success.
            return new FriendApplyReceiver(); 
        }
        #endregion
    }
}
