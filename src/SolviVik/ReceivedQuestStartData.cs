/*
 * Records what the server returns when a quest starts: the match's inner ID, the stamina cost
 * spent, the ID of the work item used, and the list of required step IDs. An error-code
 * constructor marks a failed receive and leaves the defaults from Init. SetData stores the four
 * values under the IsInitialized() guard, while SetData_Debug stores them unguarded and then logs.
 * Both emptiness and the step count are read from the step-ID list.
 */
using System.Collections.Generic;
using UnityEngine;

using Sollanex;

namespace SolviVik
{
	//--------------------------------------------
	// クエスト開始受信データ
	//--------------------------------------------
	public class ReceivedQuestStartData : BaseReceivedData
	{
		//--------------------------------------------
		//パブリック
		//--------------------------------------------
		// ▽コンストラクタ------------------------------
		public ReceivedQuestStartData() { Init(); }						// 通常
		/// <summary>
		/// Init first sets empty strings, a cost of 0 and an empty step list, so a failed result
		/// has no null fields.
		/// </summary>
		public ReceivedQuestStartData( ErrorID.ID _errorCode ) {		// エラー
			Init();
			isReceiveFailed	= true;
			errorCode		= _errorCode;
		}

		// ▽リセット------------------------------------
		private void Initialize() { base.Initialize(); Init(); }

		// ▽初期化--------------------------------------
		private void Init()
		{
			innerID		= string.Empty;
			cost		= 0;
			itemID		= string.Empty;
			stepIDList	= new List<string>();
		}

		//--------------------------------------------
		//
		// public void SetData.
		//
		// パラメータ設定
		//
		// @param	_innerID(string)		: 試合の InnerID
		// @param	_cost(int)				: 使用したスタミナ
		// @param	_itemID(string)			: 試合で使用した仕事アイテムの ID
		// @param	_stepIDList(string)		: 必須行動のリスト
		//--------------------------------------------
		public void SetData(
			string			_innerID,
			int				_cost,
			string			_itemID,
			List<string>	_stepIDList
		){
			// When IsInitialized() is already true, none of the four values change. Otherwise the
			// base state is reset and the caller's step list reference is stored without copying.
			if ( IsInitialized() )	{ return; }
			Initialize();
			innerID		= _innerID;
			cost		= _cost;
			itemID		= _itemID;
			stepIDList	= _stepIDList;
		}
		//--------------------------------------------
		//
		// public void SetData_Debug.
		//
		// パラメータ設定(Debugモード)
		//
		// @param	_innerID(string)		: 試合の InnerID
		// @param	_cost(int)				: 使用したスタミナ
		// @param	_itemID(string)			: 試合で使用した仕事アイテムの ID
		// @param	_stepIDList(string)		: 必須行動のリスト
		//--------------------------------------------
		public void SetData_Debug(
			string			_innerID,
			int				_cost,
			string			_itemID,
			List<string>	_stepIDList
		){
			// Same assignments as SetData, but with no IsInitialized() check and no reset of base
			// state.
			innerID		= _innerID;
			cost		= _cost;
			itemID		= _itemID;
			stepIDList	= _stepIDList;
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
							 wStr += "innerID:"	+ innerID		+ "\n";
							 wStr += "cost:"		+ cost			+ "\n";
							 wStr += "itemID:"		+ itemID		+ "\n";
			// Each step is appended with its position, so a two-step list yields lines for
			// index[0] and index[1].
			for ( int i = 0; i < stepIDList.Count ; i++ )
						 wStr += "index["		+ i + "] / id:"	+ stepIDList[i] + "\n";
		}

		//--------------------------------------------
		//プロパティ
		//--------------------------------------------
		public bool isNull
		{
			// A start with no required steps counts as empty even when innerID, cost and itemID
			// are set, and DebugLog then returns before formatting anything.
			get { return ( stepIDList.Count <= 0 );	}
		}
		public int stepCount
		{
			get { return ( stepIDList.Count );		}
		}

		//--------------------------------------------
		//プロパティ(private set)
		//--------------------------------------------
		// ▽試合の InnerID
		public string				innerID		{ get; private set; }
		// ▽使用したスタミナ
		public int					cost		{ get; private set; }
		// ▽試合で使用した仕事アイテムの ID
		public string				itemID		{ get; private set; }
		// ▽必須行動のリスト
		public List<string>			stepIDList	{ get; private set; }
	}
}
