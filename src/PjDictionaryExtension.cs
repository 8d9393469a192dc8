/*
 * Lookups and writes for Dictionary that do not throw on a missing key or a duplicate key: readers
 * return a default for a missing key, SafeAdd keeps the first value for a key, and SafeSet
 * overwrites. The object-valued readers build on SafeGetValue and wrap the result with
 * ImpOperator.Cast, treating an empty string like a missing entry.
 */
using System.Collections.Generic;
using SolviVik;

static public class PjDictionaryExtension {
	static public ImpOperator SafeGetObjectValue( this Dictionary< string, object > _dic, string _key ) {
		return _dic.SafeGetObjectValue( _key, null );
	}

	static public ImpOperator SafeGetObjectValue( this Dictionary<string, object> _dic, string _key, object _default ) {
		object obj= _dic.SafeGetValue( _key, _default );
		// An empty string stored under the key counts as absent, so _default is returned in its
		// place.
		if( ( obj != null ) && ( obj is string ) && string.IsNullOrEmpty( ( string )obj ) ) {
			return ImpOperator.Cast( _default );
		}

		return ImpOperator.Cast( obj);
	}

	static public T SafeGetObjectEnum< T >( this Dictionary< string, object > _dic, string _key ) {
		T def= default( T );
		return _dic.SafeGetObjectEnum< T >( _key, def );
	}

	static public T SafeGetObjectEnum<T>( this Dictionary<string, object> _dic, string _key, T _default ) {
		string str= (string)_dic.SafeGetObjectValue( _key );
		// A null or empty string returns _default; any other text goes to EnumUtil.NameToEnum with
		// the same fallback.
		if ( string.IsNullOrEmpty( str ) ) {
			return _default;
		}

		return EnumUtil.NameToEnum< T >( str, _default );
	}

	/// <summary>
	/// TryGetValueがめんどくさいので自作
	/// MonoDevelopのdevicedebuggerだとDictionaryの先頭要素に触れると固まる
	/// </summary>
	static public TValue SafeGetValue<TKey, TValue>( this Dictionary<TKey, TValue> _dic, TKey _key ) {
		TValue defValue= default( TValue );
		return _dic.SafeGetValue<TKey, TValue>( _key, defValue );
	}

	static public TValue SafeGetValue<TKey, TValue>( this Dictionary<TKey, TValue> _dic, TKey _key, TValue _default ) {
		return _dic.ContainsKey( _key ) ? _dic[ _key ] : _default;
	}

	static public void SafeAdd<TKey, TValue>( this Dictionary<TKey, TValue> _dic, TKey _key, TValue _value ) {
		// A duplicate key is ignored and the existing value stays, with no exception.
		if( _dic.ContainsKey( _key ) ) {
			return;
		}

		_dic.Add( _key, _value );
	}

	static public void SafeSet<TKey, TValue>( this Dictionary<TKey, TValue> _dic, TKey _key, TValue _value ) {
		if( _dic.ContainsKey( _key ) ) {
			_dic[ _key ]= _value;
		}
		else {
			_dic.Add( _key, _value );
		}
	}
}
