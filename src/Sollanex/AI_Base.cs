/*
 * Holds the battle AI state that every card AI subclass builds on. It runs a small step machine
 * that Update advances through STAY, ATTACK_WAIT and SKILL_WAIT, and it keeps the attack and skill
 * actions and the casting range effects. Set must run first, because bwCard and uiCard read
 * through the bound card. Attack registers the attack action and waits in ATTACK_WAIT until
 * BattleEffectManager stops reporting it. AriaSkill starts a cast and moves to SKILL_WAIT, where
 * each subclass decides when the skill fires. Reset, EndAriaEffect and Die release the range
 * effects that AriaSkill built.
 */
using System.Collections.Generic;
using SolviVik;
using UnityEngine;

namespace Sollanex
{
    public class AI_Base
    {
        /// <summary>
        /// The AI's own step machine, holding AI_Base.STEP values; it is separate from the step of
        /// the BattleCardBase that owns this AI.
        /// </summary>
        protected Step step_ = new Step();
        protected int actionCnt_ = 0;                          // 現在の行動回数
        protected int actionMaxCnt_ = 1;                       // 1ターン辺りの最大行動回数
        protected BattleCardBase myCardObj_ = null;            // 自分のキャラ情報
        protected BatEff_Act actionAtk_ = null;                // 攻撃アクション
        protected BatEff_ActSkillBase actionSkill_ = null;     // スキル発動アクション
        protected BatEff_ActLeaderSkillBase leaderSkill_ = null;       // リーダーアクション
        protected bool canSkill_ = true;                    // スキルの使用禁止フラグ
        protected List<EffectUA> listAriaEffect_ = null;    // 詠唱エフェクト情報
        protected bool isInitAriaEff_ = false;              // 詠唱エフェクトの初期化済みフラグ

        /// <summary>
        /// Tuning data read by subclasses: the flee AIs use param entries 0 to 3 and the skill AIs
        /// use skillID.
        /// </summary>
        public EnemyAIParam param { get; set; }

        public enum STEP
        {
            NOP,
            STAY,
            ATTACK,
            ATTACK_WAIT,
            SKILL,
            SKILL_WAIT,
        }

        /// <summary>
        /// ステップ情報取得
        /// </summary>
        public Step step
        {
            get { return step_; }
        }

        public AI_Base()
        {
            param = new EnemyAIParam();
        }

        /// <summary>
        /// データの初期化
        /// </summary>
        public virtual void Init()
        {
            // Every subclass Init shown calls this first, so each AI starts in STAY before its
            // counts and actions are set.
            step_.step = (int)AI_Base.STEP.STAY;
        }

        /// <summary>
        /// データの初期化
        /// </summary>
        public virtual void Reset()
        {
            // Cancels any cast in progress and restores the idle look: gauge effect off, gauge
            // colour back to the attribute colour, range effects closed, aria on the skill count
            // cancelled, then back to STAY.
            uiCard.FxGaugeSkill(false);
            uiCard.InitSpGaugeColor((AttrType.ID)bwCard.attr);
            EndAriaEffect();                                //  エフェクト全消し
            bwCard.countSkill.CancelAria();                 //  カウントのリセット
            step_.step = (int)AI_Base.STEP.STAY;
        }

        /// <summary>
        /// ステップ管理用アップデート
        /// </summary>
        public virtual void Update()
        {
            // NOP, ATTACK and SKILL have no case, so an AI left in one of them does nothing here
            // until something else changes its step.
            switch ((STEP)step_.step)
            {
                case STEP.STAY:         UpdateStay();               break;  //  待つ
                case STEP.ATTACK_WAIT:  UpdateAttackWait();         break;  //  攻撃待ち
                case STEP.SKILL_WAIT:
                    UpdateSkillWait();
                    // Called on every SKILL_WAIT update because the range effects may not have
                    // their animation yet when AriaSkill creates them; InitAriaEffect retries
                    // until one does.
                    InitAriaEffect();
                    break;  // スキル待ち
            }
        }
        /// <summary>
        /// ステップ : 待つ
        /// </summary>
        public virtual void UpdateStay()
        {
        }
        /// <summary>
        /// ステップ : 行動
        /// </summary>
        public virtual void Attack()
        {
            // The attack count is consumed before the action is registered, and the move to
            // ATTACK_WAIT makes Update poll UpdateAttackWait until the effect ends.
            bwCard.countAction.Use();
            uiCard.FxGaugeSpd();
            actionAtk_.Regist(CardBattle.isRunEffect);
            step_.step = (int)STEP.ATTACK_WAIT;
        }
        /// <summary>
        /// 行動可能かチェック 
        /// </summary>
        /// <returns></returns>
        public virtual bool CanAttack()
        {
            return true;
        }
        /// <summary>
        /// ステップ : アリア
        /// </summary>
        public virtual void AriaSkill()
        {
            // The cast is refused, with no state change, when the skill count is not ready, a cast
            // is already waiting or running, or the card is dead.
            if ( bwCard.countSkill.isCanUse == false ||
                 step_.IsStep((int)STEP.SKILL_WAIT) ||
                 step_.IsStep((int)STEP.SKILL) ||
                 bwCard.isDead ) return;

            bwCard.countSkill.Aria();                                                  // スキルカウントを詠唱状態に設定

            uiCard.FxAriaSkill();                                                      // スキルボタンを点滅

            isInitAriaEff_ = false;

            // Range effects are built only when the aria lasts some time, a skill action exists
            // and it targets the opposing side; otherwise listAriaEffect_ keeps whatever list an
            // earlier cast left.
            if (bwCard.countSkill.ariaTime > 0 && actionSkill_ != null &&
                actionSkill_.param.group == TargetType.ID.THEM)
            {
                List<BattleWorkCardBase> listTarget = actionSkill_.GetTargetOmen();     //  対象のキャラクター情報
                actionSkill_.SetTargetPostion(listTarget);

                listAriaEffect_ = new List<EffectUA>();

                foreach (BattleWorkCardBase target in listTarget)                      //  複数の敵を攻撃する場合
                {
                    UIBattleCard_Base targetCard = CardBattle.cardMng.GetCard(target).uiCard;

                    EffectUA effectObj = EffectManager.CreateEffect(targetCard.locCardFx.transform,
                                                                    "UA_EFFECT_ID_ATK_RANGE",
                                                                    CardBattle.uiBtl.goPanel55.transform) as EffectUA;

                    effectObj.transform.position = targetCard.transform.parent.position;         //  バトルのカードの座標に合わせる

                    if( bwCard.isEnemy == true ){
                        // Enemy casts lift each effect 20 local units above the card position as
                        // well as scaling it.
                        effectObj.transform.localPosition = new UnityEngine.Vector3(effectObj.transform.localPosition.x, effectObj.transform.localPosition.y+20, effectObj.transform.localPosition.z);
                        effectObj.transform.localScale *= 1.3f;       // 敵が詠唱エフェクトを出した場合は少し大きくする
                    }

                    // Kept alive for the whole aria; EndAriaEffect turns auto destroy back on and
                    // Die flags it for destruction.
                    effectObj.isAutoDestroy = false;
                    effectObj.Control( bwCard.countSkill, "cntNow", bwCard.countSkill.ariaTime );   //  他に使ってる人がいないので大丈夫

                    listAriaEffect_.Add( effectObj );
                }
            }

            // Set even when no effects were built, so the subclass UpdateSkillWait takes over from
            // the next update.
            step_.step = (int)STEP.SKILL_WAIT;
        }

        /// <summary>
        /// ステップ : 行動時のエフェクト終了待ち
        /// </summary>
        protected virtual void UpdateAttackWait()
        {
            if (!BattleEffectManager.IsEffect(actionAtk_)) step_.step = (int)STEP.STAY;
        }
        /// <summary>
        /// ステップ : スキルエフェクト終了待ち
        /// </summary>
        protected virtual void UpdateSkillWait()
        {
            if (!BattleEffectManager.IsEffect(actionSkill_)) step_.step = (int)STEP.STAY;
        }
        /// <summary>
        /// 詠唱エフェクトの初期化
        /// </summary>
        protected void InitAriaEffect()
        {
            if( listAriaEffect_ == null ) return;
            if (isInitAriaEff_)return;

            Transform trans = null;
            Color color;
            Color bokashi;
            UISprite sprite = null;

            foreach( EffectUA ua in listAriaEffect_ )
            {
                if( ua.anim == null )continue;

                // Marked done only once an effect with an animation is found, so while every
                // effect still lacks one the loop runs again on later calls.
                isInitAriaEff_ = true;

                // Both colours come from the card attribute: the thin one goes on the gauge child
                // and the thick one on the blur child.
                color = CardDataManager.GetAttrAddThinColor((AttrType.ID)bwCard.attr);
                bokashi = CardDataManager.GetAttrAddThickColor((AttrType.ID)bwCard.attr);

                trans = ua.transform.SafeFindChildren("gauge");
                sprite = trans.GetComponent<UISprite>();
                sprite.color = color;

                trans = ua.transform.SafeFindChildren("bokasi");
                sprite = trans.GetComponent<UISprite>();
                sprite.color = bokashi;
            }
        }
        /// <summary>
        /// 詠唱エフェクトの終了処理
        /// </summary>
        protected void EndAriaEffect()
        {
            if( listAriaEffect_ == null ) return;

            foreach (EffectUA ua in listAriaEffect_)
            {
                // An effect without an animation cannot play its closing clip, so it is flagged
                // for destruction at once.
                if (ua.anim == null)
                {
                    ua.isDestroy = true;
                    continue;
                }

                // The others are released from the skill count, set to destroy themselves and play
                // their closing animation.
                ua.ControlOff();
                ua.isAutoDestroy = true;
                ua.anim.Play("card_effect_skillrange_03");
            }
        }
        /// <summary>
        /// カードが倒された時に各処理で共通で行う処理
        /// </summary>
        public void Die()
        {
            // The casting-area effects are removed only when a cast was ever started; the buff
            // clear below always runs.
            if (listAriaEffect_ != null)
            {
                foreach (EffectUA ua in listAriaEffect_)
                {
                    ua.isDestroy = true;
                }
            }

            bwCard.buffMng.Clear();                         // バフ情報をクリア
        }

        /// <summary>
        /// データのセット
        /// </summary>
        /// <param name="_card"></param>
        public void Set(BattleCardBase _card)
        {
            // The card is stored before Init, because bwCard and uiCard, used by every Init
            // override, read through it.
            myCardObj_ = _card;
            Init();
        }


        /// <summary>
        /// スキル使用
        /// </summary>
        /// <returns></returns>
        public void UseSkill()
        {
            // The count is used before the action is registered, so the gauge empties even when
            // paralysis blocks the skill.
            bwCard.countSkill.Use();

            uiCard.FxGaugeSkill(false);
            uiCard.InitSpGaugeColor((AttrType.ID)bwCard.attr);
            if( myCardObj_.bwCard.abnormal[(int)AbnormalType.ID.PARALYSIS] == false )actionSkill_.Regist(CardBattle.isRunEffect);
        }
        /// <summary>
        /// スキルを使って良いかチェック
        /// </summary>
        /// <returns></returns>
        public virtual bool CanUseSkill()
        {
            return canSkill_;
        }

        /// <summary>
        /// スキルをカウントの進みを進行させる
        /// </summary>
        public virtual void ProgressCount() { }

        /// <summary>
        /// 攻撃力からスキル増分用のSPを求める
        /// </summary>
        /// <returns></returns>
        public virtual float GetCalcSpWithAtk()
        {
            // SP from an attack is card speed times the first CALC_WITH_ATK parameter; a speed of
            // 50 with a parameter of 0.2 gives 10.
            return bwCard.spd * BattleDataManager.GetStaticBattleData(StaticParamType.ID.CALC_WITH_ATK).listParam[0];
        }

        /// <summary>
        /// 行動数
        /// </summary>
        protected void AddActCnt()
        {
            // With actionMaxCnt_ at 2, the first call makes actionCnt_ 1 and leaves the limit
            // alone; the second makes it 2, meets the limit and sets actionMaxCnt_ to 0, after
            // which every later call meets the test too.
            actionCnt_++;
            if( actionCnt_ >= actionMaxCnt_ )actionMaxCnt_ = 0;
        }

        /// <summary>
        /// スキルのカウントを進行させるか
        /// </summary>
        /// <returns></returns>
        public virtual bool IsProgressCountSkill()
        {
            return false;
        }

        /// <summary>
        /// Null for AIs whose Init never sets a skill action, such as AI_Enemy, AI_EnemyNoSkill and
        /// AI_EnemyFlee, and whenever the skill lookup fails.
        /// </summary>
        public BatEff_ActSkillBase actionSkill{
            get { return actionSkill_; }
        }

        public BatEff_ActLeaderSkillBase leaderSkill{
            get { return leaderSkill_; }
        }

        public bool canSkill{
            get { return canSkill_; }
            set { canSkill_ = value; }
        }

        /// <summary>
        /// Both accessors read through myCardObj_, so they throw until Set has bound a card.
        /// </summary>
        protected BattleWorkCardBase bwCard{
            get { return myCardObj_.bwCard; }
        }

        protected UIBattleCard_Base uiCard{
            get { return myCardObj_.uiCard; }
        }
    } // AI_Base
}	// Sollanex
