/*
 * Runs an effect as a step machine that Update advances every frame: step 1 loads (the base has
 * nothing to load), step 2 plays, and any other step does nothing, which is how play ends. During
 * play, time either grows by deltaTime times speed or follows a getter bound by Control, and each
 * hit event fires once when time reaches its hitFrame. Finish events fire once isEnd is true,
 * meaning loading is done and isPlaying has turned false. UpdatePlayInstant is the alternative
 * play step for an effect with no animation.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
    /// <summary>
    /// エフェクト基底
    /// step_ 1:読み込み(UpdateInit) 2:再生(UpdatePlay) 3:終了
    /// 派生(EffectSS/EffectUA)は素材のアニメで時間を進める。基底だけの場合は経過秒で進め、
    /// 時間が来たイベントを発火し、maxTimeで終わる。
    /// </summary>
    public class EffectBase : MonoBehaviourPjBase
    {
        // イベントのパラメータキー(当たりのコールバックは param[HIT_PARAM_KEY] を読む)
        protected const string HIT_FRAME_KEY = "hitFrame";
        /// <summary>
        /// ExecEvents casts this flag from every event's param, so each event put in these lists
        /// must carry it, as AddEvent and AddEventOnFinished do.
        /// </summary>
        protected const string IS_HIT_KEY = "isHit";
        protected const string HIT_PARAM_KEY = "hitParam";

        // 進行
        protected SolviVik.Step step_ = new SolviVik.Step();

        // 生成したエフェクト
        protected GameObject goFx_ = null;

        // 素材
        protected string url_ = string.Empty;
        protected string clipName_ = string.Empty;

        // フラグ
        protected bool isLoop_ = false;
        protected bool isAutoPlay_ = true;
        protected bool isAutoDestroy_ = true;
        protected bool isDestroy_ = false;
        protected bool isLoaded_ = false;
        protected bool isInitComplete_ = false;

        // 速度・長さ・遅延
        protected float speed_ = 1f;
        protected float length_ = 0f;
        protected float delayTime_ = 0f;

        // 再生位置を外から決める時のプロパティ
        protected System.Func<float> linkedNowProperty_ = null;

        // パラメータ
        protected EffectParamData param_ = null;

        // SE再生済み
        protected Dictionary<float, bool> dicIsPlaySE_ = new Dictionary<float, bool>();

        // レイヤー(-1:Clearで常に消す)
        private int layerId_ = -1;

        // 基底の再生時間(秒)
        private float time_ = 0f;

        // 基底のイベント
        private List<EventBase> listEventHit_ = new List<EventBase>();
        private List<EventBase> listEventOnFinished_ = new List<EventBase>();

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init(GameObject _goRoot, Transform _transParent, string _url, string _clipName, bool _isLoop)
        {
            Init(_goRoot, _transParent, _url, _clipName, _isLoop, true);
        }
        /// <summary>
        /// Resets the run state (flags, speed, delay, time, SE marks) and restarts at step 1.
        /// Registered events, layerId, param_ and a bound time getter are not reset here.
        /// </summary>
        public virtual void Init(GameObject _goRoot, Transform _transParent, string _url, string _clipName, bool _isLoop, bool _isAutoPlay)
        {
            url_ = _url;
            clipName_ = _clipName;
            isLoop_ = _isLoop;
            isAutoPlay_ = _isAutoPlay;

            isAutoDestroy_ = true;
            isDestroy_ = false;
            isLoaded_ = false;
            isInitComplete_ = false;
            speed_ = 1f;
            length_ = 0f;
            delayTime_ = 0f;
            time_ = 0f;
            dicIsPlaySE_ = new Dictionary<float, bool>();

            // 読み込みから
            step_.step = 1;
        }

        /// <summary>
        /// 更新
        /// </summary>
        protected override void Update()
        {
            // Steps other than 1 and 2, including step 3 set at the end of play, do nothing, so
            // the effect stays idle.
            switch (step_.step)
            {
                case 1: UpdateInit(); break;
                case 2: UpdatePlay(); break;
                default: break;
            }

            // 終わったら終了イベント
            if (isEnd)
            {
                // isEnd stays true on later frames, but ExecEvents marks each event, so it fires
                // only once. float.MaxValue passes the time check whatever hitFrame an event has.
                ExecEvents(listEventOnFinished_, float.MaxValue);
            }
        }

        /// <summary>
        /// 読み込み
        /// </summary>
        protected virtual void UpdateInit()
        {
            // 基底は読む素材がない
            isLoaded_ = true;
            isInitComplete_ = true;
            // The base moves to play on its first Update. isLoaded_ is set so that isEnd can
            // become true later.
            step_.step = 2;
        }

        /// <summary>
        /// 再生
        /// </summary>
        protected virtual void UpdatePlay()
        {
            // With auto play off, the effect waits in step 2 and time does not advance until Play
            // sets the flag.
            if (!isAutoPlay_) { return; }

            // 遅延
            if (0f < delayTime_)
            {
                // The delay is spent in unscaled frame time, not multiplied by speed. Time starts
                // counting on the frame after the delay drops to 0 or below.
                delayTime_ -= Time.deltaTime;
                return;
            }

            // A bound getter sets the time outright (its value times speed), so time can jump or
            // run back. Otherwise time grows by deltaTime × speed; for example, speed 0.5 at 60
            // fps adds about 0.0083 s per frame.
            time_ = (null != linkedNowProperty_) ? linkedNowProperty_() * speed_ : time_ + Time.deltaTime * speed_;
            ExecEvents(listEventHit_, time_);

            // 再生終了
            if (!isLoop_ && maxTime <= time_)
            {
                // With the base maxTime of 1 and speed 1, this is reached about one second after
                // the delay. A looping effect never leaves step 2 here.
                if (isAutoDestroy_) { isDestroy_ = true; }
                // Step 3 makes isPlaying false, so isEnd turns true and Update fires the finish
                // events on this same frame.
                step_.step = 3;
            }
        }

        /// <summary>
        /// 時間が来たイベントを一度だけ発火する
        /// </summary>
        protected void ExecEvents(List<EventBase> _listEvent, float _time)
        {
            // Iterates over a copy, so a callback can add or remove events in this list without
            // breaking the loop.
            foreach (EventBase _event in _listEvent.ToArray())
            {
                if (true == (bool)_event.param[IS_HIT_KEY]) { continue; }

                object hitTime = _event.GetParam(HIT_FRAME_KEY);
                // The stored hitFrame must be a boxed float for this unboxing, and AddEvent stores
                // it that way. An event with hitFrame 0.5 is skipped while time is 0.4 and fires
                // once time reaches 0.5.
                if (null != hitTime && (float)hitTime > _time) { continue; }

                // The event is marked before Exec, so a callback that calls ExecEvents again does
                // not fire the same event twice.
                _event.param[IS_HIT_KEY] = true;
                _event.Exec(_event);
            }
        }

        /// <summary>
        /// 長さ0のアニメとして再生(素材にアニメが無い時)：再生が始まったらイベントを全部発火して終わる
        /// </summary>
        protected void UpdatePlayInstant(List<EventBase> _listEvent, List<EventBase> _listEventFinish)
        {
            if (!isAutoPlay_) { return; }

            // 遅延
            if (0f < delayTime_)
            {
                delayTime_ -= Time.deltaTime;
                return;
            }

            isInitComplete_ = true;
            // A looping effect fires its hit events once and then stays in its step; finish events
            // are not fired for it here.
            ExecEvents(_listEvent, float.MaxValue);

            // ループは外から止めるまで続く
            if (isLoop_) { return; }

            ExecEvents(_listEventFinish, float.MaxValue);
            // Without auto destroy the step stays unchanged, so this method runs again on later
            // frames, but the events are already marked and do not fire again.
            if (isAutoDestroy_)
            {
                isDestroy_ = true;
                step_.step = 3;
            }
        }

        /// <summary>
        /// 破棄(EffectManagerはコンポーネントだけを消すので、入れ物のGameObjectもここで消す)
        /// </summary>
        void OnDestroy()
        {
            OnFinalize();
        }
        protected virtual void OnFinalize()
        {
            listEventHit_.Clear();
            listEventOnFinished_.Clear();
            linkedNowProperty_ = null;
            param_ = null;

            // Also removes the holder object, so destroying only this component takes the object
            // it sits on with it.
            if (null != gameObject) { GameObject.Destroy(gameObject); }
        }

        /// <summary>
        /// パラメータ
        /// </summary>
        public void SetParam(EffectParamData _param)
        {
            param_ = _param;
        }

        /// <summary>
        /// イベント登録(時間は派生の単位：EffectSSはフレーム、それ以外は秒)
        /// </summary>
        public virtual void AddEvent(EventBase.EventCB _func, float _hitFrame, object _param)
        {
            EventBase _event = new EventBase("EffectEvent");
            Dictionary<string, object> param = new Dictionary<string, object>()
            {
                {HIT_FRAME_KEY, _hitFrame},
                {HIT_PARAM_KEY, _param},
                {IS_HIT_KEY, false},
            };
            _event.Set(_func, param);
            EventManager.Add(listEventHit_, _event);
        }
        public virtual void AddEventOnFinished(EventBase.EventCB _func, object _param)
        {
            EventBase _event = new EventBase("EffectEventOnFinish");
            Dictionary<string, object> param = new Dictionary<string, object>()
            {
                {HIT_PARAM_KEY, _param},
                {IS_HIT_KEY, false},
            };
            _event.Set(_func, param);
            EventManager.Add(listEventOnFinished_, _event);
        }

        /// <summary>
        /// 再生
        /// </summary>
        public virtual void Play()
        {
            isAutoPlay_ = true;
        }

        /// <summary>
        /// 再生位置を引数のプロパティに関連づける
        /// </summary>
        public virtual void Control(object _obj, string _propertyNameNow, float _length)
        {
            // From now on, time follows the named float property of _obj on every play frame
            // instead of deltaTime. The base itself never reads length_.
            linkedNowProperty_ = DelegateGetter.CreatePropertyGetDelegate<float>(_obj, _propertyNameNow);
            length_ = _length;
        }
        public void ControlOff()
        {
            // Time continues from its last value, advancing by deltaTime again.
            linkedNowProperty_ = null;
        }

        /// <summary>
        /// 再生の割合
        /// </summary>
        public virtual float GetAnimRate()
        {
            // A maxTime of 0 or less gives 0 instead of dividing by zero. In the base this is time
            // over 1, so 0.25 s gives 0.25, and it can pass 1 when looping.
            return (0f < maxTime) ? (time / maxTime) : 0f;
        }
        public virtual float GetAnimRate(string _clipName)
        {
            return GetAnimRate();
        }

        /// <summary>
        /// 最初のSEの時間(当たりのタイミングに使う)。SEが無ければ0
        /// </summary>
        public float GetSePlayTime()
        {
            // Returns the Key of the first listed entry as the time, not the smallest time in the
            // list.
            if (null == param_ || 0 >= param_.seList.Count) { return 0f; }
            return param_.seList[0].Key;
        }

        //Accesser
        public bool isInitComplete { get { return isInitComplete_; } }
        public bool isLoaded { get { return isLoaded_; } }
        public bool isDestroy { get { return isDestroy_; } set { isDestroy_ = value; } }
        public bool isAutoDestroy { get { return isAutoDestroy_; } set { isAutoDestroy_ = value; } }
        public bool isAutoPlay { get { return isAutoPlay_; } set { isAutoPlay_ = value; } }
        public virtual bool isLoop { get { return isLoop_; } set { isLoop_ = value; } }
        public float speed { get { return speed_; } set { speed_ = value; } }
        public float delayTime { get { return delayTime_; } set { delayTime_ = value; } }
        public int layerId { get { return layerId_; } set { layerId_ = value; } }
        public GameObject goFx { get { return goFx_; } }
        /// <summary>
        /// True only between the end of loading and the end of play. Setting isDestroy from outside
        /// also makes it false, which ends the effect through isEnd.
        /// </summary>
        public virtual bool isPlaying { get { return isInitComplete_ && !isDestroy_ && step_.IsStep(2); } }
        /// <summary>
        /// Before loading finishes, isEnd stays false even though isPlaying is false, so finish
        /// events cannot fire during step 1.
        /// </summary>
        public virtual bool isEnd { get { return isLoaded_ && !isPlaying; } }
        public virtual float time { get { return time_; } set { time_ = value; } }
        /// <summary>
        /// The base duration of 1 second, used by UpdatePlay and GetAnimRate.
        /// </summary>
        public virtual float maxTime { get { return 1f; } }
    }
}
