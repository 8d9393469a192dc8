/*
 * Builds a grid of cell objects under a child named "drag_scroll_view" from a list of cards, and
 * shows only the rows near the screen. Awake finds the scroll view, scroll bar and drag view
 * parts. Start pushes the stored panel size, scroll bar size and enable flag onto them, then
 * builds the list if cards were already given. Init may run before or after Start: it tears down
 * the old cells and stores the new cards, but builds at once only after initialization, and
 * otherwise leaves the build to Start. Subclasses fill each cell through CreateUIItem.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sollanex
{
	///<summary>
	///UICommonEquipScrollViewなどの基底クラス
	///</summary>
	public class UICommonScrollView: UIBase
	{
		/// <summary>
		/// Starting sizes for the fields below; the scroll and cell values also replace any
		/// non-positive size passed to SetScrollSize or SetCellSize.
		/// </summary>
		protected static readonly int DEFAULT_PANEL_W		= 640;
		protected static readonly int DEFAULT_PANEL_H		= 980;
		protected static readonly int DEFAULT_SCROLL_BAR_H	= 880;
		protected static readonly int DEFAULT_SCROLL_W		= 640;
		protected static readonly int DEFAULT_SCROLL_H		= 980;
		protected static readonly int DEFAULT_CELL_W		= 128;
		protected static readonly int DEFAULT_CELL_H		= 160;
		protected static readonly float DEFAULT_ITEM_LOC_SCALE = 0.8f;

		protected int panelW_ = DEFAULT_PANEL_W;			//パネルの横幅(ScrollBar&ScrollViewの制限固定用)
		protected int panelH_ = DEFAULT_PANEL_H;			//パネルの縦幅(ScrollBar&ScrollViewの制限固定用)

		protected UIScrollView uiSView_			= null;		//スクロールビュー
		protected UIScrollBar uiSBar_				= null;		//スクロールバー
		protected GameObject goDSView_			= null;		//ドラッグスクロールビュー
		protected UIWidget uiSViewWidget_		= null;		//スクロールバーの根幹ウィジェット
		protected UIDragScrollView uiDSView_	= null;		//ドラッグスクロールビューのスクロール専用
		protected BoxCollider boxColDSView_		= null;		//ドラッグスクロールビューのBoxCol

		protected int scrollBarH_	= DEFAULT_SCROLL_BAR_H;	//スクロールバーの高さ
		protected int scrollW_		= DEFAULT_SCROLL_W;		//スクロール幅
		protected int scrollH_		= DEFAULT_SCROLL_H;		//スクロール高さ
		protected int cellW_		= DEFAULT_CELL_W;		//セルの幅
		protected int cellH_		= DEFAULT_CELL_H;		//セルの高さ
		protected bool isEnable_	= false;				//有効確認
		/// <summary>
		/// Set by CreateUIItemList and cleared only by DestroyUIItemList, so a second build without
		/// a destroy in between does nothing.
		/// </summary>
		protected bool isCreateList_= false;				//アイテムリスト生成済み確認

		protected int panelX_ = 0;	//固定矩形の開始地点X(中心座標)
		protected int panelY_ = 0;	//固定矩形の開始地点Y(中心座標)
		/// <summary>
		/// Column and row counts from the last build; Update walks listItem_ by these.
		/// </summary>
		protected int listW_ = 0;	//グリッドの横数
		protected int listH_ = 0;	//グリッドの縦数

		protected SolviVik.EventBase.EventCB eventCB_	= null;	//リストにクリック処理を入れる時の共通コールバック
		/// <summary>
		/// Cells in build order, row by row, so index y * listW_ + x is row y, column x.
		/// </summary>
		protected List<UICommonScrollViewItem> listItem_= new List<UICommonScrollViewItem>();
		protected List<UICommonBagCard> listBagCard_	= new List<UICommonBagCard>();
		/// <summary>
		/// Card data for the cells, one cell per entry; DestroyUIItemList keeps it so the list can
		/// be rebuilt.
		/// </summary>
		protected List<CardWork_Base> listCard_			= new List<CardWork_Base>();

		/// <summary>
		/// Clip offset seen at the end of the last Update, used to detect vertical scrolling.
		/// </summary>
		protected Vector2 panelScrollOffset_ = Vector2.zero;

		///<summary>
		///Awake()が動いてからInitを読んでくれ
		///</summary>
		protected override void Awake()
		{
			// Only finds the child components here; the stored sizes and enable flag are applied
			// to them in Start.
			CreateUI();
		}

		protected override void Start()
		{
			//UI直接生成
			CreateUI_InitStart();
			// Cards handed to Init before Start are built here, since Init skipped the build while
			// isInit was false.
			if(0 < listCard_.Count)
			{
				CreateUIItemList();
			}
		}

		///<summary>
		///最初はこれ
		///</summary>
		public virtual void Init(List<CardWork_Base> _list, SolviVik.EventBase.EventCB _eventCB)
		{
			Init(cellW_, cellH_, _list, -1, _eventCB);
		}
		public virtual void Init(List<CardWork_Base> _list, int _idx, SolviVik.EventBase.EventCB _eventCB)
		{
			Init(cellW_, cellH_, _list, _idx, _eventCB);
		}
		///<summary>
		///必要あらばこいつで
		///</summary>
		public virtual void Init(int _cellW, int _cellH, List<CardWork_Base> _list, SolviVik.EventBase.EventCB _eventCB)
		{
			Init(_cellW, _cellH, _list, -1, _eventCB);
		}
		public virtual void Init(int _cellW, int _cellH, List<CardWork_Base> _list, int _idx, SolviVik.EventBase.EventCB _eventCB)
		{
			// A null list leaves the current cells, cards and callback untouched.
			if(null == _list)
				return;
			
			// The old cells must go first, or CreateUIItemList would still see isCreateList_ set
			// and skip the new build.
			DestroyUIItemList();
			listCard_ = _list;
			eventCB_ = _eventCB;
			// The cell size must be set before building, because CreateUIItemList reads it for the
			// column count and positions.
			SetCellSize(_cellW, _cellH);
			
			if(isInit)
			{
				CreateUIItemList();
			}
		}

		/// <summary>
		/// 有効Set
		/// </summary>
		public virtual bool isEnable
		{
			get {return isEnable_;}
			set
			{
				isEnable_ = value;
				// Only colliders that exist are changed; the value is still stored, and
				// CreateUI_InitStart applies it again.
				if(null != uiSBar_)
				{
					if(null != uiSBar_.foregroundWidget && uiSBar_.foregroundWidget.gameObject.collider)
						uiSBar_.foregroundWidget.gameObject.collider.enabled = isEnable_;
					if(null != uiSBar_.backgroundWidget && uiSBar_.backgroundWidget.gameObject.collider)
						uiSBar_.backgroundWidget.gameObject.collider.enabled = isEnable_;
				}
				if(null != boxColDSView_)
				{
					boxColDSView_.enabled = isEnable_;
				}
			}
		}
		
		/// <summary>
		/// パネル矩形の中心座標
		/// </summary>
		public virtual int panelCenterX	{ get {return panelX_;} }
		public virtual int panelCenterY	{ get {return panelY_;} }
		public virtual int panelWidth	{ get {return panelW_;} }
		public virtual int panelHeight	{ get {return panelH_;} }
		
		/// <summary>
		/// パネル矩形Set
		/// </summary>
		public virtual void SetPanelSize(int _w, int _h)
		{
			// Keeps the current center and changes only the size.
			SetPanelCenterAndSize(panelCenterX, panelCenterY, _w, _h);
		}
		public virtual void SetPanelCenterAndSize(int _cx, int _cy, int _sw, int _sh)
		{
			panelX_	= _cx;
			panelY_	= _cy;
			panelW_	= _sw;
			panelH_	= _sh;
			if(null != uiSView_)
			{
				if(null != uiSView_.panel)
				{
					uiSView_.panel.SetRect(panelX_, panelY_, panelW_, panelH_);
				}
				// Each scroll bar moves only along its own axis to the panel center: Y for the
				// vertical bar, X for the horizontal one.
				if(null != uiSView_.verticalScrollBar)
				{
					uiSView_.verticalScrollBar.transform.SetLocalPositionY(panelY_);
				}
				if(null != uiSView_.horizontalScrollBar)
				{
					uiSView_.horizontalScrollBar.transform.SetLocalPositionX(panelX_);
				}
			}
		}
		
		/// <summary>
		/// スクロールバー大きさ
		/// </summary>
		public virtual int scrollBarHeight { get {return scrollBarH_;} }
		
		/// <summary>
		/// スクロールバー大きさSet(独自)
		/// </summary>
		public virtual void SetScrollBarSize(int _h)
		{
			// The height is stored even with no scroll bar, so CreateUI_InitStart can apply it
			// later; both widgets take the new height and the background's current width.
			scrollBarH_ = _h;
			if(null == uiSBar_) return;
			if(null != uiSBar_.backgroundWidget)
				uiSBar_.backgroundWidget.SetDimensions(uiSBar_.backgroundWidget.width, _h);
			if(null != uiSBar_.foregroundWidget)
				uiSBar_.foregroundWidget.SetDimensions(uiSBar_.backgroundWidget.width, _h);
		}
		
		/// <summary>
		/// スクロール幅
		/// </summary>
		public virtual int scrollWidth	{ get {return scrollW_;} }
		public virtual int scrollHeight	{ get {return scrollH_;} }
		
		/// <summary>
		/// スクロール幅Set
		/// </summary>
		public virtual void SetScrollSize(int _w, int _h)
		{
			// Non-positive sizes fall back to the defaults, e.g. SetScrollSize(0, 500) gives 640 x
			// 500.
			if(0 >= _w)	_w = DEFAULT_SCROLL_W;
			if(0 >= _h)	_h = DEFAULT_SCROLL_H;
			scrollW_ = _w;
			scrollH_ = _h;
			// scrollH_ is later recomputed by CreateUIItemList from the row count.
			if(null == uiSViewWidget_) return;
			uiSViewWidget_.SetDimensions(scrollW_, scrollH_);
		}
		
		/// <summary>
		///セルサイズ
		/// </summary>
		public virtual int cellWidth	{ get {return cellW_;} }
		public virtual int cellHeight	{ get {return cellH_;} }
		
		/// <summary>
		///セルサイズSet
		/// </summary>
		public virtual void SetCellSize(int _w, int _h)
		{
			// Same fallback, e.g. (0, 0) becomes 128 x 160; cells already built keep their old
			// size until the list is rebuilt.
			if(0 >= _w)	_w = DEFAULT_CELL_W;
			if(0 >= _h)	_h = DEFAULT_CELL_H;
			cellW_ = _w;
			cellH_ = _h;
		}


		/// <summary>
		/// アイテム個数変更
		/// </summary>
		protected virtual void SetItem()
		{
			// Does nothing while a list already exists, since CreateUIItemList checks
			// isCreateList_.
			CreateUIItemList();
		}
		
		protected override void Update()
		{
			// Rows are re-evaluated only when the vertical clip offset changed since the last
			// frame.
			if(panelScrollOffset_.y != uiSView_.panel.clipOffset.y)
			{
				// sclState is 0 before the first visible row, 1 while rows are visible, and 2 once
				// a hidden row follows them; from then on every remaining row is hidden without
				// being tested.
				int sclState = 0;
				for(int y = 0; y < listH_; y++)
				{
					// Only the first cell of each row is tested, and y * listW_ always indexes an
					// existing cell because listH_ is rounded up: 12 cards in 5 columns give 3
					// rows starting at indices 0, 5 and 10.
					bool isDrow = 2 > sclState &&
									listItem_[y * listW_].IsInScreen();
					if(isDrow)
						sclState = 1;
					for(int x = 0; x < listW_; x++)
					{
						int idx = y * listW_ + x;
						// The last row may be short; in that example cells 12 to 14 do not exist.
						if(idx >= listItem_.Count) continue;
						GameObject go = listItem_[idx].gameObject;
						// SetActive is called only when the state actually changes.
						if(go.activeSelf == isDrow)	continue;
						go.SetActive(isDrow);
					}
					if(0 == sclState && isDrow)
						sclState++;
					if(1 == sclState && !isDrow)
						sclState++;
				}
			}
			panelScrollOffset_ = uiSView_.panel.clipOffset;
		}
		
		/// <summary>
		/// Create UI
		/// </summary>
		protected virtual void CreateUI()
		{
			// Each part is found by child name; a missing part stays null and the methods below
			// skip it.
			uiSView_	= this.gameObject.transform.SafeGetComponentInChildren<UIScrollView>("scroll_view");
			uiSBar_		= this.gameObject.transform.SafeGetComponentInChildren<UIScrollBar>("scroll_bar");
			goDSView_	= this.gameObject.transform.SafeFindChildren("drag_scroll_view").SafeGetGameObject();
			if(null != goDSView_)
			{
				uiSViewWidget_		= goDSView_.transform.SafeGetComponentInChildren<UIWidget>();
				uiDSView_			= goDSView_.transform.SafeGetComponentInChildren<UIDragScrollView>();
				boxColDSView_		= goDSView_.transform.SafeGetComponentInChildren<BoxCollider>();
			}
		}
		/// <summary>
		/// Create UI
		/// </summary>
		protected virtual void CreateUI_InitStart()
		{
			//既にstart初期化している
			if(isInit) return;

			// Applies the sizes and enable flag stored so far to the components found in Awake.
			SetPanelSize(panelW_, panelH_);
			SetScrollBarSize(scrollBarH_);
			isEnable = isEnable_;

			isInit_ = true;
		}

		///<summary>
		///ItemListの生成
		///</summary>
		protected virtual void CreateUIItemList()
		{
			// Without the drag view there is no parent for the cells, so nothing is built.
			if(null == goDSView_)
			{
				return;
			}
			if(isCreateList_)
			{
				return;
			}
			
			//1行の列数
			listW_ = scrollW_ / cellW_;
			//個数
			int listNum = listCard_.Count;
			//Hの回数
			listH_ = Mathf.CeilToInt((float)listNum / (float)listW_);
			//スクロールサイズ調整
			scrollH_ = (panelH_ > listH_ * cellH_) ? panelH_ : listH_ * cellH_;
			
			int idx = 0;
			listItem_.Clear();
			for(int y = 0; y < listH_; y++)
			{
				for(int x = 0; x < listW_; x++)
				{
					//最後まで生成した
					if(idx >= listNum)  continue;

					GameObject go = new GameObject("L_item" + idx);
					go.layer = LayerName.UI;
					goDSView_.transform.SafeAddChild(go);
					UICommonScrollViewItem item = go.AddComponent<UICommonScrollViewItem>();
					item.SetCellSize(cellW_, cellH_);
					// Each cell's event link points at the drag view's collider object.
					item.SetEventLinkTarget(this.boxColDSView_.gameObject);
					// Cells are centered in their slots, going right and down from the parent's
					// origin: column 2, row 1 lands at (2*128+64, -160-80) = (320, -240).
					go.transform.SetLocalPositionX(x * cellW_ + cellW_/2);
					go.transform.SetLocalPositionY((-y * cellH_) - cellH_/2);
					
					listItem_.Add(item);
					// The cell is already in listItem_ and positioned when the subclass hook runs.
					CreateUIItem(ref go, idx);
					idx++;
				}
			}
			
			//Panelサイズ更新
			if(null != uiSViewWidget_)
				uiSViewWidget_.SetDimensions(scrollWidth, scrollHeight);
			
			isCreateList_ = true;
		}
		///<summary>
		///Itemの破棄
		///</summary>
		protected virtual void DestroyUIItemList()
		{
			if(null == goDSView_)
			{
				return;
			}
			// Cells are destroyed through their GameObjects, and listCard_ is kept.
			foreach(var item in listItem_)
			{
				SolviVik.GameObjectUtil.SafeDestroy(item.gameObject);
			}
			listBagCard_.Clear();
			listItem_.Clear();
			isCreateList_ = false;
		}

		///<summary>
		///Item生成UI
		///</summary>
		protected virtual void CreateUIItem(ref GameObject _go, int _idx)
		{
		}
	}
}
