// Stand-in for the engine's UnityEngine.Object: names, instance ids, "fake null", Instantiate, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceID_ = 0;

		readonly int instanceID_ = ++nextInstanceID_;
		string name_ = "";
		internal bool isDestroyed_;

		public string name
		{
			get { return GetName(); }
			set { SetName( value ); }
		}

		internal virtual string GetName() { return name_; }
		internal virtual void SetName( string _name ) { name_ = _name; }

		public int GetInstanceID() { return instanceID_; }

		// The engine's "fake null": a destroyed object compares equal to null.
		static bool IsAlive( Object _obj ) { return (object)_obj != null && !_obj.isDestroyed_; }

		public static bool operator ==( Object _a, Object _b )
		{
			bool _aliveA = IsAlive( _a );
			bool _aliveB = IsAlive( _b );
			if( !_aliveA || !_aliveB ) return _aliveA == _aliveB;
			return ReferenceEquals( _a, _b );
		}
		public static bool operator !=( Object _a, Object _b ) { return !( _a == _b ); }
		public static implicit operator bool( Object _obj ) { return IsAlive( _obj ); }

		public override bool Equals( object _other )
		{
			Object _obj = _other as Object;
			if( _other != null && (object)_obj == null ) return false;
			return this == _obj;
		}
		public override int GetHashCode() { return instanceID_; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		//--------------------------------------------
		// Destroy
		//--------------------------------------------
		public static void Destroy( Object _obj ) { Destroy( _obj, 0f ); }
		public static void Destroy( Object _obj, float _t )
		{
			if( !IsAlive( _obj ) ) return;
			Engine.ScheduleDestroy( _obj, _t );
		}

		public static void DestroyImmediate( Object _obj ) { DestroyImmediate( _obj, false ); }
		/// <summary>
		/// The second argument is ignored in this stub, so assets are destroyed just like scene
		/// objects. Unity refuses to destroy an asset unless that flag is true and reports an error
		/// instead.
		/// </summary>
		public static void DestroyImmediate( Object _obj, bool _allowDestroyingAssets )
		{
			if( !IsAlive( _obj ) ) return;
			Engine.DestroyNow( _obj );
		}

		public static void DontDestroyOnLoad( Object _obj )
		{
			GameObject _go = _obj as GameObject;
			if( (object)_go == null && _obj is Component ) _go = ( (Component)_obj ).gameObject;
			// This stub marks the root of whatever hierarchy the object sits in. Unity only
			// honours DontDestroyOnLoad for root GameObjects or components on them, and gives a
			// warning for anything nested.
			if( IsAlive( _go ) ) _go.transform.root.gameObject.dontDestroyOnLoad_ = true;
		}

		//--------------------------------------------
		// Instantiate
		//--------------------------------------------
		public static Object Instantiate( Object _original )
		{
			if( !IsAlive( _original ) ) throw new ArgumentException( "The Object you want to instantiate is null." );
			if( _original is GameObject ) return Clone( (GameObject)_original, null );
			if( _original is Component )
			{
				Component _comp = (Component)_original;
				Component _found = null;
				Clone( _comp.gameObject, ( _src, _dst ) => { if( ReferenceEquals( _src, _comp ) ) _found = (Component)_dst; } );
				return _found;
			}
			Object _copy = (Object)_original.MemberwiseCloneObject();
			_copy.name = _original.name + "(Clone)";
			return _copy;
		}

		public static Object Instantiate( Object _original, Vector3 _position, Quaternion _rotation )
		{
			Object _obj = Instantiate( _original );
			Transform _t = _obj is GameObject ? ( (GameObject)_obj ).transform : ( (Component)_obj ).transform;
			_t.position = _position;
			_t.rotation = _rotation;
			return _obj;
		}

		object MemberwiseCloneObject()
		{
			Object _copy = (Object)MemberwiseClone();
			typeof( Object ).GetField( "instanceID_", BindingFlags.Instance | BindingFlags.NonPublic ).SetValue( _copy, ++nextInstanceID_ );
			return _copy;
		}

		// Clones a hierarchy: new objects, new components of the same types with their serialized
		// fields copied; references into the copied hierarchy point at the copies.
		static GameObject Clone( GameObject _src, Action<Object, Object> _onPair )
		{
			Dictionary<Object, Object> _map = new Dictionary<Object, Object>( ReferenceEqualityComparer.Instance );
			List<KeyValuePair<Component, Component>> _pairs = new List<KeyValuePair<Component, Component>>();
			GameObject _root = CloneTree( _src, null, _map, _pairs );
			_root.name = _src.name + "(Clone)";
			foreach( KeyValuePair<Component, Component> _pair in _pairs )
			{
				CopyFields( _pair.Key, _pair.Value, _map );
				if( _onPair != null ) _onPair( _pair.Key, _pair.Value );
			}
			Transform _srcT = _src.transform;
			_root.transform.localPosition = _srcT.localPosition;
			_root.transform.localRotation = _srcT.localRotation;
			_root.transform.localScale = _srcT.localScale;
			Engine.Activate( _root );
			return _root;
		}

		static GameObject CloneTree( GameObject _src, Transform _parent, Dictionary<Object, Object> _map, List<KeyValuePair<Component, Component>> _pairs )
		{
			GameObject _dst = new GameObject( _src.name, true );
			_dst.activeSelf_ = _src.activeSelf;
			_dst.layer = _src.layer;
			_dst.tag = _src.tag;
			_map[_src] = _dst;
			_map[_src.transform] = _dst.transform;
			if( _parent != null ) _dst.transform.AttachTo( _parent );
			else Engine.AddRoot( _dst );
			Transform _st = _src.transform;
			_dst.transform.localPosition = _st.localPosition;
			_dst.transform.localRotation = _st.localRotation;
			_dst.transform.localScale = _st.localScale;
			foreach( Component _c in _src.components_.ToArray() )
			{
				if( _c is Transform || !IsAlive( _c ) ) continue;
				Component _copy = (Component)Activator.CreateInstance( _c.GetType(), true );
				_dst.Attach( _copy );
				_map[_c] = _copy;
				_pairs.Add( new KeyValuePair<Component, Component>( _c, _copy ) );
			}
			foreach( Transform _child in _st.children_.ToArray() )
			{
				CloneTree( _child.gameObject, _dst.transform, _map, _pairs );
			}
			return _dst;
		}

		static void CopyFields( Component _src, Component _dst, Dictionary<Object, Object> _map )
		{
			for( Type _t = _src.GetType(); _t != null && _t != typeof( Component ); _t = _t.BaseType )
			{
				foreach( FieldInfo _f in _t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
				{
					if( _f.IsInitOnly || _f.IsNotSerialized ) continue;
					if( !_f.IsPublic && _f.GetCustomAttribute<SerializeField>() == null && !Engine.IsEngineField( _t ) ) continue;
					_f.SetValue( _dst, Remap( _f.GetValue( _src ), _map ) );
				}
			}
		}

		static object Remap( object _value, Dictionary<Object, Object> _map )
		{
			Object _obj = _value as Object;
			if( (object)_obj != null )
			{
				Object _mapped;
				return _map.TryGetValue( _obj, out _mapped ) ? _mapped : _obj;
			}
			Array _array = _value as Array;
			if( _array != null )
			{
				Array _copy = (Array)_array.Clone();
				for( int i = 0; i < _copy.Length; i++ ) _copy.SetValue( Remap( _copy.GetValue( i ), _map ), i );
				return _copy;
			}
			IList _list = _value as IList;
			if( _list != null && _value.GetType().IsGenericType )
			{
				IList _copy = (IList)Activator.CreateInstance( _value.GetType() );
				foreach( object _e in _list ) _copy.Add( Remap( _e, _map ) );
				return _copy;
			}
			return _value;
		}
	}
}
