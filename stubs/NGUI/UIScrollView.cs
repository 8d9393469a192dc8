// Stand-in for NGUI's scroll view, progress bar/slider/scroll bar, UIDragScrollView and SpringPosition.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scrolls its content by moving itself while its panel's clipOffset moves the other way, so the
/// clip region stays where it is on screen. The content is every widget below it.
/// </summary>
[RequireComponent( typeof( UIPanel ) )]
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }

	public Movement movement = Movement.Horizontal;
	public bool disableDragIfFits = false;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected Vector3 mMomentum = Vector3.zero;
	protected float mScroll = 0f;
	protected Bounds mBounds;
	protected bool mCalculatedBounds = false;
	bool mIgnoreCallbacks = false;

	public UIPanel panel { get { Init(); return mPanel; } }

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
	}

	/// <summary>The content's bounds in the scroll view's space, computed once until invalidated.</summary>
	public virtual Bounds bounds
	{
		get
		{
			if( !mCalculatedBounds )
			{
				mCalculatedBounds = true;
				Init();
				mBounds = NGUIMath.CalculateRelativeWidgetBounds( mTrans, mTrans );
			}
			return mBounds;
		}
	}

	void Init()
	{
		if( mTrans == null ) mTrans = transform;
		if( mPanel == null ) mPanel = GetComponent<UIPanel>();
	}

	void Awake() { Init(); }

	void OnEnable() { HookBars(); }

	// The bars move the view when their value is changed from outside.
	void HookBars()
	{
		if( horizontalScrollBar != null ) EventDelegate.Add( horizontalScrollBar.onChange, OnScrollBar );
		if( verticalScrollBar != null ) EventDelegate.Add( verticalScrollBar.onChange, OnScrollBar );
	}

	// The clip region in the scroll view's space: centre and size.
	Vector4 View()
	{
		Init();
		return mPanel.finalClipRegion;
	}

	/// <summary>Moves the content by the offset, keeping the clip region in place.</summary>
	void MoveRelative( Vector3 _offset )
	{
		Init();
		mTrans.localPosition += _offset;
		mPanel.clipOffset -= new Vector2( _offset.x, _offset.y );
	}

	/// <summary>
	/// Shows the part of the content given by the amounts: 0 puts the view at the content's left
	/// (top) edge, 1 at its right (bottom) edge.
	/// </summary>
	void SetDragAmount( float _x, float _y, bool _updateScrollbars )
	{
		Bounds _b = bounds;
		Vector4 _v = View();
		float _cx = _v.x, _cy = _v.y;
		if( canMoveHorizontally ) _cx = NGUIMath.Lerp( _b.min.x + _v.z * 0.5f, _b.max.x - _v.z * 0.5f, _x );
		if( canMoveVertically ) _cy = NGUIMath.Lerp( _b.max.y - _v.w * 0.5f, _b.min.y + _v.w * 0.5f, _y );
		MoveRelative( new Vector3( _v.x - _cx, _v.y - _cy, 0f ) );
		if( _updateScrollbars ) UpdateScrollbars( false );
	}

	/// <summary>Back to the start of the content (its top left), bounds recalculated.</summary>
	public void ResetPosition()
	{
		mCalculatedBounds = false;
		mMomentum = Vector3.zero;
		mScroll = 0f;
		SetDragAmount( 0f, 0f, false );
		UpdateScrollbars( false );
	}

	public void UpdateScrollbars() { UpdateScrollbars( true ); }

	/// <summary>Sets the bars' values (and a scroll bar's size) from the view's place on the content.</summary>
	public void UpdateScrollbars( bool _recalculateBounds )
	{
		if( _recalculateBounds ) mCalculatedBounds = false;
		HookBars();
		Bounds _b = bounds;
		Vector4 _v = View();
		mIgnoreCallbacks = true;
		if( horizontalScrollBar != null )
		{
			SetBar( horizontalScrollBar, _b.size.x, _v.z, ( _v.x - _v.z * 0.5f ) - _b.min.x );
		}
		if( verticalScrollBar != null )
		{
			SetBar( verticalScrollBar, _b.size.y, _v.w, _b.max.y - ( _v.y + _v.w * 0.5f ) );
		}
		mIgnoreCallbacks = false;
	}

	static void SetBar( UIProgressBar _bar, float _content, float _view, float _scrolled )
	{
		_bar.value = _content > _view ? _scrolled / ( _content - _view ) : 0f;
		UIScrollBar _sb = _bar as UIScrollBar;
		if( _sb != null ) _sb.barSize = _content > 0f ? Mathf.Clamp01( _view / _content ) : 1f;
	}

	// A bar was moved from outside: the view follows it.
	void OnScrollBar()
	{
		if( mIgnoreCallbacks ) return;
		float _x = horizontalScrollBar != null ? horizontalScrollBar.value : 0f;
		float _y = verticalScrollBar != null ? verticalScrollBar.value : 0f;
		mIgnoreCallbacks = true;
		SetDragAmount( _x, _y, false );
		mIgnoreCallbacks = false;
	}

	public bool RestrictWithinBounds( bool _instant ) { return RestrictWithinBounds( _instant, true, true ); }

	/// <summary>
	/// Moves the content back so that the view stays inside it; content smaller than the view goes
	/// to the view's left (top) edge. True if it moved.
	/// </summary>
	public bool RestrictWithinBounds( bool _instant, bool _horizontal, bool _vertical )
	{
		Bounds _b = bounds;
		Vector4 _v = View();
		float _dx = 0f, _dy = 0f;
		if( _horizontal && canMoveHorizontally )
		{
			float _min = _v.x - _v.z * 0.5f, _max = _v.x + _v.z * 0.5f;
			if( _b.size.x < _v.z ) _dx = _b.min.x - _min;
			else if( _min < _b.min.x ) _dx = _b.min.x - _min;
			else if( _max > _b.max.x ) _dx = _b.max.x - _max;
		}
		if( _vertical && canMoveVertically )
		{
			float _min = _v.y - _v.w * 0.5f, _max = _v.y + _v.w * 0.5f;
			if( _b.size.y < _v.w ) _dy = _b.max.y - _max;
			else if( _max > _b.max.y ) _dy = _b.max.y - _max;
			else if( _min < _b.min.y ) _dy = _b.min.y - _min;
		}
		if( Mathf.Abs( _dx ) < 0.001f && Mathf.Abs( _dy ) < 0.001f ) return false;
		// The view moves by the offset, so the content moves the other way.
		MoveRelative( new Vector3( -_dx, -_dy, 0f ) );
		mMomentum = Vector3.zero;
		mScroll = 0f;
		UpdateScrollbars( false );
		return true;
	}

	/// <summary>Scrolls as a mouse wheel does: a positive delta goes back towards the start.</summary>
	public void Scroll( float _delta )
	{
		if( enabled && gameObject.activeInHierarchy ) mScroll += _delta;
	}

	protected virtual void LateUpdate()
	{
		if( mScroll != 0f )
		{
			// One unit of wheel moves the view by a quarter of its size.
			Vector4 _v = View();
			float _amount = mScroll * 0.25f;
			mMomentum += new Vector3( canMoveHorizontally ? -_amount * _v.z : 0f, canMoveVertically ? -_amount * _v.w : 0f, 0f );
			mScroll = 0f;
		}
		if( mMomentum.magnitude > 0.01f )
		{
			Vector3 _step = mMomentum * NGUIMath.SpringLerp( 9f, Time.unscaledDeltaTime );
			mMomentum -= _step;
			MoveRelative( _step );
			if( !RestrictWithinBounds( true ) ) UpdateScrollbars( false );
		}
		else mMomentum = Vector3.zero;
	}
}

/// <summary>Forwards the mouse wheel over the object to its scroll view.</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void Start()
	{
		if( scrollView == null ) scrollView = NGUITools.FindInParents<UIScrollView>( gameObject );
	}

	void OnScroll( float _delta )
	{
		if( scrollView != null && enabled ) scrollView.Scroll( _delta );
	}
}

/// <summary>A value from 0 to 1; changing it runs onChange.</summary>
public class UIProgressBar : MonoBehaviour
{
	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float _before = mValue;
			mValue = Mathf.Clamp01( value );
			if( _before != mValue ) EventDelegate.Execute( onChange );
		}
	}
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider
{
	/// <summary>The part of the content in view (0..1).</summary>
	[SerializeField] protected float mSize = 1f;

	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01( value ); } }
}

/// <summary>
/// NGUI's spring that pulls a scroll view back; this stand-in's scroll view keeps within its bounds
/// at once, so no spring is started. Scripts switch it off to stop a move.
/// </summary>
public class SpringPosition : MonoBehaviour { }
