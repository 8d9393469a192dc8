/*
 * Drives an enemy that casts its skill once and then flees, using actionCnt_ to count the two
 * stages. The first completed aria fires the skill and InitFlee turns the skill count into a
 * random flee timer. When that timer fills, UpdateStay starts a second aria, and its completion
 * calls Flee. Between arias the enemy attacks whenever CanAttack allows.
 */
using System;
using SolviVik;
using UnityEngine;

namespace Sollanex
{
	// 敵AI・スキルを打って逃げる
	public class AI_EnemySkillFlee : AI_Enemy
	{
        // 逃げるアクション
        protected BatEff_Flee actFlee_ = null;

		public AI_EnemySkillFlee()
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

            // Same skill choice as AI_EnemySkill: the card's own skill when skillID is empty, else
            // its first entry.
            if (param.skillID.Count <= 0) strId = myCardObj_.bwCard.cardWork.skillIDName;
            else strId = param.skillID[0];  

            actionSkill_ = CardBattleActionManager.GetActionObject(strId) as BatEff_ActSkillBase;
            if ( actionSkill_ != null )
            {
                actionSkill_.Set(bwCard, Work.battle.fieldEnemy, Work.battle.fieldPlayer, _isInit: true);
                bwCard.countSkill.Init(100, 0.08f, actionSkill_.param.ariaTime + actionSkill_.param.omenTime, actionSkill_.param.chargeCount, false );
                bwCard.countSkill.calcTime = actionSkill_.param.coolTime;
            }

            // Two stages in total, the skill cast and then the flee.
            actionMaxCnt_ = 2;
		}

        public override void UpdateStay()
        {
            base.UpdateStay();

            if ( BattleEffectManager.CanRegist() == false )return;

            ProgressCount();                // カウントの進行

            if ( actionSkill_ != null &&                                             // スキルが打てる
                 bwCard.countSkill.isCanUse &&
                myCardObj_.bwCard.abnormal[(int)AbnormalType.ID.PARALYSIS] == false)
            {
                uiCard.FxFullSp();
                AriaSkill();                                           // 詠唱開始
                step_.step = (int)STEP.SKILL_WAIT;
                return;
            }
            else if ( CanAttack() )                                                  // スキルが打てない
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

            //スキル発動後、逃げる
            if( step_.IsSubStep( 0 ) && bwCard.countSkill.IsAriaComplete() )
            {
                // Trace: with actionCnt_ at 0, the skill fires, the range effects close and
                // InitFlee resets the skill count as the flee timer; AddActCnt makes it 1. The
                // next completed aria flees and AddActCnt makes it 2. Completions after that match
                // neither branch.
                if( actionCnt_ == 0 )
                {
                    UseSkill();

                    EndAriaEffect();
                    InitFlee();
                }
                else if (actionCnt_ == 1)
                {
                    Flee();
                }

                AddActCnt();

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

            if (CardBattle.isStopAction)return;

            //  攻撃カウントの更新
            if ( Work.flag.GetFlag(LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_ENEMY_ATK) == false ) bwCard.countAction.ProgressCount();

            //  スキルカウントの更新
            if ( Work.flag.GetFlag(LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_ENEMY_SKILL) == false )bwCard.countSkill.ProgressCount();          

            bwCard.countSkill.UpdateState();
        }


        /// <summary>
        /// 逃げる動作に関する初期化を行う
        /// </summary>
        private void InitFlee()
        {
            // 逃げるアクションセット
            actFlee_ = new BatEff_Flee();
            actFlee_.Set(myCardObj_.bwCard, param.param[3]);

            // Same timer setup as AI_EnemyFlee: a random integer from param[0] up to but excluding
            // param[1], with param[2] as the charge time and calcTime fixed at 1.
            int timeMin = (int)ImpOperator.Cast(param.param[0]);
            int timeMax = (int)ImpOperator.Cast(param.param[1]);
            int chargeTime = (int)ImpOperator.Cast(param.param[2]);

            bwCard.countSkill.Init(UnityEngine.Random.Range(timeMin, timeMax), 0.08f, chargeTime, 1, false );
            bwCard.countSkill.calcTime = 1f;
        }
        
        /// <summary>
        /// 逃げるユーティリティ
        /// </summary>
        public void Flee()
        {
            if (bwCard.countSkill.isCanUse == false) return;

            bwCard.countSkill.Use();

            uiCard.FxGaugeSkill( false );
            uiCard.InitSpGaugeColor( (AttrType.ID)bwCard.attr );

            actFlee_.Regist();
        }
	} // AI_EnemySkillFlee
}	// Sollanex
