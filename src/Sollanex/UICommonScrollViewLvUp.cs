/*
 * Scroll view for the level-up screen. CreateUIItem builds one bag-card cell per row from a shared
 * prefab, and the two update methods then relabel and darken each cell from the shared level-up
 * work. UpdateStatusPhantom marks the chosen target and numbers the selected materials. It also
 * shows the experience each card would give and flags cards in a deck, locked or at max level. It
 * highlights cards that share the target's attribute and darkens those that can't be added.
 * UpdateStatusItem runs a shorter pass with equip and lock checks. Both call Start first when the
 * view isn't initialised, so they work before Unity calls Start.
 */
using UnityEngine;
using System.Collections.Generic;		// Dictionary用;

namespace Sollanex
{
    public class UICommonScrollViewLvUp : UICommonScrollView
    {
        /// <summary>
        ///  UI部品：バッグカード用プレハブ
        /// </summary>
        private GameObject goUICommonBagCard_;

        /// <summary>
        /// UIの作成.
        /// </summary>
        protected override void CreateUI()
        {
            base.CreateUI();
            // An active object named ResourceGameObject must be in the scene when CreateUI runs,
            // because GameObject.Find only finds active objects.
            goUICommonBagCard_ = GameObject.Find("ResourceGameObject").transform.SafeFindChildren("UICommonBagCard").SafeGetGameObject();
        }

        /// <summary>
        /// ファントムカードのステータスを更新.
        /// </summary>
        public void UpdateStatusPhantom()
        {
            // 初期化ができていなかったら初期化を兼ねる.
            if (!isInit && null != uiSView_)
            {
                // Runs Start early only when the inner scroll view exists, so cells are built
                // before being updated.
                Start();
            }

            // 指定属性のファントムカードをハイライトする.
            bool isExistSelect = Work.cardEdit.cardLvUp.IsExistCwLvUp();
            bool isLvUpFull = Work.cardEdit.cardLvUp.IsFull();
            // With no target the attribute is ATTR_NULL, so isSelUp only matches cards whose
            // attribute is also ATTR_NULL.
            AttrType.ID attr_ = (null != Work.cardEdit.cardLvUp.cwLvUp) ? Work.cardEdit.cardLvUp.cwLvUp.GetCardParam().attr : AttrType.ID.ATTR_NULL;

            // 各カードに表示情報をセットしていく.
            foreach (UICommonBagCard _uiBagCard in listBagCard_)
            {
                CardWork _cw = _uiBagCard.cw;								// カード実態
                bool isSelectTarget = isExistSelect ? (Work.cardEdit.cardLvUp.cwLvUp.innerID == _uiBagCard.cwb.innerID) : false;
                bool isExistAnyDeck = Work.bag.IsExistAnyDeck(_uiBagCard.cwb.innerID);
                bool isMaxLv = (_cw.lv >= _cw.maxLimitLv);					// 最大レベルに到達している
                bool isEquip = _cw.isEquip();								// 武器に装着中
                bool isLock = _cw.isLock;									// ロック中
                // Find returns the material's slot index, or a negative value when the card isn't
                // selected.
                int idxSel = Work.cardEdit.cardLvUp.Find(_uiBagCard.cwb.innerID);
                bool isExistSlot = (0 <= idxSel);							// 素材選択中
                // canIn only decides darkening; isEnableBtnClick is set true for every cell, so
                // darkened cards can still be clicked.
                bool canIn = true;
                bool isSelUp = (null != _cw) && (_cw.GetCardParam().attr.Equals(attr_));

                string strTextStatusMain = ItemManager.GetPhantomLvText(_uiBagCard.cw);			// 主ステータス表示
                // The experience this card would give the current target; blank on the target
                // itself.
                string strTextStatusSub = isSelectTarget ? string.Empty :
                    Work.cardEdit.cardLvUp.CalcCardExp(_uiBagCard.cw, Work.cardEdit.cardLvUp.cwLvUp).ToString();		// 副ステータス表示
                string strTextStatus1 = string.Empty;						// ステータス表示1
                string strTextStatus2 = isEquip ? "E" : string.Empty;		// ステータス表示2
                string strTextLabelL = isSelectTarget ? SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_SET", MsgType.ID.MSG_TYPE_SYSTEM) : string.Empty;						// 強化に選ばれているカード表示
                // Slots are 0-based but shown 1-based: index 0 shows "1".
                string strTextLabelS = isExistSlot ? (idxSel + 1).ToString() : string.Empty;				// 強化次、表示名

                // 問題を確認する.
                // 　対象は装着不可/ロック/ステータス用のエラーメッセージを優先して表示する.
                if (isExistSelect)
                {
                    if (isSelectTarget || isExistSlot)
                    {
                        // 選択中、表示なし
                    }
                    else if (isExistAnyDeck)
                    {
                        strTextStatus1 = SolviVik.MsgManager.AddColor(SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_IN_DECK", MsgType.ID.MSG_TYPE_SYSTEM), SolviVik.SysColor.TYPE.RED);
                        canIn = false;
                    }
                    else if (isLock)
                    {
                        strTextStatus1 = SolviVik.MsgManager.AddColor(SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_LOCK", MsgType.ID.MSG_TYPE_SYSTEM), SolviVik.SysColor.TYPE.RED);
                        canIn = false;
                    }
                    else if (isMaxLv)
                    {
                        strTextStatus1 = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_IN_MAX_LV", MsgType.ID.MSG_TYPE_SYSTEM);
                        // Once every slot is full, any unselected card is darkened, including
                        // max-level ones.
                        canIn &= !isLvUpFull;
                    }
                    else
                    {
                        canIn &= !isLvUpFull;
                    }
                }
                else
                {
                    if (isExistSlot)
                    {
                        // 非選択中で素材として選ばれている場合は問題を持つ演出を無しにする.
                    }
                    else if (isMaxLv)
                    {
                        strTextStatus1 = SolviVik.MsgManager.AddColor(SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_IN_MAX_LV", MsgType.ID.MSG_TYPE_SYSTEM), SolviVik.SysColor.TYPE.RED);
                        canIn = false;
                    }
                    else if (isExistAnyDeck)
                    {
                        strTextStatus1 = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_IN_DECK", MsgType.ID.MSG_TYPE_SYSTEM);
                    }
                }


                // 属性経験値アップだったら紹介。
                if( !isSelectTarget && !isExistSlot && isSelUp )
                {
                    if(!string.IsNullOrEmpty(strTextStatus1))
                    {
                        strTextStatus1 += "\n";
                    }
                    strTextStatus1 += SolviVik.MsgManager.AddColor( "50% up!", SolviVik.SysColor.TYPE.GREEN);
                }


                // The experience figure turns green for every same-attribute card except the
                // target, selected materials included.
                if( !isSelectTarget && isSelUp )
                {
                    strTextStatusSub = SolviVik.MsgManager.AddColor(strTextStatusSub, SolviVik.SysColor.TYPE.GREEN);
                }


                // 判定が決まったステータスを適用.
                _uiBagCard.strTextStatusMain = strTextStatusMain;
                _uiBagCard.strTextStatusSub = strTextStatusSub;
                _uiBagCard.strTextStatus1 = strTextStatus1;
                _uiBagCard.strTextStatus2 = strTextStatus2;
                _uiBagCard.strTextLabelL = strTextLabelL;
                _uiBagCard.strTextLabelS = strTextLabelS;
                // The large label shows only on the target and the slot number only on selected
                // materials.
                _uiBagCard.isEnableTextLabelL = isSelectTarget;
                _uiBagCard.isEnableTextLabelS = !isSelectTarget && isExistSlot;
                _uiBagCard.isEnableBtnClick = true;
                // Cells that fail the checks above are darkened; the others are restored.
                _uiBagCard.cardSp.EffectDarken(!canIn);
            }
        }

        /// <summary>
        /// アイテムのステータスを更新.
        /// </summary>
        public void UpdateStatusItem()
        {
            // 初期化ができていなかったら初期化を兼ねる.
            if (!isInit && null != uiSView_)
            {
                Start();
            }

            // Computed once, since it doesn't change during the loop.
            bool isLvUpFull = Work.cardEdit.cardLvUp.IsFull();

            // 各カードに表示情報をセットしていく.
            foreach (UICommonBagCard _uiBagCard in listBagCard_)
            {
                ItemWork _iw = _uiBagCard.iw;								// カード実態
                bool isEquip = _iw.isEquip();								// 武器に装着中
                bool isLock = _iw.isLock;									// ロック中
                int idxSel = Work.cardEdit.cardLvUp.Find(_uiBagCard.cwb.innerID);
                bool isExistSlot = (0 <= idxSel);							// 素材選択中
                bool canIn = true;

                // Experience this entry would give the current target, shown without any attribute
                // coloring.
                string strTextStatusSub = Work.cardEdit.cardLvUp.CalcCardExp(_iw, Work.cardEdit.cardLvUp.cwLvUp).ToString();		// 副ステータス表示
                string strTextStatus1 = string.Empty;						// ステータス表示1
                string strTextStatus2 = isEquip ? "E" : string.Empty;		// ステータス表示2
                string strTextLabelS = isExistSlot ? (idxSel + 1).ToString() : string.Empty;				// 強化次、表示名

                // 問題を確認する.
                // 　対象は装着不可/ロック/ステータス用のエラーメッセージを優先して表示する.
                if (isExistSlot)
                {
                    // 素材として選ばれている場合は問題を持つ演出を無しにする.
                }
                else if (isEquip)
                {
                    strTextStatus1 = SolviVik.MsgManager.AddColor(SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_EQUIPPING", MsgType.ID.MSG_TYPE_SYSTEM), SolviVik.SysColor.TYPE.RED);
                    canIn = false;
                }
                else if (isLock)
                {
                    strTextStatus1 = SolviVik.MsgManager.AddColor(SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_EDIT_LOCK", MsgType.ID.MSG_TYPE_SYSTEM), SolviVik.SysColor.TYPE.RED);
                    canIn = false;
                }
                else
                {
                    canIn &= !isLvUpFull;
                }

                // 判定が決まったステータスを適用.
                _uiBagCard.strTextStatusSub = strTextStatusSub;
                _uiBagCard.strTextStatus1 = strTextStatus1;
                _uiBagCard.strTextStatus2 = strTextStatus2;
                _uiBagCard.strTextLabelS = strTextLabelS;
                // The slot number shows for any selected entry, since this pass has no target to
                // exclude.
                _uiBagCard.isEnableTextLabelS = isExistSlot;
                _uiBagCard.isEnableBtnClick = true;
                _uiBagCard.cardSp.EffectDarken(!canIn);
            }
        }

        /// <summary>
        /// UI部品(スクロールビュー用の1行分)を作成.
        /// </summary>
        protected override void CreateUIItem(ref GameObject _goLI, int _idx)
        {
            //-----------------------------
            // 親を作る.
            //-----------------------------
            GameObject _goParent = new GameObject("L_card");
            _goParent.layer = LayerName.UI;
            _goLI.transform.SafeAddChild(_goParent);
            // Scaling is applied to the parent so the card inside keeps its own prefab scale.
            _goParent.transform.SetLocalScaleX(DEFAULT_ITEM_LOC_SCALE);
            _goParent.transform.SetLocalScaleY(DEFAULT_ITEM_LOC_SCALE);

            //-----------------------------
            // カードデータを作る.
            //-----------------------------
            GameObject _goCard = SolviVik.GameObjectUtil.SafeInstantiate(goUICommonBagCard_);
            if (null != _goCard)
            {
                // アクティブにして登録.
                _goCard.SetActive(true);
                _goParent.transform.SafeAddChild(_goCard);
                // バッグカード情報を作って登録.
                var _uiBagCard = _goCard.AddComponent<UICommonBagCard>();
                // Row _idx shows entry _idx of listCard_, so the two lists must line up index for
                // index.
                _uiBagCard.Init(listCard_[_idx]);
                _uiBagCard.isEnableStatus = true;
                _uiBagCard.isEnableTextStausMain = true;
                _uiBagCard.isEnableBtn = true;
                _uiBagCard.isEnableEventLink = true;
                _uiBagCard.goEventLinkTgt = goDSView_;

                // イベントを登録する.
                if (null != eventCB_)
                {
                    // Click and long press use the same eventCB_ but different names, BTN_BAG_CARD
                    // and BTN_BAG_CARD_PRESS, so the handler can tell them apart.
                    SolviVik.EventBase _eventClick = new SolviVik.EventBase("BTN_BAG_CARD", eventCB_);
                    _uiBagCard.AddEvent(_eventClick);
                }

                // 長押し系のイベントを登録する.
                if (null != eventCB_)
                {
                    SolviVik.EventBase _eventClick = new SolviVik.EventBase("BTN_BAG_CARD_PRESS", eventCB_);
                    _uiBagCard.AddEventPressedClick(_eventClick);
                }

                // バッグカードの管理リストに登録.
                listBagCard_.Add(_uiBagCard);
            }
        }

    }
}
