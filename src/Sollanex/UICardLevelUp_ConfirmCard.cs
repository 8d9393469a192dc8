/*
 * Drives the confirmation screen for levelling up a card with materials. Awake takes the shared
 * level-up work object and finds the child widgets. Start fills the title, the status panel, the
 * material panel and the experience and level summary. Update then runs a step machine: INIT →
 * OPEN → STAY → CLOSE → END. During STAY the sub-step carries the request: the decide handlers set
 * it to 1, UpdateLvUpStart sends it and moves to 2, and the callback moves to 3 on success or back
 * to 0 on error. At 3, UpdateLvUpEnd requests the result sub-scene.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Sollanex{
/// <summary>
/// 神器結晶 レベルアップ確認画面.
/// </summary>
public class UICardLevelUp_ConfirmCard : UIBase
{
	/// <summary>
	/// 親オブジェクト.
	/// </summary>
	private GameObject goRoot_ = null;

	// タイトル.
	private UICommonMenuTitle uiMenuTitle_ = null;

	// 神器結晶のステータス.
	private UICommonCardStatusL uiStatusL_ = null;

	// 素材の内容.
	private UICardLevelUp_ConfirmMaterialInfo uiConfirmMatInfo_ = null;

	/// <summary>
	/// Found only by CreateUI when a "levelup_detail" child exists, and written only by
	/// UpdateLvUpDetail.
	/// </summary>
	private UILabel labelCardExpMax_ = null;
	private UILabel labelCardExpMaxNum_ = null;
	private UILabel labelCardExp_ = null;
	private UILabel labelCardExpNum_ = null;
	private UILabel labelCardLv_ = null;
	private UILabel labelCardLvNum_ = null;
	private UILabel labelCardLvMax_ = null;
	/// <summary>
	/// The before gauge keeps the old rate only when no level was gained; the after gauge always
	/// shows the new rate.
	/// </summary>
	private UISlider gaugeCardExpBefore_ = null;
	private UISlider gaugeCardExpAfter_ = null;

	/// <summary>
	/// ベースのアニメーション.
	/// </summary>
	private UIPlayTweenCtrlBase uiTweenCtrl_ = null;

	/// <summary>
	/// ボタンを有効にするかどうか.
	/// </summary>
	private bool isEnableBtn_ = false;

	// ヘッダインデックス
	private int uiInnerID_ = -1;

	//神器結晶強化
	private CardLevelUpWork cardLvUp_ = null;

	#region > 質問イベントのキー取得用変換表.
	/// <summary>
	/// 質問イベントのキー取得用変換表.
	/// </summary>
	private static Dictionary<string, int> pk;

	#endregion // 質問イベントのキー取得用変換表.

	/// <summary>
	/// Awake.
	/// </summary>
	protected override void Awake()
	{
		// Shared work object: the summary and material panel read it, and OnLvUpCB writes the
		// server result into it for the result screen.
		cardLvUp_ = Work.cardEdit.cardLvUp;

		CreateUI();
	}
	/// <summary>
	/// 開始.
	/// </summary>
	protected override void Start()
	{
		CreateUI_StartInit();
		// Update begins with UpdateInit, which waits for the game root and a delay before opening.
		step_.step = (int)STEP.INIT;
	}

	/// <summary>
	/// The setter pushes the value to the title and the material panel before storing it, so
	/// assigning isEnableBtn = isEnableBtn_ reapplies the stored state to both.
	/// </summary>
	public bool isEnableBtn
	{
		set
		{
			if (null != uiMenuTitle_)
			{
				uiMenuTitle_.isEnableBtn = value;
			}
			if (null != uiConfirmMatInfo_)
			{
				uiConfirmMatInfo_.isEnableBtn = value;
			}
			isEnableBtn_ = value;
		}
		get
		{
			return isEnableBtn_;
		}
	}

	/// <summary>
	/// 閉じる.
	/// </summary>
	public void Close()
	{
		this.Close_();
	}

	protected override void Close_()
	{
		// Ignored unless fully open, so a close during opening does nothing, and a second close
		// does nothing because the step is already CLOSE.
		if (false == step_.IsStep((int)STEP.STAY))
		{
			return;
		}

		// 閉じるに移行.
		isOpened_ = false;
		step_.step = (int)STEP.CLOSE;
		// Buttons go off so no further clicks arrive while the close tween plays.
		isEnableBtn = false;
	}

	/// <summary>
	/// Update.
	/// </summary>
	protected override void Update()
	{
		// NOP and END do nothing; END is final, since no code leaves it.
		switch ((STEP)step_.step)
		{
			case STEP.NOP:
				break;
			case STEP.INIT:
				UpdateInit();
				break;
			case STEP.OPEN:
				UpdateOpen();
				break;
			case STEP.STAY:
				UpdateStay();
				break;
			case STEP.CLOSE:
				UpdateClose();
				break;
			case STEP.END:
				break;
		}
	}

	/// <summary>
	/// 初期化中の更新.
	/// </summary>
	private void UpdateInit()
	{
		if (false == GameRootManager.isRun)
		{
			return;
		}

		// The sub-step timer only advances once GameRootManager.isRun is true, because the early
		// return above skips IncSubTime; OPEN starts when it reaches 4.0.
		if (4.0f > step_.IncSubTime())
		{
			return;
		}
		step_.step = (int)STEP.OPEN;
	}

	/// <summary>
	/// 開く更新.
	/// </summary>
	private void UpdateOpen()
	{
		// Sub-step 0 runs once, showing the root and starting the open tween; sub-step 1 polls
		// until the tween stops, then enables the buttons and enters STAY.
		if (step_.IsSubStep(0))
		{
			goRoot_.SetActive(true);
			uiTweenCtrl_.Play();
			isClosed_ = false;
			step_.subStep++;
		}
		if (step_.IsSubStep(1))
		{
			if (false == uiTweenCtrl_.isPlaying)
			{
				isOpened_ = true;
				isEnableBtn = true;
				step_.step = (int)STEP.STAY;
			}
		}
	}

	/// <summary>
	/// 留まっている間の更新.
	/// </summary>
	private void UpdateStay()
	{
		// Sub-step 0 idles for input, 1 sends the request, 2 waits for OnLvUpCB, and 3 moves on;
		// after UpdateLvUpEnd it is 4 and nothing more runs.
		if (step_.IsSubStep(1))
		{
			UpdateLvUpStart();
		}
		if (step_.IsSubStep(2))
		{
			// ok.
		}
		if (step_.IsSubStep(3))
		{
			UpdateLvUpEnd();
		}
	}

	/// <summary>
	/// レベルアップのリクエストを投げる.
	/// </summary>
	private void UpdateLvUpStart()
	{
		// With net mode off the sub-step stays at 1 and this check repeats each frame.
		if(GameConfig.IS_NET_MODE_ENABLE)
		{
			// Sends the base card's innerID and the material list; the sub-step moves to 2 at
			// once, so the request goes out only once.
			SolviVik.NetworkManager.Request_PhantomCompose(Work.cardEdit.cardLvUp.cwLvUp.innerID, Work.cardEdit.cardLvUp.ToLvUpRequestMaterial(),OnLvUpCB);
			step_.subStep++;
		}

	}

	/// <summary>
	/// 終了管理.
	/// </summary>
	private void UpdateLvUpEnd()
	{
		//次の画面にすすむ
		CardEditSubSceneManager.ReqNextSubScene(CardEditSubSceneManager.SUB_SCENE.LEVELUP_RESULT);
		// Moves past 3 so the sub-scene request is made only once.
		step_.subStep++;

	}

	/// <summary>
	/// レベルアップ通信のコールバック.
	/// </summary>
	/// <param name="_resultBase">_result base.</param>
	private void OnLvUpCB(SolviVik.BaseReceiver _resultBase)
	{
		// A receiver of another type casts to null and takes the error path.
		SolviVik.PhantomComposeReceiver result = _resultBase as SolviVik.PhantomComposeReceiver;

		// 結果無しは、エラー.
		if (null == result || true == result.isError)
		{
			// On error the buttons come back and the sub-step returns to idle, so the player can
			// press decide again.
			isEnableBtn = true;
			step_.subStep = 0;
			return;
		}

		// Stores the bonus count, bonus magnification and experience gained for the result screen.
		cardLvUp_.SetResult(result.bonusNum,result.bonusMag,result.addExp);


		step_.subStep ++;
	}

	/// <summary>
	/// 閉じる更新.
	/// </summary>
	private void UpdateClose()
	{
		// Mirrors UpdateOpen with the close tween group; isClosed_ is set only after the tween
		// stops.
		if (step_.IsSubStep(0))
		{
			uiTweenCtrl_.SetTweenGroup(UIPlayTweenCtrlBase.GROUP_MODE.MODE_CLOSE);	// 閉じる.
			uiTweenCtrl_.Play();
			isOpened_ = false;
			step_.subStep++;
		}
		if (step_.IsSubStep(1))
		{
			if (false == uiTweenCtrl_.isPlaying)
			{
				isClosed_ = true;
				step_.step = (int)STEP.END;
			}
		}
	}

	/// <summary>
	/// レベルアップ結果
	/// </summary>
	void UpdateLvUpDetail()
	{
		CardWork cwbefore = cardLvUp_.cwLvUp;//明示的に変わったことがわかるように変数を分ける
		CardWork cwafter = cardLvUp_.cwLvUpAfter;
		int cardExpMax = cwafter.exp;
		// Experience still needed for the next level, or -1 at maxLimitLv. For example, lv 10 with
		// maxLimitLv 10 gives -1, which is shown as the "none" text below.
		int cardExpNext = (cwafter.lv < cwafter.maxLimitLv) ? cwafter.GetRemainExp(cwafter.lv + 1, cwafter.exp) : -1;
		string strCardLvNow = cwbefore.lv.ToString() + " → " + cwafter.lv.ToString();

		// The level text is recoloured when the after card is at its limit level.
		if (cwafter.isLimitLv)
		{
			strCardLvNow = SolviVik.MsgManager.AddColor(strCardLvNow, SolviVik.SysColor.TYPE.CARD_STAT_LV_LIMIT);
		}
		{
			labelCardExpMax_.text = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_LVUP_EXP", MsgType.ID.MSG_TYPE_SYSTEM);
			labelCardExpMaxNum_.text = cardLvUp_.totalCardExp.ToString();
			labelCardExp_.text = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_LVUP_UNTIL", MsgType.ID.MSG_TYPE_SYSTEM);

			labelCardExpNum_.text = (0 <= cardExpNext) ? cardExpNext.ToString() : SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_STATUS_NONE", MsgType.ID.MSG_TYPE_SYSTEM);

			labelCardLv_.text = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_LVUP_LV", MsgType.ID.MSG_TYPE_SYSTEM);
			labelCardLvNum_.text = strCardLvNow;
			// The max level shown comes from the before card.
			labelCardLvMax_.text = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_LVUP_MAX", MsgType.ID.MSG_TYPE_SYSTEM) + cwbefore.maxLimitLv.ToString();
			// If a level was gained, the old rate belongs to a lower level, so the before gauge
			// drops to 0.
			gaugeCardExpBefore_.value = (cardLvUp_.cwLvUp.lv >= cardLvUp_.cwLvUpAfter.lv) ? cardLvUp_.expRateBefore : 0.0f;
			gaugeCardExpAfter_.value = cardLvUp_.expRateAfter;

		}
	}

	/// <summary>
	/// 生成.
	/// </summary>
	private void CreateUI()
	{
		// Hidden until UpdateOpen shows it, so nothing is visible during INIT.
		goRoot_ = transform.SafeFindChildren("PH_card_levelupselect_root").SafeGetGameObject();
		goRoot_.SetActive(false);

		{
			uiMenuTitle_  = transform.SafeFindChildren("PH_title").SafeGetGameObject().SafeAddComponent<UICommonMenuTitle>();
		}
		{
			// 神器結晶のステータス.
			uiStatusL_ = transform.SafeFindChildren("PH_card_detailL").SafeGetGameObject().SafeAddComponent<UICommonCardStatusL>();
		}

		{
			// 素材の内容
			uiConfirmMatInfo_ = transform.SafeFindChildren("PH_card_mat").SafeGetGameObject().SafeAddComponent<UICardLevelUp_ConfirmMaterialInfo>();
		}

		{
			// 確認の内容.
			Transform trans = transform.SafeFindChildren("levelup_detail");

			if(null != trans)
			{
				labelCardExpMax_    = trans.SafeGetComponentInChildren<UILabel>( "label_maxEXP" );
				labelCardExpMaxNum_ = trans.SafeGetComponentInChildren<UILabel>( "label_maxEXPnum" );
				labelCardExp_       = trans.SafeGetComponentInChildren<UILabel>( "label_EXP" );
				labelCardExpNum_    = trans.SafeGetComponentInChildren<UILabel>( "label_EXPnum" );
				labelCardLv_        = trans.SafeGetComponentInChildren<UILabel>( "label_Lv" );
				labelCardLvNum_     = trans.SafeGetComponentInChildren<UILabel>( "label_Lvnum" );
				labelCardLvMax_     = trans.SafeGetComponentInChildren<UILabel>( "labe_maxLv" );
				gaugeCardExpBefore_ = trans.SafeGetComponentInChildren<UISlider>( "levelup_slider_0" );
				gaugeCardExpAfter_  = trans.SafeGetComponentInChildren<UISlider>( "levelup_slider_1" );
			}
		}
		{
			// The tween starts in the open group; UpdateClose switches it to the close group.
			uiTweenCtrl_ = gameObject.SafeAddComponent<UIPlayTweenCtrlBase>();
			uiTweenCtrl_.SetTweenGroup(UIPlayTweenCtrlBase.GROUP_MODE.MODE_OPEN);	// 開く.
		}
		// Pushes the disabled state to the title and material panel found above.
		isEnableBtn = false;
	}

	/// <summary>
	/// 開始時の初期化.
	/// </summary>
	private void CreateUI_StartInit()
	{
		if (null != uiMenuTitle_)
		{
			string strMsg = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_LVUP_CONFIRM", MsgType.ID.MSG_TYPE_SYSTEM);
			SolviVik.EventBase _eb = new SolviVik.EventBase(
				"BTN_MENU_TITLE",
				new SolviVik.EventBase.EventCB(OnClickCB));
			// A title tap arrives in OnClickCB as "BTN_MENU_TITLE".
			uiMenuTitle_.AddEvent(_eb);
			uiMenuTitle_.SetTextTitle(strMsg);
		}

		if (null != uiStatusL_)
		{
			// The status panel shows the card as it will be after the level up.
			uiStatusL_.Init( cardLvUp_.cwLvUpAfter );
		}

		if (null != uiConfirmMatInfo_)
		{
			// The material panel's BTN_DECIDE and BTN_CANCEL events route into OnClickCB.
			uiConfirmMatInfo_.Init(cardLvUp_, OnClickCB);
		}
		UpdateLvUpDetail();
		isEnableBtn = isEnableBtn_;
	}

	/// <summary>
	/// 通常のイベント.
	/// </summary>
	/// <param name="_e">E.</param>
	private void OnClickCB(SolviVik.EventBase _e)
	{
		// Cancel and the title both return to the selection screen; unknown names are ignored.
		switch (_e.name)
		{
		case "BTN_MENU_TITLE":
			OnClickCB_MenuTitle();
			break;
		case "BTN_DECIDE":
			OnClickCB_Decide();
			break;
		case "BTN_CANCEL":
			OnClickCB_MenuTitle();	//背景のタイトルをタッチしても、キャンセルしてタイトル画面に戻るようにする
			break;
		}
	}

	/// <summary>
	/// メニュータイトルをクリックした.
	/// </summary>
	protected virtual void OnClickCB_MenuTitle()
	{
		//カードレベルアップ選択画面に戻る
		CardEditSubSceneManager.ReqNextSubScene(CardEditSubSceneManager.SUB_SCENE.LEVELUP_SELECT_CARD);
		// Close_ acts only in STAY; the sub-scene request above is made either way.
		Close_();
	}

	/// <summary>
	/// レベルアップボタンをクリックした.
	/// </summary>
	private void OnClickCB_Decide()
	{
		//レベルアップできる状態かどうかをのチェック
		if (!cardLvUp_.IsExec())
		{
			// Three failure messages in order: no base card, then no materials, then otherwise not
			// enough core.
			if(cardLvUp_.cwLvUp == null)	//レベルアップさせる対象のカードがない時のエラー
			{
				string strTitle = SolviVik.MsgManager.GetText("MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
				strTitle = SolviVik.MsgManager.AddColor(strTitle, SolviVik.SysColor.TYPE.RED);
				string strMsg = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_WARNING_NO_BASE", MsgType.ID.MSG_TYPE_SYSTEM);
				UIMessageWindow.Open(UIMessageWindow.BTN_MODE.NONE, strTitle, strMsg, string.Empty, string.Empty);
			}
			else
			if(cardLvUp_.numMaterial <= 0)	//素材に使われているカードが一個もない時のエラー
			{
				string strTitle = SolviVik.MsgManager.GetText("MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
				strTitle = SolviVik.MsgManager.AddColor(strTitle, SolviVik.SysColor.TYPE.RED);
				string strMsg = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_WARNING_NO_MATERIAL", MsgType.ID.MSG_TYPE_SYSTEM);
				UIMessageWindow.Open(UIMessageWindow.BTN_MODE.NONE, strTitle, strMsg, string.Empty, string.Empty);
			}
			else
			{
				string strTitle = SolviVik.MsgManager.GetText("MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
				strTitle = SolviVik.MsgManager.AddColor(strTitle, SolviVik.SysColor.TYPE.RED);
				string strMsg = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_WARNING_NOT_ENOUGH_CORE", MsgType.ID.MSG_TYPE_SYSTEM);
				// Fills the message with the core owned and the core cost.
				strMsg = SolviVik.MsgManager.ReplaceNum(strMsg,new int[] { ItemManager.GetNum(ItemCategoryType.ID.CATE_CORE),cardLvUp_.costCore });
				strMsg = SolviVik.MsgManager.ReplaceColor(strMsg,new UnityEngine.Color32[] {SolviVik.SysColor.GetCol(SolviVik.SysColor.TYPE.RED) });
				UIMessageWindow.Open(UIMessageWindow.BTN_MODE.NONE, strTitle, strMsg, string.Empty, string.Empty);
			}
			return;
		}

		// Asks for confirmation when something would be lost; the answer arrives in
		// OnClick_DecideLevelUp_Confirm and uiInnerID_ keeps the window id meanwhile.
		if (cardLvUp_.IsLvUpWarning()) 
		{
			//レベルアップさせると何かが消失するの警告
			{
				string strTitle = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARDMENU_LEVEL_UP", MsgType.ID.MSG_TYPE_SYSTEM); 
				string strMsg = string.Empty;
				strMsg += SolviVik.MsgManager.GetText("MSG_ID_SYS_WORD_WARNING", MsgType.ID.MSG_TYPE_SYSTEM) + "\n";
				strMsg += ItemManager.GetDisapCheckText(cardLvUp_.GetDisapCheck()) + "\n";
				strMsg += SolviVik.MsgManager.GetText("MSG_ID_SYS_WORD_ARE_YOU_SURE", MsgType.ID.MSG_TYPE_SYSTEM);
				strMsg = SolviVik.MsgManager.AddColor(strMsg, SolviVik.SysColor.TYPE.RED);
				string strBtnL = SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_CANCEL", MsgType.ID.MSG_TYPE_SYSTEM);
				string strBtnR = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_LVUP_BTN_LEVELUP", MsgType.ID.MSG_TYPE_SYSTEM);
				uiInnerID_ = UIMessageWindow.Open(UIMessageWindow.BTN_MODE.TWO, strTitle, strMsg, strBtnL, strBtnR, OnClick_DecideLevelUp_Confirm);
			}
			return;
		}

		//問題なければ、レベルアップ確定処理へ移行
		isEnableBtn = false;
		// Sub-step 1 makes UpdateStay send the request on the next frame.
		step_.subStep = 1;
	}

	/// <summary>
	/// レベルアップボタンの確認でＯＫシャッタンクしたとき.
	/// </summary>
	/// <param name="_e">E.</param>
	private void OnClick_DecideLevelUp_Confirm(SolviVik.EventBase _e)
	{
		// Only the right button (level up) proceeds; any answer clears the window id.
		if (_e.name.Equals(UIMessageWindow.UI_BTN_R_EVENT_NAME))
		{
			isEnableBtn = false;
			step_.subStep = 1;
		}
		uiInnerID_ = -1;
	}
}

}
