/*
 * Connection type for METHOD_DOWNLOAD_FLAG. The base class handles the request cycle, and replies,
 * error IDs and offline results are each delivered as a DownloadFlagReceiver.
 */
using UnityEngine;

using static Sollanex.ErrorID;
using SolviVik;

using System.Collections.Generic;

namespace SolviVik
{
    public class DownloadFlagConnection:ConnectionBase
    {
        public DownloadFlagConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey) {}
        #region Override
        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new DownloadFlagReceiver(_response);
        }
        protected override BaseReceiver CreateReceiver(Sollanex.ErrorID.ID _error)
        {
            return new DownloadFlagReceiver(_error);
        }
        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string debugStr = string.Empty;
            foreach(KeyValuePair<string, object> pair in _data)
            {
                debugStr += pair.Key + " : " + pair.Value + "\n";
            }
            // Offline mode returns an empty receiver as the result, and the success callback gets
            // it at once.
            return new DownloadFlagReceiver(); 
        }
        #endregion
    }
}
