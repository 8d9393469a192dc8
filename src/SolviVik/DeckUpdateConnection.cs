/*
 * Connection type for METHOD_UPDATE_DECK. Every receiver factory returns null, so OnSuccess and
 * OnFail, when set, are called with null, and the caller learns only which path was taken. The
 * request itself is built, encrypted and sent by the base class as usual.
 */
using UnityEngine;
using System.Collections.Generic;

using MiniJSON;
using static Sollanex.ErrorID;
using SolviVik;
using Sollanex;

namespace SolviVik
{
	public class DeckUpdateConnection : ConnectionBase
	{
		public DeckUpdateConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey) {}

		protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
		{
			return null;
		}
		protected override BaseReceiver CreateReceiver(ID _error)
		{
			return null;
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
	}


}
