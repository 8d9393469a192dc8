/*
 * Retrieves messages. Server responses and error IDs are both handed to GetMessageReceiver.
 */
namespace SolviVik
{
    using System.Collections.Generic;
    using UnityEngine;
    using Sollanex;

    public class GetMessageConnection : ConnectionBase
    {
        public GetMessageConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey)
        { }

        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new GetMessageReceiver(_response);
        }

        protected override BaseReceiver CreateReceiver(ErrorID.ID _error)
        {
            return new GetMessageReceiver(_error);
        }

        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string str = string.Empty;
            foreach (var f in _data) str += f.Key + " : " + f.Value + "\n";

            // Offline, this returns a GetMessageReceiver with no data, whatever the request held.
            return new GetMessageReceiver();
        }


    }

}
