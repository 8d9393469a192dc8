using SolviVik;

namespace Sollanex
{
    /// <summary>
    /// Enemy AI base: normal attack aimed from the enemy field at the player field.
    /// </summary>
    public class AI_Enemy : AI_Base
    {
        public AI_Enemy()
        {
        }

        /// <summary>
        /// データの初期化
        /// </summary>
        public override void Init()
        {
            base.Init();

            BattleWorkCardEnemy bwCardEnemy = bwCard as BattleWorkCardEnemy;

            // 攻撃カウントセット
            bwCard.countAction.Init(bwCardEnemy.cardWork.spd, 0.08f, 0, 1, true);

            // 攻撃アクションセット
            actionAtk_ = CardBattleActionManager.GetActionObject("SKILL_ID_00000000_0001");
            actionAtk_.Set(myCardObj_.bwCard, Work.battle.fieldEnemy, Work.battle.fieldPlayer, _isInit:true);
        }

        /// <summary>
        /// 行動可能かチェック
        /// </summary>
        /// <returns></returns>
        public override bool CanAttack()
        {
            // Attacks only from STAY, when the attack count is full, the battle is not paused, and
            // the card is not paralysed.
            return step.IsStep((int)STEP.STAY)
                && myCardObj_.bwCard.countAction.isCanUse
                && !CardBattle.isPause
                && !myCardObj_.bwCard.abnormal[(int)AbnormalType.ID.PARALYSIS];
        }

        /// <summary>
        /// スキルカウントを進行させれるか
        /// </summary>
        /// <returns></returns>
        public override bool IsProgressCountSkill()
        {
            // Skill count runs only when the card has a skill and the stop-enemy-skill flag is
            // off.
            return myCardObj_.actionSkill != null && Work.flag.GetFlag(LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_ENEMY_SKILL) == false;
        }
    }
}	// Sollanex
