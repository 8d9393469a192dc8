// Stand-in for the engine's GameObject: components, hierarchy activity, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components_ = new List<Component>();
		internal bool activeSelf_ = true;
		internal bool isAsset_;
		internal bool dontDestroyOnLoad_;
		readonly Transform transform_;

		/// <summary>
		/// Any int is kept here, while Unity's layer setter only accepts 0 to 31 and logs an error
		/// otherwise.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string can be assigned, while Unity throws when the tag is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this( "New Game Object" ) { }
		public GameObject( string _name ) : this( _name, true )
		{
			Engine.AddRoot( this );
		}
		public GameObject( string _name, params Type[] _components ) : this( _name )
		{
			foreach( Type _t in _components ) AddComponent( _t );
		}
		internal GameObject( string _name, bool _bare )
		{
			name = _name;
			transform_ = new Transform();
			Attach( transform_ );
		}

		// A prefab or other asset: not in the scene, so its scripts never run.
		internal static GameObject CreateAsset( string _name )
		{
			GameObject _go = new GameObject( _name, true );
			_go.isAsset_ = true;
			return _go;
		}

		internal void Attach( Component _c )
		{
			_c.gameObject_ = this;
			components_.Add( _c );
		}

		internal bool isInScene { get { return !transform_.root.gameObject.isAsset_; } }

		public Transform transform { get { return transform_; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy
		{
			get
			{
				for( Transform _t = transform_; _t != null; _t = _t.parent_ )
				{
					if( !_t.gameObject.activeSelf_ ) return false;
				}
				return true;
			}
		}

		public void SetActive( bool _value )
		{
			if( activeSelf_ == _value ) return;
			Engine.ChangeHierarchy( this, () => activeSelf_ = _value );
		}

		//--------------------------------------------
		// Components
		//--------------------------------------------
		public T AddComponent<T>() where T : Component { return (T)AddComponent( typeof( T ) ); }

		public Component AddComponent( string _className )
		{
			Type _type = Engine.FindComponentType( _className );
			if( _type == null )
			{
				Debug.LogError( "AddComponent asking for invalid class name '" + _className + "'" );
				return null;
			}
			return AddComponent( _type );
		}

		public Component AddComponent( Type _type )
		{
			foreach( RequireComponent _req in _type.GetCustomAttributes<RequireComponent>( true ) )
			{
				foreach( Type _need in new Type[] { _req.m_Type0, _req.m_Type1, _req.m_Type2 } )
				{
					if( _need != null && GetComponent( _need ) == null ) AddComponent( _need );
				}
			}
			Component _c = (Component)Activator.CreateInstance( _type, true );
			Attach( _c );
			if( isInScene && activeInHierarchy ) Engine.Awaken( _c );
			return _c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent( typeof( T ) ); }

		public Component GetComponent( Type _type )
		{
			foreach( Component _c in components_ )
			{
				if( _type.IsInstanceOfType( _c ) ) return _c;
			}
			return null;
		}

		public Component GetComponent( string _type )
		{
			foreach( Component _c in components_ )
			{
				for( Type _t = _c.GetType(); _t != null; _t = _t.BaseType )
				{
					if( _t.Name == _type || _t.FullName == _type ) return _c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() { return components_.FindAll( c => c is T ).ConvertAll( c => (T)(object)c ).ToArray(); }
		public Component[] GetComponents( Type _type ) { return components_.FindAll( c => _type.IsInstanceOfType( c ) ).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>( false ); }
		public T GetComponentInChildren<T>( bool _includeInactive ) { return (T)(object)GetComponentInChildren( typeof( T ), _includeInactive ); }
		public Component GetComponentInChildren( Type _type ) { return GetComponentInChildren( _type, false ); }
		public Component GetComponentInChildren( Type _type, bool _includeInactive )
		{
			List<Component> _list = new List<Component>();
			Collect( transform_, _type, _includeInactive, _list, true );
			return _list.Count > 0 ? _list[0] : null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>( false ); }
		public T[] GetComponentsInChildren<T>( bool _includeInactive )
		{
			List<Component> _list = new List<Component>();
			Collect( transform_, typeof( T ), _includeInactive, _list, false );
			return _list.ConvertAll( c => (T)(object)c ).ToArray();
		}
		public Component[] GetComponentsInChildren( Type _type ) { return GetComponentsInChildren( _type, false ); }
		public Component[] GetComponentsInChildren( Type _type, bool _includeInactive )
		{
			List<Component> _list = new List<Component>();
			Collect( transform_, _type, _includeInactive, _list, false );
			return _list.ToArray();
		}

		static bool Collect( Transform _t, Type _type, bool _includeInactive, List<Component> _list, bool _first )
		{
			GameObject _go = _t.gameObject;
			if( !_includeInactive && !_go.activeInHierarchy ) return false;
			foreach( Component _c in _go.components_ )
			{
				if( _type.IsInstanceOfType( _c ) )
				{
					_list.Add( _c );
					if( _first ) return true;
				}
			}
			foreach( Transform _child in _t.children_ )
			{
				if( Collect( _child, _type, _includeInactive, _list, _first ) && _first ) return true;
			}
			return false;
		}

		//--------------------------------------------
		// Unity 4 shortcuts
		//--------------------------------------------
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		//--------------------------------------------
		// Messages
		//--------------------------------------------
		public void SendMessage( string _methodName ) { SendMessage( _methodName, null, SendMessageOptions.RequireReceiver ); }
		public void SendMessage( string _methodName, object _value ) { SendMessage( _methodName, _value, SendMessageOptions.RequireReceiver ); }
		public void SendMessage( string _methodName, SendMessageOptions _options ) { SendMessage( _methodName, null, _options ); }
		public void SendMessage( string _methodName, object _value, SendMessageOptions _options )
		{
			bool _received = false;
			if( activeInHierarchy )
			{
				foreach( Component _c in components_.ToArray() )
				{
					if( _c is MonoBehaviour && Engine.Invoke( _c, _methodName, _value, true ) ) _received = true;
				}
			}
			if( !_received && _options == SendMessageOptions.RequireReceiver )
			{
				Debug.LogError( "SendMessage " + _methodName + " has no receiver!" );
			}
		}

		//--------------------------------------------
		// Find
		//--------------------------------------------
		public static GameObject Find( string _name )
		{
			if( _name == null ) return null;
			if( _name.Contains( "/" ) )
			{
				string _path = _name.TrimStart( '/' );
				int _slash = _path.IndexOf( '/' );
				string _rootName = _slash < 0 ? _path : _path.Substring( 0, _slash );
				foreach( GameObject _root in Engine.Roots() )
				{
					if( _root.name != _rootName || !_root.activeSelf_ ) continue;
					Transform _t = _slash < 0 ? _root.transform : _root.transform.Find( _path.Substring( _slash + 1 ) );
					if( _t != null && _t.gameObject.activeInHierarchy ) return _t.gameObject;
				}
				return null;
			}
			foreach( GameObject _root in Engine.Roots() )
			{
				GameObject _found = FindActive( _root.transform, _name );
				if( _found != null ) return _found;
			}
			return null;
		}

		static GameObject FindActive( Transform _t, string _name )
		{
			if( !_t.gameObject.activeSelf_ ) return null;
			if( _t.gameObject.name == _name ) return _t.gameObject;
			foreach( Transform _child in _t.children_ )
			{
				GameObject _found = FindActive( _child, _name );
				if( _found != null ) return _found;
			}
			return null;
		}
	}
}
