/*
 * Drives a time-based gauge that moves through WAIT, an optional ARIA and USE. In WAIT, each
 * ProgressCount adds deltaTime scaled by calcTime and calcTimeOffset, capped at the wait time, and
 * UpdateState sets the ready flag once the gauge is full. Use or Aria then reset the time to zero
 * and switch state. During USE the time runs up to the rigor time, after which UpdateState counts
 * one use and goes back to WAIT from zero. ARIA fills up to the aria time and has no automatic
 * exit: callers check IsAriaComplete and then call Use, or call CancelAria to return to a full
 * WAIT gauge.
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
public class BattleWorkCountBase
{
	//====================================================================================================
	/*
	定義
	*/
	//====================================================================================================
	protected enum STATE
	{
		NOP = 0,		//	ノーオペレーション
		WAIT,			//	待機中
		ARIA,			//	詠唱中
		USE,			//	使用中
	};

	//====================================================================================================
	/*
	変数
	*/
	//====================================================================================================
	[SerializeField]
	protected STATE		state_;				//	状態監視
	[SerializeField]
	protected bool		isRandStartTime_;	//	開始時間ランダマイズ
	[SerializeField]
	protected float		currentTime_;		//	待機中
	[SerializeField]
	protected float		waitTime_;			//	待機
	[SerializeField]
	protected float		rigorTime_;			//	硬直
	[SerializeField]
	protected float		countMax_;
	[SerializeField]
	protected float		ariaTime_;			//	詠唱時間
	/// <summary>
	/// Set when WAIT fills and cleared only by Use, not by Aria. Use and Aria check this field,
	/// while the isCanUse property checks the fill rate.
	/// </summary>
	protected bool		isCanUse_;			//	使用可能
	protected int		numUse_;			//	行動数
	/// <summary>
	/// When false, CalcCount does nothing, which freezes the gauge in its current state.
	/// </summary>
	protected bool		isPlay_ = true;
	/// <summary>
	/// Both values multiply the time added per frame. With 2.0 and 0.5 the gauge moves at normal
	/// speed, and an offset of 0 stops it even while isPlay stays true.
	/// </summary>
	protected float		calcTime_ = 1.0f;
	protected float		calcTimeOffset_ = 1.0f;



	//====================================================================================================
	/*
	初期化・破棄
	*/
	//====================================================================================================
	public BattleWorkCountBase() {}

	//----------------------------------------------------------------------------------------------------
	public virtual void Init( float _waitTime, float _rigorTime, float _ariaTime, int _countMax, bool _isRand )
	{
		// Order matters: currentTime_ is zeroed and waitTime_ set before SetCurrentTime, which
		// reads both.
		isPlay_ = true;

		currentTime_		= 0.0f;

		isRandStartTime_	= _isRand;
		waitTime_			= _waitTime;
		ariaTime_			= _ariaTime;
		SetCurrentTime();
		rigorTime_			= _rigorTime;
		countMax_			= _countMax;

		// Init always ends in WAIT with no use ready and a use count of zero, whatever state the
		// gauge was in before.
		state_				= STATE.WAIT;

		isCanUse_			= false;
		numUse_				= 0;
	}

	//----------------------------------------------------------------------------------------------------
	public void SetCurrentTime()
	{
		// With randomising on, the gauge starts between 10% and 50% full, so a wait time of 20
		// gives a start between 2 and 10. Otherwise the current time is left as it is.
		currentTime_ = ( isRandStartTime_ ) ? Random.Range( waitTime_ * 0.1f, waitTime_ * 0.5f ) : currentTime_;
	}

	//====================================================================================================
	/*
	プロパティ
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	public bool isCanUse {
		// Reports readiness from the fill rate rather than from isCanUse_, so it is also true
		// while ARIA is full or whenever cntMax is zero or less.
		get { return ( cntRate >= 1.0f ) ? true : false; }
	}

	//----------------------------------------------------------------
	public int numUse {
		get { return numUse_; }
	}

	//====================================================================================================
	/*
	アクション「使用」
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	public virtual void Use()
	{
		if ( !isCanUse_ )
		{
			return;
		}

		// Starts the rigor period from zero. The ready flag is cleared here, so a second Use
		// before the gauge refills returns early.
		currentTime_ = 0.0f;
		state_ = STATE.USE;
		isCanUse_ = false;
	}

	//====================================================================================================
	/*
	カウント
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	public virtual void ProgressCount()
	{
		CalcCount();
	}

	//----------------------------------------------------------------------------------------------------
	public float cntNow {
		get { return currentTime_; }
		set { currentTime_ = value; }
	}

	//----------------------------------------------------------------------------------------------------
	public float cntMax {
		get { return ( state_.Equals(STATE.ARIA) ) ? ariaTime_ : waitTime_; }
		set { waitTime_ = value; }
	}

	//----------------------------------------------------------------------------------------------------
	public float cntRate {
		// A cntMax of zero or less counts as full. Example: 5 out of a wait time of 20 gives 0.25;
		// in ARIA the rate is taken against the aria time.
		get { return ( cntMax <= 0.0f ) ? 1.0f : cntNow / cntMax; }
	}

	//----------------------------------------------------------------------------------------------------
	protected virtual void CalcCount()
	{
		if ( !isPlay )
		{
			return;
		}

		// Example: calcTime 1, offset 0.5 and a 0.02 s frame add 0.01. The same scaled step is
		// used in every state, USE included.
		float time = currentTime_ + calcTime_ * calcTimeOffset_ * Time.deltaTime;

		switch( state_ )
		{
		// WAIT and ARIA stop at their limits. USE is not capped here, because UpdateState resets
		// it once it reaches the rigor time.
		case STATE.WAIT:
			if ( time >= waitTime_ )
			{
				time = waitTime_;
			}
			break;

		case STATE.ARIA:
			if ( time >= ariaTime_ )
			{
				time = ariaTime_;
			}
			break;

		case STATE.NOP:
		default:
			break;
		}

		currentTime_ = time;

		//	AC値更新
		UpdateState();
	}

	//----------------------------------------------------------------------------------------------------
	public void UpdateState()
	{
		// ARIA has no case here, so reaching the aria time changes nothing; the caller has to see
		// IsAriaComplete and act on it.
		switch ( state_ )
		{
		case STATE.WAIT:
			if ( currentTime_ >= waitTime_ )
			{
				isCanUse_ = true;
			}
			break;

		case STATE.USE:
			if ( currentTime_ >= rigorTime_ )
			{
				// Leaves USE with the time at zero, so the next WAIT fills from empty; numUse_
				// counts the completed uses.
				currentTime_ = 0.0f;
				numUse_ ++;
				state_ = STATE.WAIT;
			}
			break;

		case STATE.NOP:
		default:
			break;
		}
	}

	//====================================================================================================
	/*
	アクション「詠唱」
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	public virtual void Aria()
	{
		// Needs the ready flag from a full WAIT gauge. The flag stays set, so Use can follow once
		// the aria is complete.
		if ( !isCanUse_ )
		{
			return;
		}

		currentTime_ = 0.0f;
		state_ = STATE.ARIA;
	}

	//----------------------------------------------------------------------------------------------------
	public void CancelAria()
	{
		if ( !IsAria() )
		{
			return;
		}

		// Cancelling returns to WAIT already full, and because the ready flag is still set the
		// card can act again at once.
		currentTime_ = waitTime_;
		state_ = STATE.WAIT;
	}

	//====================================================================================================
	/*
	複製
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	public virtual BattleWorkCountBase Clone()
	{
		// A shallow copy. Every field is a value type, so the copy runs independently of the
		// original.
		return (BattleWorkCountBase)MemberwiseClone();
	}

	//====================================================================================================
	/*
	フラグチェック
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	public bool isPlay {
		get { return isPlay_; }
		set { isPlay_ = value; }
	}

	//----------------------------------------------------------------------------------------------------
	public bool IsAriaComplete()
	{
		// True only while in ARIA with the time at or past the aria length. With an aria time of 0
		// it holds right after Aria is called.
		return ( state_.Equals( STATE.ARIA ) && currentTime_ >= ariaTime_ );
	}

	//----------------------------------------------------------------------------------------------------
	public bool IsAria()
	{
		return state_.Equals( STATE.ARIA );
	}

	//====================================================================================================
	/*
	プロパティ
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	/*!
	@brief	詠唱時間を取得します。
	*/
	//----------------------------------------------------------------------------------------------------
	public float ariaTime {
		get { return ariaTime_; }
	}

	//----------------------------------------------------------------------------------------------------
	/*!
	@brief	カウント速度を取得・設定します。
	*/
	//----------------------------------------------------------------------------------------------------
	public float calcTime {
		get { return calcTime_; }
		set { calcTime_ = value; }
	}

	//----------------------------------------------------------------------------------------------------
	/*!
	@brief	カウント速度補正を取得・設定します。
	@note	スタンが計算式を持つよりは、こっちに干渉する方がいいかも知れない
	*/
	//----------------------------------------------------------------------------------------------------
	public float calcTimeOffset {
		get { return calcTimeOffset_; }
		set { calcTimeOffset_ = value; }
	}
};
}
