/*
 * Plays an effect built from a sprite-animation prefab that is loaded by URL through
 * ResourceManager. Init calls UpdateInit at once. If the resource is not there yet, UpdateInit
 * starts loading and returns; once the resource exists, it instantiates the prefab under this
 * object, scales it, finds or adds the sprite player and marks loading and init as complete.
 * UpdatePlay then fires registered events and sound entries once each as the sprite frame passes
 * their thresholds. It flags the effect for destruction when playback stops with both auto-destroy
 * and auto-play on, and OnFinalize destroys the instance and clears the events.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
    /// <summary>
    /// ssa系
    /// </summary>
    public class EffectSS : EffectBase
    {
        // スプライトアニメ
        private SsSprite ssSprite_;
        
        // イベント
        protected List<EventBase> listEvent_ = new List<EventBase>();
        
        /// <summary>
        /// 初期化
        /// </summary>
        public override void Init(GameObject _goRoot, Transform _transParent, string _url, string _clipName, bool _isLoop, bool _isAutoPlay)
        {
            base.Init(_goRoot, _transParent, _url, _clipName, _isLoop, _isAutoPlay);
            // This is called right away, so an already-loaded resource is instantiated within
            // Init; otherwise the effect stays unloaded until UpdateInit runs again.
            UpdateInit();
        }

        /// <summary>
        /// アニメを再生中か
        /// </summary>
		public override bool isPlaying
		{
			// This is false until init completes and once destruction is pending, so an effect
			// whose resource is still loading reports that it is not playing.
			get { return isInitComplete && !isDestroy && null != ssSprite_ && ssSprite_.IsPlaying();  }
		}

        /// <summary>
        /// 継承
        /// </summary>
        protected override void UpdateInit()
        {
            // エフェクト読み込み
            if (!ResourceManager.IsExist(url_))
            {
                // Repeated calls made while the load is in flight skip Load because IsLoading is
                // checked first.
                if (!ResourceManager.IsLoading(url_)) { ResourceManager.Load(url_); }
                return;
            }

            // エフェクトを生成
            GameObject go = Instantiate(ResourceManager.GetResData(url_).res, Vector3.zero, Quaternion.identity) as GameObject;
            go.layer = LayerName.UI;
            Transform trans = go.transform;
            Vector3 scale = trans.localScale;
            trans.parent = transform;
            trans.localPosition = Vector3.zero;
            // The prefab's own local scale is saved before reparenting and reapplied relative to
            // this object, enlarged by 1.3; for example, a prefab scale of (2, 2, 2) becomes (2.6,
            // 2.6, 2.6).
            trans.localScale = scale * 1.3f;
            trans.localRotation = Quaternion.identity;

            // エフェクトの削除に必要
            UIWidget widget = go.AddComponent<UIWidget>();
            ChangeRenderQueue change = go.AddComponent<ChangeRenderQueue>();

            goFx_ = go;

            // SsSpriteコンポ取得
            ssSprite_ = go.GetComponentInChildren<SsSprite>();
            // 空の素材(アニメの無いプレハブ)はプレイヤーを付けて空のアニメを数える(描画はレンダラー経由、ChangeRenderQueueが読む)
            if (null == ssSprite_) { ssSprite_ = go.AddComponent<SsSprite>(); go.AddComponent<MeshRenderer>(); }

            // 初期化
            ssSprite_.PlayCount = isLoop ? 0 : 1;
            // The battle speed is copied once at load, so later changes to Work.battle.speed do
            // not reach this sprite through this code.
            ssSprite_.Speed = Work.battle.speed;
            
            // 完了
            isLoaded_ = true;
            isInitComplete_ = true;
            // Step 2 is the state entered once the effect is ready; UpdatePlay moves it to 3 when
            // playback ends.
            step_.step = 2;
        }

        /// <summary>
        /// 演奏
        /// </summary>
        protected override void UpdatePlay()
        {
            // 再生終了
            if (null != ssSprite_ && !ssSprite_.IsPlaying() && isAutoDestroy_ && isAutoPlay_)
            {
                // The effect flags itself for destruction only when both auto flags are set;
                // otherwise it stays in place after the animation stops.
                isDestroy_ = true;
                step_.step = 3;
                return;
            }

            // イベント処理
            foreach (EventBase _event in listEvent_)
            {
                // Each event fires once, because its flag flips to true before Exec. The >= test
                // against the sprite frame means a skipped frame still triggers it: a hit frame of
                // 10 fires when the frame jumps from 9 to 11.
                if (ssSprite_._animeFrame >= (float)_event.param[HIT_FRAME_KEY] && false == (bool)_event.param[IS_HIT_KEY])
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
					
					// Sound entries are tracked by their timing in dicIsPlaySE_, so each timing
					// plays once per effect as the frame passes it.
					if (ssSprite_._animeFrame >= timing && false == dicIsPlaySE_[timing])
					{
						dicIsPlaySE_[timing] = true;
						GameSound.PlaySE(SoundID.NAME_TO_ID(info.Value));
					}
				}
            }

            // 手前にだすためにdepthインクリメント
            Vector3 pos = transform.localPosition;
            // This runs on every play update, so the effect keeps creeping forward: after 100
            // updates, z has grown by 1.
            pos.z += 0.01f;
            transform.localPosition = pos;
        }

        /// <summary>
        /// 破棄
        /// </summary>
        protected override void OnFinalize()
        {
            if (null != goFx_) { GameObject.Destroy(goFx_); }

            goFx_ = null;
            ssSprite_ = null;
            url_ = null;

            listEvent_.Clear();

            // Base cleanup runs last, after this class has released its own instance and events.
            base.OnFinalize();
        }


        /// <summary>
        /// イベント登録
        /// </summary>
        public override void AddEvent(EventBase.EventCB _func, float _hitFrame, object _param)
        {
            // Each event stores its hit frame, its caller payload and a fired flag that UpdatePlay
            // checks and sets.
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
        /// フレーム数
        /// </summary>
        public override float time
        {
            // Converts the sprite's current frame to seconds; for example, frame 45 with a
            // FRAME_RATE of 30 would give 1.5.
            get { return ssSprite_._animeFrame / GameConfig.FRAME_RATE; }
        }
    }
}
