/*
 * Player-side card manager. Init creates one BattleCardPlayer per field slot, and IsInited waits
 * until every non-empty slot's card sprite is created. SetTargetCard mirrors the target to the
 * battle UI, and GetGuild maps the field's guild card to its card object.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex {
	public class BattleCardManagerPlayer : BattleCardManagerBase {
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public BattleCardManagerPlayer() { }
		
		/// <summary>
		/// 初期化.
		/// カードの数、レベル、属性など必要な最低限を設定する.
		/// UI表示は別で取り出す.
		/// </summary>
		public override void Init(BattleWorkFieldBase _cardField) {
			
			// カードの枚数を確保しておく
			for (int i = 0; i < _cardField.numCard; i++) {
				BattleCardBase battleCard = new BattleCardPlayer();
				battleCard.Init(i, _cardField);

				listCard.Add(battleCard);
			}
			field_ = _cardField;
			
		}
		
		/// <summary>
		/// 初期化終わり待ち.
		/// </summary>
		public override bool IsInited() {
			BattleCardBase battleCard = null;
			for (int i=0; i<listCard.Count; i++) {
				battleCard = listCard[i];

				if (battleCard.bwCard.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL) {
					continue;
				}
				
				// カードのUI
				if(! battleCard.uiCard.cardSP.isCreated) {
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// ターゲットカードを設定する.
		/// </summary>
		public override void SetTargetCard(UIBattleCard_Base _uiCard) {
			if (_uiCard == null) {
				targetCard_ = null;
			
				CardBattle.uiBtl.SetPlayerTarget(false, null);
			}
			else {
				targetCard_ = _uiCard;
				
				CardBattle.uiBtl.SetPlayerTarget(true, targetCard_);
			}
		}

		/// <summary>
		/// ギルドを取得.
		/// </summary>
		public BattleCardBase GetGuild() {
			var guild = field.GetGuild();
			if (guild == null) {
				return null;
			}
			return GetCard(guild);
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void Update() {
			// After the shared update, the player field's attack counter is increased once per
			// call, so field_ must be a BattleWorkFieldPlayer for the cast below.
			base.Update();

			// ゲージを増やす
			((BattleWorkFieldPlayer)field_).IncAtkCount();
		}
	}

}
