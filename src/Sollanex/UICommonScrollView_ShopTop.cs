/*
 * Builds a one-column scroll list of shop menu buttons from ShopTopParam entries. Each button
 * shows a localized title and optional text, and reports clicks through one shared callback. Init
 * stores the entries and callback and rebuilds at once only when isInit is set; otherwise Start
 * builds the list after base setup, so Init may come before or after Start. CreateUIItemList lays
 * out one cell per entry, and CreateUIItem fills each cell with a copy of the UICommonShopMenu
 * template taken from ResourceGameObject.
 */
using System.Collections.Generic;

using UnityEngine;

/* ----- using Pj的 ----- */
using SolviVik;

namespace Sollanex
{
/*****<ui 公開種別:パブリック>*****/
/*****<ui クラス名:買い物系：共通スクロール（トップ）>*****/
public class UICommonScrollView_ShopTop : UICommonScrollView
{
	/// <summary>
	/// Template cloned for every button, looked up in CreateUI; a cell whose clone comes back null
	/// gets no button.
	/// </summary>
	GameObject						goUICommonShopMenu_;
	List< UIShopTop.ShopTopParam >	listMenuParam_ = new List<UIShopTop.ShopTopParam>();
	List< UICommonShopMenu >		listMenu_ = new List< UICommonShopMenu >();

	/*****<ui Unity標準メソッド:構築処理>*****/
	protected override void Start()
	{
		CreateUI_InitStart();

		// Skips building while no entries have been supplied; a later Init builds the list
		// instead.
		if ( 0 < listMenuParam_.Count ) {
			CreateUIItemList();
		}
	}

	/*****<ui 公開メソッド:共通機能>*****/
	public void
	Init( int _cellW, int _cellH, List< UIShopTop.ShopTopParam > _list, EventBase.EventCB _eventCB )
	{
		// A null list returns early, leaving the current items and callback untouched.
		if ( null == _list ) {
			return;
		}

		//構築するための初期化
		DestroyUIItemList();
		
		listMenuParam_ = _list;
		eventCB_ = _eventCB;
		SetCellSize( _cellW, _cellH );

		if ( isInit ) {
			//スタートが実行済みならＵＩを生成
			CreateUIItemList();
		}
	}

	/*****<ui プライベートメソッド:ユーザー機能>*****/
	protected override void
	CreateUI()
	{	//ＵＩ生成
		base.CreateUI();
		
		//UIリソースのオブジェクトを取得する場合はResourceGameObjectから取得
		goUICommonShopMenu_
			= GameObject.Find( "ResourceGameObject" ).transform
					.SafeFindChildren( "UICommonShopMenu" ).SafeGetGameObject();
	}

	public void UpdateStatus()
	{
	}

	/***** ユーザー機能：ＵＩアイテムリスト生成 *****/
	protected override void
	CreateUIItemList()
	{	//ＵＩアイテムリスト生成
		if ( null == goDSView_ ) {
			return;
		}
		
		uiSView_.disableDragIfFits = true;
		
		listW_ = 1;					//１行の要素数
		int size = listMenuParam_.Count;
		// With one item per row, listH_ equals the entry count: 4 entries at cellH_ 140 give
		// listH_ 4 and scrollH_ 560.
		listH_ =  Mathf.CeilToInt( (float)size / (float)listW_ );	//一定数の要素数
		scrollH_ = listH_ * cellH_;

		int i = 0;	//インデックス加算値

		listItem_.Clear();
		for ( int y = 0; y < listH_; ++y ) {
			for ( int x = 0; x < listW_; ++x ) {
				// Guards a partly filled last row; with listW_ fixed at 1, listH_ equals size, so
				// this never triggers.
				if ( i >= size ) {
					continue;
				}

				GameObject goLI = new GameObject( "L_item" + i );
				goLI.layer = LayerName.UI;
				goDSView_.transform.SafeAddChild( goLI );
				//商品詳細選択リストのスクリプト設定
				UICommonScrollViewItem refItem = goLI.AddComponent< UICommonScrollViewItem >();
				refItem.SetCellSize( cellW_, cellH_ );
				refItem.SetEventLinkTarget( boxColDSView_.gameObject );

				goLI.transform.SetLocalPositionX( scrollW_ / 2 );
				// Row y is centered in its slot at -(y * cellH_ + cellH_ / 2); with cellH_ 140,
				// row 1 sits at -210.
				goLI.transform.SetLocalPositionY( -y * cellH_ - ( cellH_ / 2 ) );
				
				listItem_.Add( refItem );

				CreateUIItem( ref goLI, i );
				
				++i;
			}
		}
		if ( null != uiSViewWidget_ ) {
			uiSViewWidget_.SetDimensions( scrollWidth, scrollHeight );
		}
	}

	/***** ユーザー機能：ＵＩアイテムリストの各アイテム生成 ***/
	protected override void
	CreateUIItem( ref GameObject _goLI, int _idx )
	{	//ＵＩアイテムリストの各アイテム生成
		GameObject goPh = new GameObject( "L_btn" );
		goPh.layer = LayerName.UI;
		_goLI.transform.SafeAddChild( goPh );
		// Raises the button from the cell center by cellH_ / 2 minus half of (cellH_ - 105); at
		// cellH_ 140 that is 70 minus half of 35.
		goPh.transform.SetLocalPositionY( (cellH_ / 2) - ((cellH_ - 105) / 2) );

		GameObject goPh_btn = GameObjectUtil.SafeInstantiate( goUICommonShopMenu_ );
		if ( null != goPh_btn ) {
			goPh_btn.SetActive( true );
			goPh.transform.SafeAddChild( goPh_btn );
			UICommonShopMenu shopMenu = goPh_btn.AddComponent< UICommonShopMenu >();
			string strTitle = MsgManager.GetText( listMenuParam_[ _idx ].strTitle, MsgType.ID.MSG_TYPE_SYSTEM );
			// An empty text key skips the lookup and yields an empty string.
			string strText = !string.IsNullOrEmpty( listMenuParam_[ _idx ].strText ) ? MsgManager.GetText( listMenuParam_[ _idx ].strText, MsgType.ID.MSG_TYPE_SYSTEM ) : string.Empty;

			shopMenu.strBtn = strTitle;
			shopMenu.strText = strText;
			shopMenu.isEnableBtn = true;
			shopMenu.isEnableText = listMenuParam_[ _idx ].isEnableText;
			// Without a callback the button is built but raises nothing; the event carries the
			// entry index as "idx", which UIShopTop uses to pick the matching table row.
			if ( null != eventCB_ ) {
				EventBase result = new EventBase( "BTN_SHOP_MENU", eventCB_ );
				result.SetParam( "idx", _idx );
				shopMenu.uiBtn.AddEvent( result );
			}

			listMenu_.Add( shopMenu );
		}
	}
}

}	//namespace Sollanex
