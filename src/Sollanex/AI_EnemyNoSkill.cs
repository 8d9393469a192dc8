/*
 * Drives an enemy that only attacks. On each STAY update, once effects can be registered, it
 * advances the attack count and passes a pending skill-button click to the card's actionUseSkill
 * action. It attacks whenever CanAttack allows; no skill count is advanced.
 */
using SolviVik;

namespace Sollanex
{
    public class AI_EnemyNoSkill : AI_Enemy
    {
        public AI_EnemyNoSkill()
        {
        }

        public override void UpdateStay()
        {
            base.UpdateStay();

            if (BattleEffectManager.CanRegist() == false) return;

            ProgressCount();                // カウントの進行

            // スキルボタンが押されたら怒りスキルを打つ
            if (myCardObj_.uiCard.isClickSkillBtn)
            {
                // Cleared before registering so one click registers the action once.
                myCardObj_.uiCard.isClickSkillBtn = false;
                (myCardObj_ as BattleCardPlayer).actionUseSkill.Regist();
            }

            if (CanAttack())            // 攻撃可能
            {
                Attack();               // 攻撃開始
                return;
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
        }
    } // class AI_EnemyNoSkill
}	// Sollanex
