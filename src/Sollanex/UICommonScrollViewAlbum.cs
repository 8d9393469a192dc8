/*
 * Album scroll view that builds each entry from a shared card template and styles it by the
 * player's album state for that card. CreateUI finds the template, and CreateUIItem clones it once
 * per card, adding tap and press events. UpdateStatus later relabels each entry and sets its look
 * and whether it can be clicked.
 */
using System;
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	public class UICommonScrollViewAlbum : UICommonScrollView
	{
		private GameObject goUICommonBagCard_ = null;

		//================================================================================
		protected override void CreateUI()
		{
			base.CreateUI();
			// The template is looked up by name under the scene object "ResourceGameObject" and is
			// cloned in CreateUIItem.
			goUICommonBagCard_ = GameObject.Find("ResourceGameObject").transform.SafeFindChildren("UICommonBagCard").SafeGetGameObject();
			return;
		}

		//================================================================================
		// アルバム特有のアイコンセット.
		public void UpdateStatus()
		{
			// Builds the items first if the view has not initialised, so the loop below has
			// entries to visit.
			if (!isInit && null != uiSView_) {
				Start();
			}
			const string STR_TEXT_STATUS_MAIN = "MSG_ID_SYS_CARD_EDIT_NUMBER";
			foreach (UICommonBagCard ucbc in listBagCard_) {
				CardWork cw = ucbc.cw;
				ucbc.strTextStatusMain = MsgManager.GetText(STR_TEXT_STATUS_MAIN) + cw.sortIndex.ToString();
				ucbc.isEnableTextStausMain = true;
				AlbumWork.STATE state = Work.album.GetState(cw.id);
				// OBTAINING shows the card normally, DISCOVERY shows it in grayscale, and any
				// other state hides the card image; only NONE disables tap and press.
				switch (state) {
				case AlbumWork.STATE.OBTAINING:
					ucbc.cardSp.EffectReset();
					break;
				case AlbumWork.STATE.DISCOVERY:
					ucbc.cardSp.EffectGrayscale(true);
					break;
				default:
					ucbc.cardSp.gameObject.SetActive(false);
					break;
				}
				ucbc.isEnableBtnClick = !state.Equals(AlbumWork.STATE.NONE);
				ucbc.isEnableBtnPress = !state.Equals(AlbumWork.STATE.NONE);
			}
			return;
		}

		//================================================================================
		protected override void CreateUIItem(ref GameObject _goLI, int _idx)
		{
			GameObject goL = new GameObject("L_card");
			goL.layer = LayerName.UI;
			_goLI.transform.SafeAddChild(goL);
			goL.transform.SetLocalScaleX(DEFAULT_ITEM_LOC_SCALE);
			goL.transform.SetLocalScaleY(DEFAULT_ITEM_LOC_SCALE);
			GameObject goUICard = GameObjectUtil.SafeInstantiate(goUICommonBagCard_);
			if (null != goUICard) {
				goUICard.SetActive(true);
				goL.transform.SafeAddChild(goUICard);
				UICommonBagCard ucbc = goUICard.AddComponent<UICommonBagCard>();
				ucbc.Init(listCard_[_idx]);
				ucbc.isEnableCardBg			= true;
				ucbc.cardBgType				= CardWork.CARD_TYPE.TYPE_NULL;
				ucbc.isEnableStatus			= true;
				ucbc.isEnableBtn				= true;
				ucbc.isEnableEventLink		= true;
				ucbc.goEventLinkTgt		= goDSView_;
				// The event names match the base screen's OnClickCB, so taps and presses reach its
				// card handlers; with no callback the card gets no events.
				if (null != eventCB_) {
					EventBase e = new EventBase("BTN_BAG_CARD", eventCB_);
					ucbc.AddEvent(e);
				}
				if (null != eventCB_) {
					EventBase e = new EventBase("BTN_BAG_CARD_PRESS", eventCB_);
					ucbc.AddEventPressedClick(e);
				}
				// If the clone fails nothing is added, so UpdateStatus visits only cards that were
				// built.
				listBagCard_.Add(ucbc);
			}
			return;
		}
	}
}
