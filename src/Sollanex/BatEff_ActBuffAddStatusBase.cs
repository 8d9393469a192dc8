/*
 * Base for single-stat buffs; calcVal is the amount a subclass's ChangeStatus applies. Add marks
 * any buff of the same runtime type already on the card for destruction, attaches this one and
 * runs Init, which spawns the card FX. myCardWork_ is set before Init because myCardObj looks it
 * up.
 */
using SolviVik;
using UnityEngine;

namespace Sollanex {
	public class BatEff_ActBuffAddStatusBase : BatEff_ActBuffBase {
		public float calcVal { get; set; }

		public BatEff_ActBuffAddStatusBase () {
			calcVal = 0f;
		}

		private static EffectUA prevEff_ = null;

		public override void Init() {
			base.Init();

			// FX
			var eff = EffectManager.CreateEffect(
					myCardObj.uiCard.locCardFx.transform,
					param_.effect[0],
					myCardObj.uiCard.locCardFx.transform,
					true) as EffectUA;

			eff.layerId = 1;
			dicEff_[eff.transform] = eff;

			// prevEff_ is static and shared by every instance, so each new FX's time is set 0.14
			// past the one created before it; for example, 0.5 then 0.64.
			if (prevEff_ != null) {
				eff.time = prevEff_.time + 0.14f;
			}
			prevEff_ = eff;
		}

		/// <summary>
		/// 追加.
		/// </summary>
		public override void Add(BattleWorkCardBase _card) {
			// 上書きする
			foreach (BatEff_ActBuffBase buff in _card.buffMng.buffList) {
				if (buff.GetType().FullName == this.GetType().FullName) {
					buff.isDestory = true;
				}
			}

			myCardWork_ = _card;
			_card.buffMng.Add(this);
			Init();
		}
	}
}
