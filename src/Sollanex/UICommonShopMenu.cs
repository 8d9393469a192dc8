/*
 * A shop menu entry with one button and an optional text block. Awake adds a button component to
 * "btn", binds the "label" child as its text and finds "text_1" with its "label_1". Setters store
 * values and raise a dirty flag; Update applies the button text, enable state, text visibility and
 * text only while that flag is set.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	public class UICommonShopMenu : UIBase
	{
		//	EXPORT

		//	ボタン
		private UIBtnBase uiBtn_; public UIBtnBase uiBtn{ get{ return uiBtn_; } }
		private string strBtn_ = string.Empty; public string strBtn{ set{ strBtn_ = value; isDirty_ = true; } }
		private bool isEnableBtn_; public bool isEnableBtn{ get{ return isEnableBtn_; } set{ isEnableBtn_ = value; isDirty_ = true; } }

		//	テキスト
		private GameObject goText_;
		private UILabel labelText_;
		private bool isEnableText_; public bool isEnableText{ get{ return isEnableText_; } set{ isEnableText_ = value; isDirty_ = true; } }
		private string strText_ = string.Empty; public string strText{ set{ strText_ = value; isDirty_ = true; } }

		//	UPDATE
		private bool isDirty_;
		protected override void Awake()
		{
			CreateUI();
		}

		protected override void Update()
		{
			//	UI
			if(! isDirty_){return;}

			if(null != uiBtn_){
				uiBtn_.SetText(strBtn_);
				uiBtn_.isEnableBtn = isEnableBtn_;
			}
			if(null != goText_){
				// SetActive is only called when the visibility actually changes.
				if(goText_.activeSelf != isEnableText_){
					goText_.SetActive(isEnableText_);
				}
				if(null != labelText_){
					// The text is written even while the block is hidden, so it is current when
					// the block is shown.
					labelText_.text = strText_;
				}
			}

			isDirty_ = false;
		}

		//	UI作成
		private void CreateUI()
		{
			//------------------
			uiBtn_ = transform.SafeFindChildren("btn").SafeGetGameObject().SafeAddComponent<UIBtnBase>();
			UILabel label = transform.SafeGetComponentInChildren<UILabel>("label");
			if(null != uiBtn_ && null != label){
				uiBtn_.SetLabel(label);
			}

			//------------------
			goText_ = transform.SafeFindChildren("text_1").SafeGetGameObject();
			if(null != goText_){
				labelText_ = goText_.transform.SafeGetComponentInChildren<UILabel>("label_1");
			}
		}
	}

}
