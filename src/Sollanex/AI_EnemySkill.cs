/*
 * Drives an enemy that casts its skill whenever the skill count fills and attacks otherwise. Init
 * picks the skill ID, binds the action and sets the skill count so the aria spans aria plus omen
 * time, with the cool time as its calcTime. UpdateStay starts the aria only when the card is not
 * paralysed. UpdateSkillWait fires the skill once the aria completes, closes the range effects and
 * returns to STAY.
 */
using System;
using SolviVik;

namespace Sollanex
{
	// 敵AI・スキルを打つ
	public class AI_EnemySkill : AI_Enemy
	{
		public AI_EnemySkill()
		{
		}

		/// <summary>
		/// データの初期化
		/// </summary>
		public override void Init()
		{
			// 親のデータ処理
			base.Init();

            // スキルのアクションセット
            string strId = string.Empty;

            // An empty skillID list falls back to the skill named in the card data; otherwise only
            // the first entry is used.
            if (param.skillID.Count <= 0) strId = myCardObj_.bwCard.cardWork.skillIDName;
            else strId = param.skillID[0];  

            actionSkill_ = CardBattleActionManager.GetActionObject(strId) as BatEff_ActSkillBase;
            // If the lookup gives no skill action, the skill count is left untouched and
            // UpdateStay never takes the skill branch, so the enemy only attacks.
            if ( actionSkill_ != null )
            {
                actionSkill_.Set(bwCard, Work.battle.fieldEnemy, Work.battle.fieldPlayer, _isInit: true);
                bwCard.countSkill.Init(100, 0.08f, actionSkill_.param.ariaTime + actionSkill_.param.omenTime, actionSkill_.param.chargeCount, false);
                bwCard.countSkill.calcTime = actionSkill_.param.coolTime;
            }
		}

        public override void UpdateStay()
        {
            base.UpdateStay();

            if (BattleEffectManager.CanRegist() == false) return;

            ProgressCount();                // カウントの進行

            // Paralysis blocks casting here as well as attacking.
            if (actionSkill_ != null &&                                                 // スキルが打てる
                bwCard.countSkill.isCanUse &&
                myCardObj_.bwCard.abnormal[(int)AbnormalType.ID.PARALYSIS] == false)
            {
                uiCard.FxFullSp();
                AriaSkill();                                                 // 詠唱開始
                step_.step = (int)STEP.SKILL_WAIT;
                return;
            }
            else if ( CanAttack() )                                                     // スキルが打てない
            {
                Attack();  // 攻撃開始
                return;
            }
        }

        /// <summary>
        /// ステップ：スキルエフェクト終了待ち
        /// </summary>
        protected override void UpdateSkillWait()
        {
            ProgressCount();                // カウントの進行

            // 詠唱時間経過後にスキル発動
            if (step_.IsSubStep(0) && bwCard.countSkill.IsAriaComplete())
            {
                UseSkill();

                EndAriaEffect();
                step_.step = (int)STEP.STAY;
            }
        }

        /// <summary>
        /// 各カウントの進行度を進める
        /// </summary>
        public override void ProgressCount()
        {
            base.ProgressCount();

            if (CardBattle.isStopAction) return;

            //  攻撃カウントの更新
            if (Work.flag.GetFlag(LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_ENEMY_ATK) == false) bwCard.countAction.ProgressCount();

            //  スキルカウントの更新
            if (Work.flag.GetFlag(LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_ENEMY_SKILL) == false && actionSkill_ != null) bwCard.countSkill.ProgressCount();          

            bwCard.countSkill.UpdateState();
        }
	} // AI_EnemySkill
}	// Sollanex
