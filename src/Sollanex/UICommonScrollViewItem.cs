/*
 * Forms one cell of the scroll list: a widget sized to the cell, a trigger BoxCollider and a
 * CollisionLinker on the same object. Each setter stores its value and pushes it to these
 * components only if they exist. CreateUI in Awake applies every stored value again, so calls made
 * before or after Awake both take effect. IsInScreen measures the cell against the UI camera,
 * which is looked up by name and cached.
 */
using UnityEngine;

namespace Sollanex
{
	///<summary>
	///UICommonScrollViewクラス用のアイテムクラス基底クラス
	///EventLinkButtonとかは自分で追加する
	///</summary>
	public class UICommonScrollViewItem : UIBase
	{
		const int DEFAULT_CELL_W	= 128;
		const int DEFAULT_CELL_H	= 160;
		/// <summary>
		/// Default widget depth applied in CreateUI.
		/// </summary>
		const int DEAFULT_DEPTH		= 10;

		UIWidget uiWidget_ = null;		//ルートウィジェット
		BoxCollider boxCol_= null;		//BoxCollider
		bool isEnableBtn_ = false;		//ボタン有効?
		SolviVik.CollisionLinker eventLink_ = null;	//ボタンの、後に付くデータリンク兼イベント処理兼SEラッパー

		GameObject goEventLinkTgt_ = null;			//上記にセットするターゲットオブジェクト
		bool isEnableEventLink_ = false;			//上記が有効かどうか

		//スクリーン内確認用
		UIRoot uiRoot_ = null;
		/// <summary>
		/// Camera found under "UI Root"; IsInScreen returns false until both it and uiRoot_ are
		/// set.
		/// </summary>
		Camera cam_		= null;

		int cellW_ = DEFAULT_CELL_W;	//セルの幅
		int cellH_ = DEFAULT_CELL_H;	//セルの高さ
		int depth_ = DEAFULT_DEPTH;		//Depth

		protected override void Awake()
		{
			CreateUI();
		}

		public virtual BoxCollider boxCol { get {return boxCol_;} }
		public virtual int cellWidth	{ get {return cellW_;} }
		public virtual int cellHeight	{ get {return cellH_;} }

		/// <summary>
		/// セルサイズSet
		/// </summary>
		public virtual void SetCellSize(int _w, int _h)
		{
			cellW_ = _w;
			cellH_ = _h;
			if(null != uiWidget_)
			{
				// The collider is resized after the widget so it matches the new cell size.
				uiWidget_.SetDimensions(_w, _h);
				uiWidget_.ResizeCollider();
			}
		}
		
		
		public virtual int depth		{ get{return depth_;} }
		
		/// <summary>
		/// Depth Set
		/// </summary>
		public virtual void SetDepth(int _depth)
		{
			depth_ = _depth;
			if(null != uiWidget_)
				uiWidget_.depth = depth_;
		}
		
		
		/// <summary>
		/// イベントボタン有効Set
		/// </summary>
		public bool isEnableBtn
		{
			get { return isEnableBtn_; }
			set 
			{
				isEnableBtn_ = value;
				if(null != boxCol_)
					boxCol_.enabled = value;
			}
		}
		
		
		/// <summary>
		/// イベントリンク用ターゲットObjSet
		/// </summary>
		public virtual void SetEventLinkTarget(GameObject _go)
		{
			goEventLinkTgt_ = _go;
			// A null object, or one without a BoxCollider, goes to the link as a plain target
			// GameObject, which is null when _go is null.
			var tgtBoxCol = null != _go ? _go.collider as BoxCollider : null;
			if(null != eventLink_)
			{
				if(null != tgtBoxCol)
				{
					eventLink_.targetCollider = tgtBoxCol;
				}
				else
				{
					eventLink_.target = _go;
				}
			}
		}
		
		/// <summary>
		/// イベント有効Set
		/// </summary>
		public bool isEnableEventLink
		{
			get { return isEnableEventLink_; }
			set 
			{
				isEnableEventLink_ = value;
				if(null != eventLink_)
				{
					eventLink_.isEnable = value;
				}
			}
		}
		
		/// <summary>
		/// スクリーン内の場合はtrue
		/// </summary>
		public virtual bool IsInScreen()
		{
			// Retries the lookup on each call until both the root and the camera are found.
			CreateCamCashe();
			
			if(null == uiRoot_ || null == cam_) return false;
			// The cell's position in camera space; only y is tested, so horizontal position never
			// hides a cell.
			Vector3 v = cam_.transform.InverseTransformPoint(this.transform.position);
			// A cell counts as on screen while its center is within half a screen height plus half
			// a cell of the camera; with 160-high cells the limit is SCREEN_HEIGHT/2 + 80 in
			// integer division, so a cell half out of view still counts.
			bool ret = v.y < (GameConfig.SCREEN_HEIGHT/2 + cellH_/2) &&
						v.y > -(GameConfig.SCREEN_HEIGHT/2 + cellH_/2);
			return ret;
		}
		
		/// <summary>
		/// Clickイベント
		/// </summary>
		protected virtual void OnClick() { }

		///<summary> create UI </summary>
		protected virtual void CreateUI()
		{
			uiWidget_ = NGUITools.AddMissingComponent<UIWidget>(this.gameObject);
			boxCol_   = NGUITools.AddMissingComponent<BoxCollider>(this.gameObject);
			eventLink_= NGUITools.AddMissingComponent<SolviVik.CollisionLinker>(this.gameObject);
			// The collider follows the widget's size and acts as a trigger.
			uiWidget_.autoResizeBoxCollider = true;
			boxCol_.isTrigger = true;
			
			// Applies the values stored before Awake to the new components.
			SetCellSize(cellWidth, cellHeight);
			SetDepth(depth_);
			
			SetEventLinkTarget(goEventLinkTgt_);
			CreateCamCashe();

			isEnableBtn			= isEnableBtn_;
			isEnableEventLink	= isEnableEventLink_;
		}
		
		///<summary>
		///CamCashe
		///</summary>
		protected virtual void CreateCamCashe()
		{
		if( (null != uiRoot_ && null != cam_))
			return;

		// The root is found by the object name "UI Root", and the camera as its child "Camera".
		var goUIRoot = GameObject.Find("UI Root");
		if(null != goUIRoot)
		{
			uiRoot_	= goUIRoot.GetComponent<UIRoot>();
			var goCam	= goUIRoot.transform.SafeFindChildren("Camera").SafeGetGameObject();
			if(null != goCam)
				cam_		= goCam.GetComponent<Camera>();
		}
		}
	}
}
