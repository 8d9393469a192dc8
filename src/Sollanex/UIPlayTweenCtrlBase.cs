/*
 * Wraps a UIPlayTween that Awake adds to the same object and tracks in isPlaying_ whether the
 * selected tween group is running. Play stops any run, resets the group's tweeners to their start
 * and plays, either at once or after a delay through Invoke. The finish handler or Stop clears the
 * flag. Stop and Reset only touch tweeners whose group matches the current one.
 */
using UnityEngine;

namespace Sollanex
{
	public class UIPlayTweenCtrlBase : SolviVik.MonoBehaviourPjBase
	{
		/// <summary>Tween groups for SetTweenGroup (as UIWindowBase.UI_TWEEN_GROUP_*).</summary>
		public static class GROUP_MODE { public const int MODE_CLOSE = 1; public const int MODE_OPEN = 2; }

		private UIPlayTween				uiPlayTW_;
		private bool					isPlaying_;


		private void Awake()
		{
			uiPlayTW_ = gameObject.AddComponent<UIPlayTween>();
		}

		private void OnDestroy()
		{
			if (IsInvoking ()) {
				// Cancels a pending delayed Play_ so it cannot fire after destruction.
				CancelInvoke ();
			}
			Stop ();
			uiPlayTW_ = null;
		}

		public void SetTweenGroup(int _tweenGroup)
		{
			if (null == uiPlayTW_) return;
			// Stopping before the group changes matters: Stop disables only tweeners of the
			// current group, so the old group's tweeners would keep running.
			if (isPlaying_) Stop ();
			uiPlayTW_.tweenGroup = _tweenGroup;
			InitUIPlayTween ();
		}

		protected virtual void InitUIPlayTween()
		{
			uiPlayTW_.trigger = AnimationOrTween.Trigger.OnActivateTrue;
			uiPlayTW_.includeChildren = true;
		}


		public UIPlayTween uiPlayTW					{ get { return uiPlayTW_; } }
		public bool isPlaying					{ get { return isPlaying_; } }

		public void Play()
		{
			if (null == uiPlayTW_) return;
			Stop ();
			Play_ ();
		}

		public void Play(float _delay)
		{
			if (null == uiPlayTW_) return;
			Stop ();
			Invoke ("Play_", _delay);
		}

		protected void Play_()
		{
			// Reset runs while isPlaying_ is still false, since it returns early during a run.
			Reset ();
			isPlaying_ = true;
			EventDelegate.Add (uiPlayTW_.onFinished, TweenOnFinished, true);
			uiPlayTW_.Play (true);
		}

		public void Stop()
		{
			if (null == uiPlayTW_) return;
			if (false == isPlaying_) return;
			foreach (UITweener to_ in GetUITweeners ()) {
				if (to_.tweenGroup == uiPlayTW.tweenGroup) {
					to_.enabled = false;
				}
			}
			EventDelegate.Remove (uiPlayTW_.onFinished, TweenOnFinished);
			isPlaying_ = false;
		}

		public void Reset()
		{
			if (null == uiPlayTW_) return;
			if (isPlaying_) return;
			foreach (UITweener to_ in GetUITweeners ()) {
				if (to_.tweenGroup == uiPlayTW.tweenGroup) {
					to_.ResetToBeginning ();
				}
			}
		}

		protected UITweener[] GetUITweeners()
		{
			return uiPlayTW.includeChildren ? uiPlayTW_.gameObject.GetComponentsInChildren<UITweener> () : uiPlayTW_.gameObject.GetComponents<UITweener> ();
		}

		protected virtual void TweenOnFinished()
		{
			isPlaying_ = false;
		}
	}
}
