/*
 * Represents a friend-application response that carries no payload beyond BaseReceivedData's
 * failure flag and error code. The error constructor marks the failure. SetData only performs the
 * IsInitialized() guard and the base reset, and SetData_Debug just calls DebugLog, which has
 * nothing to read.
 */
using UnityEngine;

using Sollanex;

namespace SolviVik
{
	//--------------------------------------------
	// フレンド申請受信データ
	//--------------------------------------------
	public class ReceivedFriendApplyData : BaseReceivedData
	{
		//--------------------------------------------
		//パブリック
		//--------------------------------------------
		// ▽コンストラクタ------------------------------
		public ReceivedFriendApplyData() { Init(); }						// 通常
		public ReceivedFriendApplyData( ErrorID.ID _errorCode ) {			// エラー
			Init();
			isReceiveFailed	= true;
			errorCode		= _errorCode;
		}

		// ▽リセット------------------------------------
		private void Initialize() { base.Initialize(); Init(); }

		// ▽初期化--------------------------------------
		private void Init()
		{
		}

		//--------------------------------------------
		//
		// public void SetData.
		//
		// パラメータ設定
		//
		//--------------------------------------------
		public void SetData(
		){
			// With no fields of its own, SetData affects only base state: when IsInitialized() is
			// false it calls base.Initialize() through the private Initialize wrapper.
			if ( IsInitialized() )	{ return; }
			Initialize();
		}
		//--------------------------------------------
		//
		// public void SetData_Debug.
		//
		// パラメータ設定(Debugモード)
		//
		//--------------------------------------------
		public void SetData_Debug(
		){
			DebugLog();
		}

		//--------------------------------------------
		//--------------------------------------------
		//--------------------------------------------
		//パブリック
		//--------------------------------------------
		//--------------------------------------------
		public override void DebugLog()
		{
			if ( isNull ) { return; }
		}

		//--------------------------------------------
		//プロパティ
		//--------------------------------------------
		public bool isNull
		{
			// Always false, so an instance of this type never reports missing data.
			get { return false; }
		}
	}
}
