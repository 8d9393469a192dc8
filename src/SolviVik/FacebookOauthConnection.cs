/*
 * Connection type for METHOD_FACEBOOK_AUTH. The base class runs the whole request, and each
 * outcome is wrapped in a FacebookOauthReceiver before it reaches the callbacks.
 */
using UnityEngine;

using static Sollanex.ErrorID;
using SolviVik;

using System.Collections.Generic;

namespace SolviVik
{
    public class FacebookOauthConnection:ConnectionBase
    {
        public FacebookOauthConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey) {}
        #region Override
        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new FacebookOauthReceiver(_response);
        }
        protected override BaseReceiver CreateReceiver(ID _error)
        {
            return new FacebookOauthReceiver(_error);
        }
        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string debugStr = string.Empty;
            foreach(KeyValuePair<string, object> pair in _data)
            {
                debugStr += pair.Key + " : " + pair.Value + "\n";
            }
            // Offline mode returns an empty receiver, which SendRequest reports as a success.
            return new FacebookOauthReceiver(); 
        }
        #endregion
    }
}
