/*
 * Drives a player card. Init sets the attack, skill, leader, card-change and rage actions. It sets
 * the attack and skill counts only on the first quest step, so later steps keep the counts they
 * carry. UpdateStay advances the skill count, lights the full-SP effect when CanUseSkill passes
 * and turns a press on the card into a card-change request; it starts no attack or cast itself.
 * After an attack, UpdateAttackWait sets stopCalcSpCnt so the skill count pauses for a while once
 * STAY resumes.
 */
using SolviVik;
using UnityEngine;

namespace Sollanex
{
	public class AI_Player : AI_Base
	{
        public BatEff_ChangePlayerCard actionChangeCard { get; private set; }
        public BatEff_UsePlayerCardSkill actionUseSkill { get; private set; }

        /// <summary>
        /// Seconds left during which ProgressCount holds the skill count still; it falls by the
        /// frame time.
        /// </summary>
        public float stopCalcSpCnt { get; set; }

		public AI_Player()
		{
		}

        /// <summary>
        /// データの初期化
        /// </summary>
        public override void Init()
        {
            // 親のデータ処理
            base.Init();

            // 攻撃カウントセット
            if (Work.battle.idxQuestStep == 0)
            {
                bwCard.countAction.Init(bwCard.nowCardWork.spd, 0.08f, 0, 1, true);
            }

            BatEff_ActPhysicalAtk atk = CardBattleActionManager.GetActionObject(bwCard.cardWork.skill) as BatEff_ActPhysicalAtk;
			// A passive skill replaces the default attack and leaves actionSkill_ unset; otherwise
			// the default attack is used and the skill, if it is a BatEff_ActSkillBase, becomes
			// actionSkill_.
			if(atk != null && atk.isPassive){
				// 受動スキル持ち
				actionAtk_ = atk;
				actionAtk_.Set( myCardObj_.bwCard, Work.battle.fieldPlayer, Work.battle.fieldEnemy, _isInit:true);
			}
			else{
	            // 攻撃アクションセット    
				actionAtk_ = CardBattleActionManager.GetActionObject("SKILL_ID_00000000_0001");
				actionAtk_.Set( myCardObj_.bwCard, Work.battle.fieldPlayer, Work.battle.fieldEnemy, _isInit:true);

	            // スキルのアクションセット
				actionSkill_ = atk as BatEff_ActSkillBase; 

	            if ( actionSkill_ != null )
	            {   
	                actionSkill_.Set(bwCard, Work.battle.fieldPlayer, Work.battle.fieldEnemy, _isInit: true);
	            }
	        }

            if ( atk != null && Work.battle.idxQuestStep == 0 )
            {
                // The player's aria uses ariaTime alone, without the omen time the enemy skill AIs
                // add.
                bwCard.countSkill.Init(100, 0.08f, atk.param.ariaTime, atk.param.chargeCount, true);  // 詠唱時間追加
                bwCard.countSkill.calcTime = atk.param.coolTime;
            }

            // リーダーアクションセット  
            leaderSkill_ = CardBattleActionManager.GetActionObject(bwCard.cardWork.leaderSkill) as BatEff_ActLeaderSkillBase;
            if (leaderSkill_ != null)
            {
                leaderSkill_.Set(bwCard, Work.battle.fieldPlayer, Work.battle.fieldEnemy, _isInit: true);
            }

            // コスト交代系のアクションセット
            actionChangeCard = new BatEff_ChangePlayerCard();   
            actionChangeCard.Set( bwCard, Work.battle.fieldPlayer, Work.battle.fieldEnemy, _isInit: true);

            // 怒りアクションセット
            actionUseSkill = new BatEff_UsePlayerCardSkill();
            actionUseSkill.Set(bwCard, Work.battle.fieldPlayer, Work.battle.fieldEnemy, _isInit: true);

            stopCalcSpCnt = 0f;
        }

        public override void UpdateStay()
        {
            base.UpdateStay();

            if ( BattleEffectManager.CanRegist() == false )return;

            ProgressCount();                // カウントの進行

            if (CanUseSkill())              // スキルが打てる
            {
                myCardObj_.uiCard.FxFullSp();
            }

            // クリック判定処理
            UIDragDropItemPj_BattleCard uiDragDrop = myCardObj_.uiCard.GetComponent<UIDragDropItemPj_BattleCard>();
            // The press flag is cleared first so one press registers one card change.
            if( uiDragDrop.isPress == true )
            {
                // 入れ替え
                uiDragDrop.isPress = false;
                actionChangeCard.Regist();
            }
        }

        /// <summary>
        /// ステップ：攻撃
        /// </summary>
        public override void Attack()
        {
            base.Attack();
        }

        public override bool CanAttack()
        {
            // Unlike the enemy check, the attack count is not read here; only the step, the stop
            // flag, pause and paralysis decide.
            return step.IsStep((int)STEP.STAY) &&
                   Work.flag.GetFlag(LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_PLAYER_ATK) == false &&
                   !CardBattle.isPause &&
                   !myCardObj_.bwCard.abnormal[(int)AbnormalType.ID.PARALYSIS];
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

            // Example: with stopCalcSpCnt at 0.5 and frames of 1/60 s, about 30 STAY frames pass
            // before the skill count moves again.
            stopCalcSpCnt -= Time.deltaTime;

            //  スキルカウントの更新
            if( Work.flag.GetFlag(LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_PLAYER_SKILL) == false && stopCalcSpCnt <= 0f ) bwCard.countSkill.ProgressCount();          

            bwCard.countSkill.UpdateState();
        }

        protected override void UpdateAttackWait()
        {
            // Written on every wait update, so the pause is measured from the last frame of the
            // wait.
            stopCalcSpCnt = BattleDataManager.GetStaticBattleData(StaticParamType.ID.CALC_WITH_ATK).paramList[1];

            // Leaves only when the attack allows the next action and time is above zero; time is
            // raised after the check, so an earlier call must have incremented it.
            if ( actionAtk_.canRunNext && step_.time > 0 )
            {
                step_.step = (int)STEP.STAY;
            }

            step_.IncTime();
        }

        /// <summary>
        /// スキルを使って良いかチェック
        /// </summary>
        /// <returns></returns>
        public override bool CanUseSkill()
        {
            // All four must hold: the skill is allowed, the no-use flag is off, a skill action
            // exists and the skill count is ready.
            return canSkill_ && 
                   Work.flag.GetFlag(LocalFlagID.ID.LOCAL_FLAG_BATTLE_NO_USE_PLAYER_SKILL) == false &&
                   actionSkill_ != null &&
                   myCardObj_.bwCard.countSkill.isCanUse;
        }

        /// <summary>
        /// スキルのカウントを進行させるか
        /// </summary>
        /// <returns></returns>
        public override bool IsProgressCountSkill()
        {
            return Work.flag.GetFlag(LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_PLAYER_SKILL) == false;
        }        
	}
}	// Sollanex
