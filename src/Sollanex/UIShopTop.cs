/*
 * Runs the shop top menu screen, passing a fixed table of four entries to a
 * UICommonScrollView_ShopTop list and using the same INIT, OPEN, STAY, CLOSE and END step cycle as
 * the stamina screen. A menu click turns the entry's nextSubScene name into a ShopSubSceneManager
 * sub scene and requests it. The crystal purchase entry is redirected to age verification when the
 * product currency is "JPY". The title button requests the previous scene, or SHOP if there is
 * none, and every click then starts closing the screen.
 */
using System.Collections.ObjectModel;
using UnityEngine;

/* ----- using Pjの ----- */
using SolviVik;

namespace Sollanex
{

/*****<ui 公開種別:パブリック>*****/
/*****<ui クラス名:買い物系：トップ>*****/
public class UIShopTop : UIBase
{
	/*****<ui プライベート変数宣言>*****/
	private GameObject					goRoot_	= null;
	private UICommonMenuTitle			uiMenuTitle_	= null;
	private UICommonScrollView_ShopTop		uiMenu_		= null;
	private UIPlayTweenCtrlBase			uiTweenCtrl_	= null;
	private bool						isEnableBtn_	= false;
	
	/*****< ui 固定テーブル >*****/
	//UICommonScrollView_ShopTop が必要とする数分生成します
	public struct ShopTopParam {
		public string strTitle;
		public string strText;
		public bool	isEnableText;
		/// <summary>
		/// Must match a ShopSubSceneManager.SUB_SCENE member name, since OnClickCB converts it with
		/// EnumUtil.NameToEnum.
		/// </summary>
		public string	nextSubScene;

		public ShopTopParam( string _strTitle, string _strText, bool _isEnableText, string _nextSubScene ) {
			strTitle = _strTitle;
			strText = _strText;
			isEnableText = _isEnableText;
			nextSubScene = _nextSubScene;
		}
	}
	/// <summary>
	/// Row order sets both the list order and the idx each button sends, and OnClickCB indexes this
	/// same table, so the two stay aligned.
	/// </summary>
	private readonly static ReadOnlyCollection< ShopTopParam > UISHOP_TOP_MENU_TEXT_TBL = new ReadOnlyCollection< ShopTopParam >( new ShopTopParam[]{
		new ShopTopParam( "MSG_ID_SYS_SHOP_MENU_BUY_EC", string.Empty,										false, "SHOP_BUY_ECRYSTAL" ),
		new ShopTopParam( "MSG_ID_SYS_SHOP_MENU_STAMINA", "MSG_ID_SYS_SHOP_MENU_STAMINA_TEXT",				true,  "RECOVER_STAMINA" ),
		new ShopTopParam( "MSG_ID_SYS_SHOP_MENU_EC_TO_ITEM", "MSG_ID_SYS_SHOP_MENU_EC_TO_ITEM_TEXT",		true,  "EXCHANGE_ECRYSTAL" ),
		new ShopTopParam( "MSG_ID_SYS_SHOP_MENU_ITEM_TO_ITEM", "MSG_ID_SYS_SHOP_MENU_ITEM_TO_ITEM_TEXT",	true,  "EXCHANGE_ITEM" ),
	} );

	/// <summary>
	/// Set once in CreateUI from the product price currency; it only affects the crystal purchase
	/// entry.
	/// </summary>
	private bool isAgeVerify_;

	/*****<ui Unity標準メソッド>*****/
	/***** UI生成 *****/
	protected override void
	Awake()
	{	//Awake：インスタンス生成時のＭｏｎｏビヘイビア処理を実行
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
		// Closing is only accepted from STAY.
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
		if ( !GameRootManager.isRun ) {
			return;
		}

		const float ANIME_TIME = 4f;
		// Opening waits until IncSubTime reaches 4, and only once the game root runs.
		if ( ANIME_TIME > step_.IncSubTime() ) {
			return;
		}

		//画面：開き処理へ
		step_.step = (int)STEP.OPEN;
	}

	private void
	UpdateOpen()
	{
		// Starts the open tweens once, then waits in sub step 1 until they stop before enabling
		// input.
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

	/// <summary>
	/// Clicks are handled in OnClickCB, so STAY needs no per-frame work.
	/// </summary>
	private void
	UpdateStay()
	{
	}

	private void
	UpdateClose()
	{	//画面を閉じる処理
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

	/*****<ui プライベートメソッド:ユーザーインターフェース管理>*****/
	private void
	CreateUI()
	{	//ＵＩ生成
		goRoot_ = base.transform.SafeFindChildren( "PH_common_slider_root2" ).SafeGetGameObject();
		goRoot_.SetActive( false );
		uiMenuTitle_ = base.transform.SafeFindChildren( "PH_title" ).SafeGetGameObject().SafeAddComponent< UICommonMenuTitle >();
		uiMenu_ = base.transform.SafeFindChildren( "PH_drag_scroll_view2" ).SafeGetGameObject().SafeAddComponent< UICommonScrollView_ShopTop >();
		uiTweenCtrl_ = gameObject.SafeAddComponent< UIPlayTweenCtrlBase >();
		uiTweenCtrl_.SetTweenGroup( UIPlayTweenCtrlBase.GROUP_MODE.MODE_OPEN );
		
		isEnableBtn = false;	//ＵＩ入力を停止させておく

		// Age verification is needed only when the product price currency string equals "JPY".
		isAgeVerify_ = PurchaseManager.GetProductPriceCurrency().Equals( "JPY" );
	}
	
	private void
	CreateUI_StartInit()
	{	//ＵＩ開始時の初期化処理
		if ( null != uiMenuTitle_ ) {
			string strTitle = MsgManager.GetText( "MSG_ID_SYS_SHOP_TITLE", MsgType.ID.MSG_TYPE_SYSTEM );
			EventBase result = new EventBase( "BTN_MENU_TITLE", OnClickCB );
			uiMenuTitle_.AddEvent( result );
			uiMenuTitle_.SetTextTitle( strTitle );
		}
		if ( null != uiMenu_ ) {
			// Copies the read-only table into the List that Init takes; the order is kept, so
			// button indices match table rows.
			System.Collections.Generic.List< ShopTopParam > listMenuParam = new System.Collections.Generic.List< ShopTopParam >( UISHOP_TOP_MENU_TEXT_TBL );
			uiMenu_.Init( 500, 140, listMenuParam, OnClickCB );
			uiMenu_.SetPanelCenterAndSize( 0, -30, 640, 850 );
			uiMenu_.SetScrollBarSize( 820 );
		}
		isEnableBtn = isEnableBtn_;	//前の状態に復帰させておく
	}
	
	private void
	OnClickCB( EventBase _e )
	{	//イベントコールバック
		// Every event, including unknown names, reaches Close_ after the switch, and Close_ acts
		// only in STAY.
		switch ( _e.name )
		{
		case "BTN_MENU_TITLE" :
			// Goes back to the previous scene type unless it is NULL, in which case it goes to
			// SHOP.
			SceneManager.ReqNextScene( !SceneManager.IsPrevSceneType( SceneType.ID.NULL ) ? SceneManager.prevSceneType : SceneType.ID.SHOP );
			break;
		case "BTN_SHOP_MENU":
			{
				//買い物系子シーン遷移
				int idx = (int)ImpOperator.Cast( _e.param[ "idx" ] );
				// idx is the table row the list button was built from.
				ShopTopParam param = UISHOP_TOP_MENU_TEXT_TBL[ idx ];
				var nextSubScene = EnumUtil.NameToEnum<ShopSubSceneManager.SUB_SCENE>( param.nextSubScene );

				// 年齢確認画面が必要な場合は遷移先を変更する
				if (isAgeVerify_ && nextSubScene.Equals(ShopSubSceneManager.SUB_SCENE.SHOP_BUY_ECRYSTAL))
				{
					// Only the crystal purchase entry is redirected; other entries go to their own
					// sub scene.
					nextSubScene = ShopSubSceneManager.SUB_SCENE.SHOP_AGE_VERIFICATION;
				}

				ShopSubSceneManager.instance.ReqNextSubScene( ( int )nextSubScene );
			}
			break;
		default:
			break;
		}

		//画面を閉じる
		Close_();
	}

}

}	//namespace Sollanex
