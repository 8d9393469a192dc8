/*
 * Drives the shop's age-check window through INIT, OPEN, STAY, CLOSE and END, advanced once per
 * frame by Update. INIT waits until GameRootManager runs and 4 seconds of sub time pass. OPEN
 * shows the root, plays the open tween and then enables the buttons. In STAY, the title and
 * lowest-age buttons return to the TOP sub-scene, while the other age buttons store a purchase
 * limit and enter AGE_VERIFY. AGE_VERIFY either requests SHOP_BUY_ECRYSTAL or shows the limit
 * error window before returning, and Close_ acts only from STAY.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	public class UIShopAgeVerification : UIBase
	{
        private GameObject goRoot_ = null;
        private UICommonMenuTitle uiMenuTitle_ = null;
        private UICommonAgeVerification uiAgeVeri_ = null;
        private UIPlayTweenCtrlBase uiTweenCtrl_ = null;
        /// <summary>
        /// Cached enable state. The setter pushes it to the title and age views, and
        /// CreateUI_StartInit reapplies it once those views are configured.
        /// </summary>
        private bool isEnableBtn_ = false;
        /// <summary>
        /// Set by ToVerify. UpdateStayAgeVerify reads its purchaseLimitID, so AGE_VERIFY must be
        /// entered through ToVerify.
        /// </summary>
        private PurchaseLimitParam paramPurchaseLimit_ = null;

        /// <summary>
        /// ID of the nested error window; -1 means none is open. UpdateStayAgeVerifyError uses this
        /// to open the window once and then poll it.
        /// </summary>
        private int uiInnerID_ = -1;

        /// <summary>
        /// Substates of STAY, held in step_.subStep. STAY must stay 0 because UpdateOpen resets
        /// subStep to 0 on entering STAY.
        /// </summary>
        private enum STAY_SUB
        {
            STAY = 0,
            AGE_VERIFY,                 // 年齢確認.
            AGE_VERIFY_WAIT,            // 年齢確認、待ち中.
            AGE_VERIFY_ERROR,           // 年齢確認、エラー.
        }


        /// <summary>
        /// Builds the references and hides the root, so nothing shows until OPEN.
        /// </summary>
        protected override void Awake()
        {
            CreateUI();
        }


        protected override void Start()
        {
            CreateUI_StartInit();

            // Open calls Start directly, so opening restarts from INIT after the texts and events
            // are set.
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
                if (null != uiAgeVeri_)
                {
                    uiAgeVeri_.isEnableBtn = value;
                }
                isEnableBtn_ = value;
            }
        }

        public void Open()
        {
            Start();
        }


        public void Close()
        {
            Close_();
        }

        protected override void Close_()
        {
            // Requests outside STAY are ignored, so calls made during INIT, the tweens or after
            // END do nothing.
            if (false == step_.IsStep((int)STEP.STAY))
            {
                return;
            }

            isOpened_ = false;
            step_.step = (int)STEP.CLOSE;
            // Buttons are disabled at once so no click arrives during the close tween.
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
            // Nothing is counted until GameRootManager runs. After that, IncSubTime accumulates
            // and the window moves to OPEN once it reaches 4 seconds.
            if (false == GameRootManager.isRun)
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
                // The root becomes visible only on this first OPEN frame. Substep 1 then polls the
                // tween each frame.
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
                    step_.step = (int)STEP.STAY;
                    // Without this reset, the leftover substep value 1 would equal AGE_VERIFY and
                    // start a check with no limit chosen.
                    step_.subStep = 0;
                }
            }
        }


        private void UpdateStay()
        {
            // AGE_VERIFY_WAIT does nothing each frame; only OnConfirmAgeCB moves it on.
            switch ((STAY_SUB)step_.subStep)
            {
                case STAY_SUB.STAY:
                    break;

                case STAY_SUB.AGE_VERIFY:
                    UpdateStayAgeVerify();
                    break;

                case STAY_SUB.AGE_VERIFY_WAIT:
                    break;

                case STAY_SUB.AGE_VERIFY_ERROR:
                    UpdateStayAgeVerifyError();
                    break;
            }
        }


        private void UpdateClose()
        {
            if (step_.IsSubStep(0))
            {
                // Closing uses the same two phases as opening: start the tween, then wait for it
                // to stop.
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
                    // In END, Update does nothing more; isClosed_ reports that closing has
                    // finished.
                    step_.step = (int)STEP.END;
                }
            }
        }


        //-----------------------
        private void UpdateStayAgeVerify()
        {
            if (true == GameConfig.IS_NET_MODE_ENABLE)
            {
                // The substep moves to WAIT right away, so the request is sent only once.
                PurchaseManager.ConfirmAge(paramPurchaseLimit_.purchaseLimitID, OnConfirmAgeCB);
                step_.subStep = (int)STAY_SUB.AGE_VERIFY_WAIT;    // 完了を待つ.
                return;
            }

            // 年齢確認落ちテスト.
            if (10 > UnityEngine.Random.Range(0, 99))
            {
                // Without net mode, Random.Range(0, 99) returns 0..98, so 10 of the 99 values take
                // this error path.
                step_.subStep = (int)STAY_SUB.AGE_VERIFY_ERROR;
                return;
            }

            // 次のサブシーンへ進行.
            ShopSubSceneManager.instance.ReqNextSubScene((int)ShopSubSceneManager.SUB_SCENE.SHOP_BUY_ECRYSTAL);
            // Changing the substep never leaves STAY, so Close_ takes effect here.
            Close_();
        }


        private void UpdateStayAgeVerifyError()
        {
            if (0 > uiInnerID_)
            {
                // Opened with no callback; later frames poll IsClosed until the player dismisses
                // the window.
                uiInnerID_ = UIPurchaseLimitErrorWindow.Open(null);
            }
            else if (UIWindowBase.IsClosed(uiInnerID_))
            {
                uiInnerID_ = -1;

                // サブシーン戻します
                ReturnSubSceen();
                // Runs only while still in STAY, so Close_ is accepted.
                Close_();
                return;
            }
        }


        private void ReturnSubSceen()
        {
            // サブシーンここまで.
            isEnableBtn = false;
            // Goes to TOP whether or not there was a previous sub-scene.
            ShopSubSceneManager.instance.ReqNextSubScene(ShopSubSceneManager.instance.IsPrevSub((int)ShopSubSceneManager.SUB_SCENE.NULL) ? (int)ShopSubSceneManager.SUB_SCENE.TOP : (int)ShopSubSceneManager.SUB_SCENE.TOP);
        }

        //-----------------------
        private void ToVerify(string _purchaseLmtID)
        {
            isEnableBtn = false;
            // Buttons are disabled so no second choice can change the stored limit before
            // AGE_VERIFY reads it on the next frame.
            paramPurchaseLimit_ = ShopDataManager.GetPurchaseLimitParam(_purchaseLmtID);
            step_.subStep = (int)STAY_SUB.AGE_VERIFY;             // 年齢確認へ
        }


        //-----------------------
        private void OnClickCB(EventBase _e)
        {
            // The title and lowest-age buttons fall through to Close_. The other age buttons
            // return early, so the window stays in STAY for verification.
            switch (_e.name)
            {
                case "BTN_MENU_TITLE":
                    // サブシーンここまで.
                    ReturnSubSceen();
                    break;
                case "BTN_AGE_LOW":
                    // サブシーンここまで.
                    ReturnSubSceen();
                    break;

                // The button-to-ID mapping matches the IDs used for each row's texts in
                // CreateUI_StartInit.
                case "BTN_AGE_MID":
                    ToVerify("PURCHASE_LMT_002");
                    return;
                case "BTN_AGE_MID2":
                    ToVerify("PURCHASE_LMT_003");
                    return;

                case "BTN_AGE_HIGH":
                    ToVerify("PURCHASE_LMT_004");
                    return;
            }

            // 本win終わり.
            Close_();
        }


        //-----------------------
        private void OnConfirmAgeCB(BaseReceiver _result)
        {
            // Arrives while the substep is AGE_VERIFY_WAIT. An error goes to the limit error
            // window; success requests the buy scene and closes this window.
            if (_result.isError)
            {
                step_.subStep = (int)STAY_SUB.AGE_VERIFY_ERROR;    // エラー表示へ.
                return;
            }
            // 次のサブシーンへ.
            ShopSubSceneManager.instance.ReqNextSubScene((int)ShopSubSceneManager.SUB_SCENE.SHOP_BUY_ECRYSTAL);

            Close_();
        }

        //-----------------------
        private void CreateUI()
        {
            goRoot_ = transform.SafeFindChildren("PH_common_root").SafeGetGameObject();
            // Hidden until UpdateOpen shows it.
            goRoot_.SetActive(false);

            // タイトル.
            uiMenuTitle_ = transform.SafeFindChildren("PH_title").SafeGetGameObject().SafeAddComponent<UICommonMenuTitle>();

            // 年齢確認.
            uiAgeVeri_ = transform.SafeFindChildren("PH_shop_e_check").SafeGetGameObject().SafeAddComponent<UICommonAgeVerification>();
            if (uiAgeVeri_)
            {
                // Clicks from the age view are routed to OnClickCB.
                uiAgeVeri_.Init(OnClickCB);
            }

            // tween制御
            uiTweenCtrl_ = this.gameObject.SafeAddComponent<UIPlayTweenCtrlBase>();
            uiTweenCtrl_.SetTweenGroup((int)UICommonPlayTweenCtrl.TWEEN_GROUP.GROUP_OPEN);

            // Buttons start disabled and are enabled only after the open tween ends.
            isEnableBtn = false;     // 押下不可.
        }


        //-----------------------
        private void CreateUI_StartInit()
        {
            if (null != uiMenuTitle_)
            {
                var param = new EventBase("BTN_MENU_TITLE", OnClickCB);
                uiMenuTitle_.AddEvent(param);
                uiMenuTitle_.SetTextTitle(MsgManager.GetText("MSG_ID_SYS_SHOP_AGE_VERIFICATION_TITLE", MsgType.ID.MSG_TYPE_SYSTEM));
            }

            if (null != uiAgeVeri_)
            {
                PurchaseLimitParam paramPuLmt = null;
                string strFormat = null;
                string str = null;

                // 範囲の大きい方からチェックして行く感じ.
                uiAgeVeri_.strTitle = MsgManager.GetText("MSG_ID_SYS_SHOP_AGE_VERIFICATION_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
                uiAgeVeri_.strText = MsgManager.GetText("MSG_ID_SYS_SHOP_AGE_VERIFICATION_TEXT", MsgType.ID.MSG_TYPE_SYSTEM);

                // The low row's button covers ages below ageMax, so ageMax - 1 is the oldest age
                // shown: an ageMax of 16 displays 15.
                paramPuLmt = ShopDataManager.GetPurchaseLimitParam("PURCHASE_LMT_001");
                strFormat = MsgManager.GetText("MSG_ID_SYS_SHOP_PURCHASE_LMT_MONEY_CANT_BUY", MsgType.ID.MSG_TYPE_SYSTEM);
                str = MsgManager.GetText("MSG_ID_SYS_SHOP_PURCHASE_LMT_AGE_LESS_THAN", MsgType.ID.MSG_TYPE_SYSTEM);
                uiAgeVeri_.strAgeLow = MsgManager.ReplaceName(strFormat, new[] { paramPuLmt.purchaseLimitJPY.ToString() });
                uiAgeVeri_.strBtnAgeLow = MsgManager.ReplaceNum(str, new[] { paramPuLmt.ageMax - 1 });

                paramPuLmt = ShopDataManager.GetPurchaseLimitParam("PURCHASE_LMT_002");
                strFormat = MsgManager.GetText("MSG_ID_SYS_SHOP_PURCHASE_LMT_MONEY", MsgType.ID.MSG_TYPE_SYSTEM);
                str = MsgManager.GetText("MSG_ID_SYS_SHOP_PURCHASE_LMT_AGE", MsgType.ID.MSG_TYPE_SYSTEM);
                uiAgeVeri_.strAgeMid = MsgManager.ReplaceName(strFormat, new[] { paramPuLmt.purchaseLimitJPY.ToString() });
                // The middle rows show the range ageMin to ageMax - 1: an ageMin of 16 and an
                // ageMax of 20 display 16 and 19.
                uiAgeVeri_.strBtnAgeMid = MsgManager.ReplaceNum(str, new[] { paramPuLmt.ageMin, paramPuLmt.ageMax - 1 });

                paramPuLmt = ShopDataManager.GetPurchaseLimitParam("PURCHASE_LMT_003");
                strFormat = MsgManager.GetText("MSG_ID_SYS_SHOP_PURCHASE_LMT_MONEY", MsgType.ID.MSG_TYPE_SYSTEM);
                str = MsgManager.GetText("MSG_ID_SYS_SHOP_PURCHASE_LMT_AGE", MsgType.ID.MSG_TYPE_SYSTEM);
                uiAgeVeri_.strAgeMid2 = MsgManager.ReplaceName(strFormat, new[] { paramPuLmt.purchaseLimitJPY.ToString() });
                uiAgeVeri_.strBtnAgeMid2 = MsgManager.ReplaceNum(str, new[] { paramPuLmt.ageMin, paramPuLmt.ageMax - 1 });

                paramPuLmt = ShopDataManager.GetPurchaseLimitParam("PURCHASE_LMT_004");
                strFormat = MsgManager.GetText("MSG_ID_SYS_SHOP_PURCHASE_LMT_MONEY_NO_LIMIT", MsgType.ID.MSG_TYPE_SYSTEM);
                str = MsgManager.GetText("MSG_ID_SYS_SHOP_PURCHASE_LMT_AGE_OR_MORE", MsgType.ID.MSG_TYPE_SYSTEM);
                // The highest bracket has no amount to insert, so its no-limit text is used as it
                // is and only ageMin is shown.
                uiAgeVeri_.strAgeHigh = strFormat;
                uiAgeVeri_.strBtnAgeHight = MsgManager.ReplaceNum(str, new[] { paramPuLmt.ageMin });
            }

            // Reapplies the cached state to the children that were just configured.
            isEnableBtn = isEnableBtn_;
        }
    }
}
