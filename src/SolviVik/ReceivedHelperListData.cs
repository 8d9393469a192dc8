/*
 * Carries the guest list, a List of FriendWork, that a helper-list response returns, along with
 * BaseReceivedData's failure flag and error code. Building it with an error ID leaves an empty
 * list. SetData assigns the list under the IsInitialized() guard, and SetData_Debug assigns it
 * directly and then calls DebugLog. isNull always returns false, so the list is iterated even when
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

using Sollanex;

namespace SolviVik
{
	//--------------------------------------------
	// 応援リスト受信データ
	//--------------------------------------------
	public class ReceivedHelperListData : BaseReceivedData
	{
		//--------------------------------------------
		//パブリック
		//--------------------------------------------
		// ▽コンストラクタ------------------------------
		public ReceivedHelperListData() { Init(); }						// 通常
		/// <summary>
		/// Init precedes the failure fields so guestList is an empty list, not null, on the error
		/// path.
		/// </summary>
		public ReceivedHelperListData( ErrorID.ID _errorCode ) {		// エラー
			Init();
			isReceiveFailed	= true;
			errorCode		= _errorCode;
		}

		// ▽リセット------------------------------------
		private void Initialize() { base.Initialize(); Init(); }

		// ▽初期化--------------------------------------
		private void Init()
		{
			guestList		= new List<FriendWork>();
		}

		//--------------------------------------------
		//
		// public void SetData.
		//
		// パラメータ設定
		//
		// @param	_fwList(FriendWork) : フレンドデータリスト
		//--------------------------------------------
		public void SetData(
			List<FriendWork>	_fwList
		){
			// The caller's _fwList is kept by reference as guestList, so later edits to that list
			// stay visible here. Once IsInitialized() is true the earlier list is kept.
			if ( IsInitialized() )	{ return; }
			Initialize();
			guestList		= _fwList;
		}
		//--------------------------------------------
		//
		// public void SetData_Debug.
		//
		// パラメータ設定(Debugモード)
		//
		// @param	_fwList(FriendWork) : フレンドデータリスト
		//--------------------------------------------
		public void SetData_Debug(
			List<FriendWork>	_fwList
		){
			guestList		= _fwList;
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
			string wStr = string.Empty;
			// wStr is reset for each guest. An empty guestList gives zero passes, since isNull
			// does not stop the call.
			foreach ( FriendWork eData in guestList ) {
						 wStr = string.Empty;
						 wStr += "gameID:"				+ eData.gameID				+ "\n";
						 wStr += "name:"				+ eData.name				+ "\n";
						 wStr += "rank:"				+ eData.rank				+ "\n";
						 wStr += "tryStageID:"			+ eData.tryStageID			+ "\n";
						 wStr += "lastLoginTime:"		+ eData.lastLoginTime		+ "\n";
			}
		}

		//--------------------------------------------
		//プロパティ
		//--------------------------------------------
		public bool isNull
		{
			// Fixed at false regardless of what guestList holds.
			get { return false; }
		}

		//--------------------------------------------
		//プロパティ(private set)
		//--------------------------------------------
		// ▽ゲストアイテム
		public List<FriendWork> guestList{ get; private set; }
	}
}
