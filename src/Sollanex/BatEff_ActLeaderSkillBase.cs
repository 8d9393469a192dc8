/*
 * Base class for leader-skill effects. Regist either queues the effect with BattleEffectManager,
 * when a battle is present and running was requested, or calls CalcResult at once and returns -1.
 * When queued, Update walks sub-steps 0→6→20→30: at 6 it runs SubUpdate until it returns true, at
 * 20 it waits for IsEffAllDestroy, and at 30 it sets canRunNext_ and moves to END. Subclasses
 * create their buffs in CalcResult and call it from SubUpdate, so both paths apply them.
 */
using SolviVik;

namespace Sollanex {
	/// <summary>
	/// リーダースキル用基礎エフェクト
	/// </summary>
	public class BatEff_ActLeaderSkillBase : BatEff_Act {

		protected Step subStep_ = new Step();
	
		/// <summary>
		/// 初期化メソッド
		/// </summary>
		public BatEff_ActLeaderSkillBase(){
			Reset();
		}
		
		/// <summary>
		/// エフェクトキューに登録
		/// </summary>
		public override int Regist(bool _isRunEff){
			// Resetting again on each registration clears step state and subStep_ left from an
			// earlier run.
			Reset();
			
			// Without a battle present, the effect is never queued; CalcResult applies it
			// immediately.
			if(!CardBattle.IsPresence()){
				_isRunEff = false;
			}
			
			if(_isRunEff){
				return BattleEffectManager.SetEffect(this, BattleEffectManager.PRIORITY.NORMAL);
			}else{
				CalcResult();
				
				return -1;
			}
		}
		
		public virtual void CalcResult(){

		}
		
		/// <summary>
		/// リセットメソッド
		/// </summary>
		protected override void Reset(){
			base.Reset();
			
			subStep_ = new Step();
		}
		
		/// <summary>
		/// セット
		/// </summary>
		public override void Set(CardSkillParamData _param){
			base.Set(_param);
		}
		
		/// <summary>
		/// 更新
		/// </summary>
		public override bool Update(){
			// Until the effect manager starts it, Update only reports isEnd and does not advance.
			if(!isRun){
				return isEnd;
			}


			//初回処理
			if(step_.IsSubStep(0)){
				// The sub-step checks run in sequence within one call, so several steps can pass
				// in a single frame. From 0 it goes to 6; if SubUpdate returns true it goes to 20;
				// if no effects remain it goes to 30 and then END.
				step_.subStep = 6;
			}
			
			//エフェクト再生中
			if(step_.IsSubStep(6)){
				if(SubUpdate()){
					step_.subStep = 20;
				}
			}
			
			
			//エフェクト終了確認
			if(step_.IsSubStep(20)){
				if(IsEffAllDestroy()){
					step_.subStep = 30;
				}
			}
			
			//アニメ終了
			if(step_.IsSubStep(30)){
				canRunNext_ = true;
				
				step_.step = (int)STEP.END;
			}

			step_.FxIncSubTime();

		
			return isEnd;
		}
		
		
		/// <summary>
		/// The default finishes at once.
		/// </summary>
		protected virtual bool SubUpdate(){
			return true;
		}
	}
}
