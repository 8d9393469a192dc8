/*
 * A singleton component that copies Unity's Time values into fields once per frame, advances each
 * registered SubTimer, and derives two frame-rate figures. The static accessors read those copies
 * from the instance and return zero when no instance exists, so they report the values captured at
 * this component's last Update rather than live Time. Sub-timers are kept in a list and looked up
 * by name, and creating a name that already exists returns the existing object, so each name maps
 * to at most one timer. OnInitialize applies the configured initial time scale, and OnFinalize
 * empties the list.
 */
namespace SolviVik
{
	[System.Serializable]
	public class GlobalTimer : SingletonMonoBehaviour<GlobalTimer>
	{
		public static void InitUnityTime()
		{
			UnityEngine.Time.timeScale = Sollanex.GameConfig.INIT_TIME_SCALE;
		}

		public static SubTimer CreateSubTimer(string _name)
		{
			// Returns null when no singleton instance exists, so callers must check the result
			// before use.
			return ( null != instance ) ? instance.CreateSubTimer_( _name ) : null;
		}

		private SubTimer CreateSubTimer_(string _name)
		{
			SubTimer subTimer = Find( _name );
			if( subTimer == null )
			{
				subTimer = new SubTimer( _name );
				// Find runs first, so repeated calls with the same name share one timer instead of
				// adding duplicates.
				listSubTimer_.Add( subTimer );
			}
			return subTimer;
		}

		public static void DestroySubTimer(string _name)
		{
			if( null != instance )
			{
				instance.DestroySubTimer_( _name );
			}
		}

		private void DestroySubTimer_(string _name)
		{
			SubTimer subTimer = Find( _name );
			if( subTimer == null ) return;

			// Unknown names are ignored.
			listSubTimer_.Remove( subTimer );
		}

		public static SubTimer GetSubTimer(string _name)
		{
			return ( null != instance ) ? instance.Find( _name ) : null;
		}

		private SubTimer Find(string _name)
		{
			// This is a linear scan where the first match wins; because CreateSubTimer_ never adds
			// a duplicate, that match is the only one.
			foreach( SubTimer timer in listSubTimer_ )
			{
				if( timer.name == _name ) return timer;
			}
			return null;
		}

#region SINGLETON
		public override void OnInitialize()
		{
			InitUnityTime();
		}

		public override void OnFinalize()
		{
			listSubTimer_.Clear();
		}
#endregion

#region MonoBehaviour Callbacks
		protected override void Update()
		{
			UpdateTime();
			// UpdateTime must run first so that the sub-timers and the FPS figures use this
			// frame's deltas, not the previous frame's.
			UpdateSubTimer();
			UpdateFPS();
		}
#endregion

#region PRIVATE METHODS
		private void UpdateTime()
		{
			deltaTime_			 = UnityEngine.Time.deltaTime	  ;
			time_				 = UnityEngine.Time.time		  ;
			timeScale_			 = UnityEngine.Time.timeScale	  ;
			timeSinceLevelLoad_	 = UnityEngine.Time.timeSinceLevelLoad;
			unscaledDeltaTime_	 = UnityEngine.Time.unscaledDeltaTime;
			unscaledTime_		 = UnityEngine.Time.unscaledTime;
			realTime_			 = UnityEngine.Time.realtimeSinceStartup;
			// The previous counts are saved before being overwritten so that UpdateFPS can tell
			// whether a frame was rendered since the last Update.
			frameCountPrev_		 = frameCount_;
			frameCount_			 = UnityEngine.Time.frameCount;
			renderedFrameCountPrev_
								 = renderedFrameCount_;
			renderedFrameCount_	 = UnityEngine.Time.renderedFrameCount;
		}

		private void UpdateSubTimer()
		{
			foreach( SubTimer subTimer in listSubTimer_ )
			{
				subTimer.Update( deltaTime_, unscaledDeltaTime_ );
			}
		}

		private void UpdateFPS()
		{
			// The update rate is the reciprocal of this frame's unscaled delta, and it is zero
			// when that delta is zero, which avoids a division by zero.
			fpsUpdate_			 = ( 0.0f != unscaledDeltaTime_ ) ? 1.0f / unscaledDeltaTime_ : 0.0f;
			if( renderedFrameCountPrev_ < renderedFrameCount_ )
			{
				// Updates that rendered nothing are folded into the next rendered frame, because
				// their time and count were accumulated in the else branch. Example: two updates
				// of 0.02 s with no render, then one of 0.02 s with one render, give dt 0.06 and
				// count 1 + 2 = 3, which is 50.
				float dt = unscaledDeltaTime_ + renderedDropDeltaTime_;
				int count = ( renderedFrameCount_ - renderedFrameCountPrev_ ) + renderedDropFrameCount_;
				fpsRender_ = ( 0.0f != dt ) ? count / dt : 0.0f;
				renderedDropFrameCount_ = 0;
				renderedDropDeltaTime_ = 0.0f;
			}
			else
			{
				// With no new rendered frame, the render rate reads zero for this update, and the
				// time and one frame are carried forward.
				fpsRender_ = 0;
				renderedDropDeltaTime_ += unscaledDeltaTime_;
				renderedDropFrameCount_++;
			}
		}
#endregion

		/// <summary>
		/// When no instance exists, every accessor returns 0, and that includes timeScale, which
		/// returns 0 rather than 1.
		/// </summary>
		public static float		deltaTime               { get { return ( null != instance ) ? instance.deltaTime_               : 0.0f;  } } 
		public static float		time                    { get { return ( null != instance ) ? instance.time_                    : 0.0f;  } } 
		public static float		timeScale               { get { return ( null != instance ) ? instance.timeScale_               : 0.0f;  } } 
		public static float		timeSinceLevelLoad      { get { return ( null != instance ) ? instance.timeSinceLevelLoad_      : 0.0f;  } } 
		public static float		unscaledDeltaTime       { get { return ( null != instance ) ? instance.unscaledDeltaTime_       : 0.0f;  } } 
		public static float		unscaledTime            { get { return ( null != instance ) ? instance.unscaledTime_            : 0.0f;  } } 
		public static float		realTime                { get { return ( null != instance ) ? instance.realTime_                : 0.0f;  } } 
		public static int		frameCount              { get { return ( null != instance ) ? instance.frameCount_              : 0;  } } 
		public static int		frameCountPrev          { get { return ( null != instance ) ? instance.frameCountPrev_          : 0;  } } 
		public static int		renderedFrameCount      { get { return ( null != instance ) ? instance.renderedFrameCount_      : 0;  } } 
		public static int		renderedFrameCountPrev  { get { return ( null != instance ) ? instance.renderedFrameCountPrev_  : 0;  } } 
		public static int		renderedDropFrameCount  { get { return ( null != instance ) ? instance.renderedDropFrameCount_  : 0;  } } 
		public static float		renderedDropDeltaTime	{ get { return ( null != instance ) ? instance.renderedDropDeltaTime_   : 0.0f; } } 
		public static float		fpsUpdate               { get { return ( null != instance ) ? instance.fpsUpdate_               : 0.0f; } } 
		public static float		fpsRender               { get { return ( null != instance ) ? instance.fpsRender_               : 0.0f; } } 

		[UnityEngine.SerializeField] private float deltaTime_;
		[UnityEngine.SerializeField] private float time_;
		[UnityEngine.SerializeField] private float timeSinceLevelLoad_;
		[UnityEngine.SerializeField] private float unscaledDeltaTime_;
		[UnityEngine.SerializeField] private float unscaledTime_;
		[UnityEngine.SerializeField] private float realTime_;
		[UnityEngine.SerializeField] private int frameCount_;
		[UnityEngine.SerializeField] private int frameCountPrev_;
		[UnityEngine.SerializeField] private int renderedFrameCount_;
		[UnityEngine.SerializeField] private int renderedFrameCountPrev_;
		[UnityEngine.SerializeField] private int renderedDropFrameCount_;
		[UnityEngine.SerializeField] private float renderedDropDeltaTime_;
	
		[UnityEngine.SerializeField] private float fpsUpdate_;
		[UnityEngine.SerializeField] private float fpsRender_;

		/// <summary>
		/// timeScale_ starts at 1, while the other fields stay at 0 until the first Update.
		/// </summary>
		[UnityEngine.SerializeField] private float					timeScale_		 = 1.0f	;
		[UnityEngine.SerializeField] private System.Collections.Generic.List<SubTimer>	listSubTimer_	 = new System.Collections.Generic.List<SubTimer>();
	}
}
