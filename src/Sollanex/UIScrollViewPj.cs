/*
 * Extends NGUI's UIScrollView for content held in a UIGrid. Each frame it hides grid children
 * outside a fixed region, and it keeps the bounds fixed once measured. It also restores the scroll
 * position after the grid is rebuilt. The usual order is: GridInitialize saves the position and
 * clears the children, AddInGrid adds new ones, then GridReflection repositions the grid, and its
 * onReposition callback RepositGridScroll puts the saved offset back.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sollanex
{
	///<summary>
	///NGUI欠陥対応clipping化スクロールビュー
	///</summary>
	public class UIScrollViewPj : UIScrollView 
	{
		/// <summary>
		/// The defaults are captured only on the first GridInitialize(bool).
		/// </summary>
		bool isDefaultSet_			= false;			//DefaultOffsetAndペアセット済みか
		[SerializeField]
		private bool mBlockBoundsUpdate	= false;
		/// <summary>
		/// Set by the validRegion setter; AutoClipping tests each child's world position against
		/// it.
		/// </summary>
		Bounds validBounds_			= new Bounds();		//スクロール可能範囲Bounds
		[SerializeField]
		bool isAutoReposit_			= true;				//AutoReposition設定使用

		Vector2 defaultOffset_		= Vector2.zero;		//Initialize時のOffset
		Vector3 defaultLocalPos_	= Vector3.zero;		//Initialize時のLocalPos
		Vector2 saveOffset_			= Vector2.zero;		//保存Offset(AutoReposition用)
		Vector3 saveLocalPos_		= Vector3.zero;		//保存LocalPos(AutoReposition用)

		[SerializeField]
		Transform  mCanera			= null;				//パネルカメラ
		[SerializeField]
		UIWidget   validRegion_		= null;				//スクロール可能範囲
		[SerializeField]
		UIGrid     grid_			= null;				//Reposition用Grid
		/// <summary>
		/// Set by GridInitialize; makes the next RepositGridScroll skip the restore once.
		/// </summary>
		bool isForceInit_			= false;			//強制リセットフラグ

		void Start()
		{ 
			// Applies the serialized region through the setter so validBounds_ is computed.
			if(null != validRegion_)
				validRegion = validRegion_;
		}
		
		void Update()
		{
			//自動クリッピング(GridとValidRegion必要)
			AutoClipping(); 
		}
		
		/// <summary>
		/// Permit原因
		/// </summary>
		public override  Bounds bounds
		{
			get
			{
				// Measured at most once until PermitBoundsUpdate clears the block; a zero-size
				// result leaves it open, so a later read measures again, e.g. while the grid is
				// still empty.
				if(!mCalculatedBounds && !mBlockBoundsUpdate)
				{
					mCalculatedBounds = true;
					mTrans = transform;
					mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, mTrans);
					//boundsの確定が取れたら二度と更新しないようにする処理をかける
					if(Vector3.zero != mBounds.size)
						mBlockBoundsUpdate = true;
				}
				return mBounds;
			}
		}
		
		/// <summary>
		/// UIScrollViewが不正終了(Back後の呼ばれなくなるタイミングでCancelして)する場合はここをよんで更新を許可する
		/// </summary>
		public void PermitBoundsUpdate()
		{
			mBlockBoundsUpdate = false;
		}

		public void CancelMovement()
		{
			// Momentum and scroll delta are zeroed and any SpringPosition on this object is
			// stopped, so the view stays where it was set.
			mMomentum = Vector3.zero;
			mScroll   = 0f;
			
			var springPos = GetComponent<SpringPosition>();
			if(null != springPos)
				springPos.enabled = false;
		}
		
		void AutoClipping()
		{
			// Children are walked in grid order: hidden until the first one inside validBounds_,
			// shown while inside, and once one falls outside after that, state 2 hides every later
			// child without testing it.
			int visibleState = 0;//前半で消えたら2に
			foreach(var go in grid_.GetChildList())
			{
				//1:画面内だったら表示 2:以降は非表示
				if(2 != visibleState && validBounds_.Contains(go.position))
				{
					if(!go.gameObject.activeSelf)
					{
						go.gameObject.SetActive(true);
					}
					visibleState = 1;
				}
				else
				{
					if(go.gameObject.activeSelf)
					{
						go.gameObject.SetActive(false);
					}
					//前半で消えた
					if(1 == visibleState)
						visibleState = 2;
				}
			}
		}
		
		/// <summary>
		/// Grid内にオブジェクト追加(return 作成したオブジェクトを返す)
		/// </summary>
		public GameObject AddInGrid(string _name)
		{
			// Reopens the bounds before adding, so the next bounds read includes the new content.
			BoundsUpdate(false);
			GameObject go = NGUITools.AddChild(grid_.gameObject);
			go.name = _name;
			return go;
		}
		public GameObject AddInGrid(GameObject _go)
		{
			BoundsUpdate(false);
			return NGUITools.AddChild(grid_.gameObject, _go);
		}
		public T AddInGrid<T>() where T : Component
		{
			BoundsUpdate(false);
			return NGUITools.AddChild<T>(grid_.gameObject);
		}
		/// <summary>
		/// Grid内指定Index直下のGameObjectの取得
		/// </summary>
		public GameObject GetContent(int _index)
		{
			GameObject go = null;
			List<Transform> glist = grid_.GetChildList();
			// An out-of-range index gives null.
			if(0 <= _index && _index < glist.Count)
				go = glist[_index].gameObject;
			return go;
		}
		/// <summary>
		/// Grid内指定Index直下のGameObjectの削除(RepositInGrid)
		/// </summary>
		public void RemoveContent(int _index)
		{
			List<Transform> glist = grid_.GetChildList();
			if(0 <= _index && _index < glist.Count)
			{
				Transform removeManegeTrans = glist[_index];
				grid_.RemoveChild(removeManegeTrans);
				NGUITools.Destroy(removeManegeTrans.gameObject);
				// true also re-activates the last remaining child before the bounds reopen.
				BoundsUpdate(true);
			}
		}

		/// <summary>
		/// Grid内の並びを登録し直す
		/// </summary>
		public void GridReflection(float _scroolValue = 0f)
		{
			// Only with auto reposition is the restore hooked to the grid's reposition.
			if(isAutoReposit_)
				grid_.onReposition = RepositGridScroll;
			grid_.Reposition();
			
			UpdateScrollbars();
			RestrictWithinBounds(false, canMoveHorizontally, canMoveVertically);
			// Defaults to 0, the start of the scroll bar.
			scrollValue = _scroolValue;
		}
		
		/// <summary>
		/// Grid内を消します(保存したPositionを最後に使った設定に戻してるだけで実際に消!した情報は戻りません)
		/// </summary>
		/// <param name="_isForceInit">強制Initialize(DefaultOffset設定を無視して、clipOffset = Zero;,localPosition = Zero;に再設定する)</param>
		public void GridInitialize(bool _isForceInit = false)
		{
			// The flag does not change which offset is applied here; it only makes the following
			// RepositGridScroll skip the restore.
			isForceInit_ = _isForceInit;
			if(!isDefaultSet_)
			{
				// The first call's current offset and position become the defaults for every later
				// call.
				defaultOffset_ = mPanel.clipOffset;
				defaultLocalPos_ = transform.localPosition;
				isDefaultSet_ = true;
			}
			GridInitialize(defaultOffset_, defaultLocalPos_);
		}
		
		/// <summary>
		/// OffsetとLocalPositionを設定するGridInit
		/// </summary>
		public void GridInitialize(Vector2 _clipOffset, Vector3 _localPosition)
		{
			// The current position is saved before the reset, so RepositGridScroll can return to
			// it after the grid is refilled.
			SaveGridScroll();
			mPanel.clipOffset = _clipOffset;
			transform.localPosition = _localPosition;
			CancelMovement();
			foreach(Transform child in grid_.GetChildList())
			{
				// Each child is destroyed and removed from the grid's list.
				NGUITools.Destroy(child.gameObject);
				grid_.RemoveChild(child);
			}
		}
		
		void BoundsUpdate(bool _isReverce)
		{
			List<Transform> childL = grid_.GetChildList();
			int childNum = childL.Count;
			if(0 < childNum)
			{
				// The first child, and on removal also the last, are re-activated because
				// AutoClipping may have hidden them; then the bounds block is lifted.
				childL[0].gameObject.SetActive(true);
				if(_isReverce)
					childL[childNum - 1].gameObject.SetActive(true);
			}

			PermitBoundsUpdate();
		}
		
		/// <summary>
		/// SaveGridScroll
		/// </summary>
		public void SaveGridScroll()
		{
			saveOffset_ = mPanel.clipOffset;
			saveLocalPos_ = transform.localPosition;
		}
		
		/// <summary>
		/// Reposition後に戻す処理
		/// </summary>
		public void RepositGridScroll()
		{
			//DefaultValueをもっていた場合は継続Reset。もってなかった場合はInit相当
			if(isAutoReposit_ && !isForceInit_)
			{
				// The position saved by GridInitialize or SaveGridScroll is restored, with
				// movement cancelled before and after so no momentum carries over.
				CancelMovement();
				mPanel.clipOffset = saveOffset_;
				transform.localPosition = saveLocalPos_;
				CancelMovement();
			}
			else
			{
				// Forced reset: the reset position stays and the flag is used up.
				isForceInit_ = false;
			}
		}

		// scrollValue
		public float scrollValue { get{ return usingScrollBar.value; } set{ usingScrollBar.value = value; } }
		
		// HorizontalかVerticalの有効なほうor縦
		public UIProgressBar usingScrollBar { get { return horizontalScrollBar ? horizontalScrollBar : verticalScrollBar; } }

		/// <summary>
		/// The bounds are centered at the world origin, with a size taken from the region's width
		/// and height transformed by mCanera, so mCanera must be set before this.
		/// </summary>
		public UIWidget validRegion	{ set{ validRegion_ = value; var vec = mCanera.TransformPoint(new Vector3(validRegion_.width, validRegion_.height, 1.0f));
													validBounds_ = new Bounds(Vector3.zero,vec);} }
		public UIGrid grid			{ set{ grid_ = value; } }
		public bool isAutoReposit	{ set{ isAutoReposit_ = value; } }
	}
}
