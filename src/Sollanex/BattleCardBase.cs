/*
 * Controls one battle slot's card. It binds the slot's battle data and UI card, runs a card-level
 * step machine each frame and owns the AI that decides attacks and skills. Init stores the slot
 * data, registers the click event and either plays the dead effect or colours the gauge. Update
 * forces END while the card is dead, passes STAY updates to the buff manager and the AI, and
 * clears btlFxID_ once its effect ends. ResurrectionFx returns a card to STAY and restarts its
 * skill count, and CalcSkillPoint adds SP clamped to the count's range.
 */
using SolviVik;
using UnityEngine;

namespace Sollanex
{
    public class BattleCardBase
    {
        /// <summary>
        /// Holds BattleCardBase.STEP values; the AI keeps its own separate step.
        /// </summary>
        protected SolviVik.Step step_;               // ステップ情報

        protected BattleWorkCardBase bwCard_;           // カードの情報
        protected BattleWorkCalcResult result_;         // 計算結果
        protected bool isReqUseSkill_ = false;          // スキル発動リクエスト

        protected UIBattleCard_Base uiCard_;            // Uiのカード情報

        protected AI_Base ai_;                          // AI主導によるステータス管理を行う

        protected int idx_ = -1;                        // スロットの番号
        /// <summary>
        /// -1 means no battle-start effect is running; isBtlFx is true for 0 or more.
        /// </summary>
        protected int btlFxID_ = -1;                    // 戦闘開始時のエフェクト番号

        public enum STEP
        {
            NOP,
            INIT,
            STAY,
            ATTACK_WAIT,
            ATTACK,
            SKILL_WAIT,
            SKILL,
            END,
        }

        public BattleCardBase()
        {
            // NOP matches no case in Update, so the card idles until Init sets INIT.
            step_ = new SolviVik.Step((int)STEP.NOP);
        }

        public virtual void Destroy()
        {
            idx_ = -1;
            step_.step = (int)STEP.NOP;
            // With bwCard_ null, Update returns at once on every later call.
            bwCard_ = null;
        }

        public void Reset()
        {
            // Empty slots have no AI, so the reset is skipped for them.
            if (bwCard_.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL)
            {
                return;
            }

            ai_.Reset();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="_idx"></param>
        /// <param name="_field"></param>
        public virtual void Init( int _idx, BattleWorkFieldBase _field )
        {
            // _idx must be a valid index into the field's card list, and a subclass must set
            // uiCard_ before calling this, because the lines below use it.
            idx_ = _idx;
            step_.step = (int)STEP.INIT;

            SetWork( _field.listCard[_idx] );

            // The event name carries the slot index, so each slot registers its own event.
            EventBase eb = new EventBase( "BattleCardBase_" + _idx, onClickFunc );
            uiCard_.clickSE = SoundID.ID.SOUND_ID_NULL;
            uiCard_.AddEvent( eb );

            if( bwCard_.isDead ){
                DeadFx();
            }
            else{
                //ステータスゲージの色
                uiCard_.InitSpGaugeColor( (AttrType.ID)bwCard_.attr );
            }
        }

        /// <summary>
        /// カードのデータセット
        /// </summary>
        /// <param name="_bwCard"></param>
        public void SetWork(BattleWorkCardBase _bwCard)
        {
            bwCard_ = _bwCard;
        }

        public virtual bool isBtlFx
        {
            get {
                return (0 <= btlFxID_);
            }
        }

        public bool isReqUseSkill
        {
            set{ isReqUseSkill_ = value; }
            get{ return isReqUseSkill_; }
        }


        /// <summary>
        /// カードを押したときの処理
        /// </summary>
        /// <param name="_e"></param>
        protected virtual void onClickFunc(EventBase _e){}

        /// <summary>
        /// ステップ管理用アップデート
        /// </summary>
        public void Update()
        {
            if (bwCard_ == null) return;

            // Checked every frame before the switch, so a dead card stays in END; ResurrectionFx
            // is what sets STAY again.
            if ( bwCard_.isDead ) step_.step = (int)STEP.END;

            switch ((STEP)step_.step)
            {
                case STEP.INIT:         UpdateInit();           break;  // 初期化待ち
                case STEP.STAY:         UpdateStay();           break;  // 待つ
                case STEP.ATTACK_WAIT:  UpdateAttackWait();     break;  // 攻撃待ち
                case STEP.ATTACK:       UpdateAttack();         break;  // 攻撃開始
                case STEP.SKILL_WAIT:   UpdateSkillWait();      break;  // スキル待ち
                case STEP.SKILL:        UpdateSkill();          break;  // スキル開始
                case STEP.END:          UpdateEnd();            break;  // 終了
            }

            UpdateFx();

            // Once the battle-start effect has ended, the ID drops back to -1.
            if( isBtlFx && BattleEffectManager.IsEffect(btlFxID_) == false )btlFxID_ = -1;
        }

        // 初期化
        protected virtual void UpdateInit() 
        {
            step_.step = (int)STEP.STAY;
        }

        // 待つ
        protected virtual void UpdateStay()
        {
            bwCard_.buffMng.Update();
            ai_.Update();
        }

        // 攻撃待ち
        protected virtual void UpdateAttackWait() 
        {
            // Moves to ATTACK only while the sub-step is 0.
            if (step_.IsSubStep(0)) {
                step_.step = (int)STEP.ATTACK;
                return;
            }
        }

        // 攻撃開始
        protected virtual void UpdateAttack() { }

        // スキル待ち
        protected virtual void UpdateSkillWait() { }

        // スキル開始
        protected virtual void UpdateSkill() { }
        
        // 終了
        protected virtual void UpdateEnd() { }

        /// <summary>
        /// 各FXのアップデート
        /// </summary>
        protected virtual void UpdateFx() { }

        /// <summary>
        /// やられた時のFX
        /// </summary>
        public virtual void DeadFx()
        {

        }

        /// <summary>
        /// 復活FX
        /// </summary>
        public virtual void ResurrectionFx()
        {
            step_.step = (int)STEP.STAY;

            // Reset goes through the AI, so the card needs one unless its slot type is empty.
            Reset();   //リセットをする

            bwCard.countSkill.isPlay = true;//スキルのカウントを進める

            // Leader and guild cards both re-register their leader skill, if they have one.
            if (bwCard.type == BattleWorkCardBase.CARD_TYPE.TYPE_LEADER )
            {
                if (leaderSkill != null)
                {
                    leaderSkill.Regist(true);
                }
            }

            else if (bwCard.type == BattleWorkCardBase.CARD_TYPE.TYPE_GUILD )
            {
                if (leaderSkill != null)
                {
                    leaderSkill.Regist(true);
                }
            }

            uiCard.FxResurrection();
            uiCard_.InitSpGaugeColor((AttrType.ID)bwCard_.attr);

            if (bwCard.countSkill.isCanUse)
            {
                // When the revived card's skill count is already ready, the full-SP animation flag
                // is cleared before FxFullSp runs.
                uiCard.isShowSpFullAnim = false;
                uiCard.FxFullSp();
            }
        }

        /// <summary>
        /// ダメージを受けた時のFX
        /// </summary>
        public virtual void FxDamage()
        {
        }

        /// <summary>
        /// SP計算関数
        /// </summary>
        public void CalcSkillPoint( float _sp )
        {
            // Example with cntMax 100: cntNow 90 plus 15 gives 105, clamped to 100; cntNow 10
            // minus 15 gives -5, raised to 0. UpdateState then refreshes the count's state.
            bwCard_.countSkill.cntNow += _sp;
            if (bwCard_.countSkill.cntNow > bwCard_.countSkill.cntMax)
            {
                bwCard_.countSkill.cntNow = bwCard_.countSkill.cntMax;
            }
            else if (bwCard_.countSkill.cntNow < 0)
            {
                bwCard_.countSkill.cntNow = 0;
            }
            bwCard.countSkill.UpdateState();
        }


        /// <summary>
        /// SPの計算を実行できるかどうか
        /// </summary>
        /// <returns>The skill point.</returns>
        /// <param name="_sp">Sp.</param>
        public bool IsCalcSkillPoint( float _sp )
        {
            // Same sum as CalcSkillPoint without changing anything: 90 plus 15 against a maximum
            // of 100 gives false, while 90 plus 10 lands on 100 and gives true.
            float sp = bwCard_.countSkill.cntNow + _sp;

            if( sp > bwCard_.countSkill.cntMax ){
                return false;
            }
            else if(sp < 0){
                return false;
            }
            return true;
        }

        /// <summary>
        /// カードのデータゲッター
        /// </summary>
        /// <returns></returns>
        public BattleWorkCardBase bwCard
        {
            get { return bwCard_; }
            set { bwCard_ = value; }
        }

        /// <summary>
        /// バトルの番号ゲッター
        /// </summary>
        /// <returns></returns>
        public int idx
        {
            get { return idx_; }
            set { idx_ = value; }
        }

        public Step step
        {
            get { return step_; }
        }

        public UIBattleCard_Base uiCard
        {
            get { return uiCard_; }
        }

        public BatEff_ActSkillBase actionSkill
        {
            // These read through ai_, which stays null for empty enemy slots, so they throw there.
            get { return ai_.actionSkill; }
        }

        public BatEff_ActLeaderSkillBase leaderSkill
        {
            get { return ai_.leaderSkill; }
        }

        public AI_Base ai{
            get { return ai_; }
        }
    }
}	// Sollanex
