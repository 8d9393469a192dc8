/*
 * Wraps the FriendWork list that a friend-list response delivers, plus BaseReceivedData's failure
 * flag and error code. An error-code constructor produces a failed result with an empty list.
 * Otherwise SetData stores the list under the IsInitialized() guard, while SetData_Debug stores it
 * without that guard and then runs DebugLog. isNull is fixed at false, so even an empty list
 * counts as data.
 */
using System.Collections.Generic;
using UnityEngine;

using Sollanex;

namespace SolviVik
{
	//--------------------------------------------
	// フレンドリスト受信データ
	//--------------------------------------------
	public class ReceivedFriendListData : BaseReceivedData
	{
		//--------------------------------------------
		//パブリック
		//--------------------------------------------
		// ▽コンストラクタ------------------------------
		public ReceivedFriendListData() { Init(); }						// 通常
		/// <summary>
		/// Init runs first so fwList is an empty list rather than null on the failure path.
		/// </summary>
		public ReceivedFriendListData( ErrorID.ID _errorCode ) {		// エラー
			Init();
			isReceiveFailed	= true;
			errorCode		= _errorCode;
		}

		// ▽リセット------------------------------------
		private void Initialize() { base.Initialize(); Init(); }

		// ▽初期化--------------------------------------
		private void Init()
		{
			fwList		= new List<FriendWork>();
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
			// Stores the caller's list reference without copying it. Once IsInitialized() is true,
			// later calls keep the earlier list.
			if ( IsInitialized() )	{ return; }
			Initialize();
			fwList		= _fwList;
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
			fwList		= _fwList;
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
			// Because isNull is always false, this loop is reached on every call; an empty fwList
			// simply gives zero passes.
			foreach ( FriendWork eData in fwList ) {
						 wStr = string.Empty;
						 wStr += "gameID:"			+ eData.gameID			+ "\n";
						 wStr += "name:"				+ eData.name			+ "\n";
						 wStr += "rank:"				+ eData.rank			+ "\n";
						 wStr += "tryStageID:"			+ eData.tryStageID		+ "\n";
						 wStr += "lastLoginTime:"		+ eData.lastLoginTime	+ "\n";
			}
		}

		//--------------------------------------------
		//プロパティ
		//--------------------------------------------
		public bool isNull
		{
			// This check ignores fwList.Count, so an empty friend list still reports false.
			get { return false; }
		}

		//--------------------------------------------
		//プロパティ(private set)
		//--------------------------------------------
		// ▽フレンドアイテム
		public List<FriendWork> fwList { get; private set; }
	}
}
