/*
 * Requests the full data set. The response or error is wrapped in GetAllDataReceiver by the two
 * CreateReceiver overrides.
 */
namespace SolviVik
{
    using System.Collections.Generic;
    using UnityEngine;
    using Sollanex;

    public class GetAllDataConnection : ConnectionBase
    {
        public GetAllDataConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey)
        { }

        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new GetAllDataReceiver(_response);
        }

        protected override BaseReceiver CreateReceiver(ErrorID.ID _error)
        {
            return new GetAllDataReceiver(_error);
        }

        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string str = string.Empty;
            foreach (var f in _data) str += f.Key + " : " + f.Value + "\n";

            // The offline reply is built with no arguments and has no contents, so none of the
            // request fields affect it.
            return new GetAllDataReceiver();
        }


    }

}
