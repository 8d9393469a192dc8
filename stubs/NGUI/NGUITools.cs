// Stand-in for NGUI's helpers NGUITools (also as GameObject extensions), NGUIMath and NGUIText.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	/// <summary>A new empty child of the parent, on the parent's layer, at the parent's origin.</summary>
	public static GameObject AddChild( this GameObject _parent )
	{
		GameObject _go = new GameObject();
		Attach( _parent, _go );
		return _go;
	}

	/// <summary>A copy of the prefab made a child of the parent, on the parent's layer, at the parent's origin.</summary>
	public static GameObject AddChild( this GameObject _parent, GameObject _prefab )
	{
		GameObject _go = (GameObject)UnityEngine.Object.Instantiate( _prefab );
		Attach( _parent, _go );
		return _go;
	}

	/// <summary>A new child named after the component type, holding that component.</summary>
	public static T AddChild<T>( this GameObject _parent ) where T : Component
	{
		GameObject _go = AddChild( _parent );
		_go.name = typeof( T ).Name;
		return _go.AddComponent<T>();
	}

	static void Attach( GameObject _parent, GameObject _go )
	{
		if( _parent == null ) return;
		Transform _t = _go.transform;
		_t.parent = _parent.transform;
		_t.localPosition = Vector3.zero;
		_t.localRotation = Quaternion.identity;
		_t.localScale = Vector3.one;
		_go.layer = _parent.layer;
	}

	public static T AddMissingComponent<T>( this GameObject _go ) where T : Component
	{
		T _comp = _go.GetComponent<T>();
		return _comp != null ? _comp : _go.AddComponent<T>();
	}

	/// <summary>Destroys the object; a GameObject leaves its parent at once, so lists of children no longer hold it.</summary>
	public static void Destroy( UnityEngine.Object _obj )
	{
		if( _obj == null ) return;
		GameObject _go = _obj as GameObject;
		if( _go != null ) _go.transform.parent = null;
		UnityEngine.Object.Destroy( _obj );
	}

	/// <summary>Tells every widget and panel under the object that its parent changed.</summary>
	public static void MarkParentAsChanged( GameObject _go )
	{
		foreach( UIRect _rect in _go.GetComponentsInChildren<UIRect>( true ) ) _rect.ParentHasChanged();
	}

	internal static T FindInParents<T>( GameObject _go ) where T : Component
	{
		if( _go == null ) return null;
		for( Transform _t = _go.transform; _t != null; _t = _t.parent )
		{
			T _comp = _t.GetComponent<T>();
			if( _comp != null ) return _comp;
		}
		return null;
	}
}

public static class NGUIMath
{
	public static float Lerp( float _from, float _to, float _factor ) { return _from * ( 1f - _factor ) + _to * _factor; }

	/// <summary>How far a spring of the given strength pulls in the given time (0..1).</summary>
	public static float SpringLerp( float _strength, float _deltaTime )
	{
		return 1f - (float)Math.Exp( -_strength * Mathf.Clamp( _deltaTime, 0f, 1f ) );
	}

	public static float SpringLerp( float _from, float _to, float _strength, float _deltaTime )
	{
		return Mathf.Lerp( _from, _to, SpringLerp( _strength, _deltaTime ) );
	}

	public static Vector3 SpringLerp( Vector3 _from, Vector3 _to, float _strength, float _deltaTime )
	{
		return Vector3.Lerp( _from, _to, SpringLerp( _strength, _deltaTime ) );
	}

	/// <summary>The bounds of every active widget under the content, in the space of relativeTo.</summary>
	public static Bounds CalculateRelativeWidgetBounds( Transform _relativeTo, Transform _content )
	{
		bool _any = false;
		Bounds _b = new Bounds( Vector3.zero, Vector3.zero );
		if( _content == null || _relativeTo == null ) return _b;
		foreach( UIWidget _w in _content.GetComponentsInChildren<UIWidget>() )
		{
			if( !_w.enabled ) continue;
			foreach( Vector3 _corner in _w.localCorners )
			{
				Vector3 _p = _relativeTo.InverseTransformPoint( _w.transform.TransformPoint( _corner ) );
				if( !_any )
				{
					_b = new Bounds( _p, Vector3.zero );
					_any = true;
				}
				else _b.Encapsulate( _p );
			}
		}
		return _b;
	}
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	/// <summary>The size of the text with a full-width character one font size wide and a half-width one half (no font here).</summary>
	public static Vector2 CalculatePrintedSize( string _text, int _fontSize, int _maxLines )
	{
		if( string.IsNullOrEmpty( _text ) ) return Vector2.zero;
		string[] _lines = _text.Split( '\n' );
		int _count = _maxLines > 0 ? Math.Min( _maxLines, _lines.Length ) : _lines.Length;
		float _width = 0f;
		for( int i = 0; i < _count; i++ )
		{
			float _w = 0f;
			foreach( char _c in _lines[i] ) _w += _c < 0x100 || ( _c >= 0xFF61 && _c <= 0xFF9F ) ? 0.5f : 1f;
			_width = Math.Max( _width, _w * _fontSize );
		}
		return new Vector2( _width, _count * _fontSize );
	}
}
