namespace SolviVik
{
    using System.Collections.Generic;
    using UnityEngine;
    using Sollanex;

    /// <summary>
    /// Request that saves the player's config (data "config" = ConfigDataConverter.GetDic). The
    /// reply carries nothing to read, so every path yields a NullReceiver.
    /// </summary>
    public class UpdateConfigConnection : ConnectionBase
    {
        public UpdateConfigConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey)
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
        /// Offline the config stays in Work.config only.
        /// </summary>
        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            return new NullReceiver();
        }
    }
}
