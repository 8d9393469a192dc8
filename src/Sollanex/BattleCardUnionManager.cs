/*
 * Owns the player-side and enemy-side card managers plus the effect that shows all leader skills.
 * It gives one entry point for the per-frame update, teardown, reset and lookups across both
 * sides. Lookups try the player side first and fall back to the enemy side, returning null when
 * neither has the card.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex {
	/// <summary>
	/// バトル中のカード統括マネージャ.
	/// </summary>
	public class BattleCardUnionManager {
		
		private BattleCardManagerPlayer playerMng_ = null;
		public BattleCardManagerPlayer playerMng { get { return playerMng_;}}
		
		private BattleCardManagerEnemy enemyMng_ = null;
		public BattleCardManagerEnemy enemyMng { get { return enemyMng_;}}

		private BatEff_ShowAllLeaderSkill showLeaderSkill_ = null;
		public BatEff_ShowAllLeaderSkill showLeaderSkill { get { return showLeaderSkill_;}}

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public BattleCardUnionManager() {
			playerMng_ = new BattleCardManagerPlayer();
			enemyMng_ = new BattleCardManagerEnemy();
			showLeaderSkill_ = new BatEff_ShowAllLeaderSkill();
		}
		
		/// <summary>
		/// 初期化.
		/// </summary>
		public void Init() {}
		
		/// <summary>
		/// 破棄.
		/// </summary>
		public void Destroy() {
			// The enemy side is torn down before the player side.
			enemyMng_.Destroy();
			playerMng_.Destroy();
		}
		
		/// <summary>
		/// リセット.
		/// </summary>
		public void Reset() {
			enemyMng_.Reset();
			playerMng_.Reset();
		}

		public void Update() {
			// Both sides' buff parameters are reset before either side's cards update.
			playerMng_.ResetParam();
			enemyMng_.ResetParam();

			playerMng_.Update();
			enemyMng_.Update();
		}

		/// <summary>
		/// カード取得.
		/// </summary>
		public BattleCardBase GetCard(BattleWorkCardBase _bw) {
			var card = playerMng.GetCard(_bw);
			if (card != null) {
				return card;
			}
			return enemyMng.GetCard(_bw);
		}

		/// <summary>
		/// カード取得.
		/// </summary>
		public BattleCardBase GetCard(UIBattleCard_Base _uiCard) {
			var card = playerMng.GetCard(_uiCard);
			if (card != null) {
				return card;
			}
			return enemyMng.GetCard(_uiCard);
		}

		/// <summary>
		/// カード取得.
		/// </summary>
		public BattleCardBase GetCard(GameObject _goCard) {
			var card = playerMng.GetCard(_goCard);
			if (card != null) {
				return card;
			}
			return enemyMng.GetCard(_goCard);
		}

		/// <summary>
		/// 自分の陣営のフィールドを取得.
		/// </summary>
		public BattleWorkFieldBase GetMyField(BattleWorkCardBase _bw) {
			// The side is decided from the battle work's field lists rather than from the
			// managers; a card in neither list gives null.
			if (Work.battle.fieldPlayer.listCard.IndexOf(_bw) >= 0) {
				return Work.battle.fieldPlayer;
			}
			if (Work.battle.fieldEnemy.listCard.IndexOf(_bw) >= 0) {
				return Work.battle.fieldEnemy;
			}
			return null;
		}

		/// <summary>
		/// ローカルに値を保存し直す.
		/// 複数を一斉に移動する時に使う.
		/// </summary>
		public void GlobalToLocalAll() {
			playerMng_.GlobalToLocalAll();
			enemyMng_.GlobalToLocalAll();
		}

		/// <summary>
		/// グローバルに値を戻す.
		/// 複数を一斉に移動する時に使う.
		/// </summary>
		public void LocalToGlobalAll() {
			playerMng_.LocalToGlobalAll();
			enemyMng_.LocalToGlobalAll();
		}
	}
}
