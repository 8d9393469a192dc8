// Stand-in for NGUI's UIGrid: lays its children out in cells, row by row or column by column.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public delegate void OnReposition();

	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	/// <summary>Where the block of cells sits against the grid's origin.</summary>
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	/// <summary>Cells per row (Horizontal) or per column (Vertical); 0 = no limit.</summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public OnReposition onReposition;
	public Comparison<Transform> onCustomSort;

	protected bool mReposition = false;

	/// <summary>Asks for a layout in the next Update (and switches the grid on for it).</summary>
	public bool repositionNow
	{
		set
		{
			if( !value ) return;
			mReposition = true;
			enabled = true;
		}
	}

	protected virtual void Start()
	{
		Reposition();
		enabled = false;
	}

	protected virtual void Update()
	{
		if( mReposition ) Reposition();
		enabled = false;
	}

	/// <summary>The children, inactive ones too, in layout order.</summary>
	public List<Transform> GetChildList()
	{
		List<Transform> _list = new List<Transform>();
		Transform _t = transform;
		for( int i = 0; i < _t.childCount; i++ ) _list.Add( _t.GetChild( i ) );
		switch( sorting )
		{
			case Sorting.Alphabetic: Sort( _list, ( a, b ) => string.CompareOrdinal( a.name, b.name ) ); break;
			case Sorting.Horizontal: Sort( _list, ( a, b ) => a.localPosition.x.CompareTo( b.localPosition.x ) ); break;
			case Sorting.Vertical: Sort( _list, ( a, b ) => b.localPosition.y.CompareTo( a.localPosition.y ) ); break;
			case Sorting.Custom: if( onCustomSort != null ) Sort( _list, onCustomSort ); break;
		}
		return _list;
	}

	// A stable sort: equal children keep their order.
	static void Sort( List<Transform> _list, Comparison<Transform> _cmp )
	{
		List<Transform> _copy = new List<Transform>( _list );
		_list.Sort( ( a, b ) =>
		{
			int _r = _cmp( a, b );
			return _r != 0 ? _r : _copy.IndexOf( a ).CompareTo( _copy.IndexOf( b ) );
		} );
	}

	public Transform GetChild( int _index )
	{
		List<Transform> _list = GetChildList();
		return _index < _list.Count ? _list[_index] : null;
	}

	public void AddChild( Transform _t ) { AddChild( _t, true ); }

	/// <summary>Makes the transform a child of the grid; with sort, lays the grid out at once.</summary>
	public void AddChild( Transform _t, bool _sort )
	{
		if( _t == null ) return;
		_t.parent = transform;
		if( _sort ) Reposition();
	}

	/// <summary>Takes the transform out of the grid and lays the rest out.</summary>
	public bool RemoveChild( Transform _t )
	{
		if( _t == null || _t.parent != transform ) return false;
		_t.parent = null;
		Reposition();
		return true;
	}

	/// <summary>Puts each child in its cell: cells go along a line (row or column) of maxPerLine, then to the next line.</summary>
	public virtual void Reposition()
	{
		mReposition = false;
		List<Transform> _list = GetChildList();
		int _lines = 0, _along = 0;
		for( int i = 0; i < _list.Count; i++ )
		{
			int _a = maxPerLine > 0 ? i % maxPerLine : i;
			int _l = maxPerLine > 0 ? i / maxPerLine : 0;
			_along = Math.Max( _along, _a );
			_lines = Math.Max( _lines, _l );
			float _z = _list[i].localPosition.z;
			_list[i].localPosition = arrangement == Arrangement.Horizontal
				? new Vector3( _a * cellWidth, -_l * cellHeight, _z )
				: new Vector3( _l * cellWidth, -_a * cellHeight, _z );
		}
		if( pivot != UIWidget.Pivot.TopLeft && _list.Count > 0 )
		{
			// The block spans from the first cell's centre to the last cell's centre.
			float _w = ( arrangement == Arrangement.Horizontal ? _along : _lines ) * cellWidth;
			float _h = ( arrangement == Arrangement.Horizontal ? _lines : _along ) * cellHeight;
			Vector2 _po = UIWidget.PivotOffset( pivot );
			Vector3 _shift = new Vector3( -_po.x * _w, ( 1f - _po.y ) * _h, 0f );
			foreach( Transform _t in _list ) _t.localPosition += _shift;
		}
		if( onReposition != null ) onReposition();
	}
}
