/*
 * Holds the single FriendWork found by a friend search, together with BaseReceivedData's failure
 * flag and error code. The error constructor marks the failure and leaves a freshly created
 * FriendWork. SetData replaces that object under the IsInitialized() guard, and SetData_Debug
 * replaces it unguarded and then logs. Whether the result counts as empty is delegated to
 * FriendWork's own isNull.
 */
using UnityEngine;

using Sollanex;

namespace SolviVik
{
	//--------------------------------------------
	// フレンド検索受信データ
	//--------------------------------------------
	public class ReceivedFriendSearchData : BaseReceivedData
	{
		//--------------------------------------------
		//パブリック
		//--------------------------------------------
		// ▽コンストラクタ------------------------------
		public ReceivedFriendSearchData() { Init(); }						// 通常
		/// <summary>
		/// Init creates a new FriendWork first, so findFrined is non-null even for a failed search
		/// and isNull can be read.
		/// </summary>
		public ReceivedFriendSearchData( ErrorID.ID _errorCode ) {			// エラー
			Init();
			isReceiveFailed	= true;
			errorCode		= _errorCode;
		}

		// ▽リセット------------------------------------
		private void Initialize() { base.Initialize(); Init(); }

		// ▽初期化--------------------------------------
		private void Init()
		{
			findFrined	= new FriendWork();
		}

		//--------------------------------------------
		//
		// public void SetData.
		//
		// パラメータ設定
		//
		// @param	_fw(FriendWork) : フレンド情報
		//--------------------------------------------
		public void SetData(
			FriendWork		_fw
		){
			// After IsInitialized() is true the call is ignored. Otherwise the base state is
			// reset, Init creates a blank FriendWork, and the caller's object then replaces it.
			if ( IsInitialized() )	{ return; }
			Initialize();
			findFrined	= _fw;
		}
		//--------------------------------------------
		//
		// public void SetData_Debug.
		//
		// パラメータ設定(Debugモード)
		//
		// @param	_fw(FriendWork) : フレンド情報
		//--------------------------------------------
		public void SetData_Debug(
			FriendWork		_fw
		){
			findFrined	= _fw;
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
					 wStr += "gameID:"			+ findFrined.gameID						+ "\n";
					 wStr += "name:"				+ findFrined.name						+ "\n";
					 wStr += "rank:"				+ findFrined.rank						+ "\n";
					 wStr += "tryStageID:"			+ findFrined.tryStageID					+ "\n";

			// The leader card is picked by using deck.idxLeader as an index into deck.listCard.
			// Any result that passes the isNull check must therefore have a populated deck with
			// idxLeader inside that list.
			CardWork wCW	= findFrined.deck.listCard[findFrined.deck.idxLeader];
					 wStr	+= "leaderCardName:"	+ wCW.card.cardID						+ "\n";
					 wStr	+= "leaderCardName:"	+ wCW.card.cardName						+ "\n";
		}

		//--------------------------------------------
		//プロパティ
		//--------------------------------------------
		public bool isNull
		{
			// Defers entirely to the found friend's isNull, so this type's emptiness follows
			// FriendWork's definition.
			get { return findFrined.isNull; }
		}

		//--------------------------------------------
		//プロパティ(private set)
		//--------------------------------------------
		// ▽フレンド情報
		public FriendWork findFrined  { get; private set; }
	}
}
