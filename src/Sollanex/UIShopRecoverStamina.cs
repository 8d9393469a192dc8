/*
 * Runs the stamina recovery shop screen as a per-frame step machine. INIT waits for the game root
 * and a delay, OPEN shows the root and plays the open tweens, STAY handles purchases, and CLOSE
 * plays the close tweens before END. Clicking an exchange checks whether stamina is already full
 * and whether enough material is owned. It then shows an error, asks for confirmation, or goes
 * straight to the EXCHANGE sub step, which sends the request and waits. OnExchageCB refreshes the
 * row and turns input back on, with isEnableBtn switching title and list input together.
 */
using System.Collections.Generic;

using UnityEngine;

/* ----- using Pj的 ----- */
using SolviVik;

namespace Sollanex
{

/*****<ui 公開種別:パブリック>*****/
/*****<ui クラス名:買い物系：スタミナ回復画面>*****/
public class UIShopRecoverStamina : UIBase
{
	/*****<ui ステップ種別定義>*****/
	private enum STAY_SUB
	{	//ステップステイ：サブステップ定義
		/// <summary>
		/// Sub steps used only while in STAY; EXCHANGE_WAIT does nothing per frame, so a request is
		/// sent once and the screen idles until the response callback sets STAY again.
		/// </summary>
		STAY = 0,
		EXCHANGE,
		EXCHANGE_WAIT,
		EXCHANGE_ERROR,
	}

	/*****<ui プライベート変数宣言>*****/
	private GameObject					goRoot_	= null;
	private UICommonMenuTitle			uiMenuTitle_	= null;
	private UICommonScrollView_RecoverStamina	uiMenu_		= null;
	private UIPlayTweenCtrlBase			uiTweenCtrl_	= null;
	private bool						isEnableBtn_	= false;

	/// <summary>
	/// Index of the clicked row, kept so the response callback refreshes that same row.
	/// </summary>
	int idxParam_ = -1;
	private List< ExchangeParamData > listParam_;
	private ExchangeParamData paramExchange_;
	/// <summary>
	/// Handle of the open confirmation window; reset to -1 once the window answers.
	/// </summary>
	private int uiInnerID_ = -1;

	/*****<ui Unity標準メソッド>*****/
	/***** UI生成 *****/
	protected override void
	Awake()
	{	//Awake：インスタンス生成時のＭｏｎｏビヘイビア処理を実行
		// Components are found and added in Awake so that CreateUI_StartInit in Start can
		// configure them.
		CreateUI();
	}
	
	/*****ゲームオブジェクトの実行処理 *****/
	protected override void
	Start()
	{	//Start:第１フレームの前に呼ばれる（開始させる処理）
		CreateUI_StartInit();	//スタート毎に１回のみ必要な項目をクラエイト

		//画面開始
		step_.step = (int)STEP.INIT;
	}

	/// <summary>
	/// The setter pushes the value into both the title and the list before storing it; the null
	/// checks keep it usable if a child was not found.
	/// </summary>
	public bool isEnableBtn
	{	//[ get , set ]ボタンの有効:無効を設定する
		get
		{	return ( isEnableBtn_ );
		}
		set
		{
			if ( null != uiMenuTitle_ ) {
				uiMenuTitle_.isEnableBtn = value;
			}
			if ( null != uiMenu_ ) {
				uiMenu_.isEnable = value;
			}
			isEnableBtn_ = value;
		}
	}

	/**** ui 下位クラス関数 ***/
	public void
	Open()
	{	//公開：画面を開く
	}

	public void
	Close()
	{	//公開：画面を閉じる
		Close_();
	}

	protected override void
	Close_()
	{	//非公開：画面を閉じる
		// Closing is only allowed from STAY, so requests during opening or an ongoing close are
		// ignored.
		if ( !step_.IsStep( (int)STEP.STAY ) ) {
			return;
		}
		//画面が開いていない
		isOpened_ = false;
		//画面閉じるを開始させる
		step_.step = (int)STEP.CLOSE;
		//ui 閉じた時入力無効状態に設定しておく
		isEnableBtn = false;
	}

	protected override void 
	Update()
	{
		switch ( (STEP)step_.step )
		{
		case STEP.NOP:
			break;

		case STEP.INIT:
			UpdateInit();
			break;

		case STEP.OPEN:
			UpdateOpen();
			break;

		case STEP.STAY:
			UpdateStay();
			break;

		case STEP.CLOSE:
			UpdateClose();
			break;

		case STEP.END:
			break;

		default:
			break;
		}
	}

	/***** ステップ毎の更新処理 *****/
	private void
	UpdateInit()
	{
		// Nothing advances until the game root runs; after that, the step waits until IncSubTime
		// reaches 4 before opening.
		if ( !GameRootManager.isRun ) {
			return;
		}

		const float ANIME_TIME = 4f;
		if ( ANIME_TIME > step_.IncSubTime() ) {
			return;
		}

		//画面：開き処理へ
		step_.step = (int)STEP.OPEN;
	}

	private void
	UpdateOpen()
	{
		// Sub step 0 runs once to show the root and start the open tweens; sub step 1 polls every
		// frame and enables input only after the tweens stop, so taps during the animation do
		// nothing.
		if ( step_.IsSubStep( 0 ) ) {
			//ui 表示
			goRoot_.SetActive( true );
			uiTweenCtrl_.SetTweenGroup( UIPlayTweenCtrlBase.GROUP_MODE.MODE_OPEN );
			uiTweenCtrl_.Play();
			isClosed_ = false;

			++step_.subStep;
		}
		
		if ( step_.IsSubStep( 1 ) ) {
			if ( !uiTweenCtrl_.isPlaying ) {
				isOpened_ = true;
				isEnableBtn = true;
				step_.step = (int)STEP.STAY;
				return;
			}
		}
	}

	private void
	UpdateStay()
	{	//ＵＩを画面へ
		// Only EXCHANGE does work; EXCHANGE_ERROR and unknown values fall to default.
		switch ( (STAY_SUB)step_.subStep ) {
		case STAY_SUB.STAY:
			break;

		case STAY_SUB.EXCHANGE:
			//買い物開始
			UpdateStay_Exchange();
			break;

		case STAY_SUB.EXCHANGE_WAIT:
			break;

		default:
			break;
		}
	}

	private void
	UpdateClose()
	{	//画面を閉じる処理
		// Mirrors UpdateOpen: start the close tweens once, then poll until they stop before
		// marking the screen closed and moving to END.
		if ( step_.IsSubStep( 0 ) ) {
			uiTweenCtrl_.SetTweenGroup( UIPlayTweenCtrlBase.GROUP_MODE.MODE_CLOSE );
			uiTweenCtrl_.Play();
			isOpened_ = false;

			++step_.subStep;
		}

		if ( step_.IsSubStep( 1 ) ) {
			if ( !uiTweenCtrl_.isPlaying ) {
				isClosed_ = true;
				step_.step = (int)STEP.END;
				return;
			}
		}
	}

	/* ----- ネットワーク ----- */
	private void
	UpdateStay_Exchange()
	{	//半デバック:ネットワーク
		// The sub step moves to EXCHANGE_WAIT right after the request, so the next frame does not
		// send it again.
		if ( GameConfig.IS_NET_MODE_ENABLE ) {
			NetworkManager.Request_Exchange( paramExchange_.exchangeID, OnExchageCB );
			step_.subStep = (int)STAY_SUB.EXCHANGE_WAIT;
		} else {
		}
	}

	private void
	OnExchageCB( BaseReceiver _result )
	{	//リザルト:交換によるスタミナ回復の購入
		// Whatever _result holds, the row at idxParam_ is refreshed, input returns and the sub
		// step goes back to STAY.
		uiMenu_.UpdateStatus( idxParam_ );

		//実行効果でＵＩボタンを復帰
		isEnableBtn = true;
		step_.subStep = (int)STAY_SUB.STAY;
	}
	
	private void
	OnClickCB( EventBase _e )
	{	//イベントコールバック
		// Dispatches on the event name; names other than these two are ignored.
		switch ( _e.name )
		{
		case "BTN_MENU_TITLE" :
			OnClickCB_MenuTitle();
			break;
		case "BTN_GOODS_RECOVER_STAMINA":
			OnClickCB_GoodsExchange( _e );
			break;
		default:
			break;
		}
	}

	private void
	OnClickCB_MenuTitle()
	{
		// Returns to the previous shop sub scene, or to TOP when TOP was the previous one, then
		// starts closing.
		if ( !ShopSubSceneManager.instance.IsPrevSub( (int)ShopSubSceneManager.SUB_SCENE.TOP ) ) {
			ShopSubSceneManager.instance.ReqNextSubScene( ShopSubSceneManager.instance.prevSub );
		} else {
			ShopSubSceneManager.instance.ReqNextSubScene( (int)ShopSubSceneManager.SUB_SCENE.TOP );
		}
		
		//画面を閉じる
		Close_();
	}

	private void
	OnClickCB_GoodsExchange( EventBase _e )
	{	//アイテムの交換
		// idx comes from the list button's event param and indexes listParam_, the same list
		// handed to uiMenu_.Init.
		int idx = (int)_e.param[ "idx" ];
		idxParam_ = idx;
		paramExchange_ = listParam_[ idx ];
		// Only the first material entry is named, checked and charged in the messages.
		ItemData materialData = paramExchange_.listMate[ 0 ];
		ItemData	goodsData = paramExchange_.goods;
	
		string nameMaterial	= ItemManager.GetCardName( materialData.cate, materialData.idName );
		string nameRecover = ItemManager.GetCardName( goodsData.cate, goodsData.idName );
		// True when one purchase restores at least the stamina limit, e.g. goods num 100 against a
		// limit of 80.
		bool isMax	= goodsData.num >= Work.stamina.limit;	//スタミナの回復：交換しているアイテムが、最大スタミナ以上の場合はＯＮ;
		
		bool isCrystalUse = materialData.cate.Equals( ItemCategoryType.ID.CATE_CRYSTAL );
			
		// Check order: full stamina is an error first; then affordability; then a confirmation for
		// a max-level recovery or crystal cost; otherwise the exchange starts directly.
		bool isEnergyLimit = Work.stamina.isLimit;
		if ( isEnergyLimit ) {
			string strTitle = MsgManager.GetText( "MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM );
			strTitle = MsgManager.AddColor( strTitle, SysColor.TYPE.RED );
			string strText = MsgManager.GetText( "MSG_ID_SYS_FULL_STAMINA", MsgType.ID.MSG_TYPE_SYSTEM );
			UIMessageWindow.Open( UIMessageWindow.BTN_MODE.NONE, strTitle, strText, string.Empty, string.Empty, true, true, null );
		} else if ( ItemManager.IsCalcEx( materialData.cate, materialData.idName, -materialData.num ) ) {
			// Both confirmation windows report to OnExchangeConfirmClickCB, with uiInnerID_
			// holding the window handle meanwhile.
			if ( isMax ) {
				string strTitle = MsgManager.GetText( "MSG_ID_SYS_SHOP_MENU_STAMINA", MsgType.ID.MSG_TYPE_SYSTEM );
				string strText = MsgManager.GetText( "MSG_ID_SYS_RECOVER_STAMINA_FULL", MsgType.ID.MSG_TYPE_SYSTEM );
				strText = MsgManager.ReplaceName( strText, new string[]{ nameMaterial } );
				strText = MsgManager.ReplaceNum( strText, new int[]{ materialData.num } );
				string strBtnCancel = MsgManager.GetText( "MSG_ID_SYS_BUTTON_CANCEL", MsgType.ID.MSG_TYPE_SYSTEM );
				string strBtnConfirm = MsgManager.GetText( "MSG_ID_SYS_BUTTON_RECOVER", MsgType.ID.MSG_TYPE_SYSTEM );
				uiInnerID_ = UIMessageWindow.Open
						( UIMessageWindow.BTN_MODE.TWO
						, strTitle, strText, strBtnCancel, strBtnConfirm
						, OnExchangeConfirmClickCB );
			} else if ( isCrystalUse ) {
				//クリスタル消費
				string strTitle = MsgManager.GetText( "MSG_ID_SYS_SHOP_MENU_STAMINA", MsgType.ID.MSG_TYPE_SYSTEM );
				string strText = MsgManager.GetText( "MSG_ID_SYS_RECOVER_STAMINA_EC", MsgType.ID.MSG_TYPE_SYSTEM );
				strText = MsgManager.ReplaceName( strText, new string[]{ nameMaterial } );
				strText = MsgManager.ReplaceNum( strText, 
						new int[]{ materialData.num, goodsData.num } );
				string strBtnCancel = MsgManager.GetText( "MSG_ID_SYS_BUTTON_CANCEL", MsgType.ID.MSG_TYPE_SYSTEM );
				string strBtnConfirm = MsgManager.GetText( "MSG_ID_SYS_BUTTON_RECOVER", MsgType.ID.MSG_TYPE_SYSTEM );
				uiInnerID_ = UIMessageWindow.Open
						( UIMessageWindow.BTN_MODE.TWO
						, strTitle, strText, strBtnCancel, strBtnConfirm
						, OnExchangeConfirmClickCB );
			} else {
				//アイテム消費 : 交換コール
				isEnableBtn = false;
				// A non-crystal material below the max level exchanges at once, with input
				// disabled until the response arrives.
				step_.subStep = (int)STAY_SUB.EXCHANGE;
			}
		} else {
			//交換できないメッセージ
			string strTitle = MsgManager.GetText( "MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM );
			strTitle = MsgManager.AddColor( strTitle, SysColor.TYPE.RED );
			string strText = MsgManager.GetText( "MSG_ID_SYS_EXCHANGE_NOT_ENOUGH", MsgType.ID.MSG_TYPE_SYSTEM );
			strText = MsgManager.ReplaceName( strText, new string[]{ nameMaterial } );
			// The message is filled with the owned count first, then the required count.
			strText = MsgManager.ReplaceNum( strText, 
					new int[]{ ItemManager.GetNum( materialData.cate, materialData.idName ), materialData.num } );
			UIMessageWindow.Open( UIMessageWindow.BTN_MODE.NONE, strTitle, strText, string.Empty, string.Empty, true, true, null );
		}
	}
	
	private void
	OnExchangeConfirmClickCB( EventBase _e )
	{	//交換の確認
		uiInnerID_ = -1;

		// Only the right button confirms; any other event counts as a cancel and restores input.
		if ( _e.name.Equals( UIMessageWindow.UI_BTN_R_EVENT_NAME ) ) {
			//交換実行
			isEnableBtn = false;
			step_.subStep = (int)STAY_SUB.EXCHANGE;
		} else {
			//キャンセル
			isEnableBtn = true;
			step_.subStep = (int)STAY_SUB.STAY;
		}
	}

	/*****<ui プライベートメソッド:ユーザーインターフェース管理>*****/
	private void
	CreateUI()
	{	//ＵＩ生成
		// Children are found by name; the root stays hidden until OPEN activates it.
		goRoot_ = base.transform.SafeFindChildren( "PH_common_slider_root2" ).SafeGetGameObject();
		goRoot_.SetActive( false );
		uiMenuTitle_ = base.transform.SafeFindChildren( "PH_title" ).SafeGetGameObject().SafeAddComponent< UICommonMenuTitle >();
		uiMenu_ = base.transform.SafeFindChildren( "PH_drag_scroll_view2" ).SafeGetGameObject().SafeAddComponent< UICommonScrollView_RecoverStamina >();
		uiTweenCtrl_ = gameObject.SafeAddComponent< UIPlayTweenCtrlBase >();
		uiTweenCtrl_.SetTweenGroup( UIPlayTweenCtrlBase.GROUP_MODE.MODE_OPEN );
		
		// Input stays off until the open animation finishes.
		isEnableBtn = false;	//ＵＩ入力を停止させておく
	}
	
	private void
	CreateUI_StartInit()
	{	//ＵＩ開始時の初期化処理
		listParam_ = ExchangeDataManager.GetParamList( ExchangeType.ID.STAMINA, true );

		if ( null != uiMenuTitle_ ) {
			string strTitle = MsgManager.GetText( "MSG_ID_SYS_SHOP_MENU_STAMINA", MsgType.ID.MSG_TYPE_SYSTEM );
			EventBase result = new EventBase( "BTN_MENU_TITLE", OnClickCB );
			uiMenuTitle_.AddEvent( result );
			uiMenuTitle_.SetTextTitle( strTitle );
		}
		if ( null != uiMenu_ ) {
			// Each list cell is 620 by 400, and the list gets the same listParam_ used for click
			// lookups.
			uiMenu_.Init( 620, 400, listParam_, OnClickCB );
			uiMenu_.SetPanelCenterAndSize( 0, -30, 640, 850 );
			uiMenu_.SetScrollBarSize( 820 );
		}
		// Re-applies the stored flag so the freshly initialised title and list match it.
		isEnableBtn = isEnableBtn_;	//前の状態に復帰させておく
	}
}

}	//namespace Sollanex
