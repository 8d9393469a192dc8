/*
 * Represents the result of an achievement reward request: a success with no extra fields, or a
 * failure carrying an error code. SetData initializes it unless IsInitialized already reports
 * true.
 */
using UnityEngine;

using Sollanex;

namespace SolviVik{
	public class ReceivedAchievementRewardData : BaseReceivedData {
		// -- コンストラクタ -------------------------------------
		public ReceivedAchievementRewardData() {
			Init();
		}

		/// <summary>
		/// Failure constructor: marks the receive as failed and stores the given error code.
		/// </summary>
		public ReceivedAchievementRewardData( ErrorID.ID _errorCode ) {
			Init();
			isReceiveFailed = true;
			errorCode = _errorCode;
		}
		
		// -- パブリック関数 -------------------------------------
		public void SetData() {
			// A repeated call returns here, so base initialization is not run again.
			if( IsInitialized() ) {
				return;
			}

			Initialize();
		}
		
		public void SetData_Debug() {
			DebugLog();
		}

		public override void DebugLog() {
			if( isNull ) {
				return;
			}
		}
		
		// --* アクセッサ *--
		public bool isNull { get{ return false; } }


		// -- プライベート 関数 -------------------------------------
		private void Initialize() {
			// Base setup runs before this class's own Init.
			base.Initialize();
			Init();
		}
		
		private void Init() {
		}
	}
}
