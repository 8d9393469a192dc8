/*
 * Connection type that CreateConnection builds for METHOD_ACHIEVEMENT_REWARD: it only chooses the
 * receiver type, so the base class handles form building, encryption, sending, timeout and retry,
 * and every outcome reaches the caller as an AchievementRewardReceiver.
 */
using UnityEngine;

using static Sollanex.ErrorID;
using SolviVik;

using System.Collections.Generic;

namespace SolviVik
{
    /// <summary>
    /// 実績報酬取得API
    /// </summary>
    public class AchievementRewardConnection:ConnectionBase
    {
        public AchievementRewardConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey) {}
        #region Override
        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new AchievementRewardReceiver(_response);
        }
        protected override BaseReceiver CreateReceiver(ID _error)
        {
            return new AchievementRewardReceiver(_error);
        }
        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string debugStr = string.Empty;
            foreach (KeyValuePair<string, object> pair in _data)
            {
                debugStr += pair.Key + " : " + pair.Value + "\n";
            }


            // In offline mode this empty receiver takes the place of a server reply, and
            // SendRequest passes it to the success callback at once.
            return new AchievementRewardReceiver();
        }
        #endregion
    }
}
