using UnityEngine;

using SolviVik;

namespace Sollanex {
	/// <summary>
	/// 挑発
	/// </summary>
	public class BatEff_ActBuffProvocation : BatEff_ActBuffBase {
		
		public BatEff_ActBuffProvocation() : base(){
		}
		
		/// <summary>
		/// 時間切れ
		/// </summary>
		protected override void TimeOutCB(){
			base.TimeOutCB();
			
			// Clears the forced target only when time runs out, not when the buff is replaced.
			// The provoker set its own side's target.
			if(myCardWork_.isEnemy){
				CardBattle.enemyMng.SetTargetCard(null);
			}else{
				CardBattle.playerMng.SetTargetCard(null);
			}
		}
		
		/// <summary>
		/// カードワークに追加
		/// </summary>
		public override void Add(BattleWorkCardBase _card){
			
			//既に同じバフが発生している場合は上書き(破棄を指定するだけ)
			foreach(BatEff_ActBuffBase tmp in _card.buffMng.buffList){
				if(tmp.GetType().FullName == GetType().FullName){
					tmp.isDestory = true;
				}
			}


			
			myCardWork_ = _card;
			_card.buffMng.Add(this);
			Init();
		}
	}
}
