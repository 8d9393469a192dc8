/*
 * Drives an enemy that attacks until its skill count fills and then flees. Init reuses the skill
 * count as a flee timer with a random length, builds the flee action from param[3], and sets no
 * skill action, so AriaSkill builds no range effects. UpdateStay advances the counts, attacks
 * while the timer runs and starts an aria once it is full. UpdateSkillWait then calls Flee when
 * the aria completes and returns to STAY.
 */
using System;
using SolviVik;
using UnityEngine;

namespace Sollanex
{
	// 敵AI・逃げる
	public class AI_EnemyFlee : AI_Enemy
	{
        // 逃げるアクション
        protected BatEff_Flee actFlee_ = null;

		public AI_EnemyFlee()
		{
		}

		/// <summary>
		/// データの初期化
		/// </summary>
		public override void Init()
		{
			// 親のデータ処理
			base.Init();

            // 逃げるアクションセット
            actFlee_ = new BatEff_Flee();
            actFlee_.Set(myCardObj_.bwCard, param.param[3]);

            // param[0] and param[1] bound the timer and param[2] sets its charge time; Unity's
            // integer Random.Range excludes the upper bound, so 10 and 20 give a value from 10 to
            // 19.
            int timeMin = (int)ImpOperator.Cast(param.param[0]);
            int timeMax = (int)ImpOperator.Cast(param.param[1]);
            int chargeTime = (int)ImpOperator.Cast(param.param[2]);

            bwCard.countSkill.Init(UnityEngine.Random.Range(timeMin, timeMax), 0.08f, chargeTime, 1, false);

            bwCard.countSkill.calcTime = 1f;
        }

        public override void UpdateStay()
        {
            base.UpdateStay();

            if (BattleEffectManager.CanRegist() == false) return;

            ProgressCount();                // カウントの進行

            if (bwCard.countSkill.isCanUse)              // スキルが打てる
            {
                uiCard.FxFullSp();
            }

            if (bwCard.countSkill.isCanUse)              // スキルが打てる
            {
                AriaSkill();                             // 詠唱開始
                // AriaSkill already sets SKILL_WAIT when it starts a cast; this line also sets it
                // when AriaSkill returns early.
                step_.step = (int)STEP.SKILL_WAIT;
                return;
            }
            else if (CanAttack())         // スキルが打てない
            {
                Attack(); // 攻撃開始
                return;
            }  
        }

        /// <summary>
        /// ステップ：スキルエフェクト終了待ち
        /// </summary>
        protected override void UpdateSkillWait()
        {
            ProgressCount();                // カウントの進行

            // 詠唱時間経過後に逃げる
            if( step_.IsSubStep( 0 ) && bwCard.countSkill.IsAriaComplete() )
            {
                Flee();
                step_.step = (int)STEP.STAY;
                return;
            }
        }

        /// <summary>
        /// 各カウントの進行度を進める
        /// </summary>
        public override void ProgressCount()
        {
            base.ProgressCount();

            // While actions are stopped no count moves; otherwise the attack and flee counts each
            // advance unless their stop flag is set, and the skill count's state is refreshed
            // either way.
            if (CardBattle.isStopAction)return;

            //  攻撃カウントの更新
            if ( Work.flag.GetFlag(LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_ENEMY_ATK) == false )bwCard.countAction.ProgressCount();

            //  スキルカウントの更新
            if ( Work.flag.GetFlag(LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_ENEMY_SKILL) == false && actFlee_ != null ) bwCard.countSkill.ProgressCount();          

            bwCard.countSkill.UpdateState();
        }

        /// <summary>
        /// 逃げるユーティリティ
        /// </summary>
        public void Flee()
        {
            // Ignored unless the count is ready, so a flee is registered at most once per filled
            // count.
            if (bwCard.countSkill.isCanUse == false) return;

            bwCard.countSkill.Use();

            uiCard.FxGaugeSkill( false );
            uiCard.InitSpGaugeColor( (AttrType.ID)bwCard.attr );

            actFlee_.Regist();
        }

	} // AI_EnemyFlee
}	// Sollanex
