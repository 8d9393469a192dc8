using UnityEngine;
using System.Collections.Generic;

namespace Sollanex
{
	/// <summary>
	/// Plays a tween group after a delay, with tweenTarget set only for the duration of the play
	/// call.
	/// </summary>
	public class UIPlayTweenPj : UIPlayTween
	{
		private GameObject					object_;
		public List<EventDelegate>			onInitialize							{ get; private set; }

		private void Start()
		{
			Init ();
		}

		public void Init()
		{
			tweenTarget = null;
			resetOnPlay = true;
			includeChildren = true;
			// onInitialize stays null until Start runs, so PlayTween must not run before Init.
			onInitialize = new List<EventDelegate>();
		}

		public void InvisibleUntilPlay(GameObject _go)
		{
			object_ = _go;
			if (object_ != null) {
				// Hidden until PlayTween activates it, so the object first appears when its tweens
				// start.
				object_.SetActive (false);
			}
		}

		public void Play(int _group, float _delay)
		{
			tweenGroup = _group;
			Invoke ("PlayTween", _delay);
		}

		private void PlayTween()
		{
			tweenTarget = gameObject;
			if (object_ != null) {
				object_.SetActive (true);
			}
			EventDelegate.Execute (onInitialize);
			Play (true);
			// Cleared again so the component does not keep driving the tweens outside a Play call.
			tweenTarget = null;
		}


		public UITweener[] GetUITweeners()
		{
			return gameObject.GetComponentsInChildren<UITweener> ();
		}

		public void LoopActive( bool _isPingPong = false )
		{ 
			foreach (UITweener to_ in GetUITweeners()) {
				if (_isPingPong) {
					to_.style = UITweener.Style.PingPong;
				} else {
					to_.style = UITweener.Style.Loop;
				}
			}
		}

		public void LoopSleep( bool _isPingPong = false )
		{
			foreach (UITweener to_ in GetUITweeners()) {
				to_.style = UITweener.Style.Once;
				if (_isPingPong) {
					// One-shot handler: each tween plays back once after finishing, then stays at
					// rest.
					EventDelegate.Add (to_.onFinished, to_.PlayReverse, true);
				}
			}
		}

		public void Stop()
		{
			foreach (UITweener to_ in GetUITweeners()) {
				to_.style = UITweener.Style.Once;
				// A factor of 1 leaves each tween at its end state.
				to_.tweenFactor = 1.0f;
			}
		}
	}
}
