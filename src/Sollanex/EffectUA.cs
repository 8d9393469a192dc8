/*
 * Plays an effect built from a prefab driven by Unity's Animation component, loaded by URL through
 * ResourceManager. UpdateInit instantiates the prefab under this object and disables its click
 * animation and collider. While speed_ is still 1, it also fits the clip speed to a target length
 * and hides the object. UpdatePlay waits out delayTime_ before showing and playing the clip, or,
 * after Control has linked an external float property, sets the clip time from that value. Timed
 * events and sounds fire once as clip time passes them, finish events fire once isEnd is true, and
 * with auto-destroy on the effect flags itself for removal.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
    /// <summary>
    /// アニメーション
    /// </summary>
    public class EffectUA : EffectBase
    {
        // アニメ
        protected Animation anim_;
        
        // depthを手前にだす
        private bool isDepthInc_ = true;

		// イベント
		protected List<EventBase> listEvent_ = new List<EventBase>();
        /// <summary>
        /// These events fire once when isEnd becomes true, and they are filled by
        /// AddEventOnFinished.
        /// </summary>
        protected List<EventBase> listEventFinish_ = new List<EventBase>();

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Init(GameObject _goRoot, Transform _transParent, string _url, string _clipName, bool _isLoop, bool _isAutoPlay)
        {
            base.Init(_goRoot, _transParent, _url, _clipName, _isLoop, _isAutoPlay);
            UpdateInit();
        }

        /// <summary>
        /// アニメを再生中か
        /// </summary>
        public override bool isPlaying
        {
            // This is false until playback has actually started, because isInitComplete_ is set
            // only when the delay runs out or Play is called.
            get { return isInitComplete && !isDestroy && null != anim_ && anim_.isPlaying; }
        }


        /// <summary>
        /// ループフラグ
        /// </summary>
        public override bool isLoop
        {
            get { return isLoop_; }
            set
            {
                isLoop_ = value;
                // Setting the flag also updates the wrap mode of a loaded animation; before
                // loading, only the flag is stored, and UpdatePlay applies it when playback
                // starts.
                if (anim_) { anim_.wrapMode = isLoop_ ? WrapMode.Loop : WrapMode.Once; }
            }
        }

        /// <summary>
        /// 継承
        /// </summary>
        protected override void UpdateInit()
        {
			// エフェクト読み込み
            if (!ResourceManager.IsExist(url_))
            {
                if (!ResourceManager.IsLoading(url_)) { ResourceManager.Load(url_); }
                return;
            }

			// エフェクトを生成
			GameObject go = Instantiate(ResourceManager.GetResData(url_).res, Vector3.zero, Quaternion.identity) as GameObject;
			Transform trans = go.transform;
			Vector3 scale = trans.localScale;
			trans.parent = transform;
			trans.localPosition = Vector3.zero;
			trans.localScale = scale;
            trans.localRotation = Quaternion.identity;
			
			goFx_ = go;

            // The instance only displays, so its click-triggered animation component and its
            // collider are switched off to keep it from reacting to input.
            var btn = goFx_.GetComponent<UIPlayAnimation>();
            if (btn != null)
            {
                btn.enabled = false;
            }
            var collider = goFx_.GetComponent<BoxCollider>();
            if (collider != null)
            {
                collider.enabled = false;
            }

			anim_ = goFx_.GetComponent<Animation>();

            // デフォルトのスピードを無視する
            if (anim_ && 1f == speed_)
            {
                anim_.enabled = true;
                anim_.Stop();

                // アニメ速度を再設定
                if (0f < length_)
                {
                    // The speed stretches the clip to fit length_; for example, a 2-second clip
                    // with a length_ of 4 gets a speed of 0.5.
                    speed_ = anim_[clipName_].length / length_;
                }
                anim_[clipName_].speed = speed_;

                // 停止
                anim_.gameObject.SetActive(false);
            }

            // 完了
            isLoaded_ = true;
			// Unlike EffectSS, isInitComplete_ is not set here; it becomes true only once playback
			// actually starts.
			step_.step = 2;
        }

        /// <summary>
        /// 演奏
        /// </summary>
        protected override void UpdatePlay()
        {
			// 手前にだすためにdepthインクリメント
			if (isDepthInc_)
			{
				Vector3 pos = transform.localPosition;
                pos.z += 0.01f;
				transform.localPosition = pos;
			}

            // アニメの無い素材(空のプレハブ)は長さ0のアニメとして再生する
            if (null == anim_) { UpdatePlayInstant(listEvent_, listEventFinish_); return; }

			// 再生
			if (isAutoPlay_ && !isInitComplete_)
			{
                // The delay counts down by frame time; for example, 0.5 takes about 30 updates at
                // 60 fps.
                delayTime_ -= UnityEngine.Time.deltaTime;

				if (delayTime_ <= 0f)
				{
                    anim_.gameObject.SetActive(true);
					anim_.Play(clipName_);
					anim_.wrapMode = isLoop_ ? WrapMode.Loop : WrapMode.Once;
					isInitComplete_ = true;
				}
			}

			// 今の状況を設定する
			if (isInitComplete_ && null != linkedNowProperty_)
			{
                anim_.clip.name = clipName_;
                // When a property is linked, the clip is posed on each update from that property's
                // value times speed instead of running freely; a value of 2 with a speed of 0.5
                // puts the clip at 1 second.
                float rate = linkedNowProperty_();
				anim_[anim_.clip.name].time = rate * speed;
			}
            
            // 再生終了
            if (isEnd)
            {
                // Finish events run before the auto-destroy check, so they still fire on the
                // update that ends the effect.
                foreach(EventBase _event in listEventFinish_)
                {
                    if (false == (bool)_event.param[IS_HIT_KEY])
                    {
                        _event.param[IS_HIT_KEY] = true;
                        _event.Exec(_event);
                    }
                }
            }
            
            // 終了判定
            if (isAutoDestroy_ && true == isEnd)
            {
                isDestroy_ = true;
                step_.step = 3;
                return;
            }

			// イベント処理
            if (isInitComplete_)
            {
                // Here HIT_FRAME_KEY is compared against clip time in seconds, whereas EffectSS
                // compares it with sprite frames.
                float time = anim_[anim_.clip.name].time;

                foreach(EventBase _event in listEvent_) 
                {
                    float hitTime = (float)_event.param[HIT_FRAME_KEY];
                    if (time >= hitTime && false == (bool)_event.param[IS_HIT_KEY])
                    {
                        _event.param[IS_HIT_KEY] = true;
                        _event.Exec(_event);
                    }
                }

				// SE再生
				if (null != param_)
				{
					for (int i = 0; i < param_.seList.Count; i++)
					{
						KeyValuePair<float, string> info = param_.seList[i];
						float timing = info.Key;
						
						// ディクショナリに存在しない場合は新規に追加
						if (false == dicIsPlaySE_.ContainsKey(timing)) { dicIsPlaySE_[timing] = false; }
						
						// Each sound timing plays once, the first time the clip time reaches it.
						if (time >= timing && false == dicIsPlaySE_[timing])
						{
							dicIsPlaySE_[timing] = true;
							GameSound.PlaySE(SoundID.NAME_TO_ID(info.Value));
						}
					}
				}
			}
        }

		/// <summary>
		/// 演奏
		/// </summary>
		public override void Play()
		{
			Play(clipName_);
		}
		public void Play(string _clipName)
		{
            clipName_ = _clipName;
			isAutoPlay_ = true;
			// The flags are set before the null check, so even without an Animation the effect
			// counts as started.
			isInitComplete_ = true;
			if (null == anim_) { return; }
			anim_.gameObject.SetActive(true);
			// Resetting time to 0 restarts the clip from the beginning even if it was partway
			// through.
			anim_[clipName_].time = 0f;
			anim_.Play(clipName_);
		}
		
		/// <summary>
		/// エフェクトを引数に関連づける
		/// </summary>
		public override void Control(object _obj, string _propertyNameNow, float _length)
		{
			// 同期させるディレクションのプロパティ取得
			linkedNowProperty_ = DelegateGetter.CreatePropertyGetDelegate<float>(_obj, _propertyNameNow);
			
			// _length is the duration the clip is stretched to; a value of 0 or less keeps the
			// current speed.
			length_ = _length;
			
			// アニメ速度を再設定
			if (null != anim_ && 0f < length_)
			{
				speed_ = anim_[clipName_].length / length_;
				anim_[clipName_].speed = speed_;
			}
		}
        
        /// <summary>
        /// アニメ終了か
        /// </summary>
        public override bool isEnd
        {
	        get
	        {
		        // There are three end cases. No Animation counts as ended. An auto-played,
		        // unlinked, non-looping clip ends once it has stopped after its delay. A linked,
		        // non-looping clip ends when its time reaches the clip length, and a looping clip
		        // never ends here.
		        if (null == anim_) return true;
				if (null != anim_ && !anim_.isPlaying && null == linkedNowProperty_ && isAutoPlay_ && delayTime_ <= 0f && !isLoop)
					return true;
		        return null != anim_ && null != linkedNowProperty_ && anim_[clipName_].time >= anim_[clipName_].length && !isLoop;
	        }
        }

        /// <summary>
        /// 破棄
        /// </summary>
        protected override void OnFinalize()
        {
            if (null != goFx_) { GameObject.Destroy(goFx_); }

			goFx_ = null;
            anim_ = null;
            url_ = null;

            listEvent_.Clear();
            listEventFinish_.Clear();

            base.OnFinalize();
        }


        /// <summary>
        /// イベント登録
        /// </summary>
        public override void AddEvent(EventBase.EventCB _func, float _hitFrame, object _param)
        {
            EventBase _event = new EventBase("EffectEvent");
            Dictionary<string, object> param = new Dictionary<string, object>()
			{
				{HIT_FRAME_KEY, _hitFrame},
				{HIT_PARAM_KEY, _param},
				{IS_HIT_KEY, false},
			};
            _event.Set(_func, param);
            EventManager.Add(listEvent_, _event);
        }
        /// <summary>
        /// Finish events carry no hit time; they run from UpdatePlay once isEnd is true.
        /// </summary>
        public override void AddEventOnFinished(EventBase.EventCB _func, object _param)
        {
            EventBase _event = new EventBase("EffectEventOnFinish");
            Dictionary<string, object> param = new Dictionary<string, object>()
			{
				{HIT_PARAM_KEY, _param},
				{IS_HIT_KEY, false},
			};
            _event.Set(_func, param);
            EventManager.Add(listEventFinish_, _event);
        }
        

		/// <summary>
        /// 手前にだすインクリメント
        /// </summary>
		public bool isDepthInc { get { return isDepthInc_; } set { isDepthInc_ = value; } }
		
		/// <summary>
        /// アニメ
        /// </summary>
        public Animation anim { get { return anim_; } }

        /// <summary>
        /// 時間を取得
        /// </summary>
        public override float GetAnimRate()
        {
            float _time = time;
            // Returns the fraction of the default clip played: 0.5 s into a 2 s clip gives 0.25.
            // Without an Animation, time is 0 and maxTime is 1, so the rate is 0.
            return (_time / maxTime);
        }
        public override float GetAnimRate(string _clipName)
        {
            // This gives the same fraction for a named clip, but it reads anim_ directly, so it
            // needs a loaded Animation.
            float _time = anim_[_clipName].time;
            float _maxtime = anim_[_clipName].length;
            return (_time / _maxtime);
        }
        public override float time
        {
            get { return null != anim_ ? anim_[anim_.clip.name].time : 0f; }
            set { if (null != anim_) { anim_[anim_.clip.name].time = value; } }
        }
        /// <summary>
        /// The fallback of 1 keeps GetAnimRate's division finite before an Animation exists.
        /// </summary>
        public override float maxTime { get { return null != anim_ ? anim_[anim_.clip.name].length : 1f; } }
    }
}
