/*
 * Enemy-side card manager. Init creates one BattleCardEnemy per field slot. IsInited reports ready
 * once every non-empty slot has finished its appearance animation. SetTargetCard stores the target
 * and mirrors it to the battle UI, clearing the marker when given null.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex {
	public class BattleCardManagerEnemy : BattleCardManagerBase {
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public BattleCardManagerEnemy() { }
		
		/// <summary>
		/// 初期化.
		/// カードの数、レベル、属性など必要な最低限を設定する.
		/// UI表示は別で取り出す.
		/// </summary>
		public override void Init(BattleWorkFieldBase _cardField) {
			
			// カードの枚数を確保しておく
			for (int i = 0; i < _cardField.numCard; i++) {
				BattleCardBase battleCard = new BattleCardEnemy();
				battleCard.Init(i, _cardField);

				listCard.Add(battleCard);
			}
			field_ = _cardField;
			
		}
		
		/// <summary>
		/// 初期化終わり待ち.
		/// </summary>
		public override bool IsInited() {
			return IsAllAppeAnimEnd();
		}
		
		/// <summary>
		/// ターゲットカードを設定する.
		/// </summary>
		public override void SetTargetCard(UIBattleCard_Base _uiCard) {
			if (_uiCard == null) {
				targetCard_ = null;

				CardBattle.uiBtl.SetEnemyTarget(false, null);
			}
			else {
				targetCard_ = _uiCard;

				CardBattle.uiBtl.SetEnemyTarget(true, targetCard_);
			}
		}
		
		/// <summary>
		/// 登場アニメ終了しているか判定.
		/// </summary>
		public bool IsAllAppeAnimEnd() {
			// The foreach casts each element to BattleCardEnemy, which holds for lists built by
			// Init here; empty slots are not checked.
			foreach(BattleCardEnemy battleCardBase in listCard_){
				if(battleCardBase.bwCard.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL){
					continue;
				}
				
				if(!((UIBattleEnemyCard)battleCardBase.uiCard).isAppeAnimEnd) {
					return false;
				}
			}
			return true;
		}
	}
}
