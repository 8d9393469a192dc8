/*
 * Opens a one-button message window for the shop purchase-limit error. The title, two body lines
 * and the OK label come from the system message table, and the second button text is left empty.
 * The UIParam gets this window's ID, prefab and panel, then the inherited Open_ adds position,
 * close-button and clear flags and the callback before UIManager.CreateUI builds it.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// 購入制限エラーウィンドウ.
	/// </summary>
	public class UIPurchaseLimitErrorWindow : UIMessageWindow
	{
		private static readonly string UI_MESSAGE_WINDOW_S_FILE	= "Prefab/ui/window/PH_window_00";

		public static int Open( SolviVik.EventBase.EventCB _eventCB  ) 
		{
			// Opens at position 0,0.
			return Open( 0f, 0f, _eventCB );
		}

		public static int Open( float _x, float _y, SolviVik.EventBase.EventCB _eventCB  ) 
		{
			BTN_MODE	btn_Mode			= BTN_MODE.ONE;	//!< ボタンモード
			string		title				= MsgManager.GetText(  "MSG_ID_SYS_SHOP_PURCHASE_LMT_TITLE", MsgType.ID.MSG_TYPE_SYSTEM );
			string		str1 				= MsgManager.GetText(  "MSG_ID_SYS_SHOP_PURCHASE_LMT_TEXT1", MsgType.ID.MSG_TYPE_SYSTEM );
			string		str2 				= MsgManager.GetText(  "MSG_ID_SYS_SHOP_PURCHASE_LMT_TEXT2", MsgType.ID.MSG_TYPE_SYSTEM );

			// The two body lines are shown as one text, split by a newline.
			string		text				= str1 + "\n" + str2;
			string		strOK				= MsgManager.GetText(  "MSG_ID_SYS_BUTTON_OK", MsgType.ID.MSG_TYPE_SYSTEM );
			string		strNG				= string.Empty;
			bool		isUseBtnClose		= true;			//!< ウィンドウ閉じるボタンの有無	
			bool		isUseClear			= true;			//!< ウィンドウのクリア処理
				
			UIParam p = new UIParam();
			p.Init( UIName.ID.PURCHASE_LIMIT_ERROR_WINDOW , UI_MESSAGE_WINDOW_S_FILE , typeof( UIPurchaseLimitErrorWindow ) , "panel20_UI" );
			p = Open_( p , _x , _y , btn_Mode , title , text , strOK , strNG , isUseBtnClose , isUseClear , _eventCB );
			
			return UIManager.CreateUI(p);
		}
	}
}
