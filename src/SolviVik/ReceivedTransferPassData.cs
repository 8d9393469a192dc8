/*
 * Holds a transfer pass received from the server, which is null when none was set or the receive
 * failed. SetData stores the pass only when IsInitialized reports false, while SetData_Debug
 * stores it without that check.
 */
using Sollanex;
using UnityEngine;

namespace SolviVik {
	public class ReceivedTransferPassData : BaseReceivedData {
		public bool isNull { get { return pass == null; } }
		public string pass { get; private set; }


		public ReceivedTransferPassData() {
			Init();
		}
		public ReceivedTransferPassData(ErrorID.ID _errorCode) {
			Init();
			isReceiveFailed = true;
			errorCode = _errorCode;
		}

		private void Initialize() {
			base.Initialize();
			Init();
		}

		private void Init() {
			pass = null;
		}

		public void SetData(string _pass) {
			if (IsInitialized()) {
				return;
			}
			Initialize();
			pass = _pass;
		}

		public void SetData_Debug(string _pass) {
			pass = _pass;
			DebugLog();
		}
		
		public override void DebugLog() {
			if (isNull) {
				return;
			}
		}
	}
}
