/*
 * One shop entry for buying a currency item, with a buy button, a name, a price caption and a
 * price value. Awake reapplies the "img_e" sprite through its atlas, adds a button component,
 * binds the button's label and finds the three text labels. Setters store values and raise a dirty
 * flag; Update pushes every value to its widget once, then clears the flag. The price text can be
 * set directly or formatted by MsgManager from a JPY or USD amount.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	//	エナジージェム購入
	public class UICommonGoodsECrystal : UIBase
	{
		//	EXPORT

		//	ボタン
		private UIBtnBase uiBtn_; public UIBtnBase uiBtn{ get{ return uiBtn_; } }
		private string strBtn_ = string.Empty; public string strBtn{ set{ strBtn_ = value; isDirty_ = true; } }
		private bool isEnableBtn_; public bool isEnableBtn{ get{ return isEnableBtn_; } set{ isEnableBtn_ = value; isDirty_ = true; } }

		//	ラベル
		private UILabel labelText_;
		private UILabel labelPrice_;
		private UILabel labelPriceNum_;
		private string strText_ = string.Empty; public string strText{ set{ strText_ = value; isDirty_ = true; } }
		private string strPrice_ = string.Empty; public string strPrice{ set{ strPrice_ = value; isDirty_ = true; } }
		private string strPriceNum_; public string strPriceNum{ set{ strPriceNum_ = value; isDirty_ = true; } }
		/// <summary>
		/// Goes through the strPriceNum setter, so it also marks the entry dirty; the USD variant
		/// below works the same way.
		/// </summary>
		public int priceJPY{ set{ strPriceNum = MsgManager.GetCurrencyJPY(value); } }
		public float priceUSD{ set{ strPriceNum = MsgManager.GetCurrencyUSD(value); } }

		//	UPDATE
		private bool isDirty_; public bool isDirty{ get{ return isDirty_; } }

		protected override void Awake()
		{
			CreateUI();
		}

		protected override void Update()
		{
			//	UI
			if(isDirty_){
				UpdateGoods();
			}
		}

		//	ウィンドウ更新
		private void UpdateGoods()
		{
			if(null != uiBtn_){
				uiBtn_.SetText(strBtn_);
				uiBtn_.isEnableBtn = isEnableBtn_;
			}
			SetLabel(labelText_, strText_);
			SetLabel(labelPrice_, strPrice_);
			SetLabel(labelPriceNum_, strPriceNum_);
			isDirty_ = false;
		}

		//	表示切り替え
		private void SetLabel(UILabel _label, string _str)
		{
			if(!_label){
				return;
			}

			_label.text = _str;
		}

		//	UI作成
		private void CreateUI()
		{
			//------------------
			UISprite spr = transform.SafeGetComponentInChildren<UISprite>("img_e");
			// Reapplies the sprite's current name through UISpriteUtil.ChangeAtlasSprite; spr is
			// used without a null check, so an "img_e" child is required.
			UISpriteUtil.ChangeAtlasSprite(spr, spr.spriteName);

			uiBtn_ = transform.SafeFindChildren("PH_btn_shop_e").SafeFindChildren("btn").SafeGetGameObject().SafeAddComponent<UIBtnBase>();
			// The label is looked up under "PH_btn_shop_e" rather than under its "btn" child, then
			// bound so that SetText writes to it.
			UILabel label = transform.SafeFindChildren("PH_btn_shop_e").SafeGetComponentInChildren<UILabel>("label");
			if(null != uiBtn_ && null != label){
				uiBtn_.SetLabel(label);
			}
			labelText_ = transform.SafeGetComponentInChildren<UILabel>("label_name");
			labelPrice_ = transform.SafeGetComponentInChildren<UILabel>("label_price");
			labelPriceNum_ = transform.SafeGetComponentInChildren<UILabel>("label_pricenum");
		}
	}

}
