/*
 * Shop screen for item-to-item exchanges, run by a per-frame step machine. INIT waits while the
 * game runs until four seconds of sub-time pass, OPEN plays the open tween, STAY handles
 * exchanges, and CLOSE plays the close tween and stops at END. Awake wires the title, the scroll
 * list and the tween control; Start loads the ITEM_TO_ITEM list and gives it, with OnClickCB, to
 * the list and title. A cell click checks materials and space and opens a confirm window.
 * Confirming moves STAY to EXCHANGE, which sends a request and waits for OnExchageCB to refresh
 * the cells and re-enable input.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	public class UIShopExchange : UIBase
	{
		//===============================================
		// define
		//===============================================
		private enum STAY_SUB
		{
			/// <summary>
			/// STAY sub-steps: idle; EXCHANGE sends the request on the next Update; EXCHANGE_WAIT
			/// idles until the reply callback.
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
		private UICommonScrollView_Exchange uiMenu_ = null;
		private UIPlayTweenCtrlBase uiTweenCtrl_	= null;

		private bool isEnableBtn_					= false;
		private List<ExchangeParamData> listParam_	= null;
		/// <summary>
		/// Row of the last click, handed to UpdateStatus after the reply; -1 until the first click.
		/// </summary>
		private int idxParam_						= -1;
		/// <summary>
		/// Entry of the last click; UpdateStay_Exchange sends its exchangeID.
		/// </summary>
		private ExchangeParamData paramExchange_	= null;
		// confirm
		private int uiInnerID_		= -1;


		//===============================================
		// event handler
		//===============================================
		protected override void Awake()
		{
			// Children are wired in Awake, so isEnableBtn can reach the title and list before
			// Start runs.
			CreateUI();
		}

		protected override void Start()
		{
			CreateUI_StartInit();

			// The machine starts at INIT, so nothing is shown until UpdateInit passes.
			step_.step = (int)STEP.INIT;
		}



		//===============================================
		// public method
		//===============================================
		public bool isEnableBtn {
			get{ return isEnableBtn_; }
			// The flag is written through to the title and list, then stored; reading returns only
			// the stored value.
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

			// Ignored unless in STAY, so a close during opening or a repeated close does not
			// restart the close tween.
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
			// NOP and END do nothing, so the screen stays idle once it has closed.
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

			// Sub-time grows only on frames where the game runs, because the check above returns
			// first.
			step_.step = (int)STEP.OPEN;
		}


		// stepOPEN
		private void UpdateOpen()
		{
			// step 0	: open待ち（tween開始）
			if( step_.IsSubStep(0) ){
				// The root hidden in CreateUI is shown just as the open tween starts.
				goRoot_.SetActive(true);
				uiTweenCtrl_.SetTweenGroup(UIPlayTweenCtrlBase.GROUP_MODE.MODE_OPEN);
				uiTweenCtrl_.Play();
				isClosed_ = false;
				// Sub-step 1 is checked in the same frame, right after this increment.
				++step_.subStep;
			}

			// step 1	: tween完了待ち
			if( step_.IsSubStep(1) ){
				// Buttons turn on only after the tween ends, so clicks during the animation are
				// blocked.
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
			// Only EXCHANGE does work here; the other sub-steps wait for a click or the reply
			// callback.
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
				// Close_ has already disabled the buttons, so no clicks arrive during the close
				// tween.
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
				// Moving to EXCHANGE_WAIT right after sending stops the request from being sent
				// again on later frames.
				step_.subStep = (int)STAY_SUB.EXCHANGE_WAIT;
			}
		}





		//===============================================
		// callback
		//===============================================
		private void OnExchageCB( BaseReceiver _result )
		{
			// Refreshes the cells, reopens input and returns to idle, so the next exchange can
			// start.
			uiMenu_.UpdateStatus( idxParam_ );
			isEnableBtn = true;
			step_.subStep = (int)STAY_SUB.STAY;
		}


		private void OnClickCB( EventBase _e )
		{
			// The title button and the cell buttons share this handler; the event name picks the
			// action.
			switch( _e.name )
			{
				case UICommonMenuTitle.UI_BTN_MENU_TITLE_EVENT_NAME:
					OnClickCB_MenuTitle();
					break;
	
				case UICommonGoodsExchange.UI_BTN_GOODS_EXCHANGE_EVENT_NAME:
					OnClickCB_GoodsExchange( _e );
					break;

				default:
					break;
			}
		}


		private void OnClickCB_MenuTitle()
		{
			// Goes back to the recorded previous sub-scene or, if none, to the shop top, then
			// starts closing.
			if( ! ShopSubSceneManager.instance.IsPrevSub((int)ShopSubSceneManager.SUB_SCENE.NULL) ) ShopSubSceneManager.instance.ReqNextSubScene( ShopSubSceneManager.instance.prevSub );
			else ShopSubSceneManager.instance.ReqNextSubScene( (int)ShopSubSceneManager.SUB_SCENE.TOP );
			Close_();
		}


		private void OnClickCB_GoodsExchange( EventBase _e )
		{
			// listParam_ is the same list given to the scroll list, so the row index maps straight
			// to the entry.
			int idx = (int)_e.param["idx"];
			idxParam_ = idx;
			paramExchange_ = listParam_[idx];
			// Only the first material is checked and shown.
			ItemData paramMate	= paramExchange_.listMate[0];
			ItemData paramGoods	= paramExchange_.goods;

			string strMateName	= ItemManager.GetCardName( paramMate.cate, paramMate.idName );
			string strGoodsName	= ItemManager.GetCardName( paramGoods.cate, paramGoods.idName );

			// When this is true, the space check on the goods is skipped.
			bool isAddBag = ItemManager.IsAddBagItem( paramGoods.cate );

			// 所持チェック
			if( ItemManager.IsCalcEx( paramMate.cate, paramMate.idName, -paramMate.num ) ){
				// 空きチェック
				if( isAddBag || ItemManager.IsCalcEx( paramGoods.cate, paramGoods.idName, paramGoods.num ) ){
					// confirm open
					string title = MsgManager.GetText( "MSG_ID_SYS_SHOP_MENU_ITEM_TO_ITEM", MsgType.ID.MSG_TYPE_SYSTEM );
					string msg = MsgManager.GetText( "MSG_ID_SYS_SHOP_CHECK_ETC", MsgType.ID.MSG_TYPE_SYSTEM );
					// The material name is filled in first and the entry name second; the number
					// is the material cost.
					msg = MsgManager.ReplaceName( msg, new string[]{ strMateName, paramExchange_.name } );
					msg = MsgManager.ReplaceNum( msg, new int[]{ paramMate.num } );
					string strCancel	= MsgManager.GetText( "MSG_ID_SYS_BUTTON_CANCEL", MsgType.ID.MSG_TYPE_SYSTEM );
					string strEx		= MsgManager.GetText( "MSG_ID_SYS_BUTTON_EXCHANGE", MsgType.ID.MSG_TYPE_SYSTEM );
					// The right button confirms, as OnExchangeConfirmClickCB checks.
					uiInnerID_ = UIMessageWindow.Open(
						UIMessageWindow.BTN_MODE.TWO
						, title
						, msg
						, strCancel, strEx
						, OnExchangeConfirmClickCB
					);

				// warning
				}else{
					// If the goods check fails, the same confirm opens with a red title and a red
					// warning line above the message, and the player can still confirm.
					string title = MsgManager.GetText( "MSG_ID_SYS_SHOP_MENU_ITEM_TO_ITEM", MsgType.ID.MSG_TYPE_SYSTEM );
					title = MsgManager.AddColor( title, SysColor.TYPE.RED );
					string msgWarning = MsgManager.GetText( "MSG_ID_SYS_EXCHANGE_WARNING", MsgType.ID.MSG_TYPE_SYSTEM );
					msgWarning = MsgManager.AddColor( msgWarning, SysColor.TYPE.RED );
					string msg = MsgManager.GetText( "MSG_ID_SYS_SHOP_CHECK_ETC", MsgType.ID.MSG_TYPE_SYSTEM );
					msg = MsgManager.ReplaceName( msg, new string[]{ strMateName, paramExchange_.name } );
					msg = MsgManager.ReplaceNum( msg, new int[]{ paramMate.num } );
					string strCancel	= MsgManager.GetText( "MSG_ID_SYS_BUTTON_CANCEL", MsgType.ID.MSG_TYPE_SYSTEM );
					string strEx		= MsgManager.GetText( "MSG_ID_SYS_BUTTON_EXCHANGE", MsgType.ID.MSG_TYPE_SYSTEM );
					uiInnerID_ = UIMessageWindow.Open(
						UIMessageWindow.BTN_MODE.TWO
						, title
						, msgWarning + "\n" + msg
						, strCancel, strEx
						, OnExchangeConfirmClickCB
					);
				}

			// error
			}else{
				string title = MsgManager.GetText( "MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM );
				title = MsgManager.AddColor( title, SysColor.TYPE.RED );
				string msg = MsgManager.GetText( "MSG_ID_SYS_EXCHANGE_NOT_ENOUGH", MsgType.ID.MSG_TYPE_SYSTEM );
				msg = MsgManager.ReplaceName( msg, new string[]{ strMateName } );
				// The message shows owned and required counts, for example 3 and 5; no callback is
				// set, so the sub-step stays idle.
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
			// Any button closes the confirm, but only the right one starts an exchange.
			uiInnerID_ =  -1;
			if( _e.name.Equals( UIMessageWindow.UI_BTN_R_EVENT_NAME ) ){
				// Input stays off until OnExchageCB turns it back on.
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
			// Only the component is added here; its Init runs later in Start.
			uiMenu_ = transform.SafeFindChildren( "PH_drag_scroll_view2" ).SafeGetGameObject().SafeAddComponent<UICommonScrollView_Exchange>();

			uiTweenCtrl_ = gameObject.SafeAddComponent<UIPlayTweenCtrlBase>();
			uiTweenCtrl_.SetTweenGroup( UIPlayTweenCtrlBase.GROUP_MODE.MODE_OPEN );
			// Children start disabled, and UpdateOpen enables them after the open tween.
			isEnableBtn = false;
		}


		private void CreateUI_StartInit()
		{
			// param
			listParam_ = ExchangeDataManager.GetParamList( ExchangeType.ID.ITEM_TO_ITEM, true );

			// menu title
			if( null != uiMenuTitle_ ){
				string title = MsgManager.GetText( "MSG_ID_SYS_SHOP_MENU_ITEM_TO_ITEM", MsgType.ID.MSG_TYPE_SYSTEM );
				EventBase e = new EventBase( UICommonMenuTitle.UI_BTN_MENU_TITLE_EVENT_NAME, OnClickCB );
				uiMenuTitle_.AddEvent( e );
				uiMenuTitle_.SetTextTitle( title );
			}

			// menu
			if( null != uiMenu_ ){
				// Cells are 620 by 400; sharing the list and handler keeps row indices in line
				// with listParam_.
				uiMenu_.Init( 620, 400, listParam_, OnClickCB );
				uiMenu_.SetPanelCenterAndSize( 0, -30, 640, 850 );
				uiMenu_.SetScrollBarSize( 820 );
			}
			// Re-applies the stored flag now that the children are set up.
			isEnableBtn = isEnableBtn_;	// 入力キャンセル
		}
	}
}
