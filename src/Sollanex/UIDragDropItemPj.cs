/*
 * Makes one slot's item draggable under a UIDragDropPj manager. Init binds the manager, stores
 * size and depth, then creates or reuses a widget, box collider and button-scale component on the
 * same GameObject. Presses go to the manager first, and NGUI's own press handling runs only when
 * the manager accepts, so a drag can only start on the item the manager picked. While dragging,
 * each move appends the item's local position to a list that is cleared at drag start, and
 * dragLength sums that path. On release the manager decides whether to swap slots, and pressTime
 * counts seconds since the last press.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sollanex
{
	// ドラッグ&ドロップ可能なアイテム
	public class UIDragDropItemPj : UIDragDropItem 
	{
		/// <summary>
		/// Set by Init. While it is null, presses never reach the base press handling, and release
		/// falls back to plain NGUI behaviour.
		/// </summary>
		protected UIDragDropPj		uiDD_ = null;			// 親のドラッグ&ドロップ機能
		protected UIWidget			uiWidget_ = null;		// ウィジェット
		/// <summary>
		/// Filled by CreateUI. Until then the depth, width, height and isColItemEnabled setters
		/// only store values or do nothing.
		/// </summary>
		protected BoxCollider		boxColItem_ = null;		// 当たり判定
		protected UIButtonScale		btnScale_ = null;		// 拡大縮小スクリプト

		/// <summary>
		/// While false, the hover, pressed and duration setters only store their values in the
		/// fields.
		/// </summary>
		protected bool				isEnableScale_ = false;	// 拡大縮小が有効か

		// 初期化されているかのフラグ
		protected bool				isCreateUI_ = false;	// UIが生成されているか

		// クローンで使うオブジェクト
		protected GameObject		goCloneOrigin_ = null;	
		protected GameObject		goCloneL_ = null;
		protected string			cloneGoName_ = null;

		// システム系
		protected float	pressTime_ = 0;

		// 変数
		protected int			depth_ = DEFAULT_DEPTH;
		/// <summary>
		/// Drives both the widget width and the box collider's x size, so the hit area matches the
		/// drawn area.
		/// </summary>
		protected int			width_ = DEFAULT_WIDTH;
		protected int			height_ = DEFAULT_HEIGHT;

		protected Vector3 		hover_ = DEFAULT_HOVER;
		protected Vector3 		pressed_ = DEFAULT_PRESSED;
		protected float 		duration_ = DEFAULT_DURATION;

		// アイテムの移動量記録用の座標リスト
		protected List<Vector2>	listAgoPos_ = new List<Vector2>();

		// 変数初期化用の定数
		protected static readonly int		DEFAULT_DEPTH = 0;
		protected static readonly int		DEFAULT_WIDTH = 100;
		protected static readonly int		DEFAULT_HEIGHT = 100;

		/// <summary>
		/// Scale factors passed to UIButtonScale: the item grows to 120% on x and y when hovered or
		/// pressed, and z is unchanged.
		/// </summary>
		protected static readonly Vector3	DEFAULT_HOVER = new Vector3( 1.2f, 1.2f, 1f );
		protected static readonly Vector3	DEFAULT_PRESSED = new Vector3( 1.2f, 1.2f, 1f );
		protected static readonly float		DEFAULT_DURATION = 0.05f;

		public static readonly string	EVENT_CB_KEY_SELF = "unPressSelf";


		//============================================
		//============================================
		void Awake()
		{

		}

		#region 外部参照用の関数郡
		//============================================
		public void Init( UIDragDropPj _uiDD )
		{
			// Defaults are depth 0, a 100x100 size and no cloning on drag.
			Init( _uiDD, DEFAULT_DEPTH, DEFAULT_WIDTH, DEFAULT_HEIGHT, false, null, null );
		}

		//============================================
		public void Init( UIDragDropPj _uiDD, bool _isCloneOnDrag, GameObject _cloneL, string _cloneGoName )
		{
			Init( _uiDD, DEFAULT_DEPTH, DEFAULT_WIDTH, DEFAULT_HEIGHT, _isCloneOnDrag, _cloneL, _cloneGoName );
		}

		//============================================
		public void Init( UIDragDropPj _uiDD, int _depth, int _width, int _height, bool _isCloneOnDrag )
		{
			Init( _uiDD, _depth, _width, _height, _isCloneOnDrag, null, null );
		}

		//============================================
		public void Init( UIDragDropPj _uiDD, int _depth, int _width, int _height, bool _isCloneOnDrag, GameObject _cloneL, string _cloneGoName )
		{
			// The manager is set before anything else. SetUIWidget runs before CreateUI, so on the
			// first call the setters only store fields and CreateUI then reads them. On later
			// calls CreateUI returns early and the setters update the existing components
			// directly.
			uiDD_ = _uiDD;
			SetUIWidget( _depth, _width, _height );
			CreateUI();

			cloneOnDrag = _isCloneOnDrag;
			goCloneL_ = _cloneL;
			cloneGoName_ = _cloneGoName;
		}

		//============================================
		public void InitClone( GameObject _goOrigin )
		{
			// Marks this object as a drag clone. OnDragDropRelease then hands the origin's item to
			// the manager as the dragged item.
			cloneOnDrag = true;
			goCloneOrigin_ = _goOrigin;
		}

		//============================================
		public void SetUIWidget( int _depth, int _width, int _height )
		{
			depth = _depth;
			width = _width;
			height = _height;
		}

		//============================================
		public void SetBtnScale( Vector3 _hover, Vector3 _pressed, float _duration, bool _isUseScale )
		{
			isEnableScale = _isUseScale;
			hover = _hover;
			pressed = _pressed;
			duration = _duration;
		}
		#endregion

		#region プロパティ郡
		//============================================
		public float dragLength
		{
			// Adds up the distances between consecutive recorded positions. For example, (0,0),
			// (3,4), (3,10) gives 5 + 6 = 11. With fewer than two points it returns 0.
			get
			{
				float	dist = 0;
				for( int i=0; i<listAgoPos_.Count-1; i++ )
				{
					dist += (listAgoPos_[i+1] - listAgoPos_[i]).magnitude;
				}
				return dist;
			}
		}

		//============================================
		public float pressTime
		{
			get
			{
				return pressTime_;
			}
			set
			{
				pressTime_ = value;
			}
		}

		//============================================
		public int depth
		{
			get
			{
				return depth_;
			}
			set
			{
				// The value is kept even when no widget exists yet, so CreateUI can apply it
				// later.
				depth_ = value;
				if( null != uiWidget_ )
				{
					uiWidget_.depth = depth_;
				}
			}
		}

		//============================================
		public int width
		{
			get
			{
				return width_;
			}
			set
			{
				width_ = value;
				if( null != uiWidget_ )
				{
					uiWidget_.width = width_;
				}
				if( null != boxColItem_ )
				{
					// size is a struct copy, so it is changed and then assigned back.
					Vector3	v = boxColItem_.size;
					v.x = width_;
					boxColItem_.size = v;
				}
			}
		}

		//============================================
		public int height
		{
			get
			{
				return height_;
			}
			set
			{
				height_ = value;
				if( null != uiWidget_ )
				{
					uiWidget_.height = height_;
				}
				if( null != boxColItem_ )
				{
					Vector3	v = boxColItem_.size;
					v.y = height_;
					boxColItem_.size = v;
				}
			}
		}

		//============================================
		public Vector3 hover
		{
			get
			{
				return hover_;
			}
			set
			{
				hover_ = value;
				// Pushed to the component only while scaling is enabled.
				if( isEnableScale_ && null != btnScale_ )
				{
					btnScale_.hover = hover_;
				}
			}
		}

		//============================================
		public Vector3 pressed
		{
			get
			{
				return pressed_;
			}
			set
			{
				pressed_ = value;
				if( isEnableScale_ && null != btnScale_ )
				{
					btnScale_.pressed = pressed_;
				}
			}
		}

		//============================================
		public float duration
		{
			get
			{
				return duration_;
			}
			set
			{
				duration_ = value;
				if( isEnableScale_ && null != btnScale_ )
				{
					btnScale_.duration = duration_;
				}
			}
		}

		//============================================
		public bool isEnableScale
		{
			get
			{
				return isEnableScale_;
			}
			set
			{
				isEnableScale_ = value;
				if( null != btnScale_ )
				{
					// Switches the UIButtonScale component itself on or off, so no scaling happens
					// while it is disabled.
					btnScale_.enabled = value;
				}
			}
		}

		//============================================
		public bool isColItemEnabled
		{
			get
			{
				// Reads as false when no collider has been created.
				return ( null != boxColItem_ ) ? boxColItem_.enabled : false;
			}
			set
			{
				if( null != boxColItem_ )
				{
					boxColItem_.enabled = value;
				}
			}
		}
		#endregion

		#region [override] 継承用の関数郡
		//============================================
		protected void OnPress( bool _isPressed )
		{
			// The manager returns true only when this press starts a drag with nothing else
			// pressed, or when this release ends the drag started by this same item. Otherwise
			// NGUI's press logic is skipped entirely.
			bool b = false;
			if( null != uiDD_ )
			{
				b = uiDD_.OnPressCB( this, _isPressed );
			}
			if( b )
			{
				base.OnPress( _isPressed );
			}

			// The timer restarts on every press, whether or not the manager accepted it.
			if( _isPressed )
			{
				pressTime_ = 0;
			}
		}

		//============================================
		protected void OnHover( bool _isHover )
		{
			bool b = false;
			if( null != uiDD_ )
			{
				b = uiDD_.OnPressCB( this, _isHover );
			}
		}

		//============================================
		protected override void OnDragDropRelease( GameObject _surface )
		{
			if( null != uiDD_ )
			{
				// if文の左のほう
				//		クローンを作る場合
				//			itemが渡すべきクローン本体 = クローンのボタンスクリプトが本体を持っている
				//		作らない場合
				//			itemが渡すべきクローン本体 = 押された本体 ( だから今の状態(ドラッグ中)では作るべきクローンがない )

				// if文の右のほう
				//		ドラッグされたクローンがこのスクリプトを持つんだよというのを伝える
				//		OnDragDropReleaseCB関数はドラッグが開始される時点ではクローンがないとおかしくなる
				//		しかし、このスクリプトはすでに本体に付いているはずなので生成時にクローンが出来ていない
				//		なので、この関数はあえてクローンを入れずにdrag&dropを開始させる
				//		その後、クローンが生成された時点でクローンを教えてあげる必要がある

				UIDragDropItemPj	uiItemMain = ( null == goCloneOrigin_ ) ? this : goCloneOrigin_.GetComponent<UIDragDropItemPj>();

				// The clone argument is this object only when cloneOnDrag is set. When the manager
				// swaps, the main item has just been reparented to the other slot's container, so
				// mParent follows that new parent.
				if( uiDD_.OnDragDropReleaseCB( uiItemMain, _surface, mTouchID, ( !cloneOnDrag ) ? null : this ) )
				{
					mParent = uiItemMain.transform.parent;
				}

				// UIDragDropRootのOnDragDropRelease( GameObject _surface )を呼んでgoParentにuiParentを代入するのをさせないために
				// わざとNULLを入れている
				base.OnDragDropRelease( null );

				return;
			}

			base.OnDragDropRelease( _surface );
		}

		//============================================
		protected override void OnDragDropStart ()
		{
			// The path list is cleared after base setup, so dragLength only measures the current
			// drag.
			base.OnDragDropStart ();
			listAgoPos_.Clear();
		}

		//============================================
		protected override void OnDragDropMove( Vector2 delta )
		{
			base.OnDragDropMove( delta );
			// Recorded after the base move, so each entry is the position after that step. The
			// Vector3 becomes a Vector2 here and z is dropped.
			listAgoPos_.Add( mTrans.localPosition );
		}

		//============================================
		protected override void Update()
		{
			base.Update();

			// Accumulates frame time only while NGUI reports the item pressed. OnPress resets it
			// to 0.
			if( mPressed )
			{
				pressTime_ += Time.deltaTime;
			}
		}
		#endregion
		//============================================
		protected void CreateUI()
		{
			// 2回目で生成しないように
			if( isCreateUI_ )
			{
				// Guard that makes CreateUI run its setup once per instance.
				return;
			}

			// UIWidget追加
			UIWidget	uiWidget = this.gameObject.GetComponent<UIWidget>();
			// Components already on the object are reused, so a prefab's setup is kept and only
			// the sizes and values below are overwritten.
			if( null == uiWidget )
			{
				uiWidget = this.gameObject.AddComponent<UIWidget>();
			}

			// 初期情報を設定
			uiWidget.width = width;
			uiWidget.height = height;
			uiWidget.depth = depth;

			// colliderのサイズを調整する
			uiWidget.autoResizeBoxCollider = true;

			// bind
			uiWidget_ = uiWidget;


			// BoxCollider追加
			BoxCollider	boxCol = this.gameObject.GetComponent<BoxCollider>();
			if( null == boxCol )
			{
				boxCol = this.gameObject.AddComponent<BoxCollider>();
			}

			// 当たり判定
			boxCol.size = new Vector3( width, height, 0 );
			// The collider is a trigger sized from the stored width and height, with zero depth on
			// z.
			boxCol.isTrigger = true;

			// bind
			boxColItem_ = boxCol;


			// UIButtonScale追加
			UIButtonScale	btnScale = this.gameObject.GetComponent<UIButtonScale>();
			if( null == btnScale )
			{
				btnScale = this.gameObject.AddComponent<UIButtonScale>();
			}

			// 拡大縮小
			btnScale.tweenTarget = this.gameObject.transform;
			// Values are copied in even when scaling is off, and the enabled flag keeps the
			// component idle in that case.
			btnScale.hover = hover;
			btnScale.pressed = pressed;
			btnScale.duration = duration;
			btnScale.enabled = isEnableScale;

			// bind
			btnScale_ = btnScale;

			// 初期化とんとん
			isCreateUI_ = true;
		}
	}
}
