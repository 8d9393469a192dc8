// Stand-in for NGUI's EventDelegate: a callback (or a target's method found by name) kept in lists that run it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback callback_;
	MonoBehaviour target_;
	string methodName_;

	/// <summary>Removed from its list after it has run once.</summary>
	public bool oneShot;

	public EventDelegate() { }
	public EventDelegate( Callback _call ) { callback_ = _call; }
	public EventDelegate( MonoBehaviour _target, string _methodName )
	{
		target_ = _target;
		methodName_ = _methodName;
	}

	public MonoBehaviour target { get { return target_; } }

	bool Matches( Callback _call ) { return callback_ != null && callback_.Equals( _call ); }

	bool Matches( EventDelegate _del )
	{
		if( _del == null ) return false;
		if( _del.callback_ != null ) return Matches( _del.callback_ );
		return callback_ == null && target_ == _del.target_ && methodName_ == _del.methodName_;
	}

	/// <summary>Runs the callback; false if there is nothing to run.</summary>
	public bool Execute()
	{
		if( callback_ != null )
		{
			callback_();
			return true;
		}
		if( target_ == null || string.IsNullOrEmpty( methodName_ ) ) return false;
		MethodInfo _m = null;
		for( Type _t = target_.GetType(); _t != null && _m == null; _t = _t.BaseType )
		{
			// This stub finds only a method that takes no arguments, while NGUI's EventDelegate
			// can also call methods whose parameters it fills in.
			_m = _t.GetMethod( methodName_, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null );
		}
		if( _m == null )
		{
			Debug.LogError( "Could not find method '" + methodName_ + "' on " + target_.GetType() );
			return false;
		}
		try
		{
			_m.Invoke( target_, null );
		}
		catch( TargetInvocationException _e )
		{
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture( _e.InnerException ).Throw();
		}
		return true;
	}

	public override string ToString()
	{
		if( callback_ != null ) return callback_.Method.DeclaringType + "/" + callback_.Method.Name;
		return target_ != null ? target_.GetType() + "/" + methodName_ : "[delegate]";
	}

	//--------------------------------------------
	// Lists
	//--------------------------------------------
	/// <summary>Runs every delegate of the list in order; one-shot delegates leave the list after they ran.</summary>
	public static void Execute( List<EventDelegate> _list )
	{
		if( _list == null ) return;
		for( int i = 0; i < _list.Count; )
		{
			EventDelegate _del = _list[i];
			if( _del != null )
			{
				// An exception thrown here stops the loop and leaves the rest of the list unrun,
				// while NGUI logs the exception and goes on to the next delegate.
				_del.Execute();
				// The callback may have changed the list.
				if( i >= _list.Count ) break;
				if( _list[i] != _del ) continue;
				if( _del.oneShot )
				{
					_list.RemoveAt( i );
					continue;
				}
			}
			i++;
		}
	}

	public static EventDelegate Set( List<EventDelegate> _list, Callback _call )
	{
		if( _list == null ) return null;
		EventDelegate _del = new EventDelegate( _call );
		_list.Clear();
		_list.Add( _del );
		return _del;
	}

	public static void Set( List<EventDelegate> _list, EventDelegate _del )
	{
		if( _list == null ) return;
		_list.Clear();
		_list.Add( _del );
	}

	public static EventDelegate Add( List<EventDelegate> _list, Callback _call ) { return Add( _list, _call, false ); }

	/// <summary>Adds the callback unless the list holds it already.</summary>
	public static EventDelegate Add( List<EventDelegate> _list, Callback _call, bool _oneShot )
	{
		if( _list == null ) return null;
		foreach( EventDelegate _d in _list )
		{
			if( _d != null && _d.Matches( _call ) ) return _d;
		}
		EventDelegate _del = new EventDelegate( _call );
		_del.oneShot = _oneShot;
		_list.Add( _del );
		return _del;
	}

	public static void Add( List<EventDelegate> _list, EventDelegate _ev ) { Add( _list, _ev, _ev != null && _ev.oneShot ); }

	public static void Add( List<EventDelegate> _list, EventDelegate _ev, bool _oneShot )
	{
		if( _list == null || _ev == null ) return;
		foreach( EventDelegate _d in _list )
		{
			if( _d != null && _d.Matches( _ev ) ) return;
		}
		EventDelegate _del = new EventDelegate { callback_ = _ev.callback_, target_ = _ev.target_, methodName_ = _ev.methodName_, oneShot = _oneShot };
		_list.Add( _del );
	}

	public static bool Remove( List<EventDelegate> _list, Callback _call )
	{
		if( _list == null ) return false;
		int _i = _list.FindIndex( d => d != null && d.Matches( _call ) );
		if( _i < 0 ) return false;
		_list.RemoveAt( _i );
		return true;
	}

	public static bool Remove( List<EventDelegate> _list, EventDelegate _ev )
	{
		if( _list == null ) return false;
		int _i = _list.FindIndex( d => d != null && d.Matches( _ev ) );
		if( _i < 0 ) return false;
		_list.RemoveAt( _i );
		return true;
	}
}
