/*
 * Lets the player edit the bag's selected deck set by toggling bag cards in and out of it, and
 * saves the result when the screen closes. StartProc reads the bag and the deck for that set and
 * hooks the common menu. EndProc writes the deck back and sends it to the server, but only when it
 * is valid. Card taps, the deck panel's clear and decide buttons and the menu title all arrive
 * through OnClickCB. Every change to deck_ is followed by re-initialising the deck panel and
 * calling UpdateList, so counts, cost and bag marks stay in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	public class UICardEditDeck_SelectCard : UICardEdit_SelectCardBase
	{
		/// <summary>
		/// Component added on "PH_card_window_deck" before base.CreateUI runs, so the base's
		/// closing enable pass already reaches it through the SetEnableBtn override.
		/// </summary>
		private UICardEditDeck_SelectCardDeck uiBagDeck_ = null;

		private BagWork bag_ = null;
		/// <summary>
		/// Deck being edited, taken from GetCloneDeck; changes reach the bag only through SetDeck
		/// in ToBag.
		/// </summary>
		private DeckWork deck_ = null;

		/// <summary>
		/// Stays -1 until FromBag reads the bag's selected set, and ToBag skips saving while it is
		/// negative.
		/// </summary>
		private int selectDeckSet_ = -1;

		//================================================================================
		protected override void SetEnableBtn(bool _isEnable)
		{
			base.SetEnableBtn(_isEnable);
			if (null != uiBagDeck_) {
				uiBagDeck_.isEnableBtn = _isEnable;
			}
			return;
		}

		//================================================================================
		protected override void UpdateList()
		{
			uiCardCount_.countNow = bag_.bagCount;
			uiCardCount_.countMax = bag_.bagCountLimit;
			uiCardCost_.costNow = deck_.totalCost;
			uiCardCost_.costMax = deck_.limitCost;
			((UICommonScrollViewBag)uiBagCard_).UpdateStatus(deck_);
			return;
		}

		//================================================================================
		protected override void StartProc()
		{
			// While this screen is open the common menu consults OnCommonMenuIntrCB, which blocks
			// it when the deck is invalid; EndProc removes the hook.
			UICommonMenu.SetInterCB(OnCommonMenuIntrCB);
			FromBag();
			return;
		}

		//================================================================================
		protected override void EndProc()
		{
			ToBag();
			UICommonMenu.SetInterCB(null);
			return;
		}

		//================================================================================
		private void FromBag()
		{
			bag_ = Work.bag;
			listBagCard_ = bag_.GetAllCard();
			listBagCard_.Sort(CardSort.Obtain);
			selectDeckSet_ = Work.bag.selectDeckSet;
			deck_ = Work.bag.GetCloneDeck(selectDeckSet_);
			return;
		}

		//================================================================================
		private void ToBag()
		{
			// An invalid deck is neither stored with SetDeck nor sent to the server.
			if (0 <= selectDeckSet_ && deck_.isValidDeck) {
				Work.bag.SetDeck(deck_, selectDeckSet_);
				List<DeckInfoConverter> listDic = new List<DeckInfoConverter>();
				listDic.Add(Work.bag.ToDeckInfoConverter(selectDeckSet_));
				// The request takes a list; here it holds only the converted info for the edited
				// set.
				NetworkManager.Request_UpdateDeck(selectDeckSet_, listDic);
			}
			return;
		}

		//================================================================================
		protected override void CreateUI()
		{
			GameObject goL = this.transform.SafeFindChildren("PH_card_window_deck").SafeGetGameObject();
			if (null != goL) {
				uiBagDeck_ = goL.AddComponent<UICardEditDeck_SelectCardDeck>();
				goL.SetActive(true);
			}

			base.CreateUI();
			if (null != goLocCardCost_) {
				goLocCardCost_.SetActive(true);
			}
			if (null != goLocBtnBagItem_) {
				goLocBtnBagItem_.SetActive(false);
			}
			if (null != goLocBagCard_) {
				goLocBagCard_.SetActive(true);
			}
			return;
		}

		//================================================================================
		protected override UICommonScrollView CreateUI_SafeAddComponentSV(GameObject _go)
		{
			if (null == _go) {return null;}
			return _go.AddComponent<UICommonScrollViewBag>();
		}

		//================================================================================
		protected override void CreateUI_StartInit()
		{
			base.CreateUI_StartInit();
			if (null != uiBagDeck_) {
				// Runs after base initialisation has set up the scroll views and the first
				// UpdateList; the panel receives deck_ and OnClickCB as its callback.
				uiBagDeck_.Init(deck_, OnClickCB);
			}
			return;
		}

		protected override string strBtnTextTitle	{get{return MsgManager.GetText("MSG_ID_SYS_CARDMENU_DECK");}}

		//================================================================================
		protected override void OnClickCB(EventBase _e)
		{
			base.OnClickCB(_e);
			// Base dispatch runs first for the shared names; the panel's decide button then reuses
			// the menu-title path, so both share the validity check.
			switch (_e.name) {
			case "BTN_DECK_CLEAR":  OnClick_DeckClear   (_e); break;
			case "BTN_DECK_DECIDE": OnClickCB_MenuTitle (_e); break;
			default: break;
			}
			return;
		}

		//================================================================================
		protected override void OnClickCB_MenuTitle(EventBase _e)
		{
			// Unlike the base, which returns to TOP, leaving is refused with a warning while the
			// deck is invalid; otherwise the screen goes to deck selection.
			if (!deck_.isValidDeck) {
				OpenWarningInvalidDeck();
				return;
			}
			CardEditSubSceneManager.ReqNextSubScene(CardEditSubSceneManager.SUB_SCENE.DECK_SELECT_DECK);
			Close_();
			return;
		}

		//================================================================================
		protected override void OnClickCB_Card(EventBase _e)
		{
			UICommonBagCard uiCard = _e.target as UICommonBagCard;
			if (null == uiCard)	{return;}
			CardWork cw = uiCard.cwb as CardWork;
			// Find gives a negative index for a card not in the deck, so a tap adds it, subject to
			// IsAdd, while a tap on a card already in the deck removes it.
			if (0 > deck_.Find(cw)) {
				if (deck_.IsAdd(cw)) {
					deck_.Add(cw);
					GameSound.PlaySE(SoundID.ID.SE_SELECT_CARD);
				} else {
					const string STR_ERROR_TITLE	= "MSG_ID_SYS_ERROR_TITLE";
					string strTitle = MsgManager.GetText(STR_ERROR_TITLE);
					strTitle = MsgManager.AddColor(strTitle, SysColor.TYPE.RED);
					const string STR_ERROR_TXT		= "MSG_ID_SYS_CARD_WARNING_DECK_CARD_OVER";
					string strTxt = MsgManager.GetText(STR_ERROR_TXT);
					UIMessageWindow.Open(UIMessageWindow.BTN_MODE.NONE, strTitle, strTxt, string.Empty, string.Empty);
					GameSound.PlaySE(SoundID.ID.SE_SELECT_CARD);
				}
			} else {
				deck_.Remove(cw);
				GameSound.PlaySE(SoundID.ID.SE_SELECT_CARD);
			}
			// Runs after every branch, including a refused add, so the panel and counters redraw
			// from deck_.
			uiBagDeck_.Init(deck_, OnClickCB);
			UpdateList();
			return;
		}

		//================================================================================
		protected override void OnPressedClickCB_Card(EventBase _e)
		{
			UICommonBagCard uiCard = _e.target as UICommonBagCard;
			if (null == uiCard)	{return;}
			bool isPressed = (bool)_e.GetParam("isPressed");
			if (isPressed) {
				// A press opens the status window in bag mode and passes OnClickCB as its
				// callback.
				UICardStatusWindowEX.Open(uiCard.cwb, 0f, 0f, UICardStatusWindowEX.MODE.BAG, OnClickCB);
				GameSound.PlaySE(SoundID.ID.SE_CLICK);
			}
			return;
		}

		//================================================================================
		private void OnClick_DeckClear(EventBase _e)
		{
			// Re-initialises the deck with its current leader and guild indices, so only the other
			// cards are cleared.
			deck_.Init(deck_.idxLeader, deck_.idxGuild);
			uiBagDeck_.Init(deck_, OnClickCB);
			UpdateList();
			return;
		}

		//================================================================================
		private bool OnCommonMenuIntrCB()
		{
			// With no deck loaded the menu is never blocked.
			if (null == deck_) { return true; }
			bool isSelect = deck_.isValidDeck;
			if (!isSelect) {
				OpenWarningInvalidDeck();
			}
			return isSelect;
		}

		//================================================================================
		private void OpenWarningInvalidDeck()
		{
			const string STR_ERROR_TITLE	= "MSG_ID_SYS_ERROR_TITLE";
			const string STR_ERROR_LEADER	= "MSG_ID_SYS_CARD_WARNING_DECK_SELECT_LEADER";
			const string STR_ERROR_COST		= "MSG_ID_SYS_CARD_WARNING_DECK_COST_OVER";

			// A missing leader is reported first, and the cost warning shows only when a leader
			// exists. For the cost case, ReplaceNum puts the total and the limit into the text,
			// e.g. 120 and 100, and the text is then tinted red. If neither check holds, no window
			// opens.
			if (!deck_.isExistLeaderCard) {
				string strTitle = MsgManager.GetText(STR_ERROR_TITLE);
				strTitle = MsgManager.AddColor(strTitle, SysColor.TYPE.RED);
				string strTxt = MsgManager.GetText(STR_ERROR_LEADER);
				UIMessageWindow.Open(UIMessageWindow.BTN_MODE.NONE, strTitle, strTxt, string.Empty, string.Empty);
			} else
			if (deck_.IsCostOver()) {
				string strTitle = MsgManager.GetText(STR_ERROR_TITLE);
				strTitle = MsgManager.AddColor(strTitle, SysColor.TYPE.RED);
				string strTxt = MsgManager.GetText(STR_ERROR_COST);
				strTxt = MsgManager.ReplaceNum(strTxt, deck_.totalCost, deck_.limitCost);
				strTxt = MsgManager.ReplaceColor(strTxt, SysColor.GetCol(SysColor.TYPE.RED));
				UIMessageWindow.Open(UIMessageWindow.BTN_MODE.NONE, strTitle, strTxt, string.Empty, string.Empty);
			}
			return;
		}
	}
}
