/*
 * Healing-number form of the damage popup: green colours, always 50 units at 90°, no scale tween
 * time and no move delay, timings rescaled by SetTime.
 */
using UnityEngine;

namespace Sollanex
{
	public class ConcreteRecoveryHp : ConcreteDmg
	{
		/// <summary>
		/// The base parameterless constructor runs first, so countUpDelay_ keeps its initial 0.1
		/// and SetTime scales that value.
		/// </summary>
		public ConcreteRecoveryHp( int _numStart, int _numEnd, float _time, int _hitType )
		{
			scaleStart_ = scaleEnd_ = _hitType == (int)HitType.ID.DMG_CRITICAL ? 0.7f : 0.4f;
			moveAng_ = 90;

			numStart_ = _numStart;
			numEnd_ = _numEnd;
			time_ = 1.6f;
			distance_ = 50.0f;

			top_ = new Color( 210 / 255.0f, 230 / 255.0f, 0 / 255.0f );
			bottom_ = new Color( 105 / 255.0f, 1.0f, 143 / 255.0f );
			outLine_ = new Color( 0 / 255.0f, 50 / 255.0f, 0 / 255.0f );

			dmgCountTime_ = 0.5f;
			alphaTime_ = 1.0f;
			alphaDelay_ = 1.5f;
			scaleTime_ = 0.0f;
			scaleDelay_ = 0.0f;
			dmgMoveTime_ = 0.5f;
			dmgMoveDelay_ = 0.0f;

			SetTime( _time );
		}
	}
}
