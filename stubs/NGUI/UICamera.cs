// Stand-in for NGUI's event side (UICamera, buttons, UIInput, UIForwardEvents, UIDragObject, drag and drop): no input device, so only messages sent by code arrive.
using System.Collections.Generic;
using UnityEngine;

/// <summary>NGUI's event camera. There is no input device: no touch is ever down.</summary>
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public GameObject current;
		public GameObject pressed;
		public GameObject dragged;
	}

	/// <summary>The touch of the event being handled; with no device, the mouse.</summary>
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	/// <summary>-1 is the left mouse button.</summary>
	public static int currentTouchID = -1;

	/// <summary>Touches down now: none without an input device.</summary>
	public static int touchCount { get { return 0; } }
}

/// <summary>A button's colour: defaultColor is the colour its tween target's widget had at first.</summary>
public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;

	[SerializeField] protected Color mDefaultColor = Color.white;
	protected bool mInitDone = false;

	public Color defaultColor
	{
		get
		{
			if( !mInitDone )
			{
				UIWidget _w = ( tweenTarget != null ? tweenTarget : gameObject ).GetComponent<UIWidget>();
				if( _w != null ) mDefaultColor = _w.color;
				mInitDone = true;
			}
			return mDefaultColor;
		}
		set
		{
			mInitDone = true;
			mDefaultColor = value;
		}
	}
}

/// <summary>A click (the OnClick message) on an enabled button runs onClick.</summary>
public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	bool isEnabled
	{
		get
		{
			if( !enabled ) return false;
			Collider _c = GetComponent<Collider>();
			return _c == null || _c.enabled;
		}
	}

	void OnClick()
	{
		if( isEnabled ) EventDelegate.Execute( onClick );
	}
}

/// <summary>Scales the tween target while the object is hovered or pressed.</summary>
public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = new Vector3( 1.1f, 1.1f, 1.1f );
	public Vector3 pressed = new Vector3( 1.05f, 1.05f, 1.05f );
	public float duration = 0.2f;

	Vector3 mScale;
	bool mStarted = false;

	void ScaleTo( Vector3 _factor )
	{
		if( !enabled ) return;
		if( tweenTarget == null ) tweenTarget = transform;
		if( !mStarted )
		{
			mStarted = true;
			mScale = tweenTarget.localScale;
		}
		tweenTarget.localScale = Vector3.Scale( mScale, _factor );
	}

	void OnPress( bool _isPressed ) { ScaleTo( _isPressed ? pressed : Vector3.one ); }
	void OnHover( bool _isOver ) { ScaleTo( _isOver ? hover : Vector3.one ); }
}

/// <summary>
/// A text field. There is no keyboard: the text comes in through value, which keeps only what the
/// field accepts (characterLimit, onValidate), and Submit runs onSubmit.
/// </summary>
public class UIInput : MonoBehaviour
{
	public enum InputType { Standard }
	public enum KeyboardType { Default = 0, ASCIICapable = 1, NumberPad = 4, NamePhonePad = 6 }
	public enum OnReturnKey { Default }
	public enum Validation { None }

	public delegate char OnValidate( string _text, int _charIndex, char _addedChar );

	public static UIInput current;

	public UILabel label;
	public InputType inputType = InputType.Standard;
	public KeyboardType keyboardType = KeyboardType.Default;
	public OnReturnKey onReturnKey = OnReturnKey.Default;
	public Validation validation = Validation.None;
	public bool hideInput = false;
	public bool selectAllTextOnFocus = true;
	/// <summary>0 = no limit.</summary>
	public int characterLimit = 0;
	public OnValidate onValidate;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mValue = "";
	[SerializeField] protected string mDefaultText = "";

	/// <summary>Shown while the value is empty.</summary>
	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			mDefaultText = value;
			UpdateLabel();
		}
	}

	public string value
	{
		get { return mValue; }
		set
		{
			string _text = Validate( value ?? "" );
			if( _text == mValue ) return;
			mValue = _text;
			UpdateLabel();
			Run( onChange );
		}
	}

	// Each character as if typed: onValidate may drop it ('\0') or change it.
	string Validate( string _text )
	{
		System.Text.StringBuilder _sb = new System.Text.StringBuilder();
		foreach( char _c in _text )
		{
			if( characterLimit > 0 && _sb.Length >= characterLimit ) break;
			char _ch = onValidate != null ? onValidate( _sb.ToString(), _sb.Length, _c ) : _c;
			if( _ch != '\0' ) _sb.Append( _ch );
		}
		return _sb.ToString();
	}

	void UpdateLabel()
	{
		if( label == null ) return;
		if( string.IsNullOrEmpty( mValue ) ) label.text = mDefaultText;
		else label.text = hideInput ? new string( '*', mValue.Length ) : mValue;
	}

	/// <summary>As the return key does: runs onSubmit.</summary>
	public void Submit() { Run( onSubmit ); }

	void Run( List<EventDelegate> _list )
	{
		UIInput _prev = current;
		current = this;
		try { EventDelegate.Execute( _list ); }
		finally { current = _prev; }
	}
}

/// <summary>Sends the chosen NGUI messages it receives on to the target.</summary>
public class UIForwardEvents : MonoBehaviour
{
	public GameObject target;
	public bool onPress = false;
	public bool onDrag = false;
	public bool onScroll = false;

	void Forward( bool _on, string _message, object _arg )
	{
		if( _on && target != null && enabled ) target.SendMessage( _message, _arg, SendMessageOptions.DontRequireReceiver );
	}

	void OnPress( bool _isPressed ) { Forward( onPress, "OnPress", _isPressed ); }
	void OnDrag( Vector2 _delta ) { Forward( onDrag, "OnDrag", _delta ); }
	void OnScroll( float _delta ) { Forward( onScroll, "OnScroll", _delta ); }
}

/// <summary>Drags its target by the OnDrag deltas.</summary>
public class UIDragObject : MonoBehaviour
{
	public Transform target;

	void OnDrag( Vector2 _delta )
	{
		if( enabled && target != null ) target.localPosition += new Vector3( _delta.x, _delta.y, 0f );
	}
}

/// <summary>A drop target: dropped items become children of reparentTarget (or of this object).</summary>
public class UIDragDropContainer : MonoBehaviour
{
	public Transform reparentTarget;
}

/// <summary>
/// An item that can be dragged (OnDragStart / OnDrag / OnDragEnd messages) and dropped on a
/// UIDragDropContainer; with cloneOnDrag a copy is dragged instead.
/// </summary>
public class UIDragDropItem : MonoBehaviour
{
	public bool cloneOnDrag = false;

	protected Transform mTrans;
	protected Transform mParent;
	Collider mCollider;
	UIButton mButton;
	UIDragScrollView mDragScrollView;
	protected int mTouchID = int.MinValue;
	protected bool mPressed = false;
	protected bool mDragging = false;

	protected virtual void Start()
	{
		mTrans = transform;
		mCollider = GetComponent<Collider>();
		mButton = GetComponent<UIButton>();
		mDragScrollView = GetComponent<UIDragScrollView>();
	}

	protected virtual void OnPress( bool _isPressed )
	{
		mPressed = _isPressed;
		if( _isPressed ) mTouchID = UICamera.currentTouchID;
	}

	protected virtual void Update() { }

	protected virtual void OnDragStart()
	{
		if( !enabled || mTouchID != UICamera.currentTouchID ) return;
		StartDragging();
	}

	protected virtual void StartDragging()
	{
		if( mDragging ) return;
		if( cloneOnDrag )
		{
			GameObject _clone = NGUITools.AddChild( transform.parent.gameObject, gameObject );
			_clone.transform.localPosition = transform.localPosition;
			_clone.transform.localRotation = transform.localRotation;
			_clone.transform.localScale = transform.localScale;
			UICamera.currentTouch.dragged = _clone;
			UIDragDropItem _item = _clone.GetComponent<UIDragDropItem>();
			if( _item != null )
			{
				_item.mTouchID = mTouchID;
				_item.mDragging = true;
				_item.Start();
				_item.OnDragDropStart();
			}
		}
		else
		{
			mDragging = true;
			OnDragDropStart();
		}
	}

	protected virtual void OnDrag( Vector2 _delta )
	{
		if( !mDragging || !enabled || mTouchID != UICamera.currentTouchID ) return;
		OnDragDropMove( _delta );
	}

	protected virtual void OnDragEnd()
	{
		if( !mDragging || !enabled || mTouchID != UICamera.currentTouchID ) return;
		OnDragDropRelease( UICamera.currentTouch.current );
	}

	/// <summary>The drag begins: the item stops acting as a button and remembers where it came from.</summary>
	protected virtual void OnDragDropStart()
	{
		if( mDragScrollView != null ) mDragScrollView.enabled = false;
		if( mButton != null ) mButton.enabled = false;
		if( mCollider != null ) mCollider.enabled = false;
		mParent = mTrans.parent;
	}

	protected virtual void OnDragDropMove( Vector2 _delta )
	{
		mTrans.localPosition += new Vector3( _delta.x, _delta.y, 0f );
	}

	/// <summary>
	/// The drop: a dragged clone goes away; the item itself goes into the container under the
	/// surface if there is one, else back to the parent it came from.
	/// </summary>
	protected virtual void OnDragDropRelease( GameObject _surface )
	{
		mTouchID = int.MinValue;
		mPressed = false;
		mDragging = false;
		if( cloneOnDrag )
		{
			NGUITools.Destroy( gameObject );
			return;
		}
		if( mButton != null ) mButton.enabled = true;
		if( mCollider != null ) mCollider.enabled = true;
		UIDragDropContainer _container = _surface != null ? NGUITools.FindInParents<UIDragDropContainer>( _surface ) : null;
		if( _container != null )
		{
			mTrans.parent = _container.reparentTarget != null ? _container.reparentTarget : _container.transform;
			Vector3 _p = mTrans.localPosition;
			_p.z = 0f;
			mTrans.localPosition = _p;
		}
		else mTrans.parent = mParent;
		UIGrid _grid = NGUITools.FindInParents<UIGrid>( mTrans.parent != null ? mTrans.parent.gameObject : null );
		if( _grid != null ) _grid.repositionNow = true;
		if( mDragScrollView != null ) mDragScrollView.enabled = true;
		NGUITools.MarkParentAsChanged( gameObject );
	}
}
