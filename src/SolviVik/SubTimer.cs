/*
 * A named clock that GlobalTimer advances each frame by Unity's scaled or unscaled delta, chosen
 * by isSyncTime, multiplied by its own timeScale. SetTime sets both the current time and the point
 * that ResetTime returns to.
 */
namespace SolviVik
{
	[System.Serializable]
	public class SubTimer
	{
		public SubTimer(string _name)
		{
			name_ = _name;
			Init();
		}

		/// <summary>
		/// Init restores the defaults but keeps the name; the current time and the reset point both
		/// go back to 0, which discards any earlier SetTime.
		/// </summary>
		public void Init()
		{
			deltaTime_			 = 0.0f;
			time_				 = 0.0f;
			timeScale_			 = 1.0f;
			resetTime_			 = 0.0f;
			isSyncTime_			 = false;
		}

		public string			name
		{
			get { return name_;		}
		}
		public float			deltaTime
		{
			get { return deltaTime_;}
		}

		public void SetTime(float _time)
		{
			time_ = _time;
			resetTime_ = _time;
		}

		public void ResetTime()
		{
			time_ = resetTime_;
		}

		public bool isSyncTime
		{
			get { return isSyncTime_;}
			set { isSyncTime_ = value;}
		}

		public float timeScale
		{
			set { timeScale_ = value;}
			get { return timeScale_;}
		}

		public void Update(float _deltaTime, float _unscaledDeltaTime)
		{
			// Example: with isSyncTime false, an unscaled delta of 0.016 and a timeScale of 0.5,
			// deltaTime is 0.008 whatever Unity's Time.timeScale is.
			deltaTime_		 = ( isSyncTime ? _deltaTime : _unscaledDeltaTime ) * timeScale;
			time_			+= deltaTime;
		}

		[UnityEngine.SerializeField] private string				name_		= null;
		[UnityEngine.SerializeField] private float				deltaTime_ 	= 0.0f;
		[UnityEngine.SerializeField] private float				time_		= 0.0f;
		[UnityEngine.SerializeField] private float				timeScale_	= 1.0f;
		[UnityEngine.SerializeField] private float				resetTime_	= 0.0f;
		[UnityEngine.SerializeField] private bool				isSyncTime_	= false;
	}
}
