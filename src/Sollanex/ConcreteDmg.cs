/*
 * Sets up a floating damage number. The constructor picks size, colours, movement direction and
 * distance from the hit type and from whether the number rises or falls. It then scales every
 * duration and delay by the requested total time. SetupDmgEffect passes all of this to a DmgEffect
 * and starts it playing.
 */
using UnityEngine;

namespace Sollanex
{
	public class ConcreteDmg : DmgStrategy
	{
		protected int numEnd_;
		protected int numStart_;
		protected float time_;
		protected float scaleStart_;
		protected float scaleEnd_;
		protected Color top_ = Color.white;
		protected Color bottom_ = Color.white;
		protected Color outLine_ = Color.black;
		protected float distance_;
		protected float dmgCountTime_;
		protected float alphaTime_;
		protected float alphaDelay_;
		protected float scaleTime_;
		protected float scaleDelay_;
		protected float dmgMoveTime_;
		protected float dmgMoveDelay_;
		protected float moveAng_;
		protected float countUpDelay_ = 0.1f;
		protected Vector3 initPos_ = Vector3.zero;
		/// <summary>
		/// The base timings below assume a 2.5 s animation; SetTime rescales them to the requested
		/// length.
		/// </summary>
		protected const float ANIMATION_TIME = 2.5f;

		public ConcreteDmg(){}
		public ConcreteDmg( int _numStart, int _numEnd, float _time, int _hitType, int _attr )
		{
			// Critical hits start at 0.7 scale and others at 0.4.
			scaleStart_ = scaleEnd_ = _hitType == (int)HitType.ID.DMG_CRITICAL ? 0.7f : 0.4f;

			// A rising number grows by 0.5 and moves 100 units at 90°. A falling number shrinks by
			// 0.1 and moves 50 units at 270°. An unchanged number does not move, and moveAng_
			// stays at 0.
			if (_numEnd > _numStart) {
				distance_ = 100.0f;
				scaleEnd_ += 0.5f;
				moveAng_ = 90;
			}else if( _numEnd < _numStart ){
				distance_ = 50.0f;
				scaleEnd_ -= 0.1f;
				moveAng_ = 270;
			}else {
				distance_ = 0;
			}

			numStart_ = _numStart;
			numEnd_ = _numEnd;
			// SetTime overwrites this with the time ratio.
			time_ = 1.6f;

			if( _hitType == (int)HitType.ID.DMG_CRITICAL ){
				top_ = new Color( 251.0f / 255.0f, 1.0f, 0.0f / 255.0f );
				bottom_ = new Color( 1.0f, 79.0f / 255.0f, 0.0f / 255.0f );
				outLine_ = new Color( 100.0f / 255.0f, 0 / 255.0f, 0 / 255.0f );
			}else{
				top_ = new Color( 1.0f, 170 / 255.0f, 0 / 255.0f );
				bottom_ = new Color( 255 / 255.0f, 0 / 255.0f, 0 / 255.0f );
				outLine_ = new Color( 50.0f / 255.0f, 0 / 255.0f, 0 / 255.0f );
			}

			dmgCountTime_ = 0.5f;
			alphaTime_ = 1.0f;
			countUpDelay_ = 0.5f;
			// The fade starts 1.5 after the count-up delay, at 2.0 before rescaling, while scaling
			// and movement start together with the count.
			alphaDelay_ = countUpDelay_ + 1.5f;
			scaleTime_ = 0.5f;
			scaleDelay_ = countUpDelay_;
			dmgMoveTime_ = 0.5f;
			dmgMoveDelay_ = countUpDelay_;

			// Must run after the base values are set. For example, _time 5 gives a factor of 2, so
			// dmgCountTime_ becomes 1.0 and alphaDelay_ becomes 4.0.
			SetTime( _time );
		}

		protected void SetTime( float _time )
		{
			// time_ holds the ratio of the requested length to 2.5, and every timing is multiplied
			// by it.
			time_ = _time / ANIMATION_TIME;
			dmgCountTime_ *= time_;
			alphaTime_ *= time_;
			alphaDelay_ *= time_;
			scaleTime_ *= time_;
			scaleDelay_ *= time_;
			dmgMoveTime_ *= time_;
			dmgMoveDelay_ *= time_;
			countUpDelay_ *= time_;
		}

		public void SetupDmgEffect( DmgEffect _dmgEffect )
		{
			// The final flag is true when the count rises.
			_dmgEffect.SetDmgMovementByTime( numStart_, numEnd_, dmgCountTime_, countUpDelay_, false, ( numEnd_ > numStart_ ) );
			_dmgEffect.SetLabel( numStart_, 5000, UILabel.Effect.Outline, FontStyle.Normal, top_, bottom_, outLine_, 0 );
			_dmgEffect.SetTweenAlpha( 0.0f, alphaTime_, alphaDelay_ );
			_dmgEffect.SetTweenScale( new Vector3( scaleStart_, scaleStart_, 1.0f ), new Vector3( scaleEnd_, scaleEnd_, 1.0f ), scaleTime_, scaleDelay_ );
			_dmgEffect.SetTweenPosition( moveAng_, distance_, dmgMoveTime_, dmgMoveDelay_ );
			// The position is set before Play so the tweens start from initPos_.
			_dmgEffect.transform.localPosition = initPos_;
			_dmgEffect.Play();
		}
	}
}
