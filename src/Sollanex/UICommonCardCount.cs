/*
 * Shows a caption and a now/max count on child labels, and plays one of two tween groups depending
 * on whether the count exceeds the maximum. Awake finds the labels, adds the tween controller and
 * draws once. After that, the setters only raise a dirty flag and Update redraws on the next
 * frame, so several property writes in one frame cost a single redraw.
 */
namespace Sollanex{
using UnityEngine;
using SolviVik;


public class UICommonCardCount : UIBase {

	// -----------------------------------------
	// field

	private UILabel labelText_;
	private UILabel labelCount0_;
	private UILabel labelCount1_;
	private UIPlayTweenCtrlBase	uiTweenCtrl_;

	private int countNow_;
	private int countMax_;

	private string strText_ = string.Empty;
	private string	strCount0_ = string.Empty;
	private string	strCount1_ = string.Empty;

	/// <summary>
	/// Raised by every setter and cleared only after a full redraw in UpdateCount.
	/// </summary>
	private bool isDirty_;

	// Tween groups of the count: over capacity and normal (150 and 151, as UICommonCardCost).
	private static class TBL_ID { public const int TW_DECK_BAG_NUM_RED = 150; public const int TW_DECK_BAG_NUM_NON = 151; }

	// -----------------------------------------
	// method

	//----------------------
	// public

	public void Init(string _str, int _now, int _max) {
		this.countNow = _now;
		this.countMax = _max;
	}

	public string	strText{set{ this.strText_ = value; this.isDirty_ = true; }}
	public int		countNow{set {this.countNow_ = value; this.isDirty_ = true;}}
	public int		countMax{set {this.countMax_ = value; this.isDirty_ = true;}}

	//----------------------
	// privete

	protected override void Awake() {
		this.CreateUI();
	}

	protected override void Update() {
		if (this.isDirty_ == true){
			this.UpdateCount();
		}
	}

	private void UpdateCount() {
		// If any label is missing, the method returns before clearing isDirty_, so Update keeps
		// retrying every frame.
		if (null == this.labelText_) {return;}
		if (null == this.labelCount0_) {return;}
		if (null == this.labelCount1_) {return;}

		this.strCount0_ = this.countNow_.ToString();
		this.strCount1_ = "/" + this.countMax_.ToString();

		this.labelText_.text = this.strText_;
		this.labelCount0_.text = this.strCount0_;
		this.labelCount1_.text = this.strCount1_;

		// The test is strictly greater: now 31 with max 30 plays the over-capacity group, while 30
		// of 30 plays the normal group.
		if (this.countNow_ > this.countMax_) {
			this.uiTweenCtrl_.SetTweenGroup(TBL_ID.TW_DECK_BAG_NUM_RED);
			this.uiTweenCtrl_.Play();
		} else {
			this.uiTweenCtrl_.SetTweenGroup(TBL_ID.TW_DECK_BAG_NUM_NON);
			this.uiTweenCtrl_.Play();
		}

		this.isDirty_ = false;
	}

	private void CreateUI() {
		// An empty caption falls back to the system message text.
		if (string.IsNullOrEmpty(strText_) == true) {
		this.strText_ = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_BAG_NUMBER", MsgType.ID.MSG_TYPE_SYSTEM);
		}

		this.labelText_ = transform.SafeGetComponentInChildren<UILabel>("label_card_cardcount");
		this.labelCount0_ = transform.SafeGetComponentInChildren<UILabel>("label_card_cardcountnum1");
		this.labelCount1_ = transform.SafeGetComponentInChildren<UILabel>("label_card_cardcountnum0");
		this.uiTweenCtrl_ = this.gameObject.AddComponent<UIPlayTweenCtrlBase>();

		this.UpdateCount();
	}

} // class

} // namespace
