/*
 * A one-column scroll list with one currency-purchase entry per shop item ID. Init discards any
 * earlier list and stores the shop list, callback and cell size; if isInit is already set it
 * builds right away, and Start also builds after basic setup. Each row is an empty holder under
 * the drag view that contains a copy of the "UICommonGoodsECrystal" template from
 * "ResourceGameObject", filled with buy text, name and price, plus an event that carries its
 * index. isEnable toggles the scrollbar and panel colliders and every entry's button.
 */
using System.Collections.Generic;
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	//	リスト表示
	public class UICommonScrollView_BuyECrystal : UICommonScrollView
	{
		//------------------
		//	EXPORT
		GameObject goUICommonGoodsECrystal_;

		//	リスト
		List<UICommonGoodsECrystal> listMenu_ = new List<UICommonGoodsECrystal>();
		/// <summary>
		/// Start reads shopList_.listShopItemID without a null check, so Init with a non-null list
		/// has to run before Start.
		/// </summary>
		ShopListParamData shopList_;

		protected override void Start()
		{
			//	基本UI作成
			CreateUI_InitStart();

			//	UIリスト作成
			if(0 < shopList_.listShopItemID.Count){
				CreateUIItemList();
			}
		}

		//	イベント登録
		public void Init(int _cellW, int _cellH, ShopListParamData _list, EventBase.EventCB _eventCB)
		{
			// A null list returns at once, leaving the current list, callback and cell size
			// untouched.
			if(_list == null){return;}

			//	リストの破棄
			DestroyUIItemList();

			//	リスト情報保存
			shopList_ = _list;

			//	外部からのイベント登録
			this.eventCB_ = _eventCB;

			//	セルのサイズ反映
			SetCellSize(_cellW, _cellH);

			//	リストの作成
			if(isInit){
				CreateUIItemList();
			}
		}

		//	操作可能状態
		public override bool isEnable{ get{ return isEnable_; } set{ isEnable_ = value;
				//	スクロールバー
				if(null != uiSBar_){
					if(null != uiSBar_.foregroundWidget &&  uiSBar_.foregroundWidget.gameObject.collider){
						uiSBar_.foregroundWidget.gameObject.collider.enabled = isEnable_;
					}
					if(null != uiSBar_.backgroundWidget &&  uiSBar_.backgroundWidget.gameObject.collider){
						uiSBar_.backgroundWidget.gameObject.collider.enabled = isEnable_;
					}
				}
				//	パネル
				if(null != boxColDSView_){
					boxColDSView_.enabled = isEnable_;
				}

				//	UIボタン
				if(null != listMenu_){
					foreach(var item in listMenu_){
						// Only entries already in listMenu_ are switched; entries built later
						// start enabled because CreateUIItem sets isEnableBtn to true.
						item.isEnableBtn = isEnable_;
					}
				}
			} }

		//	UI作成
		protected override void CreateUI()
		{
			//	基本つくり
			base.CreateUI();

			//	UI作成
			goUICommonGoodsECrystal_ = GameObject.Find("ResourceGameObject").transform.SafeFindChildren("UICommonGoodsECrystal").SafeGetGameObject();
		}

		//	ステータス更新
		public void UpdateStatus()
		{
		}

		//	UIリスト作成
		protected override void CreateUIItemList()
		{
			if(null == goDSView_){
				return;
			}

			//	個数作成
			listW_ = 1;
			int itemNum = shopList_.listShopItemID.Count;
			// With one column, rows equal items: 7 items give 7 rows. The scroll height then takes
			// the larger of the panel height and rows × cellH_, so 7 × 120 = 840 beats a 600
			// panel.
			listH_ = UnityEngine.Mathf.CeilToInt((float)itemNum / (float)listW_);

			//	スクロールエリアのサイズ設定
			scrollH_ = panelH_ > (listH_ * cellH_) ? panelH_ : listH_ * cellH_;

			//	リスト化
			int cnt = 0;
			listItem_.Clear();
			for(int i = 0; i < listH_; i++){
				for(int j = 0; j < listW_; j++){
					//	データ作成可能？
					if(cnt >= itemNum){continue;}
					//	作成
					GameObject goLI = new GameObject("L_item" + cnt);
					goLI.layer = LayerName.UI;
					goDSView_.transform.SafeAddChild(goLI);

					//	派生クラスにイベントリレー設定
					var li = goLI.AddComponent<UICommonScrollViewItem>();
					li.SetCellSize(cellW_, cellH_);
					// Links each row to the drag view's collider object.
					li.SetEventLinkTarget(boxColDSView_.gameObject);

					//	位置調整
					goLI.transform.SetLocalPositionX(scrollW_/2);
					// Rows stack downward from the top: with cellH_ 120, row 0 is centered at -60
					// and row 1 at -180, and x is half of scrollW_.
					goLI.transform.SetLocalPositionY(- i * cellH_ - cellH_ / 2);

					//	リストへ
					listItem_.Add(li);

					//	UI作成
					CreateUIItem(ref goLI, cnt);
					cnt++;
				}
			}

			if(null != uiSViewWidget_){
				// The widget is resized after all rows exist, using the scroll size set above.
				uiSViewWidget_.SetDimensions(scrollWidth, scrollHeight);
			}
		}

		//	UI作成（リスト）
		protected override void CreateUIItem(ref UnityEngine.GameObject _goLI, int _idx)
		{
			//	親（アイコン、ラベル付匿名の子を作成して、そこに貼り付ける（位置調整のため））
			GameObject goL = new GameObject("L_btn");
			goL.layer = LayerName.UI;
			// The holder is raised by cellH_/2 minus half of the height beyond 105, which aligns
			// the entry inside its cell.
			_goLI.transform.SafeAddChild(goL);
			//	位置調整
			goL.transform.SetLocalPositionY(cellH_ / 2 - (cellH_ - 105) / 2);

			//	UICommonGoodsの作成してInit
			GameObject go = GameObjectUtil.SafeInstantiate(goUICommonGoodsECrystal_);
			if(null != go){
				go.SetActive(true);
				goL.transform.SafeAddChild(go);

				//	対象物作成
				UICommonGoodsECrystal sc = go.AddComponent<UICommonGoodsECrystal>();
				//	アイコン作成等
				ShopParamData shopParam = ShopDataManager.GetShopParam(shopList_.listShopItemID[_idx]);
				sc.strBtn = MsgManager.GetText("MSG_ID_SYS_SHOP_BUY", MsgType.ID.MSG_TYPE_SYSTEM);
				sc.strText = shopParam.shopItemName;
				sc.strPrice = MsgManager.GetText("MSG_ID_SYS_SHOP_PRICE", MsgType.ID.MSG_TYPE_SYSTEM);
				// MsgReplaceManager.GetPrice builds the price text from shopParam.
				sc.strPriceNum = MsgReplaceManager.GetPrice(shopParam);
				sc.isEnableBtn = true;

				//	外部からのイベント登録
				if(eventCB_ != null){
					//	ハンドラセット
					EventBase e = new EventBase("BTN_GOODS_ECRYSTAL", eventCB_);
					//	インデックスセット
					e.SetParam("idx", _idx);
					//	イベント登録
					sc.uiBtn.AddEvent(e);
				}

				//	リストへ
				listMenu_.Add(sc);
			}
		}
	}


}
