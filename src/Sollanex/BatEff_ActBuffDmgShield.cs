/*
 * Absorbs incoming damage into hp through CalcDmg. It shows and sounds effect[1] after a partial
 * absorb, and effect[2] once hp reaches 0, at which point the buff marks itself for removal.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex {
	/// <summary>
	/// ダメージを軽減してくれるバフ
	/// </summary>
	public class BatEff_ActBuffDmgShield : BatEff_ActBuffBase {
		
		//防御に使うマジックシールドの耐久値
		public int hp { get; set; }

		
		public BatEff_ActBuffDmgShield() {
			hp = 0;
		}
		
		/// <summary>
		/// ダメージの計算
		/// </summary>
		public override int CalcDmg(int _dmg){
			
			string btlParam = string.Empty;
			
			//防御分のダメージだけを減らしてダメージを加える
			int hpTmp = Mathf.Min(hp, _dmg);
			
			// With hp 30 and 50 incoming, hpTmp is 30, 20 passes through, and hp becomes 0, so the
			// shield breaks. With hp 30 and 10 incoming, nothing passes and hp is left at 20.
			_dmg -= hpTmp;
			
			hp -= hpTmp;
			
			//シールドを割ったならもう用済み
			if(hp <= 0){
				
				btlParam = param_.effect[2];
				
				isDestory = true;
				
			}else{
				
				btlParam = param_.effect[1];
			}
			
			
			EffectManager.CreateEffect(myCardObj.uiCard.locCardFx.transform, btlParam);
			
			GameSound.PlayByEffID(btlParam);
			
			
			return _dmg;
			
		}
	}
}
