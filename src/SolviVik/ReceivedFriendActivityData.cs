/*
 * Carries the list of ActivityWindowData entries that a friend-activity response returns, with
 * BaseReceivedData's failure flag and error code. Building it with an error ID marks a failed
 * receive and leaves an empty list. SetData fills the list under the IsInitialized() guard, while
 * SetData_Debug assigns it unconditionally and then runs DebugLog. isNull treats an empty list as
 * no data.
 */
using System.Collections.Generic;
using UnityEngine;

using Sollanex;

namespace SolviVik
{
	//--------------------------------------------
	// フレンドアクティビティ受信データ
	//--------------------------------------------
	public class ReceivedFriendActivityData : BaseReceivedData
	{
		//--------------------------------------------
		//パブリック
		//--------------------------------------------
		// ▽コンストラクタ------------------------------
		public ReceivedFriendActivityData() { Init(); }						// 通常
		/// <summary>
		/// Init runs before the failure fields are set, so awdList is an empty list rather than
		/// null and isNull can read its Count.
		/// </summary>
		public ReceivedFriendActivityData( ErrorID.ID _errorCode ) {		// エラー
			Init();
			isReceiveFailed	= true;
			errorCode		= _errorCode;
		}

		// ▽リセット------------------------------------
		private void Initialize() { base.Initialize(); Init(); }

		// ▽初期化--------------------------------------
		private void Init()
		{
			awdList			= new List<ActivityWindowData>();
		}

		//--------------------------------------------
		//
		// public void SetData.
		//
		// パラメータ設定
		//
		// @param	_awdList(ActivityWindowData)	: アクティビティデータリスト
		//--------------------------------------------
		public void SetData(
			List<ActivityWindowData>	_awdList
		){
			// The supplied list reference is stored as is, not copied, so later changes the caller
			// makes to it show through awdList. Passing null makes isNull throw when it reads
			// Count.
			if ( IsInitialized() )	{ return; }
			Initialize();
			awdList			= _awdList;
		}
		//--------------------------------------------
		//
		// public void SetData_Debug.
		//
		// パラメータ設定(Debugモード)
		//
		// @param	_awdList(ActivityWindowData) : アクティビティデータリスト
		//--------------------------------------------
		public void SetData_Debug(
			List<ActivityWindowData>	_awdList
		){
			awdList			= _awdList;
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
			// This loop is reached only when awdList has at least one entry, because isNull
			// returns first on an empty list.
			foreach ( ActivityWindowData eData in awdList ) {
				string wStr = string.Empty;
					   wStr += "innerID:"		+ eData.innerID			+ "\n";
					   wStr += "senderID:"		+ eData.senderID		+ "\n";
					   wStr += "activityID:"	+ eData.activityID		+ "\n";
					   wStr += "date:"			+ eData.date			+ "\n";
					   wStr += "date:"			+ eData.isLiked			+ "\n";
			}
		}

		//--------------------------------------------
		//プロパティ
		//--------------------------------------------
		public bool isNull
		{
			// Example: a response with zero activities gives true and DebugLog returns at once;
			// one or more activities gives false.
			get { return ( awdList.Count <= 0 ); }
		}

		//--------------------------------------------
		//プロパティ(private set)
		//--------------------------------------------
		// ▽アクティビティーデータのリスト
		public List<ActivityWindowData> awdList { get; private set; }
	}
}
