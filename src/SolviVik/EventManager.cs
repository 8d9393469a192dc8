/*
 * EventBase pairs a name with a callback and a string-keyed parameter dictionary. EventManager
 * works on caller-owned lists of them, adding, removing, clearing and firing each in list order.
 * Exec skips events that have no callback.
 */
namespace SolviVik {
	using System.Collections.Generic;
	using UnityEngine;

	public class EventBase
	{
		public delegate void EventCB( EventBase _e );

		protected string name_;
		protected object target_;
		protected EventCB cbFunc_;
		protected Dictionary< string, object > param_;

		public EventBase( string _name ) {
			name_= _name;
			param_= new Dictionary< string, object >();
			// param_ must be created before this call because Init clears it.
			Init();
		}

		public EventBase( string _name, EventCB _cbFunc ) : this( _name ) {
			Set( _cbFunc );
		}

		public EventBase( string _name, EventCB _cbFunc, Dictionary< string, object > _param ) : this( _name ) {
			Set( _cbFunc, _param );
		}

		/// <summary>
		/// Keeps the name but drops the target, callback and parameters, so each Set replaces them
		/// rather than merging.
		/// </summary>
		protected void Init() {
			target_= null;
			cbFunc_= null;
			param_.Clear();
		}

		public void Set( EventCB _cbFunc ) {
			Set( _cbFunc, null );
		}

		public void Set( EventCB _cbFunc, Dictionary< string, object > _param ) {
			Init();
			if( null != _param ) {
				foreach( KeyValuePair< string, object > pair in _param ) {
					SetParam( pair.Key, pair.Value );
				}
			}

			cbFunc_= _cbFunc;
		}

		public void Exec( object _target ) {
			if( null == cbFunc_ ) {
				return;
			}

			// target holds Exec's argument only for the call and is reset to null afterwards,
			// which also discards any value stored there beforehand.
			target_= _target;
			cbFunc_( this );
			target_= null;
		}

		public string name {
			get {
				return name_;
			}
		}

		public object target {
			get {
				return target_;
			}

			set {
				target_= value;
			}
		}

		public Dictionary< string, object > param {
			get {
				return param_;
			}

			set {
				param_= value;
			}
		}

		/// <summary>
		/// A missing key and a stored null both return null.
		/// </summary>
		public object GetParam( string _key ) {
			if( !( param.ContainsKey( _key ) ) ) {
				return null;
			}

			return param[ _key ];
		}

		public void SetParam( string _key, System.Object _value ) {
			if( !( param.ContainsKey( _key ) ) ) {
				param.Add( _key, null );
			}

			param[ _key ]= _value;
		}
	}

	public static class EventManager {
		/// <summary>
		/// イベント追加
		/// </summary>
		public static void Add( List< EventBase > _listE, EventBase _e ) {
			_listE.Add( _e );
		}

		/// <summary>
		/// イベント削除
		/// </summary>
		public static void Remove( List< EventBase > _listE, EventBase _e ) {
			_listE.Remove( _e );
		}

		public static void Remove( List< EventBase > _listE, string _name ) {
			foreach( EventBase e in _listE ) {
				if( e.name == _name ) {
					// Returning right after the removal stops the foreach before it reads the
					// modified list, which would throw; only the first event with that name is
					// removed.
					_listE.Remove( e );
					return;
				}
			}
		}

		/// <summary>
		/// イベント全削除
		/// </summary>
		public static void RemoveAll( List< EventBase > _listE ) {
			_listE.Clear();
		}

		/// <summary>
		/// イベント発行
		/// </summary>
		public static void Exec( List< EventBase > _listE ) {
			Exec( _listE, null );
		}

		public static void Exec( List< EventBase > _listE, object _target ) {
			// Fires in insertion order; a callback that changes _listE during this loop makes the
			// enumeration throw.
			foreach( EventBase e in _listE ) {
				e.Exec( _target );
			}
		}
	}
}
