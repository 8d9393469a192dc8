// Stand-in for the engine's Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObject_;

		public GameObject gameObject { get { return gameObject_; } }
		public Transform transform { get { return gameObject_ != null ? gameObject_.transform : null; } }
		public string tag { get { return gameObject_.tag; } set { gameObject_.tag = value; } }

		internal override string GetName() { return (object)gameObject_ != null ? gameObject_.name : base.GetName(); }
		internal override void SetName( string _name ) { if( (object)gameObject_ != null ) gameObject_.name = _name; else base.SetName( _name ); }

		public T GetComponent<T>() { return gameObject_.GetComponent<T>(); }
		public Component GetComponent( Type _type ) { return gameObject_.GetComponent( _type ); }
		public Component GetComponent( string _type ) { return gameObject_.GetComponent( _type ); }
		public T[] GetComponents<T>() { return gameObject_.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject_.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>( bool _includeInactive ) { return gameObject_.GetComponentInChildren<T>( _includeInactive ); }
		public Component GetComponentInChildren( Type _type ) { return gameObject_.GetComponentInChildren( _type ); }
		public T[] GetComponentsInChildren<T>() { return gameObject_.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>( bool _includeInactive ) { return gameObject_.GetComponentsInChildren<T>( _includeInactive ); }

		public void SendMessage( string _methodName ) { gameObject_.SendMessage( _methodName ); }
		public void SendMessage( string _methodName, object _value ) { gameObject_.SendMessage( _methodName, _value ); }
		public void SendMessage( string _methodName, object _value, SendMessageOptions _options ) { gameObject_.SendMessage( _methodName, _value, _options ); }

		// Unity 4 shortcuts
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
	}

	public class Behaviour : Component
	{
		internal bool enabled_ = true;

		public bool enabled
		{
			get { return enabled_; }
			set
			{
				if( enabled_ == value ) return;
				enabled_ = value;
				if( this is MonoBehaviour && (object)gameObject_ != null && awoken_ && gameObject_.activeInHierarchy )
				{
					Engine.Invoke( this, value ? "OnEnable" : "OnDisable", null, false );
				}
			}
		}

		// A clone is a new object: it wakes and starts on its own (Instantiate copies no such field).
		[NonSerialized] internal bool awoken_;
		[NonSerialized] internal bool started_;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds_;
		public WaitForSeconds( float _seconds ) { seconds_ = _seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly IEnumerator routine_;
		internal readonly MonoBehaviour owner_;
		internal object waitFor_;
		internal float resumeTime_;
		internal int yieldFrame_;
		internal bool done_;

		internal Coroutine( MonoBehaviour _owner, IEnumerator _routine )
		{
			owner_ = _owner;
			routine_ = _routine;
		}

		internal bool IsReady()
		{
			if( Time.frameCount <= yieldFrame_ ) return false;
			object _w = waitFor_;
			if( _w is WaitForSeconds ) return Time.time >= resumeTime_;
			if( _w is Coroutine ) return ( (Coroutine)_w ).done_;
			if( _w is WWW ) return ( (WWW)_w ).isDone;
			if( _w is AsyncOperation ) return ( (AsyncOperation)_w ).isDone;
			return true;
		}

		internal void Step()
		{
			try
			{
				if( !routine_.MoveNext() )
				{
					done_ = true;
					return;
				}
				waitFor_ = routine_.Current;
				yieldFrame_ = Time.frameCount;
				if( waitFor_ is WaitForSeconds ) resumeTime_ = Time.time + ( (WaitForSeconds)waitFor_ ).seconds_;
			}
			catch( Exception _e )
			{
				done_ = true;
				Debug.LogException( _e );
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine( IEnumerator _routine )
		{
			// The coroutine starts even when the game object is inactive, while Unity refuses to
			// start it there and logs an error.
			Coroutine _co = new Coroutine( this, _routine );
			Engine.AddCoroutine( _co );
			_co.Step();
			Engine.CoroutineStepped( _co );
			return _co;
		}

		public Coroutine StartCoroutine( string _methodName )
		{
			return StartCoroutine( (IEnumerator)GetType().GetMethod( _methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic ).Invoke( this, null ) );
		}


		public void Invoke( string _methodName, float _time ) { Engine.AddInvoke( this, _methodName, _time ); }
		public bool IsInvoking() { return Engine.IsInvoking( this, null ); }
		public bool IsInvoking( string _methodName ) { return Engine.IsInvoking( this, _methodName ); }
		public void CancelInvoke() { Engine.CancelInvoke( this, null ); }
		public void CancelInvoke( string _methodName ) { Engine.CancelInvoke( this, _methodName ); }

		public static void print( object _message ) { Debug.Log( _message ); }
	}
}
