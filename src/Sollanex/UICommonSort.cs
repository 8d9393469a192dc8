/*
 * Sort button with two labels: the main text, which falls back to a message when unset, and a
 * separate sort-mode label.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	public class UICommonSort : UIBtnBase
	{
		private UILabel labelSort_ = null;
		private string strSort_ = string.Empty;

		//================================================================================
		public void SetTextSort(string _str)
		{
			// The text is stored even before the label exists, and CreateUI applies the stored
			// value once it finds "label_btn_root_1".
			strSort_ = _str;
			if (null == labelSort_) {return;}
			labelSort_.text = _str;
			return;
		}

		//================================================================================
		protected override void CreateUI()
		{
			if (string.IsNullOrEmpty(strText_)) {
				strText_ = MsgManager.GetText("MSG_ID_SYS_CARD_DECK_BTN_SORT");
			}
			btn_							= this.transform.SafeGetComponentInChildren<UIButton>();
			btnCollider_				= this.transform.SafeGetComponentInChildren<BoxCollider>();
			labelText_ = this.transform.SafeFindChildren("label_btn_root_0").SafeGetComponentInChildren<UILabel>();
			labelSort_ = this.transform.SafeFindChildren("label_btn_root_1").SafeGetComponentInChildren<UILabel>();
			SetText(strText_);
			SetTextSort(strSort_);
			isEnableBtn = isEnableBtn_;
			return;
		}
	}
}
