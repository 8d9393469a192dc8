/*
 * Skill-gauge variant of the base gauge: only WAIT is sped up or slowed by calcTime and
 * calcTimeOffset, while ARIA and USE advance by raw frame time. It sets the ready flag and leaves
 * USE itself, so UpdateState is not called from here.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex{
//====================================================================================================
/*!
@brief	ゲージ管理ワーク
*/
//====================================================================================================
[System.Serializable]
public class BattleWorkCountSkill : BattleWorkCountBase
{
	//====================================================================================================
	/*
	初期化・破棄
	*/
	//====================================================================================================
	public BattleWorkCountSkill() {}

	//====================================================================================================
	/*
	カウント
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	protected override void CalcCount()
	{
		if ( !isPlay )
		{
			return;
		}

		float time = currentTime_;

		switch( state_ )
		{
		// Example: with an offset of 0.5, a 10-second cool time takes 20 seconds of play to fill,
		// but the aria and rigor that follow keep their real-time length.
		case STATE.WAIT:
			//	通常ステートによる増加
			time += calcTime_ * calcTimeOffset_ * Time.deltaTime;
			if ( time >= waitTime_ )
			{
				time = waitTime_;
				isCanUse_ = true;
			}
			break;

		case STATE.ARIA:
			time += Time.deltaTime;
			if ( time >= ariaTime_ )
			{
				time = ariaTime_;
			}
			break;

		case STATE.USE:
			time += Time.deltaTime;
			if ( time >= rigorTime_ )
			{
				// The timer is reset here, so WAIT starts from zero at the end of the
				// lock period.
				time = 0.0f;
				numUse_ ++;
				state_ = STATE.WAIT;
			}
			break;

		case STATE.NOP:
		default:
			break;
		}

		currentTime_ = time;
	}
};
}
