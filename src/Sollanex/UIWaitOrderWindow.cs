/*
 * Shows a loading message with its own short lifecycle. UpdateInit builds the label and puts the
 * window straight into STAY as opened, with no opening step. UpdateClose tears it down in a single
 * frame: it removes the fade if one was used and flags the window for destruction. Open registers
 * the window under a fixed id, which lets the static Close destroy it by that id.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// 待機中であることを報せる
	/// </summary>
	public class UIWaitOrderWindow : UIWindowBase
	{
		/// <summary>
		/// UIウィンドウファイル
		/// </summary>
		private static readonly string UI_LOADING_S_FILE = "Prefab/ui/common/PH_loading_S";
		//----------------------------------------------------------------------
		/// <summary>
		/// UILabel
		/// </summary>
		private UILabel	labelText_;
		/// <summary>
		/// 文言(ボディ)
		/// </summary>
		private string strText_ = string.Empty;
		//----------------------------------------------------------------------
		/// <summary>
		/// UIパラメータキー(ボディ)
		/// </summary>
		public static readonly string UI_TEXT_PARAM_KEY = "strText";

		/// <summary>
		/// 生成
		/// </summary>
		/// <returns>UIディレクタID</returns>
		public static int Open()
		{
			// With no text given, the system loading message is used.
			return Open(SolviVik.MsgManager.GetText("MSG_ID_SYS_LOADING", MsgType.ID.MSG_TYPE_SYSTEM));
		}
		
		/// <summary>
		/// 生成
		/// </summary>
		/// <param name="_strText">文言(ボディ)</param>
		/// <returns>UIディレクタID</returns>
		public static int Open(string _strText)
		{
			//------------------------------------
			UIParam param = new UIParam();
			param.Init(UIName.ID.WAIT_ORDER_WINDOW,
					   UI_LOADING_S_FILE,
					   typeof(UIWaitOrderWindow),
					   "panel00_Debug",
					   null);
			param.param_[UI_TEXT_PARAM_KEY] = _strText;
			//------------------------------------
			// 汎用的なUIパラメータ以外の設定
			param.depthMin_ = -20;
			// The window gets the depth range -20 to 250 with a leading depth of 200.
			param.depthMax_ = 250;
			param.depthFirst_ = 200;
			param.isUseGoUI_ = true;
			param.isMulti_ = false;
			param.isUseFade_ = true;
			return UIManager.CreateUI(param);
		}
		
		
		/// <summary>
		/// クローズ
		/// </summary>
		public static void Close()
		{
			// 何かしら表示しているかもしれないから
			if(UIManager.IsExist(UIName.ID.WAIT_ORDER_WINDOW))
			{
				// When no such window exists, Close does nothing.
				UIManager.DestroyUI(UIName.ID.WAIT_ORDER_WINDOW);
			}
		}

		protected override void UpdateInit()
		{
			CreateUI();
			
			isOpened_ = true;
			isClosed_ = false;
			step_.step = (int)STEP.STAY;
			isInit_ = true;
		}
		protected override void UpdateStay()
		{
		}
		protected override void UpdateClose()
		{
			// Open always requests a fade, so this normally runs.
			if(param_.isUseFade_)
			{
				UIManager.DestroyUIFade(param_);
			}
			
			isOpened_ = false;
			isClosed_ = true;
			setActiveUI = false;
			isDestroy_ = true;
			step_.step = (int)STEP.NOP;
		}

		protected virtual void CreateUI()
		{
			labelText_ = transform.SafeGetComponentInChildren<UILabel>("text");
			// A direct cast: Open always stores a string under this key.
			strText_ = (string)param[UI_TEXT_PARAM_KEY];
			labelText_.text = strText_;
			
			AdjustUIWidgetDepth();
			setActiveUI = true ;
			
		}
		
	}
}
