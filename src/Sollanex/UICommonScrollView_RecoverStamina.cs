/*
 * Builds a one-column vertical scroll list of stamina-recovery cells from a list of
 * ExchangeParamData. Init clears the old rows, stores the list and click callback, and builds at
 * once when the base is initialized; otherwise Start builds the rows after base start-up. CreateUI
 * takes the same UICommonGoodsExchange prefab from ResourceGameObject, but each copy gets a
 * UICommonGoodsRecoverStamina component. Its button raises the event BTN_GOODS_RECOVER_STAMINA
 * with the row index. UpdateStatus marks every built cell dirty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	public class UICommonScrollView_RecoverStamina : UICommonScrollView
	{
		// for assets
		private GameObject goUICommonGoodsRecoverStamina_ = null;

		// input structure
		// common
		private List<ExchangeParamData> listGoodsParam_ = new List<ExchangeParamData>();

		// UIList
		private List< UICommonGoodsRecoverStamina > listMenu_ = new List< UICommonGoodsRecoverStamina >();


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
				// Rows are built here only if Init already provided a non-empty list.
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
			// A null list keeps the existing rows and callback.
			if( null == _list ) return;

			DestroyUIItemList();

			// The list is held by reference, and row numbers index into it.
			listGoodsParam_ = _list;
			eventCB_		= _eventCB;

			SetCellSize( _cellW, _cellH );

			// Before base initialization, building waits for Start.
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

		    // The exchange cell prefab is reused; the stamina behaviour comes from the component
		    // added per cell.
		    goUICommonGoodsRecoverStamina_ = GameObject.Find("ResourceGameObject").transform.SafeFindChildren("UICommonGoodsExchange").SafeGetGameObject();
		}


		//===============================================
		// public method
		//===============================================
		public void UpdateStatus( int _idx )
		{
			// Every built cell is marked dirty for a refresh.
			foreach( UICommonGoodsRecoverStamina iUI in listMenu_ )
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
			// One column, so 4 items give CeilToInt(4/1) = 4 rows.
			listH_ = Mathf.CeilToInt( (float)maxCell / (float)listW_ );

			// The scroll height is at least the panel height. A panel of 850 with 400-high cells
			// gives 1600 for 4 rows and 850 for 2 rows.
			scrollH_ = (panelH_ > (listH_*cellH_)) ? panelH_ : listH_*cellH_;

			int id = 0;
			listItem_.Clear();
			for( int i=0; i<listH_; ++i ){
				for( int j=0; j<listW_; ++j ){
					// Skips any grid slot beyond the last item.
					if( maxCell <= id ) continue;

					GameObject goLI = new GameObject( "L_item"+id );
					goLI.layer = LayerName.UI;
					goDSView_.transform.SafeAddChild( goLI );

					UICommonScrollViewItem uiLI = goLI.AddComponent<UICommonScrollViewItem>();
					uiLI.SetCellSize( cellW_, cellH_ );
					uiLI.SetEventLinkTarget( boxColDSView_.gameObject );

					goLI.transform.SetLocalPositionX( scrollW_/2 );
					// Row i is centred at -(i*cellH_ + cellH_/2), so with cellH_ 400 row 1 sits at
					// -600.
					goLI.transform.SetLocalPositionY( -i*cellH_ - cellH_/2 );

					listItem_.Add( uiLI );

					// The cell content is built under the holder using the row's index.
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
			// With cellH_ 400, integer arithmetic gives 200 - 35 = 165.
			go.transform.SetLocalPositionY( cellH_/2 - (cellH_ - 330)/2 );

			GameObject goUI = GameObjectUtil.SafeInstantiate( goUICommonGoodsRecoverStamina_ );
			// A missing prefab leaves the row empty and adds nothing to listMenu_.
			if( null != goUI ){
				goUI.SetActive( true );
				go.transform.SafeAddChild( goUI );

				UICommonGoodsRecoverStamina ui = goUI.AddComponent<UICommonGoodsRecoverStamina>();
				ui.paramExchange = listGoodsParam_[_idx];
				ui.isEnableBtn = true;

				// EventCB設置
				if( eventCB_ != null ){
					// The owner must route this event name to its handler and read idx to find the
					// entry.
					EventBase e = new EventBase( "BTN_GOODS_RECOVER_STAMINA", eventCB_ );
					e.SetParam( "idx", _idx );
					ui.uiBtn.AddEvent( e );
				}

				// リストに登録
				listMenu_.Add( ui );
			}
		}
	}
}
