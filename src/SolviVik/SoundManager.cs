/*
 * Plays sounds by ID through a fixed pool of SoundHandle components created in OnInitialize: list
 * indices 0–1 are BGM slots and 2–31 are SE slots. A static call resolves the singleton, looks up
 * the SoundParamData for the ID and routes it to PlayBGM or PlaySE, which pick a slot and call
 * SoundHandle.Play. The returned slot index is the handle ID that StopByHandle accepts, and -1
 * means nothing was started. Stop, StopSameID and SetVol find slots by matching the ID among
 * active handles. LateUpdate ages a per-ID window during which repeat SE requests are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

using Sollanex;

namespace SolviVik
{
	/// <summary>
	/// サウンド管理
	/// </summary>
	public class SoundManager : SingletonMonoBehaviour<SoundManager>
	{
		// ---------------------------------------
		// member...
		private AudioListener audioListener_;

		/// <summary>
		/// Pool of handles indexed by slot; the order set in OnInitialize is what every index in
		/// this class refers to.
		/// </summary>
		private List<SoundHandle> listHandle_ = new List<SoundHandle>();
		private int SOUND_HANDLE_BGM_NUM = 2;
		private int SOUND_HANDLE_SE_NUM = 30;
		/// <summary>
		/// Total pool size, 2 + 30 = 32; SE slots start right after the BGM ones.
		/// </summary>
		private int SOUND_HANDLE_NUM
		{get { return (SOUND_HANDLE_BGM_NUM + SOUND_HANDLE_SE_NUM); }}

		/// <summary>
		/// Slot of the last BGM passed through PlayBGM, -1 before any; it decides which slot a
		/// forced BGM takes when both slots are busy.
		/// </summary>
		private int idxHandleBGM_ = -1;
		/// <summary>
		/// SE IDs started recently, mapped to the number of LateUpdate passes since they started.
		/// </summary>
		private Dictionary<SoundID.ID, int> dicIgnorePlaySE_ = new Dictionary<SoundID.ID, int>();
		/// <summary>
		/// Number of frames an SE ID stays blocked. With 0, an entry added during a frame is
		/// removed in that frame's LateUpdate, so only repeats within the same frame are dropped.
		/// </summary>
		private int IGNORE_PLAY_SE_FRAME = 0;

		// ---------------------------------------
		// public method...

		/// <summary>
		/// AudioListener
		/// </summary>
		public static AudioListener audioListener
		{
			get
			{
				SoundManager sm = SingletonMonoBehaviour<SoundManager>.instance;
				if(null == sm)
				{
					// Null when no manager instance exists.
					return null;
				}
				return sm.audioListener_;
			}
		}

		/// <summary>
		/// 再生(デフォルトフレームで再生)
		/// </summary>
		/// <param name="_id">サウンドID</param>
		public static int Play(SoundID.ID _id)
		{
			// Zero fade and zero delay start the sound at its own volume without waiting.
			return Play(_id, 0.0f, 0.0f, false);
		}

		/// <summary>
		/// 再生
		/// </summary>
		/// <param name="_id">サウンドID</param>
		/// <param name="_fadeFrame">フェードフレーム</param>
		public static int Play(SoundID.ID _id, int _fadeFrame)
		{
			// Frame counts are turned into seconds by multiplying by GameConfig.FRAME_CLOCK before
			// they reach the float overload.
			return Play(_id,
					((float)_fadeFrame) * GameConfig.FRAME_CLOCK,
					0.0f,
					false);
		}

		/// <summary>
		/// 再生
		/// </summary>
		/// <param name="_id">サウンドID</param>
		/// <param name="_fadeFrame">フェードフレーム</param>
		/// <param name="_delayFrame">ディレイフレーム</param>
		public static int Play(SoundID.ID _id, int _fadeFrame, int _delayFrame)
		{
			return Play(_id,
					((float)_fadeFrame) * GameConfig.FRAME_CLOCK,
					((float)_delayFrame) * GameConfig.FRAME_CLOCK,
					false);
		}

		/// <summary>
		/// 再生
		/// </summary>
		/// <param name="_id">サウンドID</param>
		/// <param name="_fadeFrame">フェードフレーム</param>
		/// <param name="_delayFrame">ディレイフレーム</param>
		/// <param name="_isForcePlay">再生中でも強制再生するかどうか</param>
		public static int Play(SoundID.ID _id, int _fadeFrame, int _delayFrame, bool _isForcePlay)
		{
			return Play(_id,
					((float)_fadeFrame) * GameConfig.FRAME_CLOCK,
					((float)_delayFrame) * GameConfig.FRAME_CLOCK,
					_isForcePlay);
		}

		/// <summary>
		/// 再生
		/// </summary>
		/// <param name="_id">サウンドID</param>
		/// <param name="_fadeTime">フェード時間 [秒]</param>
		public static int Play(SoundID.ID _id, float _fadeTime)
		{
			return Play(_id,
					_fadeTime,
					0.0f,
					false);
		}

		/// <summary>
		/// 再生
		/// </summary>
		/// <param name="_id">サウンドID</param>
		/// <param name="_fadeTime">フェード時間 [秒]</param>
		/// <param name="_delayTime">ディレイ時間 [秒]</param>
		public static int Play(SoundID.ID _id, float _fadeTime, float _delayTime)
		{
			return Play(_id,
					_fadeTime,
					_delayTime,
					false);
		}

		/// <summary>
		/// 再生
		/// </summary>
		/// <param name="_id">サウンドID</param>
		/// <param name="_fadeTime">フェード時間 [秒]</param>
		/// <param name="_delayTime">ディレイ時間 [秒]</param>
		/// <param name="_isForcePlay">再生中でも強制再生するかどうか</param>
		public static int Play(SoundID.ID _id, float _fadeTime, float _delayTime, bool _isForcePlay)
		{
			SoundManager sm = SingletonMonoBehaviour<SoundManager>.instance;
			if(null == sm)
			{
				// -1 is the shared failure value for every Play overload.
				return -1;
			}
			return sm.Play_(_id, _fadeTime, _delayTime, _isForcePlay);
		}

		private int Play_(SoundID.ID _id, float _fadeTime, float _delayTime, bool _isForcePlay)
		{
			// An ID whose parameters are missing or report IsNull starts nothing.
			SoundParamData sp = SoundDataManager.GetSoundParam(_id);
			if(null == sp)
			{
				return -1;
			}
			if(true == sp.IsNull())
			{
				return -1;
			}

			// BGM is checked before SE; parameters that are neither return -1.
			if(true == sp.isBGM)
			{
				return PlayBGM(sp, _fadeTime, _delayTime, _isForcePlay);
			}
			else if(true == sp.isSE)
			{
				return PlaySE(sp, _fadeTime, _delayTime, _isForcePlay);
			}

			return -1;
		}

		private int PlayBGM(SoundParamData _sp, float _fadeTime, float _delayTime, bool _isForcePlay)
		{
			// BGM枠を検索
			int idx = SearchFreeHandleBGM();
			// No inactive BGM slot was found, so only a forced request continues.
			if(0 > idx)
			{
				// 空き枠なし
				if(false == _isForcePlay)
				{
					return -1;
				}
				// 強制再生
				idx = ((0 < idxHandleBGM_) ? 0 : 1);
			}

			// When forced with both slots busy, the slot taken is the one not used last:
			// idxHandleBGM_ 1 gives slot 0, while 0 or -1 gives slot 1. SoundHandle.Play resets
			// that handle, which stops whatever it held.
			SoundHandle hdl = GetHandle(idx);
			if(null == hdl)
			{
				return -1;
			}

			// A handle already holding this sound restarts only when forced or while it is fading
			// out to stop; otherwise it keeps playing and its index is still returned.
			if(true == hdl.IsSameID(_sp.soundID))
			{
				if(true == (_isForcePlay || hdl.isStop))
				{
					hdl.Play(_sp, _fadeTime, _delayTime);
				}
			}
			else
			{
				hdl.Play(_sp, _fadeTime, _delayTime);
			}
			// Recorded even when the sound was left untouched, so the next forced BGM goes to the
			// other slot.
			idxHandleBGM_ = idx;
			return idx;
		}

		private int PlaySE(SoundParamData _sp, float _fadeTime, float _delayTime, bool _isForcePlay)
		{
			// An SE ID still inside its ignore window is dropped unless the request is forced.
			if(true == dicIgnorePlaySE_.ContainsKey(_sp.soundID))
			{
				if(false == _isForcePlay)
				{
					// 再生無視
					return -1;
				}
			}

			// SE枠を検索
			int idx = SearchFreeHandleSE();
			// With all 30 SE slots active the request fails; no playing SE is replaced.
			if(0 > idx)
			{
				return -1;
			}

			SoundHandle hdl = GetHandle(idx);
			if(null == hdl)
			{
				return -1;
			}

			// 再生無視フレームに加える
			dicIgnorePlaySE_[_sp.soundID] = 0;

			hdl.Play(_sp, _fadeTime, _delayTime);

			return idx;
		}

		/// <summary>
		/// 停止
		/// </summary>
		/// <param name="_id">サウンドID</param>
		public static void Stop(SoundID.ID _id)
		{
			// The default stop fades out over 0.3 seconds; the literal selects the float overload,
			// not a frame count.
			Stop(_id, 0.3f);
		}

		/// <summary>
		/// 停止
		/// </summary>
		/// <param name="_id">サウンドID</param>
		/// <param name="_fadeFrame">フェードフレーム</param>
		public static void Stop(SoundID.ID _id, int _fadeFrame)
		{
			Stop(_id,
					((float)_fadeFrame) * GameConfig.FRAME_CLOCK);
		}

		/// <summary>
		/// 停止
		/// </summary>
		/// <param name="_id">サウンドID</param>
		/// <param name="_fadeTime">フェード時間 [秒]</param>
		public static void Stop(SoundID.ID _id, float _fadeTime)
		{
			SoundManager sm = SingletonMonoBehaviour<SoundManager>.instance;
			if(null == sm)
			{
				return;
			}
			sm.Stop_(_id, _fadeTime);
		}

		/// <summary>
		/// 停止
		/// </summary>
		/// <param name="_idx">ハンドルID</param>
		public static void StopByHandle(int _idx)
		{
			// Same 0.3-second default fade as stopping by ID.
			StopByHandle(_idx, 0.3f);
		}

		/// <summary>
		/// 停止
		/// </summary>
		/// <param name="_idx">ハンドルID</param>
		/// <param name="_fadeFrame">フェードフレーム</param>
		public static void StopByHandle(int _idx, int _fadeFrame)
		{
			StopByHandle(_idx,
					((float)_fadeFrame) * GameConfig.FRAME_CLOCK);
		}

		/// <summary>
		/// 停止
		/// </summary>
		/// <param name="_idx">ハンドルID</param>
		/// <param name="_fadeTime">フェード時間 [秒]</param>
		public static void StopByHandle(int _idx, float _fadeTime)
		{
			SoundManager sm = SingletonMonoBehaviour<SoundManager>.instance;
			if(null == sm)
			{
				return;
			}
			sm.StopByHandle_(_idx, _fadeTime);
		}

		private void Stop_(SoundID.ID _id, float _fadeTime)
		{
			// Only the lowest-index active handle with this ID is stopped; StopSameID stops all of
			// them.
			int idx = SearchSameIDHandle(_id);
			if(0 > idx)
			{
				return;
			}

			StopByHandle_(idx, _fadeTime);
		}
		private void StopByHandle_(int _idx, float _fadeTime)
		{
			SoundHandle hdl = GetHandle(_idx);
			if(null == hdl)
			{
				return;
			}
			// SoundHandle.Stop ends at once while loading or delayed, fades when the time is
			// positive, and otherwise stops immediately.
			hdl.Stop(_fadeTime);
		}

		/// <summary>
		/// IDが一致する音を全て停止
		/// </summary>
		/// <param name="_id">サウンドID</param>
		/// <param name="_fadeFrame">フェードフレーム</param>
		public static void StopSameID(SoundID.ID _id, int _fadeFrame)
		{
			StopSameID(_id,
					((float)_fadeFrame) * GameConfig.FRAME_CLOCK);
		}

		/// <summary>
		/// IDが一致する音を全て停止
		/// </summary>
		/// <param name="_id">サウンドID</param>
		/// <param name="_fadeTime">フェード時間 [秒]</param>
		public static void StopSameID(SoundID.ID _id, float _fadeTime)
		{
			SoundManager sm = SingletonMonoBehaviour<SoundManager>.instance;
			if(null == sm)
			{
				return;
			}
			sm.StopSameID_(_id, _fadeTime);
		}
		private void StopSameID_(SoundID.ID _id, float _fadeTime)
		{
			// Every active handle with a matching ID gets the same fade time.
			foreach(SoundHandle hdl in listHandle_)
			{
				if(false == hdl.isActive)
				{
					continue;
				}
				if(false == hdl.IsSameID(_id))
				{
					continue;
				}

				hdl.Stop(_fadeTime);
			}
		}

		/// <summary>
		/// 音量を設定
		/// </summary>
		/// <param name="_id">サウンドID</param>
		/// <param name="_vol">ボリューム [ 0.0～1.0 ]</param>
		public static void SetVol(SoundID.ID _id, float _vol)
		{
			// Volume changes default to a 0.3-second fade.
			SetVol(_id,
					_vol,
					0.3f);
		}

		/// <summary>
		/// 音量を設定
		/// </summary>
		/// <param name="_id">サウンドID</param>
		/// <param name="_vol">ボリューム [ 0.0～1.0 ]</param>
		/// <param name="_fadeFrame">フェード時間</param>
		public static void SetVol(SoundID.ID _id, float _vol, int _fadeFrame)
		{
			SetVol(_id,
					_vol,
					((float)_fadeFrame) * GameConfig.FRAME_CLOCK);
		}

		/// <summary>
		/// 音量を設定
		/// </summary>
		/// <param name="_id">サウンドID</param>
		/// <param name="_vol">ボリューム [ 0.0～1.0 ]</param>
		/// <param name="_fadeTime">フェード時間 [秒]</param>
		public static void SetVol(SoundID.ID _id, float _vol, float _fadeTime)
		{
			SoundManager sm = SingletonMonoBehaviour<SoundManager>.instance;
			if(null == sm)
			{
				return;
			}
			sm.SetVol_(_id, _vol, _fadeTime);
		}

		private void SetVol_(SoundID.ID _id, float _vol, float _fadeTime)
		{
			int idx = SearchSameIDHandle(_id);
			if(0 > idx)
			{
				return;
			}

			// The index comes from SearchSameIDHandle, so the handle is in range and active. The
			// fade starts from its current volume, e.g. 0.8 moving to 0.2 over 0.3 seconds.
			SoundHandle hdl = GetHandle(idx);
			SetFade_(idx, hdl.vol, _vol, _fadeTime);
		}

		private void SetFade_(int _idx, float _startVol, float _endVol, float _fadeTime)
		{
			SoundHandle hdl = GetHandle(_idx);
			// Inactive handles ignore volume changes.
			if(false == hdl.isActive)
			{
				return;
			}

			// A fade time of 0 or less makes the handle set the end volume immediately.
			hdl.SetFade(_startVol, _endVol, _fadeTime);
		}

		/// <summary>
		/// BGM枠から再生中のものを検索
		/// </summary>
		private int SearchActiveHandleBGM()
		{
			// Returns the first active BGM slot, 0 before 1, or -1 when neither is active.
			for(int index = 0; index < SOUND_HANDLE_BGM_NUM; index++)
			{
				SoundHandle hdl = listHandle_[index];
				if(null == hdl)
				{
					continue;
				}
				if(true == hdl.isActive)
				{
					return index;
				}
			}
			return -1;
		}
		private int SearchFreeHandleBGM()
		{
			// Returns the first BGM slot whose handle is inactive, or -1 when both are in use.
			for(int index = 0; index < SOUND_HANDLE_BGM_NUM; index++)
			{
				SoundHandle hdl = listHandle_[index];
				if(null == hdl)
				{
					continue;
				}
				if(false == hdl.isActive)
				{
					return index;
				}
			}
			return -1;
		}
		/// <summary>
		/// SE枠から空きを検索
		/// </summary>
		private int SearchFreeHandleSE()
		{
			// Scans SE slots 2 through 31 in order, so the lowest free slot is reused first.
			for(int index = SOUND_HANDLE_BGM_NUM; index < SOUND_HANDLE_NUM; index++)
			{
				SoundHandle hdl = listHandle_[index];
				if(null == hdl)
				{
					continue;
				}
				if(false == hdl.isActive)
				{
					return index;
				}
			}
			return -1;
		}

		private int SearchSameIDHandle(SoundID.ID _id)
		{
			// Searches BGM and SE slots alike, skipping null and inactive handles.
			for(int index = 0; index < SOUND_HANDLE_NUM; index++)
			{
				SoundHandle hdl = listHandle_[index];
				if(null == hdl)
				{
					continue;
				}
				if(false == hdl.isActive)
				{
					continue;
				}
				if(true == hdl.IsSameID(_id))
				{
					return index;
				}
			}
			return -1;
		}

		/// <summary>
		/// ハンドル取得
		/// </summary>
		/// <param name="_idx">IDX</param>
		public SoundHandle GetHandle(int _idx)
		{
			// Out-of-range indices, including the -1 failure value returned by Play, give null.
			if(0 > _idx || listHandle_.Count <= _idx)
			{
				return null;
			}
			return listHandle_[_idx];
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void OnInitialize()
		{
			// The listener is added to the manager's own GameObject.
			audioListener_ = gameObject.AddComponent<AudioListener>();

			//枠作成
			listHandle_.Clear();
			// Each handle receives its slot index as its ID, matching its position in the list.
			for(int index = 0; index < SOUND_HANDLE_NUM; ++index)
			{
				SoundHandle hdl = gameObject.AddComponent<SoundHandle>();
				hdl.Init(index);
				listHandle_.Add(hdl);
			}

			// Drops any pending SE ignore windows.
			dicIgnorePlaySE_.Clear();
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override void OnFinalize()
		{
			foreach(SoundHandle hdl in listHandle_)
			{
				// Each handle component is destroyed. The list is then set to null, so nothing
				// that walks listHandle_ may run after this.
				UnityEngine.Object.Destroy(hdl);
			}
			listHandle_.Clear();
			listHandle_ = null;

			UnityEngine.Object.Destroy(audioListener_);
			audioListener_ = null;
		}

		/// <summary>
		/// 更新
		/// </summary>
		private void LateUpdate()
		{
			// 同時に再生しないように、再生確定した段階で除外して数フレーム待つように対応
			List<SoundID.ID> listKey = new List<SoundID.ID>(dicIgnorePlaySE_.Keys);
			// Keys are iterated from a copy because the loop removes and rewrites entries. With
			// IGNORE_PLAY_SE_FRAME set to 2, an SE started in frame N is counted 0→1 in frame N's
			// LateUpdate and 1→2 in frame N+1's. It is removed in frame N+2's LateUpdate, so
			// repeats are dropped until then.
			foreach(SoundID.ID key in listKey)
			{
				int nFrame = dicIgnorePlaySE_[key];

				if(IGNORE_PLAY_SE_FRAME <= nFrame)
				{
					dicIgnorePlaySE_.Remove(key);
					continue;
				}

				dicIgnorePlaySE_[key] = nFrame + 1;
			}
		}
	}
}
