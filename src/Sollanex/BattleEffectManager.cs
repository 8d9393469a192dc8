/*
 * Singleton queue that runs battle effects each frame in three lists chosen by PRIORITY. SetEffect
 * gives an effect a new ID through RunEff and adds it to one list. Update_ runs every no-wait
 * effect, then every high-priority effect. Only when the high-priority list is empty does it run
 * normal effects in order, until one reports that it cannot let the next run. Ended effects are
 * destroyed and removed each frame, and most static entry points return early, or give -1 or
 * false, when there is no instance.
 */
using System.Collections.Generic;
using UnityEngine;
using SolviVik;
using Sollanex;

namespace Sollanex {
	/// <summary>
	/// バトルエフェクトマネージャークラス.
	/// </summary>
	public class BattleEffectManager {
		public enum PRIORITY {
			NONE = -1,
			NO_WAIT,	// ウェイトなし
			NORMAL,		// 通常
			HIGHT,		// 最優先
		}
		
		private List<BatEff> listNoWaitFx_ = null;	// 同時に再生できるエフェクト用.
		private List<BatEff> listHighPriorityFx_ = null;	// 最高優先エフェクト.そいつが完了するまでは他の動作をさせたくない.
		private List<BatEff> listFx_ = null;	// 通常のエフェクト用.
		private int fxInnerID_ = 0;												// エフェクトの内部ID.
		
		/// <summary>
		/// プライベートコンストラクタ.
		/// </summary>
		private BattleEffectManager() {
			listFx_ = new List<BatEff>();
			listNoWaitFx_ = new List<BatEff>();
			listHighPriorityFx_ = new List<BatEff>();
			// Starting at int.MaxValue makes the first ID handed out wrap to 0.
			fxInnerID_ = int.MaxValue;
			
			// The constructor registers itself, so Create keeps returning this instance until
			// Destroy_ clears it.
			instance_ = this;
		}
		
		private static BattleEffectManager instance_ = null;
		
		/// <summary>
		/// 生成.
		/// </summary>
		public static BattleEffectManager Create() {
			BattleEffectManager self = instance;
			if (self == null) {
				self = new BattleEffectManager();
			}
			return self;
		}
		
		/// <summary>
		/// 破棄.
		/// </summary>
		public static void Destroy() {
			BattleEffectManager self = instance;
			if (self == null) {
				return;
			}
			self.Destroy_();
		}
		
		private static BattleEffectManager instance {
			get { return instance_; }
		}
		
		// 完全終了時に破棄されたら呼んで欲しい.
		private void Destroy_() {
			instance_ = null;
			listFx_.Clear();
			listNoWaitFx_.Clear();
			listHighPriorityFx_.Clear();
		}
		
		/// <summary>
		/// 更新.
		/// </summary>
		public static void Update() {
			BattleEffectManager self = instance;
			if (self == null) {
				return;
			}
			self.Update_();
		}
		
		/// <summary>
		/// 更新.
		/// </summary>
		private void Update_() {
			int loop = 0;
			
			// ウェイトなし
			for (loop = 0; loop < listNoWaitFx_.Count; loop++) {
				listNoWaitFx_[loop].Update();
			}
			// Removal runs back to front so RemoveAt does not shift entries that have not yet been
			// checked.
			for (loop = listNoWaitFx_.Count - 1; loop >= 0; loop--) {
				if (listNoWaitFx_[loop].isEnd) {
					listNoWaitFx_[loop].Destroy();
					listNoWaitFx_.RemoveAt(loop);
				}
			}
			
			// 最高優先
			for (loop = 0; loop < listHighPriorityFx_.Count; loop++) {
				listHighPriorityFx_[loop].Update();
			}
			for (loop = listHighPriorityFx_.Count - 1; loop >= 0; loop--) {
				if (listHighPriorityFx_[loop].isEnd) {
					listHighPriorityFx_[loop].Destroy();
					listHighPriorityFx_.RemoveAt(loop);
				}
			}
			// While any high-priority effect remains, normal effects are neither updated nor
			// removed.
			if (listHighPriorityFx_.Count > 0) {
				return;
			}
			
			// 通常
			for (loop = 0; loop < listFx_.Count; loop++) {
				listFx_[loop].Update();
				// canRunNext is read after this effect's update; for example, with [A can, B
				// cannot, C], only A and B update this frame.
				if (! listFx_[loop].canRunNext) {
					break;
				}
			}
			// Every ended normal effect is removed, including any past the break that were not
			// updated this frame.
			for (loop = listFx_.Count - 1; loop >= 0; loop--) {
				if (listFx_[loop].isEnd) {
					listFx_[loop].Destroy();
					listFx_.RemoveAt(loop);
				}
			}
		}
		
		/// <summary>
		/// エフェクトを設定する.
		/// 動作順は、リストに入った順になる.入った順終わっていくのでは無いので注意.
		/// </summary>
		/// <returns>エフェクトの識別ID.各エフェクトの終了チェックする時や、特殊条件で終了させたい時に使える.</returns>
		public static int SetEffect(BatEff _batEff, PRIORITY _priority) {
			BattleEffectManager self = instance;
			if (self == null) {
				return -1;
			}
			
			// バトルエフェクトID登録
			var btlEffectID = self.fxInnerID;
			_batEff.RunEff(btlEffectID);
				
			// NONE matches no case, so the effect still gets RunEff and an ID but joins no list
			// and is never updated here.
			switch (_priority) {
			case PRIORITY.NO_WAIT:
				// ウェイトなし
				self.listNoWaitFx_.Add(_batEff);
				break;
			case PRIORITY.NORMAL:
				// 通常
				self.listFx_.Add(_batEff);
				break;
			case PRIORITY.HIGHT:
				// 最優先
				self.listHighPriorityFx_.Add(_batEff);
				break;
			}
			return btlEffectID;
		}
		
		/// <summary>
		/// 指定したIDが入っているか.
		/// </summary>
		public static bool IsEffect(int _btlEffectID) {
			BattleEffectManager self = instance;
			if (self == null) {
				return false;
			}
			
			List<BatEff> listTarget = null;
				
			// ウェイトなし
			listTarget = self.listNoWaitFx_;
			for (int i = 0; i < listTarget.Count; i++) {
				// An entry with this ID counts only while it has not ended; an ended entry still
				// waiting for removal gives false.
				if (_btlEffectID != listTarget[i].fxInnerID) {
					continue;
				}
				if (! listTarget[i].isEnd) {
					return true;
				}
			}
			
			// 最高優先
			listTarget = self.listHighPriorityFx_;
			for (int i = 0; i < listTarget.Count; i++) {
				if (_btlEffectID != listTarget[i].fxInnerID) {
					continue;
				}
				if (! listTarget[i].isEnd) {
					return true;
				}
			}

			// 通常
			listTarget = self.listFx_;
			for (int i = 0; i < listTarget.Count; i++) {
				if (_btlEffectID != listTarget[i].fxInnerID) {
					continue;
				}
				if (! listTarget[i].isEnd) {
					return true;
				}
			}

			return false;
		}
		
		/// <summary>
		/// 指定したものが入っているか.
		/// </summary>
		public static bool IsEffect(BatEff _batEff) {
			BattleEffectManager self = instance;
			if (self == null) {
				return false;
			}
			
			List<BatEff> listTarget = null;
			
			// ウェイトなし
			listTarget = self.listNoWaitFx_;
			for (int i = 0; i < listTarget.Count; i++) {
				if (_batEff != listTarget[i]) {
					continue;
				}
				if (! listTarget[i].isEnd) {
					return true;
				}
			}
			
			// 最高優先
			listTarget = self.listHighPriorityFx_;
			for (int i = 0; i < listTarget.Count; i++) {
				if (_batEff != listTarget[i]) {
					continue;
				}
				if (! listTarget[i].isEnd) {
					return true;
				}
			}

			// 通常
			listTarget = self.listFx_;
			for (int i = 0; i < listTarget.Count; i++) {
				if (_batEff != listTarget[i]) {
					continue;
				}
				if (! listTarget[i].isEnd) {
					return true;
				}
			}

			return false;
		}
		
		/// <summary>
		/// 全てのエフェクトが終わっているか判定.
		/// </summary>
		public static bool IsAllEndEffect(PRIORITY _priority) {
			BattleEffectManager self = instance;
			if (self == null) {
				return false;
			}
			
			switch (_priority) {
			case PRIORITY.NO_WAIT:
				// ウェイトなし
				return self.listNoWaitFx_.Count == 0;
			case PRIORITY.NORMAL:
				// 通常
				return self.listFx_.Count == 0;
			case PRIORITY.HIGHT:
				// 最優先
				return self.listHighPriorityFx_.Count == 0;
			}
			// Any other value, including NONE, gives false.
			return false;
		}
		
		/// <summary>
		/// fxInnerIDを返す.
		/// </summary>
		private int fxInnerID {
			get {
				// インクリメントする.これにより内部IDを作成する.
				if(int.MaxValue > fxInnerID_) {
					fxInnerID_++;
				}
				else {
					fxInnerID_ = 0;
				}
				
				// 先にインクリメントしているので、現在の値を返しておく.
				return fxInnerID_;
			}
		}
		
		public static bool IsAllEnd() {
			// Reads instance_ directly, so Create must have run first.
			return instance_.listNoWaitFx_.Count == 0 && instance_.listFx_.Count == 0 && instance_.listHighPriorityFx_.Count == 0;
		}

		/// <summary>
		/// 指定したリスト情報を削除する.
		/// </summary>
		public static void ClearEffect(PRIORITY _priority) {
			BattleEffectManager self = instance;
			if (self == null) {
				return;
			}
			List<BatEff> listDestroy = null;

			switch (_priority) {
			case PRIORITY.NO_WAIT:
				// ウェイトなし
				listDestroy = self.listNoWaitFx_;
				break;
			case PRIORITY.NORMAL:
				// 通常
				listDestroy = self.listFx_;
				break;
			case PRIORITY.HIGHT:
				// 最優先
				listDestroy = self.listHighPriorityFx_;
				break;
			default:
				return;
			}

			// Each queued effect is destroyed whether or not it has ended, and then the list is
			// emptied.
			foreach (var item in listDestroy) {
				item.Destroy();
			}
			listDestroy.Clear();
		}

		/// <summary>
		/// 再生追加可能.
		/// </summary>
		public static bool CanRegist() {
			// Registration is allowed only when no high-priority effect is queued and every normal
			// effect allows the next to run; an empty normal list passes.
			if (instance_.listHighPriorityFx_.Count > 0) {
				return false;
			}
			foreach (BatEff batEff in instance.listFx_) {
				if (! batEff.canRunNext) {
					return false;
				}
			}
			return true;
		}
	}
}
