/*
 * A panel with a title, explanatory text and four age-bracket labels, each paired with a button.
 * Awake finds the labels and adds a button component under each of the four button nodes. Start
 * gives each found button a click event with its own name, then draws once. Property setters store
 * text and raise a dirty flag, and Update redraws everything only while that flag is set. Clicks
 * go to the callback given to Init, which only has to be set before the first click.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	public class UICommonAgeVerification : UIBase
	{
		//	EXPORT

		//	ラベル
		private UILabel labelTitle_;  // 見出し
		private UILabel labelText_;   // 説明
		private UILabel labelAgeLow_;
		private UILabel labelAgeMid_;
		private UILabel labelAgeMid2_;
		private UILabel labelAgeHigh_;
		/// <summary>
		/// Each setter stores its text and sets isDirty_, so several assignments in one frame lead
		/// to a single redraw in the next Update.
		/// </summary>
		private string strTitle_ = string.Empty; public string strTitle{ set{ strTitle_ = value; isDirty_ = true; } }
		private string strText_ = string.Empty; public string strText{ set{ strText_ = value; isDirty_ = true; } }
		private string strAgeLow_ = string.Empty; public string strAgeLow{ set{ strAgeLow_ = value; isDirty_ = true; } }
		private string strAgeMid_ = string.Empty; public string strAgeMid{ set{ strAgeMid_ = value; isDirty_ = true; } }
		private string strAgeMid2_ = string.Empty; public string strAgeMid2{ set{ strAgeMid2_ = value; isDirty_ = true; } }
		private string strAgeHigh_ = string.Empty; public string strAgeHigh{ set{ strAgeHigh_ = value; isDirty_ = true; } }

		//	ボタン
		private UIBtnBase uiBtnAgeLow_;
		private UIBtnBase uiBtnAgeMid_;
		private UIBtnBase uiBtnAgeMid2_;
		private UIBtnBase uiBtnAgeHigh_;
		private string strBtnAgeLow_ = string.Empty; public string strBtnAgeLow{ set{ strBtnAgeLow_ = value; isDirty_ = true; } }
		private string strBtnAgeMid_ = string.Empty; public string strBtnAgeMid{ set{ strBtnAgeMid_ = value; isDirty_ = true; } }
		private string strBtnAgeMid2_ = string.Empty; public string strBtnAgeMid2{ set{ strBtnAgeMid2_ = value; isDirty_ = true; } }
		private string strBtnAgeHigh_ = string.Empty; public string strBtnAgeHight{ set{ strBtnAgeHigh_ = value; isDirty_ = true; } }
		/// <summary>
		/// One enable flag drives all four buttons together; there is no per-button enable state.
		/// </summary>
		private bool isEnableBtn_; public bool isEnableBtn{ get{ return isEnableBtn_; } set{ isEnableBtn_ = value; isDirty_ = true; } }

		//	UPDATE
		private bool isDirty_; public bool isDirty{ get{ return isDirty_; } }
		/// <summary>
		/// Set by Init; while null, OnClickCB drops clicks.
		/// </summary>
		private EventBase.EventCB eventCB_;

		protected override void Awake()
		{
			CreateUI();
		}

		protected override void Start()
		{
			CreateUI_StartInit();
		}

		public void Init(EventBase.EventCB _eventCB)
		{
			eventCB_ = _eventCB;
		}

		protected override void Update()
		{
			//	UI
			if(isDirty){
				UpdateWindow();
			}
		}

		//	ウィンドウ更新
		private void UpdateWindow()
		{
			// Every label and button is rewritten on each redraw, not only the one whose setter
			// ran; widgets not found in CreateUI are skipped inside SetLabel and SetBtn.
			SetLabel(labelTitle_, strTitle_);
			SetLabel(labelText_, strText_);
			SetLabel(labelAgeLow_, strAgeLow_);
			SetLabel(labelAgeMid_, strAgeMid_);
			SetLabel(labelAgeMid2_, strAgeMid2_);
			SetLabel(labelAgeHigh_, strAgeHigh_);
			SetBtn(uiBtnAgeLow_, strBtnAgeLow_, isEnableBtn_);
			SetBtn(uiBtnAgeMid_, strBtnAgeMid_, isEnableBtn_);
			SetBtn(uiBtnAgeMid2_, strBtnAgeMid2_, isEnableBtn_);
			SetBtn(uiBtnAgeHigh_, strBtnAgeHigh_, isEnableBtn_);

			// Cleared after all widgets are written, so later Updates do nothing until a setter
			// runs again.
			isDirty_ = false;
		}

		//	ラベルセット
		private void SetLabel(UILabel _label, string _str)
		{
			if(null == _label){return;}
			_label.text = _str;
		}
		//	ボタンセット
		private void SetBtn(UIBtnBase _uiBtn, string _str, bool _isEnable)
		{
			if(null == _uiBtn){return;}
			_uiBtn.SetText(_str);
			_uiBtn.isEnableBtn = _isEnable;
		}

		//	外部へのイベント
		private void OnClickCB(EventBase _e)
		{
			// The EventBase passed on is the one built in CreateUI_StartInit, so the receiver
			// tells the buttons apart by names such as "BTN_AGE_LOW".
			if(eventCB_ != null){
				eventCB_(_e);
			}
		}

		//	UI作成
		private void CreateUI()
		{
			// label_text_0 to label_text_3 map in order to low, mid, mid2 and high.
			labelTitle_ = transform.SafeGetComponentInChildren<UILabel>("label_title");
			labelText_ = transform.SafeGetComponentInChildren<UILabel>("label_text");
			labelAgeLow_ = transform.SafeGetComponentInChildren<UILabel>("label_text_0");
			labelAgeMid_ = transform.SafeGetComponentInChildren<UILabel>("label_text_1");
			labelAgeMid2_ = transform.SafeGetComponentInChildren<UILabel>("label_text_2");
			labelAgeHigh_ = transform.SafeGetComponentInChildren<UILabel>("label_text_3");

			// Button N gets its UIBtnBase on the "btn_common" child of "L_PH_btn_common_N", with N
			// running 0 to 3 in the same low-to-high order.
			uiBtnAgeLow_ = transform.SafeFindChildren("L_PH_btn_common_0").SafeFindChildren("btn_common").SafeGetGameObject().SafeAddComponent<UIBtnBase>();
			uiBtnAgeMid_ = transform.SafeFindChildren("L_PH_btn_common_1").SafeFindChildren("btn_common").SafeGetGameObject().SafeAddComponent<UIBtnBase>();
			uiBtnAgeMid2_ = transform.SafeFindChildren("L_PH_btn_common_2").SafeFindChildren("btn_common").SafeGetGameObject().SafeAddComponent<UIBtnBase>();
			uiBtnAgeHigh_ = transform.SafeFindChildren("L_PH_btn_common_3").SafeFindChildren("btn_common").SafeGetGameObject().SafeAddComponent<UIBtnBase>();

		}

		//	UI作成
		private void CreateUI_StartInit()
		{
			//	ボタンイベント
			if(uiBtnAgeLow_){
				// A button whose node was not found in Awake gets no event. The first redraw
				// happens at the end of Start, so the initial texts appear without waiting for a
				// setter.
				EventBase e = new EventBase("BTN_AGE_LOW", OnClickCB);
				uiBtnAgeLow_.AddEvent(e);
			}
			if(uiBtnAgeMid_){
				EventBase e = new EventBase("BTN_AGE_MID", OnClickCB);
				uiBtnAgeMid_.AddEvent(e);
			}
			if(uiBtnAgeMid2_){
				EventBase e = new EventBase("BTN_AGE_MID2", OnClickCB);
				uiBtnAgeMid2_.AddEvent(e);
			}
			if(uiBtnAgeHigh_){
				EventBase e = new EventBase("BTN_AGE_HIGH", OnClickCB);
				uiBtnAgeHigh_.AddEvent(e);
			}

			//	更新
			UpdateWindow();
		}
	}
}
