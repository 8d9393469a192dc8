/*
 * Builds a one-column vertical scroll list of exchange entries. Init takes the cell size, the
 * parameter list and the click callback. It removes the current rows and rebuilds at once if the
 * view is already initialized; otherwise Start builds the rows after CreateUI_InitStart. CreateUI
 * finds a template object under "ResourceGameObject". CreateUIItem clones that template for each
 * entry, attaches a UICommonGoodsExchangeECrystal fed with the matching parameter and adds a
 * "BTN_GOODS_EXCHANGE_E" event that carries the entry's index. UpdateStatus marks every created
 * entry dirty.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;


namespace Sollanex
{
	public class UICommonScrollView_ExchangeECrystal : UICommonScrollView
	{
        /// <summary>
        /// Template found in CreateUI and cloned for each row by CreateUIItem. A row whose clone
        /// comes back null gets no entry component.
        /// </summary>
        private GameObject goUICommonGoodsExchange_ = null;

        private List<ExchangeParamData> listGoodsParam_ = new List<ExchangeParamData>();
        /// <summary>
        /// Entry components in creation order; UpdateStatus walks all of them.
        /// </summary>
        private List<UICommonGoodsExchangeECrystal> listMenu_ = new List<UICommonGoodsExchangeECrystal>();

        protected override void Start()
        {
            CreateUI_InitStart();

            // Rows are built here only when Init has already supplied a non-empty list. A later
            // Init builds the rows itself through isInit.
            if(0 < listGoodsParam_.Count)
            {
                CreateUIItemList();
            }
        }

        //--------------------------------
        public void Init(int _cellW, int _cellH, List<ExchangeParamData> _list, EventBase.EventCB _eventCB)
        {
            // A null list leaves the existing rows, list and callback untouched.
            if(null == _list)
            {
                return;
            }

            // Existing rows are removed before the new list, callback and cell size are stored.
            DestroyUIItemList();
            listGoodsParam_ = _list;
            this.eventCB_ = _eventCB;
            SetCellSize(_cellW, _cellH);

            //-----------
            if (true == isInit)
            {
                CreateUIItemList();
            }
        }

        //--------------------------------
        protected override void CreateUI()
        {
            base.CreateUI();

            goUICommonGoodsExchange_ = GameObject.Find("ResourceGameObject").transform.SafeFindChildren("UICommonGoodsExchange").SafeGetGameObject();
        }

        //--------------------------------
        public void UpdateStatus(int _idx)
        {
			foreach(var bui in listMenu_)
			{
				bui.isDirty = true;
			}
        }

        //--------------------------------
        protected override void CreateUIItemList()
        {
            if (null == goDSView_)
            {
                return;
            }

            // 縦に並ぶ.
            listW_ = 1;

            int maxG = listGoodsParam_.Count;

            // listW_ is fixed at 1, so listH_ equals the entry count. Example: 5 entries with
            // cellH 140 give 700, so an 850-high panel keeps a scroll height of 850.
            listH_ = Mathf.CeilToInt((float)(maxG) / (float)listW_);

            //-----------
            // 縦スクロール.
            scrollH_ = panelH_ > (listH_ * cellH_) ? panelH_ : (listH_ * cellH_);
            //-----------------

            int allLI_C = 0;
            listItem_.Clear();
            for (int h = 0; h < listH_; h++)
            {
                for (int w = 0; w < listW_; w++)
                {
                    // Guards a partly filled last row; positions past the entry count get no
                    // object.
                    if (allLI_C >= maxG)
                    {
                        // 完了.
                        continue;
                    }
                    
                    GameObject goLI = new GameObject("L_item" + allLI_C);
                    goLI.layer = LayerName.UI;
                    goDSView_.transform.SafeAddChild(goLI);
                    // 入れ物一つ一つにタッチイベントを設定.
                    UICommonScrollViewItem _uiItem = goLI.AddComponent<UICommonScrollViewItem>();
                    _uiItem.SetCellSize(this.cellW_, this.cellH_);
                    _uiItem.SetEventLinkTarget(this.boxColDSView_.gameObject);

                    goLI.transform.SetLocalPositionX(scrollW_ / 2);
                    // Integer math puts the center of row h at -(h*cellH + cellH/2): with cellH
                    // 140, row 0 sits at -70 and row 1 at -210. X is centered on the scroll width.
                    goLI.transform.SetLocalPositionY(-(h * cellH_) - (cellH_ / 2));
                    listItem_.Add(_uiItem);
                    CreateUIItem(ref goLI, allLI_C);
                    allLI_C++;

                }
            }

            if (null != uiSViewWidget_)
            {
                uiSViewWidget_.SetDimensions(scrollWidth, scrollHeight);
            }
        }

        //--------------------------------
        protected override void CreateUIItem(ref GameObject _goLI, int _idx)
        {
            GameObject goBtnL = new GameObject("L_btn");
            goBtnL.layer = LayerName.UI;
            _goLI.transform.SafeAddChild(goBtnL);
            // The offset stays near 165 for any cell height. With cellH 330 it is 165 - 0; with
            // cellH 400 it is 200 - 35 = 165.
            goBtnL.transform.SetLocalPositionY((cellH_ / 2) - ((cellH_ - 330) / 2));

            GameObject prObj = GameObjectUtil.SafeInstantiate(goUICommonGoodsExchange_);
            if (null != prObj)
            {
                prObj.SetActive(true);
                goBtnL.transform.SafeAddChild(prObj);
                var ui = prObj.AddComponent<UICommonGoodsExchangeECrystal>();
                // _idx indexes listGoodsParam_, and the event's "idx" carries the same value, so
                // the callback can look up the entry in its own list.
                ui.paramExchange = listGoodsParam_[_idx];
                ui.isEnableBtn = true;
				if(null != eventCB_)
				{
					var param = new EventBase("BTN_GOODS_EXCHANGE_E", eventCB_);
					param.SetParam("idx", _idx);
					ui.uiBtn.AddEvent(param);
				}
                listMenu_.Add(ui);
            }
        }
    }
}
