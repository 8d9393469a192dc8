using UnityEngine;
using System.Collections.Generic;

using Sollanex;

namespace SolviVik
{
	/// <summary>
	/// サウンドハンドル
	/// </summary>
	public class SoundHandle : MonoBehaviourPjBase
	{
		// ---------------------------------------
		// member...

		// ハンドルID
		private int idx_;			// ハンドルID
		// リソース
		private AudioClip audioClip_;
		// AudioSource
		private AudioSource audioSrc_;

		// Status
		SoundParamData soundParam_;	// サウンドパラメータ
		private string url_;		// リソースURL
		private Step step_;			// 状態

		// Fade
		private bool isFade_;
		private bool isFadeAfterEnd_;
		private float fadeStart_;
		private float fadeEnd_;
		private float fadeTime_;
		private float fadeTimeEnd_;

		// Delay
		private bool isDelay_;
		private float delayTime_;

		private enum STEP : int
		{
			NOP,
			LOAD,
			PLAY,
			STOP,
		}

		// ---------------------------------------
		// public method...

		/// <summary>
		/// ハンドル初期化
		/// </summary>
		/// <param name="_idx">ハンドルID</param>
		public void Init(int _idx)
		{
			idx_ = _idx;

			Init_();
		}

		/// <summary>
		/// 再生(デフォルトフレームで再生)
		/// </summary>
		/// <param name="_sp">サウンドパラメータ</param>
		public void Play(SoundParamData _sp)
		{
			Play(_sp, 0.0f, 0.0f);
		}

		/// <summary>
		/// 再生
		/// </summary>
		/// <param name="_sp">サウンドパラメータ</param>
		/// <param name="_fadeFrame">フェードフレーム</param>
		public void Play(SoundParamData _sp,
							int _fadeFrame)
		{
			Play(_sp,
					((float)_fadeFrame) * GameConfig.FRAME_CLOCK,
					0.0f);
		}

		/// <summary>
		/// 再生
		/// </summary>
		/// <param name="_sp">サウンドパラメータ</param>
		/// <param name="_fadeFrame">フェードフレーム</param>
		/// <param name="_delayFrame">ディレイフレーム</param>
		public void Play(SoundParamData _sp,
							int _fadeFrame,
							int _delayFrame)
		{
			Play(_sp,
					((float)_fadeFrame) * GameConfig.FRAME_CLOCK,
					((float)_delayFrame) * GameConfig.FRAME_CLOCK);
		}

		/// <summary>
		/// 再生
		/// </summary>
		/// <param name="_sp">サウンドパラメータ</param>
		/// <param name="_fadeTime">フェード時間[秒]</param>
		public void Play(SoundParamData _sp,
							float _fadeTime)
		{
			Play(_sp,
					_fadeTime,
					0.0f);
		}

		/// <summary>
		/// 再生
		/// </summary>
		/// <param name="_sp">サウンドパラメータ</param>
		/// <param name="_fadeTime">フェード時間[秒]</param>
		/// <param name="_delayTime">ディレイ時間[秒]</param>
		public void Play(SoundParamData _sp,
							float _fadeTime,
							float _delayTime)
		{
			if(null == _sp)
			{
				return;
			}
			if(_sp.IsNull())
			{
				return;
			}

			// Reset first so that no fade, delay or clip from an earlier sound carries over to
			// this one.
			Init_();

			// パラメータ設定しなおし
			soundParam_ = _sp;
			{
				// The key is "sound/BGM/" or "sound/SE/" plus the file name without its last
				// extension, e.g. "jump.wav" becomes "sound/SE/jump"; a name without a dot makes
				// Remove throw.
				url_ = "sound/"
						+ ((true == _sp.isBGM) ? "BGM" : "SE")
						+ "/"
						+ _sp.filename.Remove(_sp.filename.LastIndexOf("."));
				audioSrc_.loop = _sp.isLoop;

				if(0.0f < _fadeTime)
				{
					// A fade-in starts from silence and rises to the volume set for this sound.
					SetFade_(0.0f, _sp.volume, _fadeTime,false);
					audioSrc_.volume = 0.0f;
				}
				else
				{
					audioSrc_.volume = _sp.volume;
				}

				if(0.0f < _delayTime)
				{
					delayTime_ = _delayTime;
					isDelay_ = true;
				}
			}
			// パラメータ設定しなおし

			// サウンドのロード
			if(false == ResourceManager.IsExist(url_))
			{
				// ロード開始
				ResourceManager.Load(url_);

				// Playback is deferred; Update polls the resource manager and starts the clip once
				// it is loaded.
				step_.step = (int)STEP.LOAD;
			}
			else
			{
				audioClip_ = ResourceManager.GetResAudioClip(url_);
				audioSrc_.clip = audioClip_;

				// 再生開始
				Play_();
			}
		}
		private void Play_()
		{
			// 再生開始
			if(false == isDelay_)
			{
				audioSrc_.Play();
			}

			step_.step = (int)STEP.PLAY;
		}

		/// <summary>
		/// 停止
		/// </summary>
		public void Stop()
		{
			Stop(0.0f);
		}

		/// <summary>
		/// 停止
		/// </summary>
		/// <param name="_fadeFrame">フェードフレーム</param>
		public void Stop(int _fadeFrame)
		{
			Stop(((float)_fadeFrame) * GameConfig.FRAME_CLOCK);
		}

		/// <summary>
		/// 停止
		/// </summary>
		/// <param name="_fadeTime">フェード時間[秒]</param>
		public void Stop(float _fadeTime)
		{
			if(false == isActive)
			{
				return;
			}

			// ロード中・ディレイ中なら即座に止める
			if(true == isLoad || true == isDelay_)
			{
				End();
				return;
			}

			if(0.0f < _fadeTime)
			{
				// フェード
				SetFade_(vol, 0.0f, _fadeTime, true);


				step_.step = (int)STEP.STOP;
			}
			else
			{
				Stop_();
				End();
			}
		}
		private void Stop_()
		{
			if(null != audioSrc_)
			{
				audioSrc_.Stop();
				audioSrc_.clip = null;
				audioClip_ = null;
			}
			step_.step = (int)STEP.STOP;
		}

		/// <summary>
		/// ループ
		/// </summary>
		public bool isLoop
		{
			set { audioSrc_.loop = value; }
			get { return audioSrc_.loop; }
		}

		/// <summary>
		/// パン値
		/// </summary>
		public float pan
		{
			get { return audioSrc_.pan; }
		}
		/// <summary>
		/// パン値
		/// </summary>
		/// <param name="_pan">パン値</param>
		public void SetPan(float _pan)
		{
			if(false == isActive)
			{
				return;
			}
			audioSrc_.pan = _pan;
		}

		/// <summary>
		/// ボリューム
		/// </summary>
		public float vol
		{
			get { return audioSrc_.volume; }
		}
		/// <summary>
		/// ボリュームを設定
		/// </summary>
		/// <param name="_vol">ボリューム</param>
		public void SetVol(float _vol)
		{
			SetFade_(vol, _vol, 0.0f, false);
		}
		/// <summary>
		/// ボリュームを設定
		/// </summary>
		/// <param name="_vol">ボリューム</param>
		/// <param name="_fadeFrame">フェードフレーム</param>
		public void SetVol(float _vol, int _fadeFrame)
		{
			SetFade_(vol,
							_vol,
							((float)_fadeFrame) * GameConfig.FRAME_CLOCK,
							false);
		}
		/// <summary>
		/// ボリュームを設定
		/// </summary>
		/// <param name="_vol">ボリューム</param>
		/// <param name="_fadeTime">フェード時間[秒]</param>
		public void SetVol(float _vol, float _fadeTime)
		{
			SetFade_(vol,
							_vol,
							_fadeTime,
							false);
		}

		/// <summary>
		/// フェード中
		/// </summary>
		public bool isFade
		{
			get { return isFade_; }
		}
		/// <summary>
		/// フェード設定
		/// </summary>
		/// <param name="_startVol">開始地点の音量 [ 0.0～1.0 ]</param>
		/// <param name="_endVol">終了地点の音量 [ 0.0～1.0 ]</param>
		/// <param name="_fadeFrame">フェード時間 [Frame]</param>
		public void SetFade(float _startVol, float _endVol, int _fadeFrame)
		{
			SetFade_(_startVol,
							_endVol,
							((float)_fadeFrame) * GameConfig.FRAME_CLOCK,
							false);
		}
		/// <summary>
		/// フェード設定
		/// </summary>
		/// <param name="_startVol">開始地点の音量 [ 0.0～1.0 ]</param>
		/// <param name="_endVol">終了地点の音量 [ 0.0～1.0 ]</param>
		/// <param name="_fadeFrame">フェード時間 [Frame]</param>
		/// <param name="_isFadeAfterEnd">終了地点到達時に止めるかどうか</param>
		public void SetFade(float _startVol, float _endVol, int _fadeFrame, bool _isFadeAfterEnd)
		{
			SetFade_(_startVol,
							_endVol,
							((float)_fadeFrame) * GameConfig.FRAME_CLOCK,
							_isFadeAfterEnd);
		}
		/// <summary>
		/// フェード設定
		/// </summary>
		/// <param name="_startVol">開始地点の音量 [ 0.0～1.0 ]</param>
		/// <param name="_endVol">終了地点の音量 [ 0.0～1.0 ]</param>
		/// <param name="_fadeTime">フェード時間 [秒]</param>
		public void SetFade(float _startVol, float _endVol, float _fadeTime)
		{
			SetFade_(_startVol,
							_endVol,
							_fadeTime,
							false);
		}

		/// <summary>
		/// フェード設定
		/// </summary>
		/// <param name="_startVol">開始地点の音量 [ 0.0～1.0 ]</param>
		/// <param name="_endVol">終了地点の音量 [ 0.0～1.0 ]</param>
		/// <param name="_fadeTime">フェード時間 [秒]</param>
		/// <param name="_isFadeAfterEnd">終了地点到達時に止めるかどうか</param>
		public void SetFade(float _startVol, float _endVol, float _fadeTime, bool _isFadeAfterEnd)
		{
			SetFade_(_startVol,
							_endVol,
							_fadeTime,
							_isFadeAfterEnd);
		}

		/// <summary>
		/// フェード設定
		/// </summary>
		/// <param name="_startVol">開始地点の音量 [ 0.0～1.0 ]</param>
		/// <param name="_endVol">終了地点の音量 [ 0.0～1.0 ]</param>
		/// <param name="_fadeTime">フェード時間 [秒]</param>
		/// <param name="_isFadeAfterEnd">終了地点到達時に止めるかどうか</param>
		private void SetFade_(float _startVol, float _endVol, float _fadeTime, bool _isFadeAfterEnd)
		{
			if(0.0f < _fadeTime)
			{
				audioSrc_.volume = _startVol;
				fadeStart_ = _startVol;
				fadeEnd_ = _endVol;
				fadeTime_ = 0.0f;
				fadeTimeEnd_ = _fadeTime;
				isFade_ = true;
			}
			else
			{
				audioSrc_.volume = _endVol;
				fadeStart_ = _startVol;
				fadeEnd_ = _endVol;
				fadeTime_ = 0.0f;
				fadeTimeEnd_ = 0.0f;
				isFade_ = true;
			}
			isFadeAfterEnd_ = _isFadeAfterEnd;
		}

		/// <summary>
		/// 有効(再生可能か？)
		/// </summary>
		public bool isActive
		{
			get { return !step_.IsStep((int)STEP.NOP); }
		}

		/// <summary>
		/// 再生
		/// </summary>
		public bool isPlay
		{
			// A handle that is fading out in the STOP step still counts as playing.
			get { return (step_.IsStep((int)STEP.PLAY) || step_.IsStep((int)STEP.STOP)) ? true : false; }
		}

		/// <summary>
		/// 停止
		/// </summary>
		public bool isStop
		{
			get { return step_.IsStep((int)STEP.STOP); }
		}

		/// <summary>
		/// ロード
		/// </summary>
		public bool isLoad
		{
			get { return step_.IsStep((int)STEP.LOAD); }
		}

		/// <summary>
		/// 指定IDと同じものか？
		/// </summary>
		/// <param name="_id"></param>
		/// <returns></returns>
		public bool IsSameID(SoundID.ID _id)
		{
			return ((null != soundParam_) ? soundParam_.soundID.Equals(_id) : false);
		}

		/// <summary>
		/// サウンド種別がBGMか？
		/// </summary>
		public bool isBGM
		{
			get { return (null != soundParam_) ? soundParam_.isBGM : false; }
		}

		/// <summary>
		/// サウンド種別がSEか？
		/// </summary>
		public bool isSE
		{
			get { return (null != soundParam_) ? soundParam_.isSE : false; }
		}

		// ---------------------------------------
		// Private method...

		private void Init_()
		{
			audioSrc_.Stop();
			audioSrc_.clip = null;
			audioClip_ = null;

			soundParam_ = null;
			url_ = null;
			// Step 0 is NOP, which makes the handle inactive and free for reuse.
			step_.step = (int)STEP.NOP;

			isFade_ = false;
			isFadeAfterEnd_ = false;
			fadeStart_ = 0;
			fadeEnd_ = 0;
			fadeTime_ = 0;
			fadeTimeEnd_ = 0;

			isDelay_ = false;
			delayTime_ = 0;
		}
		private void End()
		{
			Init_();
		}

		// ---------------------------------------
		// Unity method...

		/// <summary>
		/// 初期化
		/// </summary>
		private void Awake()
		{
			audioSrc_ = gameObject.AddComponent<AudioSource>();

			step_ = new Step((int)STEP.NOP);

			Init(-1);
		}

		/// <summary>
		/// Unity calls a message method only if its name matches exactly, so this method is never
		/// called for this spelling.
		/// </summary>
		private void OnDestory()
		{
			End();

			audioSrc_ = null;
			audioClip_ = null;
		}

		protected override void Update()
		{
			if(false == isActive)
			{
				return;
			}

			// ディレイ
			if(true == isDelay_)
			{
				// Unscaled time is used so that delays and fades run at the same speed when the
				// game time scale changes.
				delayTime_ -= GlobalTimer.unscaledDeltaTime;
				if(0.0f < delayTime_)
				{
					return;
				}

				isDelay_ = false;
				// A delay that ends while the clip is still loading falls through to the load
				// check, which starts playback once the clip is ready.
				if(false == isLoad)
				{
					Play_();
					return;
				}
			}

			if(true == isLoad)
			{
				if(false == ResourceManager.IsExist(url_))
				{
					return;
				}

				audioClip_ = ResourceManager.GetResAudioClip(url_);
				audioSrc_.clip = audioClip_;

				// 再生開始
				Play_();
			}
			else
			{
				if(true == isFade)
				{
					if(fadeTime_ < fadeTimeEnd_)
					{
						fadeTime_ += GlobalTimer.unscaledDeltaTime;
						// Linear blend: from 1.0 to 0.0 over 2 seconds gives 0.75 after 0.5
						// seconds; the last step is clamped to the end volume.
						float vol = (fadeTime_ < fadeTimeEnd_) ? fadeStart_ + (fadeEnd_ - fadeStart_) * fadeTime_ / fadeTimeEnd_ : fadeEnd_;
						audioSrc_.volume = vol;
					}
					else
					{
						audioSrc_.volume = fadeEnd_;
						isFade_ = false;

						if(true == isFadeAfterEnd_)
						{
							// 停止
							Stop_();
							End();
						}
					}
				}
				if(true == isPlay)
				{
					// A non-looping clip that has finished, or a stopped source, frees the handle
					// here.
					if(false == audioSrc_.isPlaying)
					{
						// 停止終了
						Stop_();
						End();
					}
				}
			}
		}
	}
}
