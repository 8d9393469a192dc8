/*
 * Shop screen for exchanging ECRYSTAL_TO_ITEM entries, run by a per-frame step machine. INIT waits
 * while the game runs for four seconds of sub-time, OPEN plays the open tween, STAY handles
 * exchanges, and CLOSE tweens out to END. Start hands the list and OnClickCB to a
 * UICommonScrollView_ExchangeECrystal and to the title. OnClickCB routes only events named
 * BTN_GOODS_EXCHANGE_E to the exchange check. Unlike the item exchange screen, a failed
 * goods-space check shows an error with no option to proceed. A confirmed exchange sends a network
 * request, and OnExchageCB then refreshes the list and re-enables input.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	public class UIShopExchangeECrystal : UIBase
	{
		//===============================================
		// define
		//===============================================
		private enum STAY_SUB
		{
			/// <summary>
			/// STAY sub-steps: idle; EXCHANGE sends the request on the next Update; EXCHANGE_WAIT
			/// waits for the reply.
			/// </summary>
			STAY			= 0,
			EXCHANGE,
			EXCHANGE_WAIT,
		}


		//==============
		// var
		//==============
		private GameObject goRoot_			= null;
		private UICommonMenuTitle uiMenuTitle_ = null;
		private UICommonScrollView_ExchangeECrystal uiMenu_ = null;
		private UIPlayTweenCtrlBase uiTweenCtrl_	= null;

		private bool isEnableBtn_					= false;
		private List<ExchangeParamData> listParam_	= null;
		/// <summary>
		/// Row index of the last click, passed to UpdateStatus when the reply arrives.
		/// </summary>
		private int idxParam_						= -1;
		/// <summary>
		/// Entry whose exchangeID UpdateStay_Exchange sends.
		/// </summary>
		private ExchangeParamData paramExchange_	= null;
		// confirm
		private int uiInnerID_		= -1;


		//===============================================
		// event handler
		//===============================================
		protected override void Awake()
		{
			// Wiring in Awake lets isEnableBtn reach the children before Start.
			CreateUI();
		}

		protected override void Start()
		{
			CreateUI_StartInit();

			// Starting at INIT keeps the screen hidden until UpdateInit's wait passes.
			step_.step = (int)STEP.INIT;
		}



		//===============================================
		// public method
		//===============================================
		public bool isEnableBtn {
			get{ return isEnableBtn_; }
			// Sets the title and list together, then keeps the value for the getter.
			set{
				if( null != uiMenuTitle_ ) uiMenuTitle_.isEnableBtn = value;
				if( null != uiMenu_ ) uiMenu_.isEnable = value;
				isEnableBtn_ = value;
			}
		}

		public void Open()
		{
			// create時にOpen扱いにしてあるので、何もしない
		}


		public void Close()
		{
			Close_();
		}


		protected override void Close_()
		{
			// クローズ処理はOPEN完了後のみ
			if( ! step_.IsStep((int)STEP.STAY) ) return;

			// Reached only from STAY; calls during opening or closing are ignored.
			isOpened_ = false;
			step_.step = (int)STEP.CLOSE;
			isEnableBtn = false;	// 入力キャンセル
		}



		//===============================================
		// Actuator
		//===============================================
		// step制御
		protected override void Update()
		{
			// At END nothing runs, so the closed screen stays inert.
			switch( (STEP)step_.step )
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


		// stepINIT
		private void UpdateInit()
		{
			// ゲーム進行停止中
			if( ! GameRootManager.isRun ) return;

			// 進行停止から４秒待つ
			if( 4f > step_.IncSubTime() ) return;

			// Paused frames return early and add no sub-time toward the 4-second wait.
			step_.step = (int)STEP.OPEN;
		}


		// stepOPEN
		private void UpdateOpen()
		{
			// step 0	: open待ち（tween開始）
			if( step_.IsSubStep(0) ){
				// The root is shown only as the open tween begins.
				goRoot_.SetActive(true);
				uiTweenCtrl_.SetTweenGroup(UIPlayTweenCtrlBase.GROUP_MODE.MODE_OPEN);
				uiTweenCtrl_.Play();
				isClosed_ = false;
				// The sub-step 1 check also runs in this frame.
				++step_.subStep;
			}

			// step 1	: tween完了待ち
			if( step_.IsSubStep(1) ){
				// Input opens only after the tween finishes.
				if( ! uiTweenCtrl_.isPlaying ){
					isOpened_ = true;
					isEnableBtn = true;
					step_.step = (int)STEP.STAY;	// step完了
				}
			}
		}


		// stepSTAY
		private void UpdateStay()
		{
			// Only EXCHANGE acts; the other sub-steps idle.
			switch( (STAY_SUB)step_.subStep )
			{
				case STAY_SUB.STAY:
					break;

				case STAY_SUB.EXCHANGE:
					UpdateStay_Exchange();
					break;

				case STAY_SUB.EXCHANGE_WAIT:
					break;

				default:
					break;
			}
		}


		// stepCLOSE
		private void UpdateClose()
		{
			// step 0	: close待ち（tween開始）
			if( step_.IsSubStep(0) ){
				// The buttons are already off from Close_ while this tween plays.
				uiTweenCtrl_.SetTweenGroup(UIPlayTweenCtrlBase.GROUP_MODE.MODE_CLOSE);
				uiTweenCtrl_.Play();
				isOpened_ = false;
				++step_.subStep;
			}

			// step 1	: tween完了待ち
			if( step_.IsSubStep(1) ){
				if( ! uiTweenCtrl_.isPlaying ){
					isClosed_ = true;
					step_.step = (int)STEP.END;	// step完了
				}
			}
		}


		private void UpdateStay_Exchange()
		{
			if( GameConfig.IS_NET_MODE_ENABLE ){
				NetworkManager.Request_Exchange( paramExchange_.exchangeID, OnExchageCB );
				// Waiting here stops a second request on later frames.
				step_.subStep = (int)STAY_SUB.EXCHANGE_WAIT;
			}
		}





		//===============================================
		// callback
		//===============================================
		private void OnExchageCB( BaseReceiver _result )
		{
			// Refreshes the cells, re-enables input and goes back to idle.
			uiMenu_.UpdateStatus( idxParam_ );
			isEnableBtn = true;
			step_.subStep = (int)STAY_SUB.STAY;
		}


		private void OnClickCB( EventBase _e )
		{
			// The title and cell buttons share this handler, and the event name decides the
			// action.
			switch( _e.name )
			{
				case UICommonMenuTitle.UI_BTN_MENU_TITLE_EVENT_NAME:
					OnClickCB_MenuTitle();
					break;
	
				case "BTN_GOODS_EXCHANGE_E":
					OnClickCB_GoodsExchange( _e );
					break;

				default:
					break;
			}
		}


		private void OnClickCB_MenuTitle()
		{
			// Goes back to the previous sub-scene if one is set, otherwise to the shop top.
			if( ! ShopSubSceneManager.instance.IsPrevSub((int)ShopSubSceneManager.SUB_SCENE.NULL) ) ShopSubSceneManager.instance.ReqNextSubScene( ShopSubSceneManager.instance.prevSub );
			else ShopSubSceneManager.instance.ReqNextSubScene( (int)ShopSubSceneManager.SUB_SCENE.TOP );
			Close_();
		}


		private void OnClickCB_GoodsExchange( EventBase _e )
		{
			int idx = (int)_e.param["idx"];
			idxParam_ = idx;
			// The index comes from the scroll list built from this same listParam_.
			paramExchange_ = listParam_[idx];
			// Only the first material is checked.
			ItemData paramMate	= paramExchange_.listMate[0];
			ItemData paramGoods	= paramExchange_.goods;

			string strMateName	= ItemManager.GetCardName( paramMate.cate, paramMate.idName );
			string strGoodsName	= ItemManager.GetCardName( paramGoods.cate, paramGoods.idName );

			// When true, the goods space check is bypassed.
			bool isAddBag = ItemManager.IsAddBagItem( paramGoods.cate );

			// 所持チェック
			if( ItemManager.IsCalcEx( paramMate.cate, paramMate.idName, -paramMate.num ) ){
				// 空きチェック
				if( isAddBag || ItemManager.IsCalcEx( paramGoods.cate, paramGoods.idName, paramGoods.num ) ){
					// confirm open
					string title = MsgManager.GetText( "MSG_ID_SYS_SHOP_MENU_EC_TO_ITEM", MsgType.ID.MSG_TYPE_SYSTEM );
					string msg = MsgManager.GetText( "MSG_ID_SYS_SHOP_CHECK_ETC", MsgType.ID.MSG_TYPE_SYSTEM );
					// The material name comes first, then the entry name; the number is the
					// material cost.
					msg = MsgManager.ReplaceName( msg, new string[]{ strMateName, paramExchange_.name } );
					msg = MsgManager.ReplaceNum( msg, new int[]{ paramMate.num } );
					string strCancel	= MsgManager.GetText( "MSG_ID_SYS_BUTTON_CANCEL", MsgType.ID.MSG_TYPE_SYSTEM );
					string strEx		= MsgManager.GetText( "MSG_ID_SYS_BUTTON_EXCHANGE", MsgType.ID.MSG_TYPE_SYSTEM );
					// The right button of this window starts the exchange.
					uiInnerID_ = UIMessageWindow.Open(
						UIMessageWindow.BTN_MODE.TWO
						, title
						, msg
						, strCancel, strEx
						, OnExchangeConfirmClickCB
					);

				// error
				}else{
					// If the goods have no room, a button-less error names the goods and no
					// exchange can start.
					string title = MsgManager.GetText( "MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM );
					title = MsgManager.AddColor( title, SysColor.TYPE.RED );
					string msg = MsgManager.GetText( "MSG_ID_SYS_ADD_TIEM_ERROR_ADD_BUG", MsgType.ID.MSG_TYPE_SYSTEM );
					msg = MsgManager.ReplaceName( msg, new string[]{ strGoodsName } );
					UIMessageWindow.Open(
						UIMessageWindow.BTN_MODE.NONE
						, title
						, msg
						, string.Empty, string.Empty
						, true
					);
				}

			// error
			}else{
				string title = MsgManager.GetText( "MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM );
				title = MsgManager.AddColor( title, SysColor.TYPE.RED );
				string msg = MsgManager.GetText( "MSG_ID_SYS_EXCHANGE_NOT_ENOUGH", MsgType.ID.MSG_TYPE_SYSTEM );
				msg = MsgManager.ReplaceName( msg, new string[]{ strMateName } );
				// For example, owning 2 of 10 required puts 2 and 10 into the message.
				msg = MsgManager.ReplaceNum( msg, new int[]{ ItemManager.GetNum( paramMate.cate, paramMate.idName ), paramMate.num } );
				UIMessageWindow.Open(
					UIMessageWindow.BTN_MODE.NONE
					, title
					, msg
					, string.Empty, string.Empty
					, true
				);
			}
		}

		private void OnExchangeConfirmClickCB( EventBase _e )
		{
			// Any button closes the confirm; only the right one proceeds.
			uiInnerID_ =  -1;
			if( _e.name.Equals( UIMessageWindow.UI_BTN_R_EVENT_NAME ) ){
				// Input stays disabled until the reply callback.
				isEnableBtn = false;
				step_.subStep = (int)STAY_SUB.EXCHANGE;
			}else{
				isEnableBtn = true;
				step_.subStep = (int)STAY_SUB.STAY;
			}
		}





		//===============================================
		// create UI
		//===============================================
		private void CreateUI()
		{
			goRoot_ = transform.SafeFindChildren( "PH_common_slider_root2" ).SafeGetGameObject();
			goRoot_.SetActive( false );	// 白くなる現象対策

			uiMenuTitle_ = transform.SafeFindChildren( "PH_title" ).SafeGetGameObject().SafeAddComponent<UICommonMenuTitle>();
			// The component's Init runs later in CreateUI_StartInit.
			uiMenu_ = transform.SafeFindChildren( "PH_drag_scroll_view2" ).SafeGetGameObject().SafeAddComponent<UICommonScrollView_ExchangeECrystal>();

			uiTweenCtrl_ = gameObject.SafeAddComponent<UIPlayTweenCtrlBase>();
			uiTweenCtrl_.SetTweenGroup( UIPlayTweenCtrlBase.GROUP_MODE.MODE_OPEN );
			// Children stay disabled until the open tween completes.
			isEnableBtn = false;
		}


		private void CreateUI_StartInit()
		{
			// param
			listParam_ = ExchangeDataManager.GetParamList( ExchangeType.ID.ECRYSTAL_TO_ITEM, true );

			// menu title
			if( null != uiMenuTitle_ ){
				string title = MsgManager.GetText( "MSG_ID_SYS_SHOP_MENU_EC_TO_ITEM", MsgType.ID.MSG_TYPE_SYSTEM );
				EventBase e = new EventBase( UICommonMenuTitle.UI_BTN_MENU_TITLE_EVENT_NAME, OnClickCB );
				uiMenuTitle_.AddEvent( e );
				uiMenuTitle_.SetTextTitle( title );
			}

			// menu
			if( null != uiMenu_ ){
				// Shares listParam_ and OnClickCB, so row indices map back to the entries.
				uiMenu_.Init( 620, 400, listParam_, OnClickCB );
				uiMenu_.SetPanelCenterAndSize( 0, -30, 640, 850 );
				uiMenu_.SetScrollBarSize( 820 );
			}
			// Pushes the stored flag to the children once they are configured.
			isEnableBtn = isEnableBtn_;	// 入力キャンセル
		}
	}
}
