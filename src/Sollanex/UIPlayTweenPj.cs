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
		/// <summary>Tween groups of the open and close tweens (as UIWindowBase.UI_TWEEN_GROUP_*).</summary>
		public enum ID { CLOSE = 1, OPEN = 2 }
		/// <summary>Tween groups on the quest map: B1 opens the map, B2 closes it; the rest are the stage icons' states.</summary>
		public enum TWEEN { TWEEN_B1 = 1, TWEEN_B2, TWEEN_CLEAR, TWEEN_OPEN, TWEEN_LOCK, TWEEN_CHALLENGABLE }
		/// <summary>Plays the current group forward (open) or in reverse (close).</summary>
		public enum PLAY_TYPE { PLAY_FORWARD, PLAY_REVERSE }
		/// <summary>Direction and group in one, as AnimationOrTween.Direction: the sign is the direction, the size the group.</summary>
		public enum Type { Forward_BonusDecoration = 0, Forward_OpenWindow2 = 2, Reverse_CloseWindow2 = -2 }

		private GameObject					object_;
		private bool						isForward_ = true;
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

		public void Play() { Play(tweenGroup, 0f); }
		public void Play(int _group) { Play(_group, 0f); }
		public void Play(PLAY_TYPE _type, float _delay) { Play(tweenGroup, _delay, _type == PLAY_TYPE.PLAY_FORWARD); }
		public void Play(Type _type, float _delay) { Play(Mathf.Abs((int)_type), _delay, 0 <= (int)_type); }

		public void Play(int _group, float _delay, bool _isForward = true)
		{
			tweenGroup = _group;
			isForward_ = _isForward;
			Invoke ("PlayTween", _delay);
		}

		private void PlayTween()
		{
			tweenTarget = gameObject;
			if (object_ != null) {
				object_.SetActive (true);
			}
			EventDelegate.Execute (onInitialize);
			Play (isForward_);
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
