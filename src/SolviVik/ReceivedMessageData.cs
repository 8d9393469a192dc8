/*
 * Defines two response holders built on BaseReceivedData: one for a message list, and one for the
 * result of executing messages, which adds a list of CardWork_Base items obtained. Both follow the
 * same pattern. An error-code constructor marks a failed receive while Init leaves empty lists,
 * SetData stores server data under the IsInitialized() guard, and SetData_Debug stores it before
 * calling DebugLog. Their isNull checks differ: the message list is empty when it has no messages,
 * the execute result only when both its lists are empty.
 */
using System.Collections.Generic;
using UnityEngine;

using Sollanex;

namespace SolviVik
{
	//--------------------------------------------
	// メッセージ受信データ(SV ⇒ CL)
	//--------------------------------------------
	public class ReceivedMessageData : BaseReceivedData
	{
		//--------------------------------------------
		//パブリック
		//--------------------------------------------
		// ▽コンストラクタ------------------------------
		public ReceivedMessageData() { Init(); }						// 通常
		/// <summary>
		/// Running Init before the failure flags leaves msgDataList as an empty list, so isNull
		/// reports true for an error instance rather than throwing.
		/// </summary>
		public ReceivedMessageData( ErrorID.ID _errorCode ) {			// エラー
			Init();
			isReceiveFailed	= true;
			errorCode		= _errorCode;
		}

		// ▽リセット------------------------------------
		private void Initialize() { base.Initialize(); Init(); }

		// ▽初期化--------------------------------------
		private void Init()
		{
			msgDataList		= new List<MsgWindowData>();
		}

		//--------------------------------------------
		//
		// public void SetData.
		//
		// パラメータ設定
		//
		// @param	_msgDataList(MsgWindowData) : メッセージデータリスト
		//--------------------------------------------
		public void SetData(
			List<MsgWindowData>	_msgDataList
		){
			// If IsInitialized() already holds, the call is dropped. Otherwise Initialize calls
			// base.Initialize() and recreates msgDataList, and the caller's list reference then
			// replaces it without a copy.
			if ( IsInitialized() ) { return; }
			Initialize();
			msgDataList		= _msgDataList;
		}
		//--------------------------------------------
		//
		// public void SetData_Debug.
		//
		// パラメータ設定(Debugモード)
		//
		// @param	_msgDataList(MsgWindowData) : メッセージデータリスト
		//--------------------------------------------
		public void SetData_Debug(
			List<MsgWindowData>	_msgDataList
		){
			// Unlike SetData, this debug path skips the IsInitialized() check and always calls
			// Initialize, resetting base state and the list before assigning.
			Initialize();
			msgDataList		= _msgDataList;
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
			// Each message's fields are formatted into wStr, which is reset per message. An empty
			// list never reaches this loop because isNull returns first.
			foreach ( MsgWindowData eData in msgDataList ) {
						 wStr = string.Empty;
						 wStr += "messageID:"		+ eData.messageID		+ "\n";
						 wStr += "senderID:"			+ eData.senderID		+ "\n";
						 wStr += "messageState:"		+ eData.messageState	+ "\n";
						 wStr += "msgType:"			+ eData.msgType			+ "\n";
						 wStr += "textType:"			+ eData.textType		+ "\n";
						 wStr += "contentsType:"		+ eData.contentsType	+ "\n";
			}
		}

		//--------------------------------------------
		//プロパティ
		//--------------------------------------------
		public bool isNull
		{
			// Example: zero messages gives true, so DebugLog returns at once.
			get { return ( msgDataList.Count <= 0 ); }
		}

		//--------------------------------------------
		//プロパティ(private set)
		//--------------------------------------------
		// ▽メッセージデータのリスト
		public List<MsgWindowData>		msgDataList	{ get; private set; }
	}

	//--------------------------------------------
	// メッセージ実行受信データ(SV ⇒ CL)
	//--------------------------------------------
	public class ReceivedMessageExecuteData : BaseReceivedData
	{
		//--------------------------------------------
		//パブリック
		//--------------------------------------------
		// ▽コンストラクタ------------------------------
		public ReceivedMessageExecuteData(){ Init(); }						// 通常
		/// <summary>
		/// Init runs before the failure fields so both msgDataList and getItemList are empty lists
		/// on the error path.
		/// </summary>
		public ReceivedMessageExecuteData( ErrorID.ID _errorCode ) {		// エラー
			Init();
			isReceiveFailed	= true;
			errorCode		= _errorCode;
		}

		// ▽リセット------------------------------------
		private void Initialize() { base.Initialize(); Init(); }

		// ▽初期化--------------------------------------
		private void Init()
		{
			msgDataList		= new List<MsgWindowData>();
			getItemList		= new List<CardWork_Base>();
		}

		//--------------------------------------------
		//
		// public void SetData.
		//
		// パラメータ設定
		//
		// @param	_msgDataList(MsgWindowData) : メッセージデータリスト
		// @param	_getItemList(CardWork_Base) : アイテムデータリスト
		//--------------------------------------------
		public void SetData(
			List<MsgWindowData>	_msgDataList,
			List<CardWork_Base>	_getItemList
		){
			// When IsInitialized() is false, both lists are stored as the caller's references.
			// After that, repeated calls leave the first pair in place.
			if ( IsInitialized() )	{ return; }
			Initialize();
			msgDataList		= _msgDataList;
			getItemList		= _getItemList;
		}
		//--------------------------------------------
		//
		// public void SetData_Debug.
		//
		// パラメータ設定(Debugモード)
		//
		// @param	_msgDataList(MsgWindowData) : メッセージデータリスト
		// @param	_getItemList(CardWork_Base) : アイテムデータリスト
		//--------------------------------------------
		public void SetData_Debug(
			List<MsgWindowData>	_msgDataList,
			List<CardWork_Base>	_getItemList
		){
			// Assigns both lists without resetting base state or checking IsInitialized().
			msgDataList		= _msgDataList;
			getItemList		= _getItemList;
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
			foreach ( MsgWindowData eData in msgDataList ) {
						 wStr = string.Empty;
						 wStr += "messageID:"		+ eData.messageID		+ "\n";
						 wStr += "senderID:"			+ eData.senderID		+ "\n";
						 wStr += "messageState:"		+ eData.messageState	+ "\n";
						 wStr += "msgType:"			+ eData.msgType			+ "\n";
						 wStr += "textType:"			+ eData.textType		+ "\n";
						 wStr += "contentsType:"		+ eData.contentsType	+ "\n";
			}
			// Items are formatted in a second loop after the messages. This loop still runs when
			// msgDataList is empty, because isNull returns true only when both lists are empty.
			foreach ( CardWork_Base eData in getItemList ) {
						 wStr = string.Empty;
						 wStr += "id:"				+ eData.id				+ "\n";
						 wStr += "cate:"				+ eData.cate			+ "\n";
			}
		}

		//--------------------------------------------
		//プロパティ
		//--------------------------------------------
		public bool isNull
		{
			// Both conditions must hold. With 0 messages and 2 items, msgDataList.Count <= 0 is
			// true but !(2 > 0) is false, so the result is false and the data counts as present.
			get { return ( msgDataList.Count <= 0 && !(getItemList.Count > 0) ); }
		}

		//--------------------------------------------
		//プロパティ(private set)
		//--------------------------------------------
		// ▽メッセージデータのリスト
		public List<MsgWindowData>	msgDataList	{ get; private set; }
		// ▽アイテムのリスト
		public List<CardWork_Base>	getItemList	{ get; private set; }
	}
}
