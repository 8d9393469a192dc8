/*
 * Specialises the common scroll view for selling. CreateUI finds a template bag card, and
 * CreateUIItem clones it for each list entry, keeping the card components in listBagCard_.
 * UpdateStatusPhantom or UpdateStatusItem then refreshes every kept card from the current
 * selection in Work.cardEdit.cardSell. The two update methods differ in what blocks a card: deck
 * membership for phantoms, equipping for items.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
    #region CLASS UICommonScrollViewSell
    public class UICommonScrollViewSell : UICommonScrollView
    {
		//--------------------------------- UI -------------------------------
	    protected 	GameObject		 		goUICommonBagCard_;

		//--------------------------------- event ------------------------------
		public void UpdateStatusPhantom()
		{
			// Runs the base Start first when initialisation has not happened yet, so the base
			// setup is done before the cards are walked.
			if( ! isInit && null != uiSView_ ){
				Start();
			}
	
			bool isFul = Work.cardEdit.cardSell.IsFull();
			
			foreach(UICommonBagCard bagCard in listBagCard_)
			{
				int selecIdx = Work.cardEdit.cardSell.Find( bagCard.cwb );

				bool	isDeck 	= Work.bag.IsExistAnyDeck( bagCard.cwb.innerID );
				bool	isEqu 	= bagCard.cw.isEquip();
				bool	isLock 	= bagCard.cw.isLock;
				// && binds before ||, so a card already in the sale stays bright. An unselected
				// card darkens if it is in a deck or locked, or if the sale is full.
				bool	isBright	= ( ! isDeck && ! isFul && ! isLock || ! ( 0 > selecIdx ) ) ? true : false;
								
				string info = ItemManager.GetPhantomLvText( bagCard.cw );
				string sell	= bagCard.cw.GetSellPrice().ToString();
				string status = string.Empty;
				string equipMsg = isEqu ? "E" : string.Empty;
				
				// ""	-> ""
				// デッキ内	-> "装中"
				// ロック	-> "ロック"
				if( isDeck ){
					// Deck membership is checked before the lock, so a card that is both shows
					// only the deck text.
					status = MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_IN_DECK",MsgType.ID.MSG_TYPE_SYSTEM);
					status = MsgManager.AddColor( status, SysColor.TYPE.RED );
					
				} else if ( isLock ){
					status = MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_LOCK",MsgType.ID.MSG_TYPE_SYSTEM);
					status = MsgManager.AddColor( status, SysColor.TYPE.RED );
					
				}
				
				string select = string.Empty;
				// Find gives the card's position in the sale, shown 1-based: index 0 shows "1". A
				// negative index shows nothing and hides the label.
				string numMsg = ( 0 <= selecIdx ) ? ( selecIdx + 1 ).ToString() : string.Empty;
				
				bagCard.strTextStatusMain	= info; 		// レベル等
				bagCard.strTextStatusSub	= sell;  		// 売却価格
				bagCard.strTextStatus1		= status;		// 装中　ロック
				bagCard.strTextStatus2		= equipMsg;		// E
				bagCard.strTextLabelL		= select;
				bagCard.strTextLabelS		= numMsg;		// 選択数
				bagCard.isEnableTextLabelL  = false;
				bagCard.isEnableTextLabelS  = ( 0 <= selecIdx ) ? true : false;
				
				// Clicks stay enabled even on darkened cards; here the darkening only changes the
				// look.
				bagCard.isEnableBtnClick = true;
			
				bagCard.cardSp.EffectDarken( ! isBright );
			}
		}
		
		public void UpdateStatusItem()
		{
			if( ! isInit && null != uiSView_ ){
				Start();
			}
	
			bool isFul = Work.cardEdit.cardSell.IsFull();
			
			foreach(UICommonBagCard bagCard in listBagCard_)
			{
				int selecIdx = Work.cardEdit.cardSell.Find( bagCard.cwb );

				bool	isEqu 	= bagCard.iw.isEquip();
				bool	isLock 	= bagCard.iw.isLock;
				// Uses the same rule as for phantoms, with equipping in place of deck membership.
				bool	isBright	= ( ! isEqu && ! isFul && ! isLock || ! ( 0 > selecIdx ) ) ? true : false;

				string info = string.Empty;
				string sell	= bagCard.iw.GetSellPrice().ToString();
				string status = string.Empty;
				string equipMsg = isEqu ? "E" : string.Empty;
				
				// ""	-> ""
				// 装備中	-> "装中"
				// ロック	-> "ロック"
				if( isEqu ){
					status = MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_EQUIPPING",MsgType.ID.MSG_TYPE_SYSTEM);
					status = MsgManager.AddColor( status, SysColor.TYPE.RED );
					
				} else if ( isLock ){
					status = MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_LOCK",MsgType.ID.MSG_TYPE_SYSTEM);
					status = MsgManager.AddColor( status, SysColor.TYPE.RED );
					
				}
				
				string select = string.Empty;
				string numMsg = ( 0 <= selecIdx ) ? ( selecIdx + 1 ).ToString() : string.Empty;
				
				bagCard.strTextStatusMain	= info; 		// レベル等
				bagCard.strTextStatusSub	= sell;  		// 売却価格
				bagCard.strTextStatus1		= status;		// 装中　ロック
				bagCard.strTextStatus2		= equipMsg;		// E
				bagCard.strTextLabelL		= select;
				bagCard.strTextLabelS		= numMsg;		// 選択数
				bagCard.isEnableTextLabelL  = false;
				bagCard.isEnableTextLabelS  = ( 0 <= selecIdx ) ? true : false;
				
				bagCard.isEnableBtnClick = true;
			
				bagCard.cardSp.EffectDarken( ! isBright );
			}
		}
		
		
		
//        --------------------------------- UI ---------------------------------
		protected override void CreateUI()
		{
			base.CreateUI();
			
			// The template is the UICommonBagCard child of the scene object named
			// ResourceGameObject.
			goUICommonBagCard_ = GameObject.Find("ResourceGameObject").transform.
				SafeFindChildren("UICommonBagCard").SafeGetGameObject();
		}
		
		protected override void CreateUIItem( ref GameObject _goLI, int _idx )
		{
			// カードを作る
			GameObject goCardLoc = new GameObject("L_card");
			goCardLoc.layer = LayerName.UI;
			_goLI.transform.SafeAddChild( goCardLoc );
			goCardLoc.transform.SetLocalScaleX( DEFAULT_ITEM_LOC_SCALE );
			goCardLoc.transform.SetLocalScaleY( DEFAULT_ITEM_LOC_SCALE );

			// If the clone is null, the scaled locator stays empty and no card is added to
			// listBagCard_.
			GameObject goBagCard = GameObjectUtil.SafeInstantiate( goUICommonBagCard_ );
			if( null != goBagCard ){
				goBagCard.SetActive( true );
				goCardLoc.transform.SafeAddChild( goBagCard );
				
				UICommonBagCard bagCard = goBagCard.AddComponent<UICommonBagCard>();
				
				bagCard.Init( listCard_[ _idx ] );
				
				bagCard.isEnableStatus 		= true;
				bagCard.isEnableTextStausMain 	= true;
				
				bagCard.isEnableBtn 		= true;
				bagCard.isEnableEventLink = true;
				bagCard.goEventLinkTgt = goDSView_;				
				
				// The click and press events are added only when a callback exists. Both go to the
				// same eventCB_ under different names.
				if( null != eventCB_ ) {
					EventBase eve = new EventBase( "BTN_BAG_CARD", eventCB_ );
					bagCard.AddEvent( eve );
				}
				if( null != eventCB_ ) {
					EventBase eve = new EventBase( "BTN_BAG_CARD_PRESS", eventCB_ );
					bagCard.AddEventPressedClick( eve );
				}
				
				listBagCard_.Add( bagCard );
			}
		}
	}
    #endregion

}
