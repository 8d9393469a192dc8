/*
 * Card-selling tab of the card edit scene, built on a shared card-selection base. It loads the
 * bag's cards and items sorted by CardSort.Obtain, toggles cards in and out of the sell list on
 * click, and refuses cards that are in a deck, equipped or locked. The decide button opens a
 * confirmation with the sell count and core total. Confirming disables the buttons and sets
 * sub-step 1; UpdateStay then sends the request and waits at sub-step 2 until OnSellCB answers. At
 * sub-step 3 it moves to the top sub-scene, while an error re-enables the buttons and resets the
 * sub-step to 0.
 */
using UnityEngine;

namespace Sollanex
{
    /// <summary>
    /// カード編集シーン.カード選択タブ.
    /// </summary>
    public class UICardSell_SelectCard : UICardEdit_SelectCardBase
    {
        /// <summary>
        /// Sell summary panel made in CreateUI; it stays null if its placeholder is missing, so
        /// every use is null-checked.
        /// </summary>
        private UICardSell_SellCardInfo uiSellInfo_ = null;

        /// <summary>
        /// Holds the id returned by UIMessageWindow.Open for the open confirmation; reset to -1
        /// once it is answered.
        /// </summary>
        private int uiInnerID_ = -1;    // 売却重複対策

        /// <summary>
        /// Bag used by UpdateList for the count display; it stays null until FromBag runs.
        /// </summary>
        private BagWork bag_ = null;

        protected override void SetEnableBtn(bool _isEnable)
        {
            // Base buttons and the sell panel are enabled or disabled together.
            base.SetEnableBtn(_isEnable);
            if( null != uiSellInfo_ )
            {
                uiSellInfo_.isEnableBtn = _isEnable;
            }
        }
        
        protected override void UpdateList()
        {
            // Needs FromBag to have run first, since bag_ starts null.
            uiCardCount_.countNow = bag_.bagCount;
            uiCardCount_.countMax = bag_.bagCountLimit;

            // Only lists whose locator is active are refreshed; the casts hold because
            // CreateUI_SafeAddComponentSV creates UICommonScrollViewSell views.
            if (goLocBagCard_.activeSelf)
            {
                ((UICommonScrollViewSell)uiBagCard_).UpdateStatusPhantom();
            }
            if (goLocBagItem_.activeSelf)
            {
                ((UICommonScrollViewSell)uiBagItem_).UpdateStatusItem();
            }
        }

        protected override void StartProc()
        {
            FromBag();
        }

        private void FromBag()
        {
            bag_ = Work.bag;
            // Fills the inherited lists that the base class uses to build the scroll views.
            listBagCard_ = Work.bag.GetAllCard();
            listBagItem_ = Work.bag.GetAllItem();
            listBagCard_.Sort(CardSort.Obtain);
            listBagItem_.Sort(CardSort.Obtain);
        }

        protected override void UpdateStay()
        {
            // Sell sequence: 1 sends, 2 idles while the request is pending, and 3 leaves the tab;
            // OnSellCB is what moves 2 to 3.
            if (step_.IsSubStep(1))
            {
                UpdateSellStart();
            }
            if (step_.IsSubStep(2))
            {
            }
            if (step_.IsSubStep(3))
            {
                UpdateSellEnd();
            }
        }

        private void UpdateSellStart()
        {
            // With net mode off nothing is sent and subStep stays 1, so this check repeats every
            // frame.
            if (GameConfig.IS_NET_MODE_ENABLE)
            {
                SolviVik.NetworkManager.Request_Sell(Work.cardEdit.cardSell.ToSellRequest(), OnSellCB);
                // Advancing right after sending means the request is issued only once.
                step_.subStep++;
            }
        }
        private void UpdateSellEnd()
        {
            // Leaves for the top sub-scene and closes this tab after a successful sale.
            CardEditSubSceneManager.ReqNextSubScene(CardEditSubSceneManager.SUB_SCENE.TOP);
            Close_();
        }

        private void OnSellCB(SolviVik.BaseReceiver _result)
        {
            // On error the sell list is kept, the buttons come back and the sequence returns to
            // idle at 0.
            if( _result.isError )
            {
                isEnableBtn = true;
                step_.subStep = 0;
                return;
            }
            // Success moves 2 to 3, so the next UpdateStay call runs UpdateSellEnd.
            ++step_.subStep;
        }
        
        /// <summary>
        /// UI部品を作成.
        /// </summary>
        protected override void CreateUI()
        {
            // The sell panel is set up before base.CreateUI, and its button events are routed into
            // this class's OnClickCB.
            GameObject goSell = transform.SafeFindChildren("PH_card_window_sell").SafeGetGameObject();
            if (null != goSell)
            {
                uiSellInfo_ = goSell.SafeAddComponent<UICardSell_SellCardInfo>();
                uiSellInfo_.Init(OnClickCB);
                goSell.SetActive(true);
            }
            base.CreateUI();
            EnableListPhantom();  // スクロールビューに関しては、ここでリストを作る必要がある
        }

        protected override UICommonScrollView CreateUI_SafeAddComponentSV(GameObject _go)
        {
            if (null == _go)
            {
                return null;
            }
            // Creates the sell-specific scroll view that UpdateList later casts to.
            return _go.AddComponent<UICommonScrollViewSell>();
        }

        protected override string strBtnTextTitle
        {
            get
            {
                return SolviVik.MsgManager.GetText("MSG_ID_SYS_CARDMENU_SELL", MsgType.ID.MSG_TYPE_SYSTEM);
            }
        }

        /// <summary>
        /// クリック時のコールバック.
        /// </summary>
        protected override void OnClickCB(SolviVik.EventBase _e)
        {
            // Base handling runs for every event first; the three names below add sell behavior on
            // top.
            base.OnClickCB(_e);
            switch (_e.name)
            {
                case "BTN_SELL_DECIDE":
                    OnClickCB_SellDecide(_e);
                    break;
                case "BTN_SELL_CLEAR":
                    OnClickCB_SellClear(_e);
                    break;
                case "BTN_UI_FADE":
                    OnClickCB_DetailFade(_e);
                    break;
            }
        }

        /// <summary>
        /// [CB]カードクリック.
        /// </summary>
        protected override void OnClickCB_Card(SolviVik.EventBase _e)
        {
            // 押されたカードを調べる.
            UICommonBagCard _uiBagCard = _e.target as UICommonBagCard;
            if (null == _uiBagCard)
            {
                return;
            }

            // A non-negative Find result means the card is already queued, so clicking it again
            // takes it off the list.
            if (0 <= Work.cardEdit.cardSell.Find(_uiBagCard.cwb))
            {
                // 売却済みの場合は売却解除を行う.
                Work.cardEdit.cardSell.RemoveSell(_uiBagCard.cwb);
                UpdateList();
                GameSound.PlaySE(SoundID.ID.SE_SELECT_CARD);
            }
            else if (Work.cardEdit.cardSell.IsAddSell(_uiBagCard.cwb))
            {
                // ロック.装着中チェック.
                CardWork _cw = _uiBagCard.cw;
                // Checks run in order: in any deck, then equipped, then locked; only a card that
                // passes all three is added.
                if ((null != _cw) && Work.bag.IsExistAnyDeck(_cw.innerID))
                {
                    string _title = SolviVik.MsgManager.GetText("MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
                    _title = SolviVik.MsgManager.AddColor(_title, SolviVik.SysColor.TYPE.RED);
                    string _str = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_WARNING_INDECK", MsgType.ID.MSG_TYPE_SYSTEM);
                    UIMessageWindow.Open(UIMessageWindow.BTN_MODE.NONE, _title, _str, string.Empty, string.Empty, true, true);
                    GameSound.PlaySE(SoundID.ID.SE_SELECT_CARD);
                }
                else
                {
                // 装着中の武器カードの売却ができないためメッセージを出す
                ItemWork _iw = _uiBagCard.iw;
                // Equipped items are refused with a red-titled message and no change to the list.
                if (( null != _iw )&& _iw.isEquip())
                {
                    string _title = SolviVik.MsgManager.GetText("MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
                    _title = SolviVik.MsgManager.AddColor(_title, SolviVik.SysColor.TYPE.RED);
                    string _str = "(メッセージ未対応)装備されているカードは売却できません";
                    UIMessageWindow.Open(UIMessageWindow.BTN_MODE.NONE, _title, _str, string.Empty, string.Empty, true, true);
                    GameSound.PlaySE(SoundID.ID.SE_SELECT_CARD);
                }else if( _uiBagCard.cwb.isLock)
                {		// ロックの場合の処理
                    string _title = SolviVik.MsgManager.GetText("MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
                    _title = SolviVik.MsgManager.AddColor(_title, SolviVik.SysColor.TYPE.RED);
                    string _str = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_WARNING_LOCKED", MsgType.ID.MSG_TYPE_SYSTEM);
                    UIMessageWindow.Open(UIMessageWindow.BTN_MODE.NONE, _title, _str, string.Empty, string.Empty, true, true);
                    GameSound.PlaySE(SoundID.ID.SE_SELECT_CARD);
                }
                else
                {
                    // 未売却の場合は売却する.
                    Work.cardEdit.cardSell.AddSell(_uiBagCard.cwb);
                    UpdateList();
                    GameSound.PlaySE(SoundID.ID.SE_SELECT_CARD);
                }
                }
            }
            else if (Work.cardEdit.cardSell.IsFull())
            {
                // メッセージウィンドウを出す.
                string _title = SolviVik.MsgManager.GetText("MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
                _title = SolviVik.MsgManager.AddColor(_title, SolviVik.SysColor.TYPE.RED);
                string _str = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_WARNING_CANT_SELECT", MsgType.ID.MSG_TYPE_SYSTEM);
                UIMessageWindow.Open(UIMessageWindow.BTN_MODE.NONE, _title, _str, string.Empty, string.Empty, true, true);
                GameSound.PlaySE(SoundID.ID.SE_SELECT_CARD);
            }
        }

        /// <summary>
        /// [CB]ボタンクリック：売却画面へ.
        /// </summary>
        private void OnClickCB_SellDecide(SolviVik.EventBase _e)
        {
            // IsExec false means nothing is queued, and an error window is shown instead of the
            // confirmation.
            if (Work.cardEdit.cardSell.IsExec())
            {
                string _title = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARDMENU_SELL", MsgType.ID.MSG_TYPE_SYSTEM);

                // 売却の確認文を作る.
                string _str = string.Empty;
                // The warning lines are colored red as one block first, and the normal info text
                // is appended after it uncolored.
                if (Work.cardEdit.cardSell.IsSellWarning())
                {
                    _str += SolviVik.MsgManager.GetText("MSG_ID_SYS_WORD_WARNING", MsgType.ID.MSG_TYPE_SYSTEM) + "\n";
                    _str += ItemManager.GetDisapCheckText(Work.cardEdit.cardSell.GetDisapCheck()) + "\n";
                    _str = SolviVik.MsgManager.AddColor(_str, SolviVik.SysColor.TYPE.RED);
                }
                _str += SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_SALE_INFO_TEXT", MsgType.ID.MSG_TYPE_SYSTEM);
                // ReplaceName fills in the number of cards and the core total, in that order.
                _str = SolviVik.MsgManager.ReplaceName(_str, Work.cardEdit.cardSell.numSell.ToString(), Work.cardEdit.cardSell.sellCore.ToString());

                string _labelL = SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_CANCEL", MsgType.ID.MSG_TYPE_SYSTEM);
                string _labelR = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARDMENU_SELL", MsgType.ID.MSG_TYPE_SYSTEM);
                // Left is Cancel and right is Sell; OnClickCB_SellConfirm proceeds only for the
                // right button.
                uiInnerID_ = UIMessageWindow.Open(UIMessageWindow.BTN_MODE.TWO, _title, _str, _labelL, _labelR, OnClickCB_SellConfirm);
            }
            else
            {
                // 売却対象無しの場合.
                // メッセージウィンドウを出す.
                string _title = SolviVik.MsgManager.GetText("MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
                _title = SolviVik.MsgManager.AddColor(_title, SolviVik.SysColor.TYPE.RED);
                string _str = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_WARNING_NO_SELL", MsgType.ID.MSG_TYPE_SYSTEM);
                UIMessageWindow.Open(UIMessageWindow.BTN_MODE.NONE, _title, _str, string.Empty, string.Empty, true, true);
            }
        }

        /// <summary>
        /// [CB]ボタンクリック：売却確認.
        /// </summary>
        private void OnClickCB_SellConfirm(SolviVik.EventBase _e)
        {
            // Any other button just closes the flow by clearing the stored window id.
            if (_e.name.Equals(UIMessageWindow.UI_BTN_R_EVENT_NAME))
            {
                // 売却プロセスへ.
                isEnableBtn = false;
                // Buttons are disabled before the sale starts so clicks can't change the list
                // while the request is running.
                step_.subStep = 1;
            }
            uiInnerID_ = -1;
        }

        /// <summary>
        /// [CB]カード長押し.
        /// </summary>
        protected override void OnPressedClickCB_Card(SolviVik.EventBase _e)
        {
            // イベントパラメータを取得.
            // 押されたカードを調べる.
            UICommonBagCard _uiBagCard = _e.target as UICommonBagCard;
            if (null == _uiBagCard)
            {
                return;
            }

            // Only the press start (true) opens the detail window; the release is ignored.
            bool isPressed = (bool)_e.GetParam("isPressed");
            if (isPressed)
            {
                // The detail window reports back through OnClickCB, which is how BTN_UI_FADE
                // reaches this class.
                UICardStatusWindowEX.Open(_uiBagCard.cwb, 0.0f, 0.0f, UICardStatusWindowEX.MODE.BAG, OnClickCB);
                GameSound.PlaySE(SoundID.ID.SE_CLICK);
            }
        }
        
        /// <summary>
        /// [CB]ボタンクリック：クリア.
        /// </summary>
        private void OnClickCB_SellClear(SolviVik.EventBase _e)
        {
            // Init empties the sell list, then the lists are redrawn without any queued cards.
            Work.cardEdit.cardSell.Init();
            UpdateList();
        }

        /// <summary>
        /// [CB]ボタンクリック：表持カードの詳細演出を閉じる.
        /// </summary>
        private void OnClickCB_DetailFade(SolviVik.EventBase _e)
        {
            CardWork_Base _cw = _e.GetParam("cardWork") as CardWork_Base;
            if( null != _cw )
            {
                // A card that is locked and still queued is removed when the detail view closes,
                // so a locked card never stays in the sell list.
                if( _cw.isLock && 0 <= Work.cardEdit.cardSell.Find(_cw) )
                {
                    Work.cardEdit.cardSell.RemoveSell(_cw);
                }
            }
            // The lists are redrawn even when the event carries no card parameter.
            UpdateList();
        }
    }
}
