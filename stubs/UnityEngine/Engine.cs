// Stand-in for the engine's player loop: the scene's objects, script messages, coroutines, Invoke and the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The frame loop that the host (the Player) and the tests call. One frame: Start for new
	/// scripts, Update, coroutines, LateUpdate, then Invoke timers, then the destroys of the frame.
	/// Time.deltaTime is 1 / Application.targetFrameRate, so runs repeat.
	/// </summary>
	public static class Engine
	{
		static readonly List<GameObject> roots_ = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours_ = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines_ = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroys_ = new List<KeyValuePair<Object, float>>();
		static readonly List<InvokeEntry> invokes_ = new List<InvokeEntry>();
		static readonly Dictionary<string, MethodInfo> messages_ = new Dictionary<string, MethodInfo>();
		static Dictionary<string, Type> componentTypes_;

		class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public float time;
		}

		//--------------------------------------------
		// Frame loop
		//--------------------------------------------
		public static void RunFrame()
		{
			// No FixedUpdate, OnGUI, physics or rendering step runs in this frame, unlike Unity's
			// player loop, which calls them as well.
			Time.BeginFrame();

			// Start for every script that has not started yet, then Update.
			foreach( MonoBehaviour _b in behaviours_.ToArray() )
			{
				if( !_b.started_ && IsRunnable( _b ) )
				{
					_b.started_ = true;
					InvokeStart( _b );
				}
			}
			foreach( MonoBehaviour _b in behaviours_.ToArray() )
			{
				if( _b.started_ && IsRunnable( _b ) ) Invoke( _b, "Update", null, false );
			}

			// Coroutines whose wait is over
			foreach( Coroutine _co in coroutines_.ToArray() )
			{
				if( _co.done_ || !coroutines_.Contains( _co ) ) continue;
				if( !_co.IsReady() ) continue;
				_co.Step();
				CoroutineStepped( _co );
			}

			foreach( MonoBehaviour _b in behaviours_.ToArray() )
			{
				if( _b.started_ && IsRunnable( _b ) ) Invoke( _b, "LateUpdate", null, false );
			}

			// Invoke timers
			foreach( InvokeEntry _e in invokes_.ToArray() )
			{
				if( _e.time > Time.time ) continue;
				invokes_.Remove( _e );
				if( _e.target ) Invoke( _e.target, _e.method, null, false );
			}

			// Destroys of this frame
			foreach( KeyValuePair<Object, float> _d in destroys_.ToArray() )
			{
				if( _d.Value > Time.time ) continue;
				destroys_.Remove( _d );
				if( _d.Key ) DestroyNow( _d.Key );
			}
		}

		/// <summary>Runs frames until the condition holds; false if it did not within the given frames.</summary>
		public static bool RunUntil( Func<bool> _condition, int _maxFrames )
		{
			for( int i = 0; i < _maxFrames; i++ )
			{
				if( _condition() ) return true;
				RunFrame();
				if( WWW.pending_ == 0 ) continue;
				System.Threading.Thread.Sleep( 1 );
			}
			return _condition();
		}

		static bool IsRunnable( MonoBehaviour _b )
		{
			return _b && _b.enabled_ && _b.gameObject_.activeInHierarchy && _b.gameObject_.isInScene;
		}

		static void InvokeStart( MonoBehaviour _b )
		{
			MethodInfo _m = FindMessage( _b.GetType(), "Start" );
			if( _m == null ) return;
			try
			{
				object _ret = _m.Invoke( _b, _m.GetParameters().Length == 0 ? null : new object[_m.GetParameters().Length] );
				if( _ret is System.Collections.IEnumerator ) _b.StartCoroutine( (System.Collections.IEnumerator)_ret );
			}
			catch( TargetInvocationException _e )
			{
				Debug.LogException( _e.InnerException );
			}
		}

		//--------------------------------------------
		// Scene objects
		//--------------------------------------------
		internal static void AddRoot( GameObject _go ) { if( !_go.isAsset_ && !roots_.Contains( _go ) ) roots_.Add( _go ); }
		internal static void RemoveRoot( GameObject _go ) { roots_.Remove( _go ); }
		internal static List<GameObject> Roots() { return roots_.ToList(); }


		// Runs Awake (and OnEnable) on a component that has just become part of an active object.
		internal static void Awaken( Component _c )
		{
			Behaviour _b = _c as Behaviour;
			if( _b == null || _b.awoken_ ) return;
			_b.awoken_ = true;
			if( !( _b is MonoBehaviour ) ) return;
			behaviours_.Add( (MonoBehaviour)_b );
			Invoke( _b, "Awake", null, false );
			if( _b && _b.enabled_ && _b.gameObject_.activeInHierarchy ) Invoke( _b, "OnEnable", null, false );
		}

		// Wakes every component of a newly made hierarchy, as Instantiate does.
		internal static void Activate( GameObject _root )
		{
			if( !_root.isInScene ) return;
			foreach( GameObject _go in Walk( _root.transform ).ToArray() )
			{
				if( !_go.activeInHierarchy ) continue;
				foreach( Component _c in _go.components_.ToArray() ) Awaken( _c );
			}
		}

		// Applies a change to the hierarchy (activation, parent) and sends OnEnable/OnDisable/Awake
		// to the objects whose activity changed.
		internal static void ChangeHierarchy( GameObject _go, Action _change )
		{
			List<GameObject> _all = Walk( _go.transform ).ToList();
			Dictionary<GameObject, bool> _before = new Dictionary<GameObject, bool>();
			foreach( GameObject _g in _all ) _before[_g] = _g.activeInHierarchy && _g.isInScene;
			_change();
			foreach( GameObject _g in _all )
			{
				bool _now = _g.activeInHierarchy && _g.isInScene;
				if( _now == _before[_g] ) continue;
				foreach( Component _c in _g.components_.ToArray() )
				{
					Behaviour _b = _c as Behaviour;
					if( _b == null ) continue;
					if( _now )
					{
						if( !_b.awoken_ ) Awaken( _b );
						else if( _b.enabled_ && _b is MonoBehaviour ) Invoke( _b, "OnEnable", null, false );
					}
					else if( _b.awoken_ && _b is MonoBehaviour )
					{
						if( _b.enabled_ ) Invoke( _b, "OnDisable", null, false );
						StopCoroutines( c => c.owner_ == _b );
					}
				}
			}
		}

		internal static IEnumerable<GameObject> Walk( Transform _t )
		{
			yield return _t.gameObject;
			foreach( Transform _child in _t.children_.ToArray() )
			{
				foreach( GameObject _g in Walk( _child ) ) yield return _g;
			}
		}

		//--------------------------------------------
		// Destroy
		//--------------------------------------------
		internal static void ScheduleDestroy( Object _obj, float _delay )
		{
			destroys_.Add( new KeyValuePair<Object, float>( _obj, Time.time + _delay ) );
		}

		internal static void DestroyNow( Object _obj )
		{
			if( !_obj ) return;
			GameObject _go = _obj as GameObject;
			if( (object)_go != null )
			{
				foreach( GameObject _g in Walk( _go.transform ).Reverse().ToArray() ) DestroyComponents( _g );
				_go.transform.Detach();
				foreach( GameObject _g in Walk( _go.transform ).ToArray() )
				{
					_g.isDestroyed_ = true;
					_g.transform.isDestroyed_ = true;
				}
				return;
			}
			Component _c = _obj as Component;
			if( (object)_c != null )
			{
				if( _c is Transform ) throw new InvalidOperationException( "Destroying the transform component is not permitted." );
				DestroyComponent( _c );
				return;
			}
			_obj.isDestroyed_ = true;
		}

		static void DestroyComponents( GameObject _go )
		{
			foreach( Component _c in _go.components_.ToArray() )
			{
				if( !( _c is Transform ) ) DestroyComponent( _c );
			}
		}

		static void DestroyComponent( Component _c )
		{
			MonoBehaviour _b = _c as MonoBehaviour;
			if( (object)_b != null && _b.awoken_ )
			{
				if( _b.enabled_ && _b.gameObject_.activeInHierarchy ) Invoke( _b, "OnDisable", null, false );
				Invoke( _b, "OnDestroy", null, false );
			}
			_c.isDestroyed_ = true;
			if( (object)_c.gameObject_ != null ) _c.gameObject_.components_.Remove( _c );
			if( (object)_b != null )
			{
				behaviours_.Remove( _b );
				StopCoroutines( co => co.owner_ == _b );
				invokes_.RemoveAll( e => ReferenceEquals( e.target, _b ) );
			}
		}

		//--------------------------------------------
		// Coroutines and Invoke
		//--------------------------------------------
		internal static void AddCoroutine( Coroutine _co ) { coroutines_.Add( _co ); }

		// Drops a finished coroutine and resumes the coroutines that waited for it in the same frame.
		internal static void CoroutineStepped( Coroutine _co )
		{
			if( !_co.done_ ) return;
			coroutines_.Remove( _co );
			foreach( Coroutine _waiting in coroutines_.ToArray() )
			{
				if( ReferenceEquals( _waiting.waitFor_, _co ) && !_waiting.done_ && _waiting.yieldFrame_ < Time.frameCount && coroutines_.Contains( _waiting ) )
				{
					_waiting.Step();
					CoroutineStepped( _waiting );
				}
			}
		}

		internal static void StopCoroutines( Predicate<Coroutine> _match )
		{
			foreach( Coroutine _co in coroutines_.FindAll( _match ) )
			{
				_co.done_ = true;
				coroutines_.Remove( _co );
			}
		}

		internal static void AddInvoke( MonoBehaviour _target, string _method, float _time )
		{
			invokes_.Add( new InvokeEntry { target = _target, method = _method, time = Time.time + _time } );
		}

		internal static bool IsInvoking( MonoBehaviour _target, string _method )
		{
			return invokes_.Exists( e => ReferenceEquals( e.target, _target ) && ( _method == null || e.method == _method ) );
		}

		internal static void CancelInvoke( MonoBehaviour _target, string _method )
		{
			invokes_.RemoveAll( e => ReferenceEquals( e.target, _target ) && ( _method == null || e.method == _method ) );
		}

		//--------------------------------------------
		// Messages
		//--------------------------------------------
		// Finds a message method by name on the class or its bases, private ones too; the most
		// derived declaration wins.
		internal static MethodInfo FindMessage( Type _type, string _name )
		{
			string _key = _type.FullName + ":" + _name;
			MethodInfo _m;
			if( messages_.TryGetValue( _key, out _m ) ) return _m;
			for( Type _t = _type; _t != null && _t != typeof( MonoBehaviour ); _t = _t.BaseType )
			{
				_m = _t.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly )
					.Where( m => m.Name == _name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters )
					.OrderBy( m => m.GetParameters().Length )
					.FirstOrDefault();
				if( _m != null ) break;
			}
			messages_[_key] = _m;
			return _m;
		}

		/// <summary>Calls a message on a script; exceptions are logged and the frame goes on. False if it has no such method.</summary>
		internal static bool Invoke( Component _c, string _name, object _value, bool _withValue )
		{
			MethodInfo _m = FindMessage( _c.GetType(), _name );
			if( _m == null ) return false;
			try
			{
				if( _m.GetParameters().Length == 0 ) _m.Invoke( _c, null );
				else _m.Invoke( _c, new object[] { _withValue ? _value : null } );
			}
			catch( TargetInvocationException _e )
			{
				Debug.LogException( _e.InnerException );
			}
			catch( ArgumentException _e )
			{
				Debug.LogException( _e );
			}
			return true;
		}

		//--------------------------------------------
		// Component types by name (AddComponent(string))
		//--------------------------------------------
		internal static Type FindComponentType( string _name )
		{
			if( componentTypes_ == null )
			{
				componentTypes_ = new Dictionary<string, Type>();
				foreach( Assembly _a in AppDomain.CurrentDomain.GetAssemblies() )
				{
					Type[] _types;
					try { _types = _a.GetTypes(); }
					catch( ReflectionTypeLoadException _e ) { _types = _e.Types.Where( t => t != null ).ToArray(); }
					foreach( Type _t in _types )
					{
						if( !typeof( Component ).IsAssignableFrom( _t ) || _t.IsAbstract || _t.IsGenericTypeDefinition ) continue;
						if( !componentTypes_.ContainsKey( _t.Name ) ) componentTypes_[_t.Name] = _t;
						componentTypes_[_t.FullName] = _t;
					}
				}
			}
			Type _found;
			if( componentTypes_.TryGetValue( _name, out _found ) ) return _found;
			componentTypes_ = null;
			return null;
		}

		internal static bool IsEngineField( Type _declaring ) { return _declaring.Assembly == typeof( Engine ).Assembly; }
	}
}
