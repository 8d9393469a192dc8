/*
 * Ends a quest. Server responses and error IDs become QuestEndReceiver, and offline the reply
 * comes from DummyQuestHandler.
 */
namespace SolviVik
{
    using System.Collections.Generic;
    using UnityEngine;
    using Sollanex;

    public class QuestEndConnection : ConnectionBase
    {
        public QuestEndConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey)
        { }

        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new QuestEndReceiver(_response);
        }

        protected override BaseReceiver CreateReceiver(ErrorID.ID _error)
        {
            return new QuestEndReceiver(_error);
        }

        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string str = string.Empty;
            foreach (var f in _data) str += f.Key + " : " + f.Value + "\n";

            //受信パラメーターからクエスト終了の応答を作成する
            var recv = DummyParser(_data);
            var param = new Dictionary<string, object>();
            // The parsed request is passed to DummyQuestHandler.QuestEnd. Its return value is
            // stored under the key rewards, which is the reply's only entry.
            param["rewards"] = DummyQuestHandler.QuestEnd(recv);
            return new QuestEndReceiver(param);
        }


    }

}
