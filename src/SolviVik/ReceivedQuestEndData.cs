/*
 * Holds what a quest-end response grants: a reward item list, a list of items obtained by
 * clearing, and one dictionary mapping each of those ItemData objects to its inner ID. SetData
 * copies both incoming lists and pairs each with its inner-ID list by index, all under the
 * IsInitialized() guard. SetData_Debug fills only the reward side. isNull and itemCount look only
 * at the reward list, and DebugLog reads each item's inner ID back through the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

using Sollanex;

namespace SolviVik
{
	//--------------------------------------------
	// クエスト終了受信データ
	//--------------------------------------------
	public class ReceivedQuestEndData : BaseReceivedData
	{
		//--------------------------------------------
		//パブリック
		//--------------------------------------------
		// ▽コンストラクタ------------------------------
		public ReceivedQuestEndData() { Init(); }						// 通常
		/// <summary>
		/// Init runs first, so even a failed result has two empty lists and an empty dictionary.
		/// </summary>
		public ReceivedQuestEndData( ErrorID.ID _errorCode ) {			// エラー
			Init();
			isReceiveFailed	= true;
			errorCode		= _errorCode;
		}

		// ▽リセット------------------------------------
		private void Initialize() { base.Initialize(); Init(); }

		// ▽初期化--------------------------------------
		private void Init()
		{
			getItemList		= new List<ItemData>();
			rewardItemList	= new List<ItemData>();
			innerIDDic		= new Dictionary<ItemData, int>();
		}

		//--------------------------------------------
		//
		// public void SetData.
		//
		// パラメータ設定
		//
		// @param	_itemList(ItemData)	: 報酬アイテムデータリスト
		// @param	_innerIDList(int)	: 報酬アイテムのInneridリスト
		//--------------------------------------------
		public void SetData(
			List<ItemData>	_itemList,
			List<int>		_innerIDList,
			List<ItemData>	_getList,
			List<int>		_innerIDList2
		){
			if ( IsInitialized() )	{ return; }
			Initialize();
			// ▽コピー
			ItemData[] wItemArray	= new ItemData[_itemList.Count];
			_itemList.CopyTo(wItemArray);
			// ▽報酬リスト
			rewardItemList			= new List<ItemData>(wItemArray);
			// Pairs by index, driven by the length of the inner-ID list: items [A, B] with IDs
			// [10, 20] give A→10 and B→20. An ID list longer than the item list indexes past
			// rewardItemList and throws; a shorter one leaves trailing items without an entry.
			for ( int i = 0; i < _innerIDList.Count; i++ ) { innerIDDic.Add( rewardItemList[i], _innerIDList[i] ); }

			// ▽コピー
			ItemData[] wItemArray2	= new ItemData[_getList.Count];
			_getList.CopyTo(wItemArray2);
			// ▽報酬リスト
			getItemList				= new List<ItemData>(wItemArray2);
			// Obtained items go into the same dictionary as rewards. Continuing the example, a get
			// list [C] with IDs [30] adds C→30, but an item equal to a key already added from
			// either list makes Dictionary.Add throw ArgumentException.
			for ( int i = 0; i < _innerIDList2.Count; i++ ) { innerIDDic.Add( getItemList[i], _innerIDList2[i] ); }
		}
		//--------------------------------------------
		//
		// public void SetData_Debug.
		//
		// パラメータ設定(Debugモード)
		//
		// @param	_clearItemList(ItemData)	: GET試合報酬アイテムリスト
		// @param	_innerIDList(int)			: 報酬アイテムのInnerIDリスト
		//--------------------------------------------
		public void SetData_Debug(
			List<ItemData>	_clearItemList,
			List<int>		_innerIDList
		){
			// Stores the caller's list directly, without copying or resetting, and adds to the
			// existing innerIDDic. Calling it twice with the same items therefore throws on the
			// duplicate key, and getItemList is left as it was.
			rewardItemList	= _clearItemList;
			for ( int i = 0; i < _innerIDList.Count; i++ ) { innerIDDic.Add( _clearItemList[i], _innerIDList[i] ); }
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
			// Returns when there are no rewards, even if getItemList has items.
			if ( isNull ) { return; }
			string wStr = string.Empty;
			foreach( ItemData eData in rewardItemList ) {
						 wStr = string.Empty;
						 wStr += "num:"			+ eData.num						+ "\n";
						 wStr += "cate:"			+ eData.cate					+ "\n";
						 wStr += "itemID:"			+ eData.idName					+ "\n";
						 // This lookup throws KeyNotFoundException for any item that received no
						 // inner ID, which happens when the ID list was shorter than the item
						 // list.
						 wStr += "innerID:"		+ innerIDDic[eData]				+ "\n";
			}
			foreach( ItemData eData in getItemList ) {
						 wStr = string.Empty;
						 wStr += "num:"			+ eData.num						+ "\n";
						 wStr += "cate:"			+ eData.cate					+ "\n";
						 wStr += "itemID:"			+ eData.idName					+ "\n";
						 wStr += "innerID:"		+ innerIDDic[eData]				+ "\n";
			}
		}

		//--------------------------------------------
		//プロパティ
		//--------------------------------------------
		public bool isNull
		{
			get { return ( rewardItemList.Count <= 0 ); }
		}
		public int itemCount
		{
			// Counts rewards only; items in getItemList are not included.
			get { return ( rewardItemList.Count ); }
		}

		//--------------------------------------------
		//プロパティ(private set)
		//--------------------------------------------
		/// ▼	クリアによるアイテム
		public List<ItemData>				getItemList			{ get; private set; }
		// ▽	報酬アイテムのリスト
		public List<ItemData>				rewardItemList		{ get; private set; }
		// ▽	報酬アイテムへのInnerID参照Dictionary
		public Dictionary<ItemData, int>	innerIDDic			{ get; private set; }
	}
}
