/*
 * Connection type for METHOD_DEBUGINIT that uses the base request cycle unchanged. Every result,
 * whether online, error or offline, is wrapped in GetAllDataReceiver and not in a type of its own.
 */
using UnityEngine;

using static Sollanex.ErrorID;
using SolviVik;

using System.Collections.Generic;

namespace SolviVik
{
    ///<summary>
    /// 全データ取得のおいて受け取るのは
    /// plyarGameData DeckUnitDataList
    ///</summary>
    public class DebugInitConnection :ConnectionBase
    {
        public DebugInitConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey) {}
        #region Override
        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new GetAllDataReceiver(_response);
        }
        protected override BaseReceiver CreateReceiver(ID _error)
        {
            return new GetAllDataReceiver(_error);
        }
        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string debugStr = string.Empty;
            foreach(KeyValuePair<string, object> pair in _data)
            {
                debugStr += pair.Key + " : " + pair.Value + "\n";
            }
            // Offline mode returns an empty GetAllDataReceiver, which SendRequest passes to the
            // success callback.
            return new GetAllDataReceiver(); 
        }
        #endregion
    }
}
