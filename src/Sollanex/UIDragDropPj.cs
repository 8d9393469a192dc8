/*
 * Coordinates swapping items between slots. Each slot is a root, a container and an item held at
 * the same index of three parallel lists. AddDragDrop and the Remove methods always change all
 * three lists together. A press accepted by OnPressCB calls Drag, which records idxPress_, raises
 * that root's panel depth and leaves collision only on the pressed item. On release,
 * CheckDragDropRelease finds the container nearest the touch in camera-local space. If it is
 * another slot within changeDistance, the two items trade containers and list places, change
 * events fire and a sound plays. Otherwise the item snaps back.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	// ドラッグ&ドロップ機能を持っているアイテムが持てるコンポーネント
	public class UIDragDropPj : MonoBehaviourPjBase 
	{
		// コールバック
		public delegate void EventCB( GameObject _start, GameObject _end );

		/// <summary>
		/// Found lazily by GetTouchPos. cam_ also decides whether the container position cache can
		/// be built.
		/// </summary>
		protected Camera				cam_ = null;								// ドラッグ&ドロップを行うカメラ
		protected UICamera				uiCam_ = null;								// イベント検出に使うカメラ
		protected List<UIDragDropRootPj> listRoot_ = new List<UIDragDropRootPj>();	// 親一覧
		protected List<UIDragDropContainerPj> listCon_ = new List<UIDragDropContainerPj>();	// ドロップ先一覧
		protected List<UIDragDropItemPj> listItem_ = new List<UIDragDropItemPj>();	// ドラッグ&ドロップ一覧
		/// <summary>
		/// -1 means no drag is in progress. Drag sets it and Drop resets it, so only one item can
		/// be dragged at a time.
		/// </summary>
		protected int 					idxPress_ = -1;								// 押されているアイテム
		/// <summary>
		/// Compared against the camera-local distance from the touch to the nearest container.
		/// </summary>
		protected float					changeDistance_ = DEFAULT_CHANGE_DISTANCE;	// ドロップ先が変更さえるまでのドロップしている座標からのピクセル数
		/// <summary>
		/// Built on the first release after slots are added or removed, so containers moved
		/// afterwards are not reflected in it.
		/// </summary>
		protected List<Vector3>			listConPos_ = null;							// ドロップ先の座標一覧 ( dropを行うたびに座標の取得とかたかくなるから予め保存するリストを作っておく )
		/// <summary>
		/// Before each execution, every entry receives the swap indices, the swapped objects and
		/// the clone as parameters.
		/// </summary>
		protected List<EventBase>		listEvent_ = new List<EventBase>();			// イベント
		protected SoundID.ID			changeSE_;									// 変更時のSE

		protected bool					isEnable_ = true;							// 当たり判定の有効・無効

		// 変数初期化用のデータ
		private static readonly float	DEFAULT_CHANGE_DISTANCE = 50.0f;			// ドロップ先が変更さえるまでのドロップしている座標からのピクセル数

		// イベント
		public static readonly string EVENT_CB_KEY_IDX_START = "idxStart";			// 開始位置
		public static readonly string EVENT_CB_KEY_IDX_END = "idxEnd";				// 終了位置
		public static readonly string EVENT_CB_KEY_GAMEOBJ_START = "goStart";		// 開始位置のアイテムゲームオブジェクト
		public static readonly string EVENT_CB_KEY_GAMEOBJ_END = "goEnd";			// 終了位置にあったアイテムゲームオブジェクト
		public static readonly string EVENT_CB_KEY_DRAG_ITEM_CLONE = "dragItemClone";//ドラッグアイテムのクローン


		#region 外部参照用の関数郡
		//============================================
		public void Init()
		{
			Init( DEFAULT_CHANGE_DISTANCE );
		}

		//============================================
		public void Init( float _changeDistance )
		{
			changeDistance_ = _changeDistance;
		}
		#endregion

		#region プロパティ郡
		public float changeDistance
		{
			get
			{
				return changeDistance_;
			}
			set
			{
				changeDistance_ = value;
			}
		}

		//============================================
		public SoundID.ID changeSE
		{
			get
			{
				return changeSE_;
			}
			set
			{
				changeSE_ = value;
			}
		}
		#endregion


		#region 外部参照用の関数郡
		//============================================
		public void AddChangeEvent( EventBase _e )
		{
			EventManager.Add( listEvent_, _e );
		}

		//============================================
		public void RemoveChangeEvent( EventBase _e )
		{
			EventManager.Remove( listEvent_, _e );
		}

		//============================================
		public bool AddDragDrop( UIDragDropRootPj _root, UIDragDropContainerPj _con, UIDragDropItemPj _item )
		{
			// A slot is rejected if any part is null or already registered. This keeps the three
			// lists the same length with unique entries, so one index names exactly one slot.
			if( null == _root || null == _con || null == _item )
			{
				return false;
			}

			if( listRoot_.Contains( _root ) || listCon_.Contains( _con ) || listItem_.Contains( _item ) )
			{
				return false;
			}

			listRoot_.Add( _root );
			listCon_.Add( _con );
			listItem_.Add( _item );
			// Adding a slot discards the cached container positions so they are rebuilt on the
			// next release.
			listConPos_ = null;
			return true;
		}

		//============================================
		public bool RemoveRoot( UIDragDropRootPj _root )
		{
			// An unknown root gives -1, which RemoveDragDrop rejects by returning false.
			int	idx = listRoot_.IndexOf( _root );
			return RemoveDragDrop( idx );
		}

		//============================================
		public bool RemoveContainer( UIDragDropContainerPj _con )
		{
			int	idx = listCon_.IndexOf( _con );
			return RemoveDragDrop( idx );
		}

		//============================================
		public bool RemoveItem( UIDragDropItemPj _item )
		{
			int	idx = listItem_.IndexOf( _item );
			return RemoveDragDrop( idx );
		}

		//============================================
		public bool RemoveDragDrop( int _idx )
		{
			// The index is checked against all three lists before any removal, so they are never
			// removed from unevenly.
			if( 0 > _idx
			||	_idx >= listRoot_.Count
			||	_idx >= listCon_.Count
			||	_idx >= listItem_.Count
			)
			{
				return false;
			}

			listRoot_.RemoveAt( _idx );
			listCon_.RemoveAt( _idx );
			listItem_.RemoveAt( _idx );
			listConPos_ = null;

			return true;
		}
		#endregion

		#region [virtual] オーバーライド用の関数郡
		//============================================
		public bool OnPressCB( UIDragDropItemPj _item, bool _isPressed )
		{
			// 見つからなかったら終了
			int	idx = listItem_.IndexOf( _item );
			// Unregistered items are refused, so their base press handling never runs.
			if( 0 > idx )
			{
				return false;
			}


			// どれも押されていない状態でドラッグが開始したらドラッグする
			if( _isPressed && 0 > idxPress_ )
			{
				// A press starts a drag only when idle. For example, pressing item 1 while
				// idxPress_ is 2 returns false.
				Drag( idx );
				return true;
			}
			
			// 1つを押した状態でリリースしたらドロップする
			else if( !_isPressed && idx == idxPress_ )
			{
				// Only the release of the item that started the drag ends it.
				Drop();
				return true;
			}

			return false;
		}

		//===========================================
		public virtual bool OnDragDropReleaseCB( UIDragDropItemPj _item, GameObject _goRelease, int _nguiTouchID, UIDragDropItemPj _CloneItem = null )
		{
			// Filled by CheckDragDropRelease with the start slot and the chosen drop slot.
			int	idxS = -1;
			int	idxE = -1;

			// 違う場所にドロップできるかをチェックする
			if( CheckDragDropRelease( ref idxS, ref idxE, _item, _goRelease, _nguiTouchID, _CloneItem ) )
			{
				// まずドロップ
				Drop();


				// 入れ替えを行う
				{
					// Each item moves under the other slot's container, then the list entries swap
					// so listItem_[i] stays inside listCon_[i]. For example, dragging A from slot
					// 0 onto B in slot 2 leaves B in container 0 and A in container 2. Zeroing
					// localPosition centres both items, and MarkParentAsChanged makes NGUI
					// re-resolve their panels.
					listItem_[ idxE ].transform.parent = listCon_[ idxS ].transform;
					listItem_[ idxS ].transform.parent = listCon_[ idxE ].transform;

					UIDragDropItemPj	swap = listItem_[ idxE ];
					listItem_[ idxE ] = listItem_[ idxS ];
					listItem_[ idxS ] = swap;

					listItem_[ idxE ].transform.localPosition = new Vector3();
					listItem_[ idxS ].transform.localPosition = new Vector3();

					NGUITools.MarkParentAsChanged( listItem_[ idxE ].gameObject );
					NGUITools.MarkParentAsChanged( listItem_[ idxS ].gameObject );
				}


				// イベントを喚ぶ
				{
					foreach( EventBase eve in listEvent_ )
					{
						// Set after the swap, so the start key gets the item now sitting in the
						// start slot, and the end key gets the dragged item.
						eve.SetParam( EVENT_CB_KEY_IDX_START, idxS );
						eve.SetParam( EVENT_CB_KEY_IDX_END, idxE );
						eve.SetParam( EVENT_CB_KEY_GAMEOBJ_START, listItem_[ idxS ].gameObject );
						eve.SetParam( EVENT_CB_KEY_GAMEOBJ_END, listItem_[ idxE ].gameObject );
						eve.SetParam( EVENT_CB_KEY_DRAG_ITEM_CLONE, _CloneItem );
					}
					EventManager.Exec( listEvent_, this );
				}
				GameSound.PlaySE( changeSE_ );

				return true;
			}

			return false;
		}

		//============================================
		public virtual bool CheckDragDropRelease( ref int _idx, ref int _idxD, UIDragDropItemPj _item, GameObject _goRelease, int _nguiTouchID, UIDragDropItemPj _CloneItem = null )
		{
			// -------- _item のチェック --------
			// 見つかるかチェック
			_idx = listItem_.IndexOf( _item );
			// The found index is written straight into the ref output, and -1 means the item is
			// not registered.
			if( 0 > _idx )
			{
				return false;
			}


			// ドラッグを開始した座標にいるか
			if( _idx != idxPress_ )
			{
				// ドラッグを開始できなかった画像はここでdragDropItemのtransform.localPositionをZeroにする・・・・・
				// transform.localPositionが動かない理由 = dragDropItemが動かないから
				_item.transform.localPosition = new Vector3();
				// A release from an item that did not start the drag puts it back at its slot's
				// origin.
				return false;
			}

			// どこからドラッグが開始されたのか覚えておく
			int	idxStart = idxPress_;


			// -------- _goRelease のチェック --------
			// 場所を取得する
			Vector3	touchPos = new Vector3();
			// If no touch position is available, the item snaps back and nothing swaps.
			if( !GetTouchPos( _nguiTouchID, ref touchPos ) )
			{
				_item.transform.localPosition = new Vector3();
				return false;
			}


			// -------- 指定箇所へのドロップの処理 --------
			// 座標一覧を作成する ( 変に編集出来ないように参照渡ししない )
			if( null != cam_ && null == listConPos_ )
			{
				// The cache holds camera-local positions with z cleared, so the distance test
				// below works in the same plane as the touch position.
				listConPos_ = new List<Vector3>();
				for( int i=0; i<listCon_.Count; i++ )
				{
					Vector3	v = cam_.transform.InverseTransformPoint( listCon_[i].transform.position );
					v.z = 0;
					listConPos_.Add( v );
				}
			}

			// 最短、最近なやつを探す
			float	minVal = float.MaxValue;

			// Linear scan for the closest container. The strict < keeps the lower index on ties.
			for( int i=0; i<listCon_.Count; i++ )
			{
				float	len = Vector3.Distance( touchPos, listConPos_[i] );
				if( len < minVal )
				{
					minVal = len;
					_idxD = i;
				}
			}

			// 押した状態してあった場所だったらreturn
			// 最小値ではない、指定の距離より離れてたらreturn　→　あるべき場所に戻す
			if( _idxD == idxStart
			||	minVal > changeDistance_ )
			{
				// ドラッグを開始してしまった画像はここでdragDropItemのtransform.localPositionをZeroにする・・・・・
				// transform.localPositionが動かない理由 = dragDropItemが動かないから
				_item.transform.localPosition = new Vector3();

				// Reached when the nearest container is the start slot or lies beyond
				// changeDistance_. For example, with 50 and a nearest slot 60 away, the item
				// returns home.
				return false;
			}


			return true;
		}

		//============================================
		private void Drag( int _idx )
		{
			// 設定更新
			for( int i=0; i<listItem_.Count; i++ )
			{
				// Only the pressed slot's panel moves to drag depth, and only its item keeps an
				// enabled collider, and even that only when isEnable is true.
				listRoot_[ i ].SetUIPanelDepth( i == _idx );
				listItem_[ i ].isColItemEnabled = isEnable && ( i == _idx );
			}

			// 押されている状態にする
			idxPress_ = _idx;
		}

		//============================================
		protected void Drop()
		{
			// 設定更新
			for( int i=0; i<listItem_.Count; i++ )
			{
				// Every panel returns to normal depth, and every collider follows isEnable again.
				listRoot_[ i ].SetUIPanelDepth( false );
				listItem_[ i ].isColItemEnabled = isEnable;
			}


			// 画像を全て元に戻す
			ResetAllItem();


			// なにも押されてない状態にする
			idxPress_ = -1;
		}
		#endregion

		//============================================
		public bool GetTouchPos( int _nguiTouchID, ref Vector3 _outPos )
		{
			if( null == cam_ )
			{
				// Looks up the camera on first use and caches it.
				GameObject	goCam  = GameObject.Find( "UI Root/Camera" );
				if( null != goCam )
				{
					cam_ = goCam.GetComponent<Camera>();
					uiCam_ = goCam.GetComponent<UICamera>();
				}
			}

			if( null == uiCam_ || null == uiCam_ )
			{
				return false;
			}

			// Only int.MinValue is refused. Otherwise the position comes from
			// UICamera.currentTouch, not from the given ID.
			if( _nguiTouchID == int.MinValue )
			{
				return false;
			}


			UICamera.MouseOrTouch	t = UICamera.currentTouch;

			// Screen to world to camera-local, matching the space used by listConPos_.
			Vector3	screenPos = new Vector3( t.pos.x, t.pos.y );	// 一度ワールド空間に飛ばさないととなのカメラから移動してしまう
			Vector3	worldPos = cam_.ScreenToWorldPoint( screenPos );
			Vector3	localPos = cam_.transform.InverseTransformPoint( worldPos );
			_outPos = localPos;
			return true;
		}


		//============================================
		public UIDragDropItemPj GetItem( int _idx )
		{
			// Out-of-range indices give null instead of an exception.
			if( _idx < 0
			||	_idx >= listItem_.Count
			)
			{
				return null;
			}

			return listItem_[ _idx ];
		}

		//============================================
		public List<UIDragDropItemPj> listItem
		{
			get
			{
				// Returns the live list, so callers that change it bypass AddDragDrop's checks.
				return listItem_;
			}
		}

		//============================================
		public void ResetAllItem()
		{
			foreach( UIDragDropItemPj	item in listItem_ )
			{
				// Puts every item back to scale 1, undoing any hover or press scaling.
				item.transform.localScale = Vector3.one;
			}
		}

		//============================================
		#region プロパティ郡
		public bool isEnable
		{
			get
			{
				return isEnable_;
			}
			set
			{
				// Applied to every registered item's collider at once.
				isEnable_ = value;
				for( int i=0; i<listItem_.Count; i++ )
				{
					listItem_[ i ].isColItemEnabled = isEnable;
				}
			}
		}
		#endregion
	}
}
