/*
 * Drives the E-Crystal purchase window through the same INIT, OPEN, STAY, CLOSE and END flow,
 * advanced once per frame by Update. Start creates the PurchaseManager service if it is missing
 * and fills the scroll list from the E_CRYSTAL shop list. Tapping an item first checks whether its
 * amount can be added: if not, a limit message is shown; otherwise a confirmation is asked.
 * Confirming sets the BUY substep, which calls PurchaseManager.Purchase and waits for
 * OnPurchasedCB. An over-limit error shows the purchase limit window and then returns to the TOP
 * sub-scene, while other errors show a generic failure message.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	public class UIShopBuyECrystal : UIBase
	{
        private GameObject goRoot_ = null;
        private UICommonMenuTitle uiMenuTitle_ = null;
        private UICommonScrollView_BuyECrystal uiMenu_ = null;
        private UIPlayTweenCtrlBase uiTweenCtrl_ = null;
        private bool isEnableBtn_ = false;

        /// <summary>
        /// Set in CreateUI_StartInit. The "idx" from a list event indexes its listShopItemID.
        /// </summary>
        private ShopListParamData shopList_ = null;
        /// <summary>
        /// Chosen in OnClickCB_GoodsExchange. UpdateStay_Buy reads its shopItemID, so BUY must
        /// follow a selection.
        /// </summary>
        private ShopParamData shopParam_ = null;

        /// <summary>
        /// Holds the ID of the confirmation or error window, or -1 when none is open.
        /// OnExchangeConfirmClickCB resets it.
        /// </summary>
        private int uiInnerID_ = -1;

        private enum STAY_SUB
        {
            STAY = 0,
            BUY,                    // 購入.
            BUY_WAIT,               // 購入待ち.
            BUY_ERROR,              // 購入エラー.
            BUY_ERROR_PURCHASE_LMT, // 購入エラー、年齢確認超え.
        }

        protected override void Awake()
        {
            CreateUI();
        }


        protected override void Start()
        {
            // The service is created only when absent, so later Start calls reuse it.
            if (null == PurchaseManager.service)
            {
                PurchaseManager.Create();
            }

            CreateUI_StartInit();

            step_.step = (int)STEP.INIT;
        }

        public bool isEnableBtn
        {
            get { return isEnableBtn_; }
            set
            {
                if (null != uiMenuTitle_)
                {
                   uiMenuTitle_.isEnableBtn = value;
                }

                if (null != uiMenu_)
                {
                    uiMenu_.isEnable = value;
                }
                isEnableBtn_ = value;
            }
        }


        public void Open()
        {
        }


        public void Close()
        {
            Close_();
        }

        protected override void Close_()
        {
            if (false == step_.IsStep((int)STEP.STAY))
            {
                return;
            }

            isOpened_ = false;
            step_.step = (int)STEP.CLOSE;
            isEnableBtn = false;     // 押下不可.
        }


        protected override void Update()
        {
            switch ((STEP)step_.step)
            {
                case STEP.NOP:
                    break;

                case STEP.INIT:
                    this.UpdateInit();
                    break;

                case STEP.OPEN:
                    this.UpdateOpen();
                    break;

                case STEP.STAY:
                    this.UpdateStay();
                    break;

                case STEP.CLOSE:
                    this.UpdateClose();
                    break;

                case STEP.END:
                    break;
            }
        }


        //-----------------------
        private void UpdateInit()
        {
            // Returns only while both flags are false. Once either is true, the 4-second sub timer
            // runs.
            if (false == GameRootManager.isRun && false == PurchaseManager.isLoaded)
            {
                return;
            }

            // 一定時間待つ.
            if (4.0f > step_.IncSubTime())
            {
                return;
            }

            step_.step = (int)STEP.OPEN;
        }


        private void UpdateOpen()
        {
            if (step_.IsSubStep(0))
            {
                goRoot_.SetActive(true);
                uiTweenCtrl_.SetTweenGroup((int)UICommonPlayTweenCtrl.TWEEN_GROUP.GROUP_OPEN);
                uiTweenCtrl_.Play();
                isClosed_ = false;
                step_.subStep++;
            }

            if (step_.IsSubStep(1))
            {
                if (false == uiTweenCtrl_.isPlaying)
                {
                    isOpened_ = true;
                    // 操作可能に.
                    isEnableBtn = true;
                    // Buttons are enabled as the window enters STAY.
                    step_.step = (int)STEP.STAY;
                }
            }
        }


        private void UpdateStay()
        {
            switch ((STAY_SUB)step_.subStep)
            {
                case STAY_SUB.STAY:
                    break;

                case STAY_SUB.BUY:
                    UpdateStay_Buy();
                    break;

                // BUY_WAIT leaves only through OnPurchasedCB.
                case STAY_SUB.BUY_WAIT:
                    break;

                case STAY_SUB.BUY_ERROR:
                    UpdateStay_BuyError();
                    break;

                case STAY_SUB.BUY_ERROR_PURCHASE_LMT:
                    UpdateStay_BuyError_PurchaseLmt();
                    break;
            }
        }


        private void UpdateClose()
        {
            if (step_.IsSubStep(0))
            {
                uiTweenCtrl_.SetTweenGroup((int)UICommonPlayTweenCtrl.TWEEN_GROUP.GROUP_CLOSE);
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


        //-----------------------
        private void UpdateStay_Buy()
        {
            // 購入する.
            if (true == GameConfig.IS_NET_MODE_ENABLE)
            {
                // The substep switches right away, so the purchase request is sent only once.
                PurchaseManager.Purchase(shopParam_.shopItemID, OnPurchasedCB);
                step_.subStep = (int)STAY_SUB.BUY_WAIT;    // 完了を待つ.
            }
            else
            {
            }
        }


        private void UpdateStay_BuyError()
        {
            if (0 > uiInnerID_)
            {
                // Builds and opens the failure window on the first frame. Later frames poll until
                // it closes, then re-enable the buttons and return to STAY.
                string strMsgTitle = MsgManager.GetText("MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
                strMsgTitle = MsgManager.AddColor(strMsgTitle, SysColor.TYPE.RED);
                string strMsgMain = MsgManager.GetText("MSG_ID_SYS_PURCHASE_FAILED", MsgType.ID.MSG_TYPE_SYSTEM);
                string strMsgBtn = MsgManager.GetText("MSG_ID_SYS_BUTTON_OK", MsgType.ID.MSG_TYPE_SYSTEM);
                uiInnerID_ = UIMessageWindow.Open(UIMessageWindow.BTN_MODE.ONE, strMsgTitle, strMsgMain, strMsgBtn, string.Empty, null);
            }
            else if (UIWindowBase.IsClosed(uiInnerID_))
            {
                uiInnerID_ = -1;

                isEnableBtn = true;     // 操作可能に.
                step_.subStep = (int)STAY_SUB.STAY;
                return;
            }
        }


        private void UpdateStay_BuyError_PurchaseLmt()
        {
            if (0 > uiInnerID_)
            {
                // The limit window opens once. Its close sends the shop to TOP and closes this
                // window.
                uiInnerID_ = UIPurchaseLimitErrorWindow.Open(null);
            }
            else if (UIWindowBase.IsClosed(uiInnerID_))
            {
                uiInnerID_ = -1;

                // サブシーンループ、戻します
                ReturnTop();
                // 本win終わり.
                Close_();
                return;
            }
        }

        private void ReturnTop()
        {
            // サブシーンここまで.
            ShopSubSceneManager.instance.ReqNextSubScene((int)ShopSubSceneManager.SUB_SCENE.TOP);
        }

        //-----------------------
        private void OnClickCB(EventBase _e)
        {
            // Event names not matched here are ignored, and the window stays open.
            switch (_e.name)
            {
                case "BTN_MENU_TITLE":
                    this.OnClickCB_MenuTitle();
                    break;
                case "BTN_GOODS_ECRYSTAL":
                    this.OnClickCB_GoodsExchange(_e);
                    break;
            }
        }

        //--------------------------
        private void OnClickCB_MenuTitle()
        {
            ReturnTop();
            // メニュー自身を閉じる.
            Close_();
        }

        private void OnClickCB_GoodsExchange(EventBase _e)
        {
            // The index comes from the list item's event and selects the shop item ID to load.
            int idx = (int)_e.param["idx"];
            shopParam_ = ShopDataManager.GetShopParam(shopList_.listShopItemID[idx]);

            ItemData goods = shopParam_.shopGoods;
            string cardName = ItemManager.GetCardName(goods.cate, goods.idName);

            // If the amount can't be added, the held TOLL count plus goods.num is compared with
            // the limit to pick the message. Example: holding 900 with a limit of 1000, buying 50
            // gives 950 ≤ 1000 (OVER_E_CRYSTAL2), while buying 200 gives 1100 (OVER_E_CRYSTAL).
            // These windows leave uiInnerID_ and the substep unchanged.
            bool isAddable = ItemManager.IsCalcECrystalEx(goods.idName, goods.num);
            if (false == isAddable)
            {
                if (Work.eCrystal.GetNum(ECrystalWork.ITEM_ID_TOLL) + goods.num <= Work.eCrystal.GetLimit(ECrystalWork.ITEM_ID_TOLL))
                {
                    string strMsgTitle2 = MsgManager.GetText("MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
                    strMsgTitle2 = MsgManager.AddColor(strMsgTitle2, SysColor.TYPE.RED);
                    string strMsgMain2 = MsgManager.GetText("MSG_ID_SYS_OVER_E_CRYSTAL2", MsgType.ID.MSG_TYPE_SYSTEM);
                    UIMessageWindow.Open(UIMessageWindow.BTN_MODE.NONE, strMsgTitle2, strMsgMain2, string.Empty, string.Empty, true, true, null);
                }
                else
                {
                    string strMsgTitle2 = MsgManager.GetText("MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
                    strMsgTitle2 = MsgManager.AddColor(strMsgTitle2, SysColor.TYPE.RED);
                    string strMsgMain2 = MsgManager.GetText("MSG_ID_SYS_OVER_E_CRYSTAL", MsgType.ID.MSG_TYPE_SYSTEM);
                    UIMessageWindow.Open(UIMessageWindow.BTN_MODE.NONE, strMsgTitle2, strMsgMain2, string.Empty, string.Empty, true, true, null);
                }
            }
            else
            {
                string strMsgTitle = MsgManager.GetText("MSG_ID_SYS_SHOP_MENU_BUY_EC", MsgType.ID.MSG_TYPE_SYSTEM);
                string strMsgMain = MsgManager.GetText("MSG_ID_SYS_SHOP_CHECK_PURCHASE", MsgType.ID.MSG_TYPE_SYSTEM);
                string price = MsgReplaceManager.GetPrice(shopParam_);
                // The name placeholders are filled with the item name and the price string, in
                // that order.
                strMsgMain = MsgManager.ReplaceName(strMsgMain, new string[] { shopParam_.shopItemName, price });

                string strMsgBtnL = MsgManager.GetText("MSG_ID_SYS_BUTTON_CANCEL", MsgType.ID.MSG_TYPE_SYSTEM);
                string strMsgBtnR = MsgManager.GetText("MSG_ID_SYS_SHOP_BUY", MsgType.ID.MSG_TYPE_SYSTEM);
                // The confirmation's ID is stored; its callback resets the ID and decides the next
                // substep.
                uiInnerID_ = UIMessageWindow.Open(UIMessageWindow.BTN_MODE.TWO, strMsgTitle, strMsgMain, strMsgBtnL, strMsgBtnR, OnExchangeConfirmClickCB);
            }
        }


        private void OnExchangeConfirmClickCB(EventBase _e)
        {
            uiInnerID_ = -1;
            // Only the right-hand button, which is the buy button, disables the buttons and enters
            // BUY. Any other event re-enables them and returns to STAY.
            if (_e.name.Equals(UIMessageWindow.UI_BTN_R_EVENT_NAME))
            {
                // 交換予定.
                isEnableBtn = false;
                step_.subStep = (int)STAY_SUB.BUY;  // 交換処理へ.
                return;
            }

            isEnableBtn = true;     // 操作可能に.
            step_.subStep = (int)STAY_SUB.STAY;
        }

        //-----------------------
        private void OnPurchasedCB(PurchaseResult _result)
        {
            if (true == _result.isError)
            {
                // A cancel returns quietly to STAY. An over-limit error goes to the limit window,
                // and any other error goes to the generic failure window.
                if (true == _result.error.Equals(ErrorID.ID.ERR_ID_SVR_PURCHASE_CANCELED))
                {
                    isEnableBtn = true;     // 操作可能に.
                    step_.subStep = (int)STAY_SUB.STAY;   // キャンセル.
                }
                else if(true == _result.error.Equals(ErrorID.ID.ERR_ID_SVR_PURCHASE_OVER))
                {
                    step_.subStep = (int)STAY_SUB.BUY_ERROR_PURCHASE_LMT;  // 年齢確認表示へ.
                }
                else
                {
                    step_.subStep = (int)STAY_SUB.BUY_ERROR;    // エラー表示へ.
                }
                return;
            }
            // On success, the buttons are re-enabled and the window stays open for further
            // purchases.
            isEnableBtn = true;     // 操作可能に.
            step_.subStep = (int)STAY_SUB.STAY;
        }


        //-----------------------
        private void CreateUI()
        {
            //-----------
            goRoot_ = transform.SafeFindChildren("PH_common_slider_root2").SafeGetGameObject();
            // Hidden until UpdateOpen shows it.
            goRoot_.SetActive(false);

            // タイトル.
            uiMenuTitle_ = transform.SafeFindChildren("PH_title").SafeGetGameObject().SafeAddComponent<UICommonMenuTitle>();

            // リスト.
            uiMenu_ = transform.SafeFindChildren("PH_drag_scroll_view2").SafeGetGameObject().SafeAddComponent<UICommonScrollView_BuyECrystal>();
            // Initは別途.

            // tween制御
            uiTweenCtrl_ = this.gameObject.SafeAddComponent<UIPlayTweenCtrlBase>();
            uiTweenCtrl_.SetTweenGroup((int)UICommonPlayTweenCtrl.TWEEN_GROUP.GROUP_OPEN);

            // Buttons start disabled and are enabled after the open tween.
            isEnableBtn = false;     // 押下不可.
        }

        //-----------------------
        private void CreateUI_StartInit()
        {
            if (null != uiMenuTitle_)
            {
                var param = new EventBase("BTN_MENU_TITLE", OnClickCB);
                uiMenuTitle_.AddEvent(param);

                uiMenuTitle_.SetTextTitle(MsgManager.GetText("MSG_ID_SYS_SHOP_MENU_BUY_EC", MsgType.ID.MSG_TYPE_SYSTEM));
            }

            if(null != uiMenu_)
            {
                shopList_ = ShopDataManager.GetShopListParam(ShopType.ID.E_CRYSTAL);
                // Cells are 500x140; the panel is centered at (0, -30) with size 640x850, and the
                // scroll bar is 820 long.
                uiMenu_.Init(500, 140, shopList_, OnClickCB);
                uiMenu_.SetPanelCenterAndSize(0, -30, 640, 850);
                uiMenu_.SetScrollBarSize(820);
            }

            // Reapplies the cached state now that the list and title are configured.
            isEnableBtn = isEnableBtn_;
        }
    }
}
