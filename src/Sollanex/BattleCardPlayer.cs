/*
 * Player card object. Init binds the UI card for the slot's original index, and for non-empty
 * slots also updates its position and attaches the player AI. The action properties expose the
 * AI's change-card and use-skill actions.
 */
using SolviVik;
using UnityEngine;

namespace Sollanex {
	public class BattleCardPlayer : BattleCardBase {
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public BattleCardPlayer() {}
		
		/// <summary>
		/// 初期化.
		/// </summary>
		public override void Init(int _idx, BattleWorkFieldBase _field) {
			// The UI card is chosen by the slot's originalIdx and is assigned before base.Init
			// runs.
			uiCard_ = CardBattle.GetUIPlayerCard(_field.listCard[_idx].originalIdx);
			base.Init(_idx, _field);

			// Empty slots stop here and get no position update and no AI, so actionChangeCard and
			// actionUseSkill need a non-empty slot whose AI is an AI_Player.
			if (bwCard_.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL) {
				return;
			}

			uiCard_.UpdatePos();
			ai_ = EnemyManager.GetAIObject("PLAYER_AI_ID_0");
			ai_.Set(this);
		}

		/// <summary>
		/// 初期化更新.
		/// </summary>
		protected override void UpdateInit() {
			base.UpdateInit();
		}
		
		/// <summary>
		/// 通常の更新.
		/// </summary>
		protected override void UpdateStay() {
			base.UpdateStay();
		}
		
		/// <summary>
		/// クリック感知したら呼ばれる.
		/// </summary>
		protected override void onClickFunc(EventBase _e) {
		}
			
		// FX表示.ダメージエフェクト.
		public override void FxDamage() { }

		/// <summary>
		/// 死亡FX.
		/// </summary>
		public override void DeadFx() {
			bwCard.countSkill.isPlay = false;
			uiCard.FxDie(1f);
		}

		/// <summary>
		/// パラメータ.切替えアクション.
		/// </summary>
		public BatEff_ChangePlayerCard actionChangeCard {
			get {
				return ((AI_Player)ai_).actionChangeCard;
			}
		}

		/// <summary>
		/// スキル使用アクション.
		/// </summary>
		public BatEff_UsePlayerCardSkill actionUseSkill {
			get {
				return ((AI_Player)ai_).actionUseSkill;
			}
		}
	}
}
