/*
 * Starts a quest. Responses and errors are wrapped in QuestStartReceiver, and offline the parsed
 * request is handed to DummyQuestHandler.
 */
namespace SolviVik
{
    using System.Collections.Generic;
    using UnityEngine;
    using Sollanex;

    public class QuestStartConnection : ConnectionBase
    {
        public QuestStartConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey)
        { }

        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new QuestStartReceiver(_response);
        }

        protected override BaseReceiver CreateReceiver(ErrorID.ID _error)
        {
            return new QuestStartReceiver(_error);
        }

        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string str = string.Empty;
            foreach (var f in _data) str += f.Key + " : " + f.Value + "\n";

            var recv = DummyParser(_data);
            // Unlike the quest end reply, QuestStart's result is used as the whole response
            // dictionary rather than being wrapped under a key.
            var param = DummyQuestHandler.QuestStart(recv);

            return new QuestStartReceiver(param);
        }


    }

}
