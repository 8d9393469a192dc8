/*
 * Holds the card objects of one side of the battle and passes calls on to them. Destroy, Reset,
 * per-frame Update and buff resets go to every card in the list. Lookups find a card by list
 * index, work data, UI card or GameObject. Derived managers fill listCard_ and set field_ in Init,
 * and ResetParam and Update use field_, so Init must have run first. Lookups are linear scans that
 * return the first match or null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sollanex {
	/// <summary>
	/// バトルカードマネージャ基底.
	/// </summary>
	public class BattleCardManagerBase {
		/// <summary>
		/// カード情報リスト.
		/// </summary>
		protected List<BattleCardBase> listCard_ = null;
		public List<BattleCardBase> listCard {
			get { return listCard_;}
			set { listCard_ = value;}
		}
		
		/// <summary>
		/// バトルワークフィールド.
		/// </summary>
		protected BattleWorkFieldBase field_ = null;
		public BattleWorkFieldBase field { get { return field_;}}
		
		/// <summary>
		/// ターゲットとなるカード.
		/// </summary>
		protected UIBattleCard_Base targetCard_ = null;
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public BattleCardManagerBase() {
			listCard_ = new List<BattleCardBase>();
		}
		
		/// <summary>
		/// 初期化.
		/// </summary>
		public virtual void Init(BattleWorkFieldBase _cardField) { }
		
		/// <summary>
		/// 初期化終わり待ち.
		/// </summary>
		public virtual bool IsInited() { return true; }
		
		/// <summary>
		/// 破棄.
		/// </summary>
		public void Destroy() {
			for (int i=0; i<listCard.Count; i++) {
				listCard[i].Destroy();
			}
			listCard.Clear();
		}

		/// <summary>
		/// リセット.
		/// </summary>
		public void Reset() {
			for (int i = 0; i < listCard.Count; i++) {
				listCard[i].Reset();
			}
		}

		/// <summary>
		/// パラメータをリセット.
		/// </summary>
		public void ResetParam() {
			int loop = 0;

			// バフ情報リセット
			for (loop=0; loop<listCard.Count; loop++) {
				listCard[loop].bwCard.buffMng.ResetParam();
			}
			
			// Field-wide buffs are reset after all per-card buffs.
			field_.buffMng.ResetParam();
		}

		public virtual void Update() {
			// Field buffs are updated before any card.
			field_.buffMng.Update();

			for (int i=0; i<listCard.Count; i++) {
				// The check runs before each card, so a card whose update ends the battle stops
				// the cards after it from updating this frame.
				if (Work.battle.isEnd) {
					return;
				}

				listCard[i].Update();
			}
		}
		
		// 復活.
		public void Resurrection() {
			foreach (BattleCardBase battleCardBase in listCard_) {
				// Empty slots are skipped; every other card plays the FX and has both hp and
				// displayed hp set to hpMax.
				if (battleCardBase.bwCard.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL) {
					continue;
				}
				battleCardBase.ResurrectionFx();
				battleCardBase.bwCard.hp = battleCardBase.bwCard.hpMax;
				battleCardBase.bwCard.dispHp = battleCardBase.bwCard.hpMax;
			}
		}

		/// <summary>
		/// 指定したオリジナルのキャラを探して返す.
		/// </summary>
		public BattleCardBase GetCardByOriginIdx(int _idx) {
			foreach(BattleCardBase battleCard in listCard_) {
				if (battleCard.bwCard.originalIdx == _idx) {
					return battleCard;
				}
			}
			return null;
		}
		
		/// <summary>
		/// 指定したインデックスを探して返す.
		/// </summary>
		public BattleCardBase GetCard(int _idx) {
			// Indices at or past Count give null.
			if (_idx >= listCard_.Count) {
				return null;
			}
			return listCard_[_idx];
		}
		
		/// <summary>
		/// 指定したものを探して返す.
		/// </summary>
		public BattleCardBase GetCard(BattleWorkCardBase _bw) {
			foreach(BattleCardBase battleCard in listCard_) {
				if(battleCard.bwCard == _bw) {
					return battleCard;
				}
			}
			return null;
		}
		
		/// <summary>
		/// 指定したものを探して返す.
		/// </summary>
		public BattleCardBase GetCard(UIBattleCard_Base _uiCard) {
			foreach(BattleCardBase battleCard in listCard_) {
				if (battleCard.uiCard == _uiCard) {
					return battleCard;
				}
			}
			return null;
		}
		
		/// <summary>
		/// 指定したものを探して返す.
		/// </summary>
		public BattleCardBase GetCard(GameObject _goCard) {
			foreach(BattleCardBase battleCard in listCard_) {
				if (battleCard.uiCard.gameObject == _goCard) {
					return battleCard;
				}
			}
			return null;
		}
		
		/// <summary>
		/// 初期化.
		/// </summary>
		protected virtual void Init() {
			
		}
		
		/// <summary>
		/// ターゲットカードを設定する.
		/// </summary>
		public virtual void SetTargetCard(UIBattleCard_Base _uiCard) {
		}
		
		public virtual BattleCardBase GetTargetCard(){
			// Maps the stored UI target back to its card object through the UI-card overload.
			return GetCard(targetCard_);
		}
		
		/// <summary>
		/// ローカルに値を保存し直す.
		/// 複数を一斉に移動する時に使う.
		/// </summary>
		public void GlobalToLocalAll() {
			foreach (BattleCardBase battleCardBase in listCard_) {
				battleCardBase.uiCard.GlobalToLocal();
			}
		}
		
		/// <summary>
		/// グローバルに値を戻す.
		/// 複数を一斉に移動する時に使う.
		/// </summary>
		public void LocalToGlobalAll() {
			foreach (BattleCardBase battleCardBase in listCard_) {
				battleCardBase.uiCard.LocalToGlobal();
			}
		}

		/// <summary>
		/// リーダーを取得.
		/// </summary>
		public BattleCardBase GetLeader() {
			// The field supplies the leader's work data, which is mapped to its card object; no
			// leader gives null.
			var leader = field.GetLeader();
			if (leader == null) {
				return null;
			}
			return GetCard(leader);
		}
	}
}
