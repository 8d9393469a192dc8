/*
 * Stamina-recovery goods cell: it shows the label object that matches the goods amount and gives
 * the button a recover caption.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	public class UICommonGoodsRecoverStamina : UICommonGoodsExchangeBase
	{
		//===============================================
		// override method
		//===============================================
		protected override void UpdateGoods_DstLabel()
		{
			ItemData goods = paramExchange_.goods;
			strDstName_ = paramExchange_.name;
			// The number text is blanked, so the amount shows only through the toggled label
			// objects below.
			strDstNum_ = string.Empty;

			bool is01 = (1 == paramExchange_.goods.num);
			bool is03 = (3 == paramExchange_.goods.num);
			bool is30 = (30 == paramExchange_.goods.num);
			// Full can show together with a fixed label. For example, with a stamina max of 30 and
			// an amount of 30, both the 30 label and the full label turn on.
			bool isFull = (Work.stamina.max <= paramExchange_.goods.num);

			if( null != goCardText1_ ) goCardText1_.SetActive( is01 );
			if( null != goCardText3_ ) goCardText3_.SetActive( is03 );
			if( null != goCardText30_ ) goCardText30_.SetActive( is30 );
			if( null != goCardTextFull_ ) goCardTextFull_.SetActive( isFull );
		}


		protected override void UpdateGoods_BtnLabel()
		{
			strBtn_ = MsgManager.GetText( "MSG_ID_SYS_BUTTON_RECOVER", MsgType.ID.MSG_TYPE_SYSTEM );
		}

	}
}
