/*
 * Tracks a state-machine step, the step before it, its elapsed time and a nested sub-step with its
 * own timer. Setting step saves the old value as the previous step and clears the time, the
 * sub-step and the sub-time. Setting subStep clears only the sub-time. Timers move only when an
 * increment method is called.
 */
using UnityEngine;

namespace SolviVik {
	[System.Serializable]
	public class Step {
		//	停止状態.
		public const int NOP = 0;

		[SerializeField]protected int		step_;
		[SerializeField]protected int		prev_;
		[SerializeField]protected float		time_;
		[SerializeField]protected int		subStep_;
		[SerializeField]protected float		subTime_;

		public Step():this(NOP) {
		}
		public Step(int _step) {
			Init(_step);
		}
		public void Init() {
			Init(NOP);
		}
		/// <summary>
		/// Previous is set equal to the new step, so IsPrev matches the start step.
		/// </summary>
		public void Init(int _step) {
			step_		= _step;
			prev_		= step_;
			
			time_		= 0;
			subStep_	= 0;
			subTime_	= 0;
		}
		public int			step {
			get {return step_;}
			set {
				// Assigning the current value still resets the timers: step = 3 twice leaves
				// previous at 3.
				prev_ = step_;
				step_ = value;
				
				time_		= 0;
				subStep_	= 0;
				subTime_	= 0;
			}
		}
		public	bool	IsStep(int _step) {
			return (_step == step_);
		}
		public	bool	IsPrev(int _prev) {
			return (_prev == prev_);
		}
		public float		time {
			get {return time_;}
			set {time_ = value;}
		}
		/// <summary>
		/// Adds one per call, counting calls rather than seconds.
		/// </summary>
		public float		IncTime() {
			time_++;
			return time_;
		}
		public float		FxIncTime() {
			time_ += Time.deltaTime;
			return time_;
		}
		public int			subStep {
			set {
				subStep_ = value;
				subTime_ = 0;
			}
			get {return subStep_;}
		}
		public	bool	IsSubStep(int _subStep) {
			return (_subStep == subStep_);
		}
		public float		subTime {
			get {return subTime_;}
			set {subTime_ = value;}
		}
		public float		IncSubTime() {
			subTime_++;
			return subTime_;
		}
		public float		FxIncSubTime() {
			subTime_ += Time.deltaTime;
			return subTime_;
		}
	}
}
