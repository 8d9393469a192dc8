/*
 * Builds the album's card list from the full card master rather than the player's bag, so every
 * card appears whether owned or not, and counts how many are in the OBTAINING album state. The
 * base class runs StartProc inside CreateUI, so the list and count are ready before Start
 * initialises the scroll view. UpdateList then pushes the count and has UICommonScrollViewAlbum
 * style each card by its album state. A tap, or a press, on an available card opens its status
 * window in album mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	public class UICardAlbum_SelectCard : UICardEdit_SelectCardBase
	{
		private AlbumWork album_ = null;
		/// <summary>
		/// Number of master cards whose album state is OBTAINING, set once in StartProc; e.g. 5
		/// master cards with 2 obtained make the counter read 2 of 5.
		/// </summary>
		private int numObtaining_ = 0;

		//================================================================================
		protected override void UpdateList()
		{
			uiCardCount_.countNow = numObtaining_;
			uiCardCount_.countMax = listBagCard_.Count;
			((UICommonScrollViewAlbum)uiBagCard_).UpdateStatus();
			return;
		}

		//================================================================================
		protected override void StartProc()
		{
			// アルバムデータ作成.
			album_ = Work.album;
			// master ベースで作る.
			int albumObtainingNum = 0;
			List<CardParamData> listCardMaster = CardDataManager.GetCardParamList();
			listBagCard_.Clear();
			foreach (CardParamData workCD in listCardMaster) {
				// Each entry is a new CardWork built from the master card ID with 0 as its second
				// argument, not a card taken from the bag.
				CardWork cw = new CardWork(workCD.cardID, 0);
				listBagCard_.Add(cw);
				if (album_.IsState(cw.id, AlbumWork.STATE.OBTAINING)) {
					++albumObtainingNum;
				}
			}
			// ソート.
			listBagCard_.Sort(CardSort.DispIdx);
			numObtaining_ = albumObtainingNum;
			return;
		}

		//================================================================================
		protected override void CreateUI()
		{
			base.CreateUI();
			if (null != uiCardCount_) {
				uiCardCount_.strText = MsgManager.GetText("MSG_ID_SYS_ALBUM_NUM");
			}
			if (null != uiBtnBagSort_) {
				uiBtnBagSort_.SetTextSort(MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_SORT_NUMBER"));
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
			return _go.AddComponent<UICommonScrollViewAlbum>();
		}

		protected override string strBtnTextTitle	{get{return MsgManager.GetText("MSG_ID_SYS_CARDMENU_ALBUM");}}

		//================================================================================
		protected override void CreateUI_StartInit_SVSize(UICommonScrollView _uiSV)
		{
			// スクロールビュー.
			_uiSV.SetPanelCenterAndSize(0, -60, 640, 820);
			// The album panel is centred at (0, -60) and is 820 tall, against the base default of
			// 660, and the scrollbar is matched to that height.
			_uiSV.SetScrollBarSize(820);
			return;
		}

		//================================================================================
		protected override void OnClickCB_Card(EventBase _e)
		{
			UICommonBagCard uiCard = _e.target as UICommonBagCard;
			if (null == uiCard)	{return;}
			UICardStatusWindowEX.Open(uiCard.cwb, 0f, 0f, UICardStatusWindowEX.MODE.ALBUM);
			GameSound.PlaySE(SoundID.ID.SE_CLICK);
			return;
		}

		//================================================================================
		protected override void OnPressedClickCB_Card(EventBase _e)
		{
			UICommonBagCard uiCard = _e.target as UICommonBagCard;
			if (null == uiCard)	{return;}
			// The window opens only when the "isPressed" parameter is true, and then the press
			// does exactly what a tap does.
			bool isPressed = (bool)_e.GetParam("isPressed");
			if (isPressed) {
				OnClickCB_Card(_e);
			}
			return;
		}
	}
}
