/*
 * Fetches the friend list. A server response dictionary or an error ID is wrapped in
 * FriendListReceiver. Without a server, a response can be built from the friend list already held
 * in memory.
 */
namespace SolviVik
{
    using System.Collections.Generic;
    using UnityEngine;
    using Sollanex;

    public class FriendListconnection : ConnectionBase
    {
        public FriendListconnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey)
        { }

        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new FriendListReceiver(_response);
        }

        protected override BaseReceiver CreateReceiver(ErrorID.ID _error)
        {
            return new FriendListReceiver(_error);
        }

        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string str = string.Empty;
            foreach (var f in _data) str += f.Key + " : " + f.Value + "\n";

            //現在のフレンドリストを取得してそれを基に応答文字列を作成する
            List<FriendWork> friendlist = Work.friendList.listFriend;
            List<string> jsonList = new List<string>();
            foreach (FriendWork f in friendlist)
            {
                var fc = new FriendDataConverter(f);
                jsonList.Add(fc.GetJSON());
            }
            var param = new Dictionary<string, object>();
            // The list of JSON strings is serialized again, so "friends" holds a JSON array of
            // JSON-encoded strings. An empty friend list gives an empty array.
            param.Add("friends",MiniJSON.Json.Serialize(jsonList));

            return new FriendListReceiver(param);
        }
    }
}
