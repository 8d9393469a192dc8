/*
 * Builds a one-column vertical scroll list of exchange cells from a list of ExchangeParamData.
 * Init clears the old rows, keeps the list and click callback, and builds at once if the base is
 * already initialized; otherwise Start builds the rows after base start-up. CreateUI finds the
 * cell prefab under the scene object ResourceGameObject. Each row gets a scroll item holder, a
 * button node and a prefab copy with a UICommonGoodsExchange component, whose button raises the
 * exchange event carrying the row index. UpdateStatus flags every built cell dirty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	public class UICommonScrollView_Exchange : UICommonScrollView
	{
		// for assets
		private GameObject goUICommonGoodsExchange_ = null;

		// input structure
		// common
		private List<ExchangeParamData> listGoodsParam_ = new List<ExchangeParamData>();

		// UIList
		private List< UICommonGoodsExchange > listMenu_ = new List< UICommonGoodsExchange >();


		//===============================================
		// override of Function
		//===============================================
		#region Base of Function
		// to be override on Mono.behabiour
		protected override void Start()
		{
			CreateUI_InitStart();

			// list
			if( 0 < listGoodsParam_.Count ){
				// Rows are built here only when Init has already supplied a non-empty list.
				CreateUIItemList();
			}
		}
		#endregion

		#region virtual of Function
		/* *************************************************
		 * Initialize Parameters & Create UI
		 * ************************************************/
		public void Init( int _cellW, int _cellH, List<ExchangeParamData> _list, EventBase.EventCB _eventCB )
		{
			// A null list leaves the current rows and callback as they were.
			if( null == _list ) return;

			DestroyUIItemList();

			// The list is kept by reference; cells and click events index into it by row number.
			listGoodsParam_ = _list;
			eventCB_		= _eventCB;

			SetCellSize( _cellW, _cellH );

			// If the base is not initialized yet, Start builds the rows instead.
			if( isInit ){
				CreateUIItemList();
			}
		}

		#endregion


		//===============================================
		// override of Function
		//===============================================
		protected override void CreateUI()
		{
			base.CreateUI();

		    // Each cell later instantiates a copy of this prefab.
		    goUICommonGoodsExchange_ = GameObject.Find("ResourceGameObject").transform.SafeFindChildren("UICommonGoodsExchange").SafeGetGameObject();
		}


		//===============================================
		// public method
		//===============================================
		public void UpdateStatus( int _idx )
		{
			// Every built cell is flagged dirty for a refresh.
			foreach( UICommonGoodsExchange iUI in listMenu_ )
			{
				iUI.isDirty = true;
			}
		}


		//===============================================
		// sub function
		//===============================================
		protected override void CreateUIItemList()
		{
			if( null == goDSView_ ) return;

			listW_ = 1;
			int maxCell = listGoodsParam_.Count;
			// With one column the row count equals the item count: 5 items give CeilToInt(5/1) = 5
			// rows.
			listH_ = Mathf.CeilToInt( (float)maxCell / (float)listW_ );

			// The scroll height is never below the panel height. With a panel of 850 and cells of
			// 400, 3 rows give 1200, while 1 row keeps 850.
			scrollH_ = (panelH_ > (listH_*cellH_)) ? panelH_ : listH_*cellH_;

			int id = 0;
			listItem_.Clear();
			for( int i=0; i<listH_; ++i ){
				for( int j=0; j<listW_; ++j ){
					// Skips grid slots past the last item.
					if( maxCell <= id ) continue;

					GameObject goLI = new GameObject( "L_item"+id );
					goLI.layer = LayerName.UI;
					goDSView_.transform.SafeAddChild( goLI );

					UICommonScrollViewItem uiLI = goLI.AddComponent<UICommonScrollViewItem>();
					uiLI.SetCellSize( cellW_, cellH_ );
					uiLI.SetEventLinkTarget( boxColDSView_.gameObject );

					goLI.transform.SetLocalPositionX( scrollW_/2 );
					// Rows stack downward by their centres: row 2 with cellH_ 400 sits at -(800 +
					// 200) = -1000.
					goLI.transform.SetLocalPositionY( -i*cellH_ - cellH_/2 );

					listItem_.Add( uiLI );

					// The row's content is built under its holder with the same index the click
					// event will carry.
					CreateUIItem( ref goLI, id );

					++id;
				}
			}

			if( null != uiSViewWidget_ ){
				uiSViewWidget_.SetDimensions( scrollWidth, scrollHeight );
			}
		}


		protected override void CreateUIItem( ref GameObject _goLI, int _idx )
		{
			GameObject go = new GameObject( "L_btn" );
			go.layer = LayerName.UI;
			_goLI.transform.SafeAddChild( go );
			// In integer arithmetic, cellH_ 400 gives 400/2 - (400-330)/2 = 200 - 35 = 165.
			go.transform.SetLocalPositionY( cellH_/2 - (cellH_ - 330)/2 );

			GameObject goUI = GameObjectUtil.SafeInstantiate( goUICommonGoodsExchange_ );
			// If the prefab was not found, this row stays empty and listMenu_ gets no entry for
			// it.
			if( null != goUI ){
				goUI.SetActive( true );
				go.transform.SafeAddChild( goUI );

				UICommonGoodsExchange ui = goUI.AddComponent<UICommonGoodsExchange>();
				ui.paramExchange = listGoodsParam_[_idx];
				ui.isEnableBtn = true;

				// EventCB設置
				if( eventCB_ != null ){
					EventBase e = new EventBase( UICommonGoodsExchange.UI_BTN_GOODS_EXCHANGE_EVENT_NAME, eventCB_ );
					// The row index travels in the event so the owner can look up the chosen
					// entry.
					e.SetParam( "idx", _idx );
					ui.uiBtn.AddEvent( e );
				}

				// リストに登録
				listMenu_.Add( ui );
			}
		}
	}
}
