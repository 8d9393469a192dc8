/*
 * Displays one battle card and runs its visual effects. Setup builds the card sprite under the
 * locCard_ locator and links the HP, speed and skill gauges to battle data through GaugeTransfer.
 * The public Fx* methods set flags, timers and animations, and Update then reads them every frame:
 * it adds the attack and damage offsets to the card's local position, calls the virtual UpdatePos
 * and FxDieUpdate hooks, and moves each effect in listEff_ onto the card. isFxPlaying combines the
 * effect flags and the gauge transfers into one busy flag that callers can wait on. LocalToGlobal
 * and GlobalToLocal work as a pair: the first saves the parent panel's depth and raises it, and
 * the second restores the saved value.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sollanex
{
    public class UIBattleCard_Base : UIBtnBase
    {
        // @@@ ANIM FX param @@@
        protected const float FX_ATK_FRAME = 0.5f;    // カード攻撃演出フレーム
        protected const float FX_ATK_RANGE_Y = 20.0f; // カード攻撃演出時のＹ座標変位
        protected const float FX_ATK_OMEN_TIME = 0.5f;  // カード攻撃の予兆時間
        /// <summary>
        /// Battle data for this card. DisableFullSp and FxAriaSkill read it without a null check,
        /// so it must be set before either runs.
        /// </summary>
        protected BattleWorkCardBase bwcb_;
        protected CardSprite cardSp_;
        protected GameObject locCard_;
        protected GameObject locCardFx_;

        protected GameObject goGaugeHp_;
        protected GameObject goGaugeHpFx_;
        protected GameObject goGaugeHpRoot_;
        protected GameObject goLabelHP_;

        protected GameObject goGaugeSpd_;
        protected GameObject goGaugeSpdFx_;

        protected GameObject goGaugeSkill_;
        protected GameObject goGaugeSkillFull_;
        protected GameObject goGaugeSkillFullAnim_;
        protected GameObject goGaugeSkillFullBg_;
        protected GameObject goLightBg_;
        protected UISprite spGauge_;
        protected bool isShowSpFullAnim_ = false;

        protected GaugeTransfer gtHP_;
        protected GaugeTransfer gtHPFx_;
        protected GaugeTransfer gtSpd_;
        protected GaugeTransfer gtSkill_;

        /// <summary>
        /// Stays -1 until CreateCard_ has added a card sprite.
        /// </summary>
        protected int idx_ = -1;
        /// <summary>
        /// Total displacement for the current frame. UpdateFx resets it to zero, then adds the
        /// attack and damage offsets to it.
        /// </summary>
        protected Vector2 fxOfsAtk_ = Vector2.zero;
        /// <summary>
        /// Direction given to FxDamage. Zero selects the plain shake; any other value makes
        /// UpdateFx rotate the shake offset by fxAngDmg_.
        /// </summary>
        protected Vector2 fxRangeDmg_ = Vector2.zero;
        protected Vector2 fxOfsDmg_ = Vector2.zero;

        protected float   fxAlpha_ = 1.0f;
        protected bool    isFxPlaying_Alpha_;
        protected bool    isFxPlaying_Attack_;
        /// <summary>
        /// Seconds left in the attack effect. UpdateFx subtracts Time.deltaTime from it.
        /// </summary>
        protected float   fxAtkFrame_;
        protected float   fxRangeAtk_;
        protected bool    isFxPlaying_Damage_;
        /// <summary>
        /// Angle in radians, computed in FxDamage from fxRangeDmg_.
        /// </summary>
        protected float   fxAngDmg_;
        protected EffectUA animDmg_;
        protected bool    isFxPlaying_Die_;

        protected UIPlayTween uiPlayTWSpdFx_;
        protected bool isUIPlayTWSpdFx_;
        protected UIPlayTween uiPlayTWSkillFx_;
        protected bool isUIPlayTWSkillFx_;

        /// <summary>
        /// Parent panel depth saved by LocalToGlobal, for GlobalToLocal to restore.
        /// </summary>
        protected int fadeDepth_;
        protected bool isLocalToGlobal_;
        protected bool isShowAppeAnim_;
        protected float appeAnimDelayTime_;

        protected Animation appeAnim_;
        protected Transform transAppeAnim_;
        protected bool isAppeAnimEnable_;

        /// <summary>
        /// Effects that follow the card every frame. FxDie and FxFlee mark them for destruction and
        /// empty the list.
        /// </summary>
        protected List<EffectBase> listEff_;

        protected enum STEP {
            NOP = 0,
            INIT,
            RUN,
        };

        protected override void Awake()
        {
            // Created here so that UpdateFx, FxDie and FxFlee can loop over it without a null
            // check. A subclass that overrides Awake must keep this call.
            listEff_ = new List<EffectBase>();
        }

        /// <summary>
        /// Returns without changing anything when the card is null, of TYPE_NULL, or when no
        /// locator is set. Otherwise it removes any existing sprite first, so only one card sprite
        /// ever sits under locCard_.
        /// </summary>
        protected void CreateCard_(int _idx, CardWork _cw)
        {
	        //CARD_TYPE_NULLのカードは対象外
            if (_cw == null)
            {
	            return;	
            }
            if (_cw.cardType == CardWork.CARD_TYPE.TYPE_NULL)
            {
	            return;
            }
            //表示位置を受け取っていなかったら対象外
            if( null == locCard_ ){
                return;	
            }
            //すでにカードがあったら削除
            DestroyCard();

            GameObject goCard = new GameObject();
            goCard.layer = LayerName.UI;
            goCard.transform.parent = locCard_.transform;
            goCard.transform.IdentityLocalSRT();

            CardSprite cardSp = goCard.AddComponent<CardSprite>();
            if( null == cardSp ){
                return;	
            }
            cardSp.CreateBundle(_cw);
            // idx_ changes only once the sprite component exists; an early return leaves the
            // previous index.
            this.idx_ = _idx; //表示中のカード番号を保持
            
            this.cardSp_ = cardSp;
            fxAlpha_ = 1.0f;

            //アルファ用の演出を作成しておく
            animDmg_ = EffectManager.CreateEffect(CardBattle.uiBtl.goPanel41.transform,"UA_TRANS_CARD_DMG") as EffectUA;

            // The damage-shake effect is created under goPanel41 and then passed to
            // EffectManager.Remove. The instance is still held in animDmg_, which FxDamage plays
            // and UpdateFx checks through isEnd.
            EffectManager.Remove(animDmg_);
        }

        /// <summary>
        /// カード削除
        /// </summary>
        public void DestroyCard()
        {
            // Does nothing when no card exists, so it is safe to call before every rebuild.
            if (null == cardSp_)
            {
	        return;
            }
            // The sprite is detached first because Object.Destroy only takes effect at the end of
            // the frame. Until then the old sprite would otherwise stay a child of the locator.
            cardSp_.transform.parent = null;
            Object.Destroy(cardSp_.gameObject);
            cardSp_ = null;
        }

        // @@@ UI @@@

        public GameObject locCard
        {
            get { return locCard_; }
        }

        public GameObject locCardFx
        {
            get { return locCardFx_; }
        }

        public CardSprite cardSP
        {
            get { return cardSp_; }
        }

        public GameObject goGaugeHpRoot
        {
            get { return goGaugeHpRoot_; }
        }

        // カード戦闘部データ
        public BattleWorkCardBase bwcb
        {
            get { return bwcb_; }
        }

        //アニメーション関係
        public bool isFxPlaying_Alpha
        {
            get { return isFxPlaying_Alpha_; }
        }

        public bool isFxPlaying_Attack
        {
            get { return isFxPlaying_Attack_; }
        }

        public bool isFxPlaying_Damage
        {
            get { return isFxPlaying_Damage_; }
        }

        public bool isFxPlaying_Die
        {
            get { return isFxPlaying_Die_; }
        }

        public bool isFxPlaying
        {
            get
            {
                // The die flag is not included. Each gauge counts as idle when SetGauge left it
                // null.
                bool flg = false;

                flg |= isFxPlaying_Alpha;
                flg |= isFxPlaying_Attack;
                flg |= isFxPlaying_Damage;

                flg |= (null != gtHP_ ? gtHP_.isTrans : false);
                flg |= (null != gtHPFx_ ? gtHPFx_.isTrans : false);
                flg |= (null != gtSpd_ ? gtSpd_.isTrans : false);
                flg |= (null != gtSkill_ ? gtSkill_.isTrans : false);

                return flg;
            }
        }
        
        /// <summary>
        /// 戦闘オートモード扱いゲージマックス状態
        /// </summary>
        public virtual bool isClickSkillBtn
        {
            get { return false; }
            set {}
        }

        public bool isShowSpFullAnim {
            set { isShowSpFullAnim_ = value; }
        }

        /// <summary>
        /// UI初期設定関係
        /// </summary>

        protected void SetGaugeHP(BattleWorkCardBase _bwc)
        {
            // HP uses two gauges bound to the same dispHp/hpMax fields. Only the effect gauge gets
            // the HP label, and only the main gauge flashes.
            gtHP_ = SetGauge<int>(goGaugeHp_, _bwc, "dispHp", "hpMax", true);
            gtHPFx_ = SetGauge<int>(goGaugeHpFx_, goLabelHP_, _bwc, "dispHp", "hpMax", false);
        }

        protected void SetGaugeSpd(BattleWorkCardBase _bwc)
        {
            // The speed and skill gauges bind to counter sub-objects through their cntNow and
            // cntMax fields, with float values.
            gtSpd_ = SetGauge<float>(goGaugeSpd_, _bwc.countAction, "cntNow", "cntMax",true);
        }

        protected void SetGaugeSkill(BattleWorkCardBase _bwc)
        {
            gtSkill_ = SetGauge<float>(goGaugeSkill_, _bwc.countSkill, "cntNow", "cntMax", true);
        }

        GaugeTransfer SetGauge<T>(GameObject _go, object _obj, string _bwcNameNow, string _bwcNameMax, bool _isFlash)
        {
            return SetGauge<T>(_go, null, _obj, _bwcNameNow, _bwcNameMax, _isFlash);
        }

        /// <summary>
        /// Returns null when goGaugeHp_ is unset, when _obj is null, or when _go has no
        /// UIProgressBar. Otherwise it reuses a GaugeTransfer found in _go's children, or adds one
        /// to _go, and links it to the named members.
        /// </summary>
        GaugeTransfer SetGauge<T>(GameObject _go, GameObject _goL, object _obj, string _bwcNameNow, string _bwcNameMax, bool _isFlash)
        {
            //そもそも、ゲージがなかったら設定しない
            if ( null == goGaugeHp_ ){
                return null;
            }

            //生成済みBWCBが渡されていなかった時は何もしない
            if (null == _obj)
            {
                return null;
            }

            UIProgressBar uiProgBar = _go.transform.SafeGetComponentInChildren<UIProgressBar>();
            if( null == uiProgBar ){
                return null;
            }

            UILabel uiLabel = null != _goL ? _goL.transform.SafeGetComponentInChildren<UILabel>() : null;

            GaugeTransfer gaugeTrans = _go.transform.SafeGetComponentInChildren<GaugeTransfer>();
            if( null == gaugeTrans ){
                gaugeTrans = _go.AddComponent<GaugeTransfer>();
            }
            // Members are linked by string name, so renaming a field on the battle data will not
            // raise a compile error here.
            gaugeTrans.PropertyLinker<T>(_obj, _bwcNameNow, _bwcNameMax, uiProgBar, uiLabel, false, false);
            gaugeTrans.isFlash = _isFlash;

            return gaugeTrans;
        }

        /// <summary>
        /// 演出アニメーション制御
        /// </summary>
        // MonoBehaviour virtual function.
        protected override void Update()
        {
            // base.Update runs inside UpdateFx, so an override of UpdateFx must call base.UpdateFx
            // or the button base update stops.
            UpdateFx();
        }

        protected virtual void UpdateFx()
        {
            base.Update();

            //カード演出更新
            fxOfsAtk_ = Vector2.zero;

            //攻撃開始
            if (isFxPlaying_Attack)
            {
                // The card is held raised by fxRangeAtk_ until the timer runs out. With the
                // defaults it sits 20 units up for 0.5 s, and the offset drops back to zero on the
                // first frame after the flag clears.
                fxAtkFrame_ -= Time.deltaTime;
                fxOfsAtk_.y = fxRangeAtk_;
                if (0.0 >= fxAtkFrame_)
                {
                    //演出終了
                    isFxPlaying_Attack_ = false;
                    fxAtkFrame_ = 0.0f;
                }
            }

            //被弾
            if (isFxPlaying_Damage)
            {
                //ダメージアニメによる座標変更
                Vector3 ofs = animDmg_.anim.transform.localPosition;

                //X,Y方向に移動位置を変更
                float x = ofs.x;
                float y = ofs.y;
                // With a direction set, the animation's local offset is turned by fxAngDmg_. With
                // a zero direction it is used as it is.
                if (fxRangeDmg_ != Vector2.zero)
                {
                    x = ofs.x * Mathf.Cos(fxAngDmg_) - ofs.y * Mathf.Sin(fxAngDmg_);
                    y = ofs.x * Mathf.Sin(fxAngDmg_) - ofs.y * Mathf.Cos(fxAngDmg_);
                }
                fxOfsAtk_.x += x;
                fxOfsAtk_.y += y;

                // The offset is still applied on the frame the animation reports its end; only
                // later frames lose it.
                if (animDmg_.isEnd)
                {
                    isFxPlaying_Damage_ = false;
                }
            }

            if (isFxPlaying_Die)
            {
                FxDieUpdate();
            }

            // Runs after the offsets are computed and before they are written, so overrides can
            // adjust fxOfsAtk_.
            UpdatePos();

            //Fxによる演出
            this.transform.SetLocalPositionX(0.0f + fxOfsAtk_.x);
            // The offsets are absolute, so the card's rest position is its parent's origin. Z is
            // left unchanged.
            this.transform.SetLocalPositionY(0.0f + fxOfsAtk_.y);

            // Effectの描画位置を更新
            foreach(EffectBase effect in listEff_)
            {
                // Effects are moved to the card's world position every frame, so they follow the
                // attack and shake offsets too.
                effect.transform.position = transform.position;
            }
        }

        public virtual void UpdatePos()
        {
        }

        protected virtual void FxDieUpdate()
        {
        }

        /// <summary>
        /// 位置情報を元から補正する
        /// </summary>
        protected void ResetTrans()
        {
            //Fxによる演出
            this.transform.SetLocalPositionX(0.0f);
            // Changes no effect flags. An effect that is still running moves the card again on the
            // next UpdateFx.
            this.transform.SetLocalPositionY(0.0f);
        }

        /// <summary>
        /// 透明度演出
        /// </summary>
        /// <param name="_target"></param>
        /// <param name="_to"></param>
        /// <param name="_from"></param>
        /// <param name="_duration"></param>
        public void FxAlpha(GameObject _target, float _to, float _from, float _delay, float _duration)
        {
        }

        void OnFinishedFxAlpha()
        {
            isFxPlaying_Alpha_ = false;
        }

        /// <summary>
        /// 攻撃演出
        /// </summary>
        public virtual void FxAttack()
        {
            // Default: raise the card 20 units for 0.5 seconds.
            FxAttack(FX_ATK_RANGE_Y, FX_ATK_FRAME);
        }

        public void FxAttack(float _rangeY, float _frame)
        {
            fxOfsAtk_ = Vector2.zero;
            fxRangeAtk_ = _rangeY;
            fxOfsAtk_.y = _rangeY;
            fxAtkFrame_ = _frame;
            // Calling again while the effect is running restarts the timer.
            isFxPlaying_Attack_ = true;
        }

        /// <summary>
        /// 被弾演出
        /// </summary>
        public virtual void FxDamage()
        {
            // A zero range plays trans_shake_01 with no rotation.
            FxDamage(0.0f,0.0f);
        }

        public void FxDamage(float _rangeX, float _rangeY)
        {
            fxOfsDmg_ = Vector2.zero;
            fxRangeDmg_ = new Vector2(_rangeX,_rangeY);
            isFxPlaying_Damage_ = true;

            if (fxRangeDmg_ == Vector2.zero)
            {
	            // animDmg_ comes from CreateCard_, so a card must have been created before any
	            // damage effect.
	            animDmg_.Play("trans_shake_01");
            }
            else
            {
                //角度計算
                fxAngDmg_ = Vector3.Angle(fxRangeDmg_.normalized, Vector3.right);
                if (fxRangeDmg_.y < 0.0f)
                {
                    fxAngDmg_ *= -1.0f;
                }
                //angleはdegree なのでradianへ
                fxAngDmg_ *= Mathf.Deg2Rad;

	            animDmg_.Play("trans_shake_02");
            }
        }

        /// <summary>
        /// 死亡演出
        /// </summary>
        /// <param name="_rate"></param>
        public virtual void FxDie(float _rate)
        {
            // Stopping these flags here means the next UpdateFx adds no attack or damage offset.
            // The die flag itself is not set in this method.
            isFxPlaying_Attack_ = false;
            isFxPlaying_Damage_ = false;

            if (spGauge_ != null)
            {
                spGauge_.color = Color.gray;
            }
            if (goGaugeSkillFull_ != null)
            {
                goGaugeSkillFull_.SetActive(false);
            }
            if (goGaugeSkillFullAnim_ != null)
            {
                goGaugeSkillFullAnim_.SetActive(false);
            }
            if (goGaugeSkillFullBg_ != null)
            {
                goGaugeSkillFullBg_.SetActive(false);
            }
            if (goLightBg_ != null)
            {
                goLightBg_.SetActive(false);
            }

            // 残っているエフェクトがあれば削除
            foreach(EffectBase effect in listEff_)
            {
                effect.isDestroy = true;
            }
            // Cleared after marking, so UpdateFx stops moving effects that are about to be
            // destroyed.
            listEff_.Clear();
        }

        /// <summary>
        /// 復活演出
        /// </summary>
        public virtual void FxResurrection()
        {
            // 光フレーム展開
            if (goGaugeSkillFullBg_ != null)
            {
                goGaugeSkillFullBg_.SetActive(true);
            }

            if (goLightBg_ != null)
            {
                goLightBg_.SetActive(true);
                // The light frame is shown with its child animations stopped.
                SolviVik.AnimUtil.StopAnimChildren(goLightBg_);
            }
        }

        /// <summary>
        /// ゲージ速度演出
        /// </summary>
        public virtual void FxGaugeSpd()
        {
            if (null == uiPlayTWSpdFx_)
            {
                // Does nothing when no speed tween was assigned.
                return;
            }

            uiPlayTWSpdFx_.gameObject.SetActive(true);
            // Registered as one-shot, so the callback removes itself after firing and is added
            // again on each call.
            EventDelegate.Add(uiPlayTWSpdFx_.onFinished, TweenOnFinishedFxGaugeSpd, true);
            // The tween is configured again on every call, just before Play.
            uiPlayTWSpdFx_.trigger = AnimationOrTween.Trigger.OnActivateTrue;
            uiPlayTWSpdFx_.includeChildren = true;
            uiPlayTWSpdFx_.tweenGroup = 0;
            uiPlayTWSpdFx_.Play(true);
            isUIPlayTWSpdFx_ = true;
        }

        protected virtual void TweenOnFinishedFxGaugeSpd()
        {
            uiPlayTWSpdFx_.gameObject.SetActive(false);
            isUIPlayTWSpdFx_ = false;
        }



        /// <summary>
        /// SPエフェクト
        /// </summary>
        public virtual void FxFullSp()
        {
            // Guard so the full-SP animation starts only once. DisableFullSp and FxGaugeSkill
            // clear the flag so it can play again.
            if( isShowSpFullAnim_ ){
                return;
            }

            isShowSpFullAnim_ = true;

            if ( spGauge_ != null) {
                spGauge_.color = Color.white;
            }
            if (goGaugeSkillFullAnim_ != null)
            {
                goGaugeSkillFullAnim_.SetActive(true);
            }
            SolviVik.AnimUtil.PlayAnimChildren(this.gameObject, "PH_battle_player_card_03");
        }

        public void DisableFullSp()
        {
            // Opponent cards, and cards whose skill counter rate is still 1.0 or more, keep the
            // full state. Only other cards go back to the attribute color with the animation
            // hidden.
            if ((int)bwcb_.type == (int)UnitType.ID.OPPONENT)
            {
                return;
            }

            if (bwcb_.countSkill.cntRate >= 1.0f)
            {
                return;
            }

            isShowSpFullAnim_ = false;

            InitSpGaugeColor((AttrType.ID)bwcb_.attr);

            if (goGaugeSkillFullAnim_ != null)
            {
                goGaugeSkillFullAnim_.SetActive(false);
            }
        }


        /// <summary>
        /// 族スキル演出
        /// </summary>
        public virtual void FxAriaSkill()
        {
            if (goGaugeSkillFullBg_ != null)
            {
                if (!goGaugeSkillFullBg_.activeSelf) 
                {
                    goGaugeSkillFullBg_.SetActive(true);
                }
            }

            if (goGaugeSkillFullAnim_ != null)
            {
                goGaugeSkillFullAnim_.SetActive(false);
            }

            if (spGauge_ != null)
            {
                spGauge_.alpha = 1.0f;
            }

            //光背景色
            if( (bool)spGauge_){
                 // The Color constructor sets alpha to 1. The (bool) cast is Unity's object check,
                 // so a destroyed sprite counts as false.
                 spGauge_.color = new Color(248.0f/255.0f, 145.0f/255.0f, 16.0f/255.0f);
            }
            if( (bool)goLightBg_){
                goLightBg_.SetActive(true);
            }

            
            SolviVik.AnimUtil.PlayAnimChildren(this.gameObject, "PH_battle_player_card_01");

			// CUT-IN : エリアカード演出
			EffectBase effect = EffectManager.CreateEffect(locCardFx.transform,"UA_EFFECT_ID_CUT_IN",CardBattle.uiBtl.goPanel41.transform);
			// The cut-in is created under locCardFx and goPanel41, and its scale is doubled.
			effect.transform.localScale *= 2.0f;

            // エリアカードイラスト作成
            CardParamData param = bwcb_.cardWork.GetCardParam();
            // The card's atlas prefab is loaded and applied to both card_dummy and card_dummy_02.
            // There are no null checks, so the prefab and both children must exist.
            GameObject goSpImgPrefab = SolviVik.ResourceManager.GetResData(CardSpriteBase.CARD_GRAPHIC_PATH + param.cardImgFileM + ".prefab").res as GameObject;
            Transform goSpImg = effect.transform.SafeFindChildren("card_dummy");
            UISprite spSpImg = goSpImg.GetComponent<UISprite>();
            spSpImg.atlas = goSpImgPrefab.GetComponent<UIAtlas>();
            spSpImg.spriteName = param.cardImgName;
            // 透過カードに対応
            goSpImg = effect.transform.SafeFindChildren("card_dummy_02");
            spSpImg = goSpImg.GetComponent<UISprite>();
            spSpImg.atlas = goSpImgPrefab.GetComponent<UIAtlas>();
            spSpImg.spriteName = param.cardImgName;

			// エフェクトSE再生
			GameSound.PlaySE(SoundID.ID.SE_D_CHARGE);
			GameSound.PlaySE(SoundID.ID.SE_SKILL_01);
        }

        /// <summary>
        /// 族スキル演出
        /// </summary>
        public virtual void FxGaugeSkill(bool _isPlay)
        {
            // Clears the full flag so FxFullSp can show the animation again.
            isShowSpFullAnim_ = false;

            if (goGaugeSkillFullBg_ != null)
            {
                goGaugeSkillFullBg_.SetActive(false);
            }
            
            if( (bool)goLightBg_){
                goLightBg_.SetActive(false);
            }       

			// エフェクトSE再生
			GameSound.PlaySE(SoundID.ID.SE_SKILL_03);
        }

        /// <summary>
        /// スキル演出
        /// </summary>
        public void FxSkill()
        {
            if (goGaugeSkillFull_ != null)
            {
                // The skill animation plays only when the full-gauge object exists.
                goGaugeSkillFull_.SetActive(true);

                SolviVik.AnimUtil.PlayAnimChildren(this.gameObject, "PH_battle_player_card_02");
            }
        }

        public virtual void FxFlee()
        {
            if( null != goGaugeSkillFull_ ){
                goGaugeSkillFull_.SetActive(false);
            }

            // 残っているエフェクトがあれば削除
            foreach(EffectBase effect in listEff_)
            {
                effect.isDestroy = true;
            }
            listEff_.Clear();
        }

        public void InitSpGaugeColor(AttrType.ID _attr)
        {
            if (spGauge_ == null)
            {
                return;
            }

            //Sp属性色は属性テーブル値
            spGauge_.color = CardDataManager.GetAttrColor(_attr);
        }

        /// <summary>
        /// カード最前面表示
        /// </summary>
        public void LocalToGlobal()
        {
            // The guard keeps a second call from overwriting the saved depth. Example: with fader
            // depth 50, the parent panel moves to 51. If the parent has no UIPanel, the flag stays
            // false.
            if (isLocalToGlobal_)
            {
                return;
            }

            float nextFadeDepth = CardBattle.uiBtl.uiFader.faderDepth;

            UIPanel up = transform.parent.GetComponent<UIPanel>();
            if (up != null)
            {
                fadeDepth_ = up.depth;
                up.depth = (int)nextFadeDepth + 1;
                isLocalToGlobal_ = true;
            }
        }

        /// <summary>
        /// カード最前面表示解除
        /// </summary>
        public void GlobalToLocal()
        {
            if (!isLocalToGlobal_)
            {
                return;
            }

            // Restores the saved depth only when LocalToGlobal actually raised it.
            UIPanel up = transform.parent.GetComponent<UIPanel>();
            if (up != null)
            {
                up.depth = fadeDepth_;
                isLocalToGlobal_ = false;
            }
        }

        protected override void CreateUI()
        {
            // Stops every child animation so the card starts in its idle pose.
            SolviVik.AnimUtil.StopAnimChildren(gameObject);
        }

        public void FlashTransGaugeHP()
        {
            // Needs SetGaugeHP to have produced both transfers, or this throws.
            gtHP_.FlashTransGauge();
            gtHPFx_.FlashTransGauge();
        }

        public int idx
        {
            get { return idx_; }
        }

        public bool isAppeAnimEnd
        {
            // Returns false when no appear animation is assigned.
            get { return appeAnim_ != null ? !appeAnim_.isPlaying : false; }
        }

        public bool isAppeAnimEnable
        {
            set { isAppeAnimEnable_ = value; }
        }
    }
}
