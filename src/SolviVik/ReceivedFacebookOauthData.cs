/*
 * Holds the two rewards, as ItemData, that a Facebook authentication response yields: one for the
 * Facebook link and one for the game link. It also carries BaseReceivedData's failure flag and
 * error code. A caller either builds it with an error ID to mark a failed receive, or builds it
 * empty and then calls SetData. SetData_Debug assigns the same two fields without the
 * initialization guard.
 */
using UnityEngine;

using Sollanex;

namespace SolviVik
{
	//--------------------------------------------
	// Facebook認証受信データ
	//--------------------------------------------
	public class ReceivedFacebookOauthData : BaseReceivedData
	{
		//--------------------------------------------
		//パブリック
		//--------------------------------------------
		// ▽コンストラクタ------------------------------
		public ReceivedFacebookOauthData() { Init(); }						// 通常
		/// <summary>
		/// The error path still runs Init first, so both reward properties hold fresh ItemData
		/// objects rather than null even when the receive failed.
		/// </summary>
		public ReceivedFacebookOauthData( ErrorID.ID _errorCode ) {			// エラー
			Init();
			isReceiveFailed	= true;
			errorCode		= _errorCode;
		}

		// ▽リセット------------------------------------
		private void Initialize() { base.Initialize(); Init(); }

		// ▽初期化--------------------------------------
		private void Init()
		{
			linkFBReward	= new ItemData();
			linkGameReward	= new ItemData();
		}

		//--------------------------------------------
		//
		// public void SetData.
		//
		// パラメータ設定
		//
		// @param	_linkFBReward(ItemData)		: FB紐づけ報酬
		// @param	_linkGameReward(ItemData)	: ゲーム紐づけ報酬
		//--------------------------------------------
		public void SetData(
			ItemData	_linkFBReward,
			ItemData	_linkGameReward
		){
			// Once IsInitialized() reports true, later SetData calls return without touching the
			// rewards. Otherwise Initialize calls base.Initialize() and recreates both ItemData
			// objects, and the arguments then replace them.
			if ( IsInitialized() )	{ return; }
			Initialize();
			linkFBReward	= _linkFBReward;
			linkGameReward	= _linkGameReward;
		}
		//--------------------------------------------
		//
		// public void SetData_Debug.
		//
		// パラメータ設定(Debugモード)
		//
		// @param	_linkFBReward(ItemData)		: FB紐づけ報酬
		// @param	_linkGameReward(ItemData)	: ゲーム紐づけ報酬
		//--------------------------------------------
		public void SetData_Debug(
			ItemData	_linkFBReward,
			ItemData	_linkGameReward
		){
			// DebugLog runs before the assignments here, but it reads neither reward and isNull is
			// always false, so the order changes nothing.
			DebugLog();
			linkFBReward	= _linkFBReward;
			linkGameReward	= _linkGameReward;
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
			get { return false; }
		}

		//--------------------------------------------
		//プロパティ(private set)
		//--------------------------------------------
		// ▽FB紐づけ報酬
		public ItemData linkFBReward { get; private set; }
		// ▽ゲーム紐づけ報酬
		public ItemData linkGameReward { get; private set; }
	}
}
