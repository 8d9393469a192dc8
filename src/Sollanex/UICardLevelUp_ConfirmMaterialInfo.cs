/*
 * Material panel inside the confirmation screen: it shows the core cost, a card sprite for each
 * filled material slot or an "unselected" label for an empty slot, and the decide and cancel
 * buttons. Awake finds the widgets. Init must run before this component's Start, because
 * CreateUI_StartInit reads the work object and callback it stores. Button presses reach the
 * parent's callback as BTN_DECIDE and BTN_CANCEL.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Sollanex{
//素材詳細

public class UICardLevelUp_ConfirmMaterialInfo : UIBase
{
	// 説明文.
	private UILabel labelTitle_ = null;
	/// <summary>
	/// Both core labels sit under "PH_card_mat_core".
	/// </summary>
	private UILabel labelCore_ = null;
	private UILabel labelCoreNum_ = null;
	/// <summary>
	/// listMat_ gets a sprite only for each filled slot; listLabelMat_ has one label per slot
	/// index.
	/// </summary>
	private List<CardSprite> listMat_ = new List<CardSprite>();
	private List<UILabel> listLabelMat_ = new List<UILabel>();

	// ボタン.
	private UIBtnBase uiBtnDecide_ = null;
	private UIBtnBase uiBtnCancel_ = null;

	//ボタンの有効状態
	private bool isEnableBtn_ = false;

	//神器結晶レベルアップ
	private CardLevelUpWork cardLvUp_ = null;
	//コールバック
	private SolviVik.EventBase.EventCB onEventCB_ = null;

	/// <summary>
	/// Awake.
	/// </summary>
	protected override void Awake()
	{
		CreateUI();
	}

	/// <summary>
	/// 開始.
	/// </summary>
	protected override void Start()
	{
		CreateUI_StartInit();
	}

	public void Init(CardLevelUpWork _cardLvUp, SolviVik.EventBase.EventCB _onEventCB)
	{
		// A null argument is replaced by a new work object, so the reads of costCore and
		// listMaterial in CreateUI_StartInit have an object to use.
		cardLvUp_ = _cardLvUp != null ? _cardLvUp : new CardLevelUpWork();
		onEventCB_ = _onEventCB;
	}
	/// <summary>
	/// ボタンを有効にするかどうか.
	/// </summary>
	public bool isEnableBtn
	{
		set
		{
			if (null != uiBtnDecide_)
			{
				uiBtnDecide_.isEnableBtn = value;
			}
			if (null != uiBtnCancel_)
			{
				uiBtnCancel_.isEnableBtn = value;
			}
			isEnableBtn_ = value;
		}

		get
		{
			return isEnableBtn_;
		}
	}

	/// <summary>
	/// 生成.
	/// </summary>
	private void CreateUI()
	{
		labelTitle_ = transform.SafeGetComponentInChildren<UILabel>("text_mat");
		labelCore_ = transform.SafeFindChildren("PH_card_mat_core").SafeGetComponentInChildren<UILabel>("label_core");
		labelCoreNum_ = transform.SafeFindChildren("PH_card_mat_core").SafeGetComponentInChildren<UILabel>("label_corenum");

		// Slot i pairs label "label_Empty_i" with listMaterial[i] and parent "L_card_i".
		for (int i = 0; i < CardLevelUpWork.MATERIAL_NUM; i++)
		{
			UILabel uiLabel = transform.SafeGetComponentInChildren<UILabel>("label_Empty_" + i);

			listLabelMat_.Add(uiLabel);
		}

		{
			uiBtnDecide_ = transform.SafeFindChildren("L_PH_btn_common").SafeFindChildren("btn_common").SafeGetGameObject().SafeAddComponent<UIBtnBase>();
			uiBtnCancel_ = transform.SafeFindChildren("L_PH_btn_common1").SafeFindChildren("btn_common_1").SafeGetGameObject().SafeAddComponent<UIBtnBase>();
		}
		// Applies the initial off state to the buttons just found.
		isEnableBtn = isEnableBtn_;
	}

	/// <summary>
	/// 開始時の初期化.
	/// </summary>
	private void CreateUI_StartInit()
	{
		// When IsCalcCoreEx returns false for the negated cost, the cost is shown in red and the
		// decide button is greyed.
		bool b_noNeedCore = !ItemManager.IsCalcCoreEx(-cardLvUp_.costCore);
		string core_cost = cardLvUp_.costCore.ToString();
		if (b_noNeedCore)
		{
			core_cost = SolviVik.MsgManager.AddColor(core_cost,SolviVik.SysColor.TYPE.RED);
		}

		labelTitle_.text = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_LVUP_MATERIAL", MsgType.ID.MSG_TYPE_SYSTEM);
		labelCore_.text = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_LVUP_CORE_REQUIRED", MsgType.ID.MSG_TYPE_SYSTEM);
		labelCoreNum_.text = core_cost;

		for (int i = 0; i < listLabelMat_.Count; i++)
		{
			// A filled slot gets a new UI-layer object with a CardSprite parented under
			// "L_card_i"; its label is left untouched.
			if (null != cardLvUp_.listMaterial[i])
			{
				GameObject go = new GameObject();
				go.layer = LayerName.UI;
				CardSprite cs = go.AddComponent<CardSprite>();

				//フレームと中身だけのオブジェクトをつくる
				cs.CreateBundle(cardLvUp_.listMaterial[i]);

				GameObject go_parent = transform.SafeFindChildren("L_card_" + i).SafeGetGameObject();
				go_parent.transform.SafeAddChild(go);
				listMat_.Add(cs);
			}
			else
			{
				listLabelMat_[i].text = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_LVUP_UNSELECTED", MsgType.ID.MSG_TYPE_SYSTEM);
			}
		}
		if (null != uiBtnDecide_)
		{
			uiBtnDecide_.SetText(SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_LVUP_BTN_LEVELUP", MsgType.ID.MSG_TYPE_SYSTEM));
			// Events are attached only when a callback was given.
			if (null != onEventCB_)
			{
				SolviVik.EventBase _eb = new SolviVik.EventBase(
					"BTN_DECIDE",
					onEventCB_);
				uiBtnDecide_.AddEvent(_eb);
			}
			if(b_noNeedCore)
			{
				// Greying keeps the BTN_DECIDE event, so the parent's checks still decide what
				// happens on a press.
				uiBtnDecide_.isGrayBtn = true;
			}
		}
		if (null != uiBtnCancel_)
		{
			uiBtnCancel_.SetText(SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_PREV", MsgType.ID.MSG_TYPE_SYSTEM));
			if (null != onEventCB_)
			{
				SolviVik.EventBase _eb = new SolviVik.EventBase(
					"BTN_CANCEL",
					onEventCB_);
				uiBtnCancel_.AddEvent(_eb);
			}
		}
		// Reapplies the stored enabled state after the buttons are set up.
		isEnableBtn = isEnableBtn_;
	}
}
}
