/*
 * Connection type that CreateConnection builds for METHOD_CONFIRM_AGE: the base class handles the
 * whole request cycle, and replies, error IDs and offline results are each wrapped in a
 * ConfirmAgeReceiver.
 */
using UnityEngine;

using static Sollanex.ErrorID;
using SolviVik;

using System.Collections.Generic;

namespace SolviVik
{
    /// <summary>
    /// 課金時の年齢確認API
    /// </summary>
    public class ConfirmAgeConnection:ConnectionBase
    {
        public ConfirmAgeConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey) {}
        #region Override
        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new ConfirmAgeReceiver(_response);
        }
        protected override BaseReceiver CreateReceiver(ID _error)
        {
            return new ConfirmAgeReceiver(_error);
        }
        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string debugStr = string.Empty;
            foreach (KeyValuePair<string, object> pair in _data)
            {
                debugStr += pair.Key + " : " + pair.Value + "\n";
            }

            // Offline mode gets an empty receiver built from no data, which SendRequest reports as
            // a success.
            return new ConfirmAgeReceiver();
        }
        #endregion
    }
}
