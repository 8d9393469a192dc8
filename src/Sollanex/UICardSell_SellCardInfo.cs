/*
 * Shows the running totals of a card sale along with its decide and clear buttons. Awake finds the
 * labels and adds button components, and Start gives the buttons their texts and click events.
 * Every Update rereads Work.cardEdit.cardSell and Work.bag to refresh the numbers and grey out
 * buttons. Clicks from either button are passed unchanged to the callback stored by Init.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
    #region CLASS UICardSell_SellCardInfo
    public class UICardSell_SellCardInfo : UIBase
    { 
		//---------------------------------- UI --------------------------------
		private UILabel			labelTotalCore_;
		private UILabel			labelTotalCoreNum_;
		private UILabel			labelSelectSell_;
		private UILabel			labelSelectSellNum_;
		private UILabel			labelTotalBag_;
		private UILabel			labelTotalBagNum_;
		private	UIBtnBase		uiBtnSellDecide_;
		private	UIBtnBase		uiBtnSellClear_;
		
		
		//--------------------------------- Var ------------------------------
		private bool 			isEnableBtn_ = false;
		
		
		//--------------------------------- chache -------------------------------			
		private EventBase.EventCB	eventCB_ = null;		
		
		
		public void Init( EventBase.EventCB _eventCB )
		{
			eventCB_ = _eventCB;

			UpdateInfo();
		}
		
		
		#region property
        /// <summary>
        /// Setting this pushes the value to both buttons when they exist. CreateUI and
        /// CreateUI_StartInit assign it again, so a value set before the buttons were built still
        /// reaches them.
        /// </summary>
        public bool isEnableBtn {
			get { return isEnableBtn_; }
			set { 
				if( null != uiBtnSellDecide_ ){ uiBtnSellDecide_.isEnableBtn = value;}
				if( null != uiBtnSellClear_ ){ 	uiBtnSellClear_.isEnableBtn = value;}
				
				isEnableBtn_ = value;
			}
		}
		#endregion

		
		
		public void SetTotalCoreNum( int _num )
		{
			SetLabelNum( labelTotalCoreNum_, _num );
		}
		
		public void SetSelectSellNum( int _num )
		{
			// Example: 3 selected gives "3 / " followed by CardSellWork.SELL_NUM. A negative count
			// clears the label.
			string str = ( 0 <= _num ) ? _num.ToString() +" / "+ CardSellWork.SELL_NUM.ToString() : string.Empty;
			SetLabel( labelSelectSellNum_, str );
		}
		
		public void SetTotalBagNum( int _num )
		{
			string str = string.Empty;

			if ( 0 <= _num ){
				str = _num.ToString();
				
				// Only the count turns red, and only when it exceeds the bag limit: with a limit
				// of 100, 105 cards show a red 105 followed by " / 100".
				if( Work.bag.bagCountLimit < _num ){
					str = MsgManager.AddColor( str, SysColor.TYPE.RED );
				}
				
				str = str +" / "+ Work.bag.bagCountLimit.ToString();
			}
			
			SetLabel( labelTotalBagNum_, str );
		}
		
		private void SetLabel( UILabel _label, string _str )
		{
			// A label not found in CreateUI stays null and is skipped here.
			if( null == _label ){ return; }
			
			_label.text = _str;
		}
		
		private void SetLabelNum( UILabel _label, int _num )
		{
			// Negative numbers show as an empty label rather than a value.
			string str = ( 0 <= _num ) ? _num.ToString() : string.Empty;
			SetLabel( _label, str );
		}

        protected override void Awake()
        {
			CreateUI();
        }
		
        protected override void Start()
        {
			CreateUI_StartInit();
        }
		
        protected override void Update()
        {
			UpdateInfo();
        }
		
		private void UpdateInfo()
		{
			// Returns without touching the labels while any of the shared work objects is missing,
			// so the screen keeps its last values.
			if( null == Work.bag || null == Work.cardEdit || null == Work.cardEdit.cardSell ){
				return;
			}
			
			// 販売合計情報
			int sellCore 	= Work.cardEdit.cardSell.sellCore;			// 合計獲得コア
			int selectSell	= Work.cardEdit.cardSell.numSell;			// 売却数
			// Counts the cards left in the bag after the sale: 120 owned with 5 selected shows
			// 115.
			int totalCard	= Work.bag.bagCount - Work.cardEdit.cardSell.numSell;
			
			SetTotalCoreNum( sellCore); 	// 合計獲得コア
			SetSelectSellNum( selectSell );	// 売却数
			SetTotalBagNum( totalCard );	// 所持カード
			
			// 売却実行ボタン
			if( null != uiBtnSellDecide_ ){
				// Decide stays grey unless cardSell.IsExec() returns true, and clear stays grey
				// while nothing is selected.
				uiBtnSellDecide_.isGrayBtn = Work.cardEdit.cardSell.IsExec() ? false : true;
			}

			// 売却リセットボタン
			if( null != uiBtnSellClear_ ){
				uiBtnSellClear_.isGrayBtn = ( 0 >= Work.cardEdit.cardSell.numSell ) ? true : false;
			}
		}
		
		private void OnClickCB( EventBase _e )
		{
			// Both buttons forward their event to eventCB_, and the receiver tells them apart by
			// _e.name. Unknown names and a missing callback are ignored.
			switch( _e.name )
			{
			  case "BTN_SELL_DECIDE":
				if( null != eventCB_ ){ eventCB_( _e ); }
				break;
			  case "BTN_SELL_CLEAR":
				if( null != eventCB_ ){ eventCB_( _e ); }
				break;
			  default: break;
			}
		}


 //        --------------------------------- UI ---------------------------------
		private void CreateUI()
        {
			labelTotalCore_			= transform.SafeGetComponentInChildren<UILabel>( "label_core" );
			labelTotalCoreNum_ 		= transform.SafeGetComponentInChildren<UILabel>( "label_corenum" );
			labelSelectSell_			= transform.SafeGetComponentInChildren<UILabel>( "label_select" );
			labelSelectSellNum_ 		= transform.SafeGetComponentInChildren<UILabel>( "label_selectnum" );
			labelTotalBag_			= transform.SafeGetComponentInChildren<UILabel>( "label_cardcount" );
			labelTotalBagNum_ 		= transform.SafeGetComponentInChildren<UILabel>( "label_cardcountnum" );
			
			// The button component is added to the child named btn under each placeholder. Its
			// label is looked up from that child's parent.
			uiBtnSellDecide_ 		= transform.SafeFindChildren( "PH_btn_card" ).SafeFindChildren("btn").SafeGetGameObject().SafeAddComponent<UIBtnBase>();
			uiBtnSellClear_			= transform.SafeFindChildren( "PH_btn_card1" ).SafeFindChildren("btn").SafeGetGameObject().SafeAddComponent<UIBtnBase>();
			
			uiBtnSellDecide_.SetLabel( uiBtnSellDecide_.transform.parent.SafeGetComponentInChildren<UILabel>() );
			uiBtnSellClear_.SetLabel( uiBtnSellClear_.transform.parent.SafeGetComponentInChildren<UILabel>() );
			
			isEnableBtn = isEnableBtn_;
		}
		
		private void CreateUI_StartInit()
		{
			// 売却実行ボタン
			if( null != uiBtnSellDecide_ ){
				EventBase eve = new EventBase( "BTN_SELL_DECIDE", OnClickCB );
				uiBtnSellDecide_.SetText( MsgManager.GetText("MSG_ID_SYS_CARDMENU_SELL",MsgType.ID.MSG_TYPE_SYSTEM) );
				uiBtnSellDecide_.AddEvent( eve );
			}

			// 売却リセットボタン
			if( null != uiBtnSellClear_ ){
				EventBase eve = new EventBase( "BTN_SELL_CLEAR", OnClickCB );
				uiBtnSellClear_.SetText( MsgManager.GetText("MSG_ID_SYS_CARD_DECK_BTN_CLEAR",MsgType.ID.MSG_TYPE_SYSTEM) );
				uiBtnSellClear_.AddEvent( eve );
			}

			SetLabel( labelTotalCore_, 		MsgManager.GetText("MSG_ID_SYS_CARD_TOTAL_SALE_AMOUNT",MsgType.ID.MSG_TYPE_SYSTEM) );
			// Number labels start empty, and the first UpdateInfo with valid work data fills them.
			SetLabel( labelTotalCoreNum_, 	string.Empty);
			SetLabel( labelSelectSell_, 	MsgManager.GetText("MSG_ID_SYS_CARD_SELECT_NUMBER",MsgType.ID.MSG_TYPE_SYSTEM) );
			SetLabel( labelSelectSellNum_, 	string.Empty);
			SetLabel( labelTotalBag_, 		MsgManager.GetText("MSG_ID_SYS_CARD_BAG_NUMBER",MsgType.ID.MSG_TYPE_SYSTEM) );
			SetLabel( labelTotalBagNum_, 	string.Empty);
			
			isEnableBtn = isEnableBtn_;
		}
    }
    #endregion
 }
