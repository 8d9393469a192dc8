/*
 * Connection type for METHOD_DEBUGLOG. It overrides InitForm to post data_ as plain form fields,
 * so no key index, request ID, encryption, app or user fields are added. Replies still pass
 * through OnSuccessFunc's checks and decryption, which then uses keyIndex_ 0 because InitKeyIndex
 * never runs.
 */
using UnityEngine;

using static Sollanex.ErrorID;
using SolviVik;

using System.Collections.Generic;

namespace SolviVik
{
	public class DebugLogConnection :ConnectionBase
	{
		public DebugLogConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey) {}
		#region Override
		protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
		{
			// Each receiver factory here returns null, so OnSuccess or OnFail, when set, is called
			// with null.
			return null;
		}
		protected override BaseReceiver CreateReceiver(ID _error)
		{
			return null;
		}
        //DebuglogのPostはここに、URLエンコードされてるべっ書き方を直指定する
        protected override void InitForm()
        {
            form_ = new WWWForm();

            if (data_ == null)
            {
                return;
            }

            foreach (KeyValuePair<string, object> pair in data_)
            {
                // Each value is sent as its ToString text, so every value must be non-null.
                AddData(pair.Key, pair.Value.ToString());
            }
        }
		protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
		{
			string debugStr = string.Empty;
			foreach(KeyValuePair<string, object> pair in _data)
			{
				debugStr += pair.Key + " : " + pair.Value + "\n";
			}
			return null; 
		}
		#endregion
	}
}
