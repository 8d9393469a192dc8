/*
 * Wraps GameObject.AddComponent so that a null GameObject, or a null or zero-length component
 * name, yields null and AddComponent is not called.
 */
using System;
using UnityEngine;

static public class PjGameObjectExtention {
	static public T SafeAddComponent<T>( this GameObject _go ) where T : Component {
		// Unity's overloaded comparison also treats a destroyed GameObject as null here.
		if( null == _go ) {
			return null;
		}

		return _go.AddComponent<T>();
	}

	/// <summary>
	/// MonoDevelop上でGameObject.AddComponentを呼ぶと即死するのでこっち使う
	/// </summary>
	static public Component SafeAddComponent( this GameObject _go, string _compName ) {
		if(( null == _go ) || ( null == _compName ) || ( 0 >= _compName.Length )) {
			return null;
		}

		return _go.AddComponent( _compName );
	}

	/// <summary>
	/// Runtimeから呼ぶとダメだった
	/// </summary>
	static public Component SafeAddComponent( this GameObject _go, Type _compType ) {
		if( null == _go ) {
			return null;
		}

		return _go.AddComponent( _compType );
	}
}
