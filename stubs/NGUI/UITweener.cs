// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition, TweenScale), UIPlayTween, UIPlayAnimation and ActiveAnimation: they run on Time and fire onFinished.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

/// <summary>
/// Moves a factor from 0 to 1 (or back) over duration seconds after delay, and hands it to the
/// tween's OnUpdate each frame. A Once tween then switches itself off and runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	/// <summary>UIPlayTween plays only the tweens of its group.</summary>
	public int tweenGroup = 0;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted = false;
	float mStartTime = 0f;
	float mAmountPerDelta = 1f;
	float mFactor = 0f;

	// The factor's change per second; its sign is the direction.
	float amountPerDelta
	{
		get
		{
			float _speed = duration > 0f ? 1f / duration : 1000f;
			return mAmountPerDelta < 0f ? -_speed : _speed;
		}
	}

	public float tweenFactor
	{
		get { return mFactor; }
		set
		{
			mFactor = Mathf.Clamp01( value );
			Sample( mFactor, false );
		}
	}

	// As NGUI's tweens by default, they run on the time unscaled by Time.timeScale.
	void Update()
	{
		float _delta = Time.unscaledDeltaTime;
		float _time = Time.unscaledTime;
		if( !mStarted )
		{
			mStarted = true;
			mStartTime = _time + delay;
		}
		if( _time < mStartTime ) return;

		mFactor += amountPerDelta * _delta;
		if( style == Style.Loop )
		{
			if( mFactor > 1f ) mFactor -= Mathf.Floor( mFactor );
			else if( mFactor < 0f ) mFactor -= Mathf.Floor( mFactor );
		}
		else if( style == Style.PingPong )
		{
			// Past an end, the factor comes back by the overshoot and the direction turns.
			if( mFactor > 1f )
			{
				mFactor = 1f - ( mFactor - Mathf.Floor( mFactor ) );
				mAmountPerDelta = -1f;
			}
			else if( mFactor < 0f )
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor( mFactor );
				mAmountPerDelta = 1f;
			}
		}

		if( style == Style.Once && ( duration <= 0f || mFactor > 1f || mFactor < 0f ) )
		{
			mFactor = Mathf.Clamp01( mFactor );
			Sample( mFactor, true );
			enabled = false;
			EventDelegate.Execute( onFinished );
		}
		else Sample( mFactor, false );
	}

	void Sample( float _factor, bool _isFinished ) { OnUpdate( Mathf.Clamp01( _factor ), _isFinished ); }

	protected abstract void OnUpdate( float _factor, bool _isFinished );

	/// <summary>Plays on from the current factor, towards 1 (forward) or 0.</summary>
	public void Play( bool _forward )
	{
		mAmountPerDelta = _forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayReverse() { Play( false ); }

	/// <summary>Back to the start of the current direction; the delay counts again.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mAmountPerDelta < 0f ? 1f : 0f;
		Sample( mFactor, false );
	}
}

/// <summary>Tweens the alpha of the widget or panel on its object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect mRect;

	public float value
	{
		get { return Target() != null ? mRect.alpha : 1f; }
		set { if( Target() != null ) mRect.alpha = value; }
	}

	UIRect Target()
	{
		if( mRect == null ) mRect = GetComponent<UIRect>();
		return mRect;
	}

	protected override void OnUpdate( float _factor, bool _isFinished ) { value = Mathf.Lerp( from, to, _factor ); }
}

/// <summary>Tweens the local position.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate( float _factor, bool _isFinished ) { value = from + ( to - from ) * _factor; }
}

/// <summary>Tweens the local scale.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate( float _factor, bool _isFinished ) { value = from + ( to - from ) * _factor; }
}

/// <summary>
/// Plays the tweens of its group on tweenTarget (and its children with includeChildren), and runs
/// onFinished when all of them have ended, at once if none played.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public Trigger trigger = Trigger.OnClick;
	public bool resetOnPlay = false;
	public bool includeChildren = false;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	int mPlayCount = 0;

	void OnClick()
	{
		if( enabled && trigger == Trigger.OnClick ) Play( true );
	}

	public void Play( bool _forward )
	{
		GameObject _go = tweenTarget != null ? tweenTarget : gameObject;
		int _play = ++mPlayCount;
		int _remaining = 0;

		// Tweens on an inactive object cannot run: none plays.
		if( _go.activeInHierarchy )
		{
			// Only the tweens of active objects can run.
			UITweener[] _tweens = includeChildren ? _go.GetComponentsInChildren<UITweener>() : _go.GetComponents<UITweener>();
			foreach( UITweener _tw in _tweens )
			{
				if( _tw.tweenGroup != tweenGroup ) continue;
				_tw.Play( _forward );
				if( resetOnPlay ) _tw.ResetToBeginning();
				_remaining++;
				EventDelegate.Add( _tw.onFinished, () =>
				{
					// A later Play takes over: the tweens of this one no longer count.
					if( _play != mPlayCount ) return;
					if( --_remaining == 0 ) EventDelegate.Execute( onFinished );
				}, true );
			}
		}
		if( _remaining == 0 ) EventDelegate.Execute( onFinished );
	}
}

/// <summary>
/// Plays a clip of its Animation through ActiveAnimation and runs onFinished when it has ended
/// (at once if there is nothing to play).
/// </summary>
public class UIPlayAnimation : MonoBehaviour
{
	public Animation target;
	public string clipName;
	public Trigger trigger = Trigger.OnClick;
	public bool resetOnPlay = false;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	void OnClick()
	{
		if( enabled && trigger == Trigger.OnClick ) Play( true, false );
	}

	public void Play( bool _forward ) { Play( _forward, true ); }

	/// <summary>With onlyIfDifferent, a clip already playing in that direction is left as it is.</summary>
	public void Play( bool _forward, bool _onlyIfDifferent )
	{
		Animation _anim = target != null ? target : GetComponentInChildren<Animation>();
		Direction _dir = _forward ? Direction.Forward : Direction.Reverse;
		ActiveAnimation _aa = null;
		if( _anim != null )
		{
			ActiveAnimation _old = _anim.GetComponent<ActiveAnimation>();
			if( _onlyIfDifferent && _old != null && _old.isPlaying && _old.lastDirection == _dir && _old.clipName == clipName ) return;
			_aa = ActiveAnimation.Play( _anim, clipName, _dir );
		}
		if( _aa == null )
		{
			OnFinished();
			return;
		}
		if( resetOnPlay ) _aa.Reset();
		EventDelegate.Add( _aa.onFinished, OnFinished, true );
	}

	void OnFinished() { EventDelegate.Execute( onFinished ); }
}

/// <summary>Watches a clip of an Animation and runs onFinished once it is no longer playing.</summary>
public class ActiveAnimation : MonoBehaviour
{
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	Animation mAnim;
	string mClip;
	Direction mLastDirection = Direction.Forward;
	bool mNotify = false;

	internal string clipName { get { return mClip; } }
	internal Direction lastDirection { get { return mLastDirection; } }
	internal bool isPlaying { get { return mNotify || ( mAnim != null && mAnim.isPlaying ); } }

	/// <summary>Plays the clip (the default one if none is named); null if the animation's object is inactive.</summary>
	internal static ActiveAnimation Play( Animation _anim, string _clipName, Direction _dir )
	{
		if( !_anim.gameObject.activeInHierarchy ) return null;
		ActiveAnimation _aa = NGUITools.AddMissingComponent<ActiveAnimation>( _anim.gameObject );
		_aa.mAnim = _anim;
		_aa.PlayClip( _clipName, _dir );
		return _aa;
	}

	void PlayClip( string _clipName, Direction _dir )
	{
		mClip = _clipName;
		mLastDirection = _dir;
		if( string.IsNullOrEmpty( _clipName ) ) mAnim.Play();
		else
		{
			AnimationState _state = mAnim[_clipName];
			_state.speed = Mathf.Abs( _state.speed ) * ( _dir == Direction.Reverse ? -1f : 1f );
			mAnim.Play( _clipName );
		}
		mNotify = true;
		enabled = true;
	}

	/// <summary>Puts the clip at its start for the direction it plays in.</summary>
	internal void Reset()
	{
		if( mAnim == null || string.IsNullOrEmpty( mClip ) ) return;
		AnimationState _state = mAnim[mClip];
		_state.time = mLastDirection == Direction.Reverse ? _state.length : 0f;
	}

	void Update()
	{
		if( !mNotify || mAnim.isPlaying ) return;
		mNotify = false;
		EventDelegate.Execute( onFinished );
	}
}
