namespace SolviVik
{
    using System.Collections.Generic;
    using UnityEngine;
    using Sollanex;

    /// <summary>
    /// Request that saves the user flags (data "bytes" = JSON list of the FlagWork user bytes,
    /// flag 0 in the lowest bit of byte 0). The reply carries nothing to read, so every path
    /// yields a NullReceiver.
    /// </summary>
    public class UpdateFlagConnection : ConnectionBase
    {
        public UpdateFlagConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey)
        { }

        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new NullReceiver(_response);
        }

        protected override BaseReceiver CreateReceiver(ErrorID.ID _error)
        {
            return new NullReceiver(_error);
        }

        /// <summary>
        /// Offline the flags stay in Work.flag only.
        /// </summary>
        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            return new NullReceiver();
        }
    }
}
