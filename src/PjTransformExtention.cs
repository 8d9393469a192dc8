/*
 * Transform helpers for attaching, clearing, creating and finding children. SafeAddChild reparents
 * and resets the child's local position, rotation and scale. SafeCreateGameObjectAndAddComponent
 * combines it with SafeAddComponent, and the finders forward to GameObjectUtil.
 */
using System.Collections.Generic;
using UnityEngine;
using SolviVik;

static public class PjTransformExtention {
	static readonly private Vector3 IdentityLocalScale= new Vector3( 1f, 1f, 1f );

	static public Transform SafeAddChild( this Transform _t, GameObject _goAdd ) {
		if( null == _t ) return null;
		if( null == _goAdd ) return null;
		return _t.SafeAddChild( _goAdd.transform );
	}

	static public Transform SafeAddChild( this Transform _t, Transform _tAdd ) {
		if( null == _t ) return null;
		if( null == _tAdd ) return null;

		// Assigning parent keeps the world pose, so IdentityLocalSRT is what places the child at
		// the parent's origin with unit scale.
		_tAdd.parent= _t;
		_tAdd.IdentityLocalSRT( );

		// Returns the parent, not the child.
		return _t;
	}

	static public Transform SafeRemoveChildren( this Transform _t ) {
		if( null == _t ) return null;

		// Runs from the last index down because each pass detaches a child and shrinks childCount;
		// counting upward would skip children.
		for( int child= _t.childCount - 1 ; child >= 0 ; child-- ) {
			var childTrans= _t.GetChild( child );
			// Detaching first empties _t at once; Destroy only takes effect later in the frame, so
			// without this step the children would still be counted under _t until then.
			childTrans.parent= null;
			GameObject.Destroy( childTrans.gameObject );
		}

		return _t;
	}

	static public T SafeCreateGameObjectAndAddComponent<T>( this Transform _t ) where T : Component {
		GameObject go= new GameObject( typeof( T ).FullName );
		// If _t is null, the new object is not attached and stays at the scene root, but the
		// component is still added.
		_t.SafeAddChild( go );
		return go.SafeAddComponent<T>();
	}

	static public GameObject SafeGetGameObject( this Transform _t )  {
		return ( null != _t ) ? _t.gameObject : null;
	}

	static public T SafeGetComponentInChildren< T >( this Transform _t ) where T : Component {
		return GameObjectUtil
			.SafeGetComponentInChildren< T >( _t )
			;
	}

	static public T SafeGetComponentInChildren< T >( this Transform _t, string _name ) where T : Component {
		return GameObjectUtil
			.SafeGetComponentInChildren< T >( _t, _name )
			;
	}

	static public T SafeGetComponentInChildren< T >( this Transform _t, string _name, int _idx ) where T : Component {
		return GameObjectUtil
			.SafeGetComponentInChildren< T >( _t, _name, _idx )
			;
	}

	static public Transform SafeFindChildren( this Transform _t, string _name ) {
		return GameObjectUtil
			.SafeFindChildren( _t, _name )
			;
	}

	static public Transform SafeFindChildren( this Transform _t, string _name, int _idx ) {
		return GameObjectUtil
			.SafeFindChildren( _t, _name, _idx )
			;
	}

	/// <summary>
	/// 直近の子を数える
	/// </summary>
	static public List<Transform> GetChildren( this Transform _t ) {
		List<Transform> children= new List<Transform>( );
		for( int i= 0; i < _t.childCount; i++ ) {
			children.Add( _t.GetChild( i ) );
		}

		return children;
	}

	static public void IdentityLocalSRT( this Transform _t ) {
		_t.localPosition= Vector3.zero;
		_t.localRotation= Quaternion.identity;
		_t.localScale= IdentityLocalScale;
	}
}
