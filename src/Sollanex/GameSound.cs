/**
 * @file GameSound.cs
 * @brief ゲーム独自の音声_生の关数
 */

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// Static wrapper over SoundManager that gates playback on the Work.config flags. It tracks one
	/// current BGM by ID and handle. Short overloads fill in zero fade and delay, or a 0.3 s stop
	/// fade.
	/// </summary>
	public static class GameSound {
		/// <summary>
		/// Last requested BGM ID, also recorded when playback is refused; only StopBGM resets it to
		/// SOUND_ID_NULL.
		/// </summary>
		private static SoundID.ID bgmID_;
		/// <summary>
		/// Handle of the playing BGM, with -1 meaning none; stop and fade do nothing while it is
		/// negative.
		/// </summary>
		private static int bgmHandle_ = -1;

		/**
		 * @brief BGM再生（フェ`ドN容なし版）
		 */
		public static int PlayBGM(SoundID.ID _id) { return PlayBGM(_id, 0.0f, 0.0f); }

		/**
		 * @brief BGM再生（フェ`ドN容指定版）
		 */
		public static int PlayBGM(SoundID.ID _id, float _fadeTime) { return PlayBGM(_id, _fadeTime, 0.0f); }
		
		/**
		 * @brief BGM再生（フェ`ドN容指定版）
		 */
		public static int PlayBGM(SoundID.ID _id, float _fadeTime, float _delayTime) {
			
			// The ID is recorded before the config checks, so bgmID reports the requested track
			// even when -1 is returned, and bgmHandle_ keeps its previous value.
			bgmID_ = _id;
			
			// If no config is loaded, nothing plays and -1 is returned.
			if (Work.config == null) return -1;
			if (false == Work.config.isPlayBGM) return -1;
			
			// Sound再生
			bgmHandle_ = SoundManager.Play(_id, _fadeTime, _delayTime, true);
			// The handle is kept so that StopBGM and FadeBGM can address this exact playback.
			return bgmHandle_;		
		}
			
		/**
		 * @brief BGM停止（フェ`ドN容なし版）
		 */
		public static void StopBGM() { StopBGM(0.3f); }

		/**
		 * @brief BGM停止（フェ`ドN容指定版）
		 */
		public static void StopBGM(float _fadeTime /*[s]*/) {
			
			// BGM再生していない
			if (bgmID_.Equals(SoundID.ID.SOUND_ID_NULL)) return;
			// Both checks must pass. An ID recorded while BGM was disabled, with no handle ever
			// stored, stops nothing.
			if (0 > bgmHandle_) return;
			
			// After the stop, the ID and handle are cleared, so a second StopBGM call returns at
			// the first check.
			SoundManager.StopByHandle(bgmHandle_, _fadeTime);
			bgmID_ = SoundID.ID.SOUND_ID_NULL;
			bgmHandle_ = -1;
		}
		
		/// <summary>
		/// Uses the same 0.3 s default fade as StopBGM.
		/// </summary>
		public static void StopBGM_ByConfig() { StopBGM_ByConfig(0.3f); }
		public static void StopBGM_ByConfig(float _fadeTime /*[s]*/)
		{
			 
			// BGM再生していない
			if (bgmID_.Equals(SoundID.ID.SOUND_ID_NULL)) return;
			if (0 > bgmHandle_) return;
			
			// Unlike StopBGM, this keeps bgmID_ and bgmHandle_, so bgmID still reports the track
			// after the stop.
			SoundManager.StopByHandle(bgmHandle_, _fadeTime);
		}

		/**
		 * @brief BGMのフェ`ド
		 */
		public static void FadeBGM(float _startVol /*[0.0～1.0]*/, float _endVol /*[0.0～1.0]*/, float _fadeTime /*[s] */) {
			
			// BGM再生していない
			if (bgmID_.Equals(SoundID.ID.SOUND_ID_NULL)) return;
			if (0 > bgmHandle_) return;

			// Without a SoundManager instance there is no handle to look up, so the fade is
			// skipped.
			if (null == SoundManager.instance) return;

			SoundHandle sh = SoundManager.instance.GetHandle(bgmHandle_);
			// Per the parameter notes, the volumes run from 0.0 to 1.0 and the time is in seconds.
			sh.SetFade(_startVol, _endVol, _fadeTime);
		}

		/**
		 * @brief SE再生（フェ`ド指定なし）
		 */
		public static int PlaySE(SoundID.ID _id) { return PlaySE(_id, 0.0f, 0.0f); }
		
		/**
		 * @brief SE再生（フェ`ドN容指定版）
		 */
		public static int PlaySE(SoundID.ID _id, float _fadeTime) { return PlaySE(_id, _fadeTime, 0.0f); }
		
		/**
		 * @brief SE再生（フェ`ドN容指定版）
		 */
		public static int PlaySE(SoundID.ID _id, float _fadeTime /*[s] */, float _delayTime /*[s] */) {
			
			// SE playback is gated by isPlaySE instead of isPlayBGM; when it is blocked, -1 is
			// returned.
			if (Work.config == null) return -1;
			if (false == Work.config.isPlaySE) return -1;
			
			// The handle is returned to the caller but not stored, so SEs are stopped by ID
			// instead.
			return SoundManager.Play(_id, _fadeTime, _delayTime);
		}

		/// <summary>
		/// A delay of -1 tells PlayByEffID_ to use the effect's own delay instead of a caller
		/// value.
		/// </summary>
		public static int PlayByEffID(string _effectID) { return PlayByEffID_(_effectID, 0.0f, -1.0f); }
		public static int PlayByEffID(string _effectID, float _delayTime) { return PlayByEffID_(_effectID, 0.0f, _delayTime); }
		/// <summary>
		/// Passing a negative delay here also falls back to the effect's delay.
		/// </summary>
		public static int PlayByEffID(string _effectID, float _fadeTime /*[s] */, float _delayTime /*[s] */) {
			return PlayByEffID_(_effectID, _fadeTime, _delayTime);
		}
		private static int PlayByEffID_(string _effectID, float _fadeTime /*[s] */, float _delayTime /*[s] */) {
			
			if (Work.config == null) return -1;
			if (false == Work.config.isPlaySE) return -1;
			
			// Only the first seList entry is used. Its Value is a sound name mapped to an ID, and
			// its Key is that sound's delay.
			EffectParamData param = EffectDataManager.GetEffectParam(_effectID);
			if (param.IsNull()) return -1;
			SoundID.ID id = SoundID.NAME_TO_ID(param.seList[0].Value);
			// With _delayTime -1 and Key 0.5, the delay is 0.5. With _delayTime 0, the delay is 0,
			// because 0 is not below 0.
			float delayTime = 0.0f > _delayTime ? param.seList[0].Key : _delayTime;
			// Going through PlaySE repeats the isPlaySE check.
			return PlaySE(id, _fadeTime, delayTime);
		}

		/**
		 * @brief SEの停止（フェ`ド指定なし）
		 */	
		public static void StopSE(SoundID.ID _id) { StopSE(_id, 0.3f); }
		
		/**
		 * @brief SEの停止（フェ`ドN容指定版）
		 */
		public static void StopSE(SoundID.ID _id, float _fadeTime) {
			// Stopping is not gated by the config flags, so it works even while SE is disabled.
			SoundManager.Stop(_id, _fadeTime);
		}

		public static void StopSameSE(SoundID.ID _id) { StopSameSE(_id, 0.3f); }
		public static void StopSameSE(SoundID.ID _id, float _fadeTime) {
			// StopSameID variant with a 0.3 s default fade, applied to the given ID.
			SoundManager.StopSameID(_id, _fadeTime);
		}

		/// <summary>
		/// Read-only view of the last requested BGM ID.
		/// </summary>
		public static SoundID.ID bgmID { get { return bgmID_; } }

	}
}
