/*
 * Plain attack that damages the chosen enemies and serves as the base for the other skills here.
 * Regist either queues it with BattleEffectManager or only computes results. When queued, Update
 * computes damage, flies an attack locus at each target, then spawns hit effects whose events call
 * AddDmg to register BatEff_Damage children. Subclasses change this behaviour through MineSet,
 * Think, Calc, CreateEffect and AddDmgSubCB.
 */
namespace Sollanex
{
  public class BatEff_ActPhysicalAtk : BatEff_Act {
    protected int pow_;
    protected bool isMagic_;
    /// <summary>
    /// Total calcDamage applied through AddDmg; Reset sets it back to 0.
    /// </summary>
    protected int sumDmg_;
    /// <summary>
    /// False for plain attacks; the passive skills' base sets it.
    /// </summary>
    protected bool isPassive_ = false;
    
    public BatEff_ActPhysicalAtk()
    {
    }
    
    public override int Regist(bool _isRunEff) {
      Reset();
      // Without CardBattle presence, effects are not run, whatever the caller asked.
      if (!CardBattle.IsPresence())
        _isRunEff = false;
      if (_isRunEff)
        return BattleEffectManager.SetEffect(this, BattleEffectManager.PRIORITY.NO_WAIT);
      // No-effect path: damage is calculated with a null result, so result_ keeps no entries, and
      // -1 is returned.
      CalcResult(false);
      return -1;
    }
    
    protected override void Reset() {
      base.Reset();
      sumDmg_ = 0;
    }
    
    public override void Set(CardSkillParamData _param) {
      base.Set(_param);
      // MineSet runs after base.Set so that subclass settings come after the parameters are
      // loaded.
      MineSet();
    }
    
    protected virtual void MineSet() {
      isEnableTargetX_ = true;
    }
    
    public override void CalcResult(bool _isRunEff) {
      Think();
      BattleWorkCardBase target = null;
      result_ = new BattleWorkCalcResult();
      result_.Init();
      result_.Set(myCardObj, BattleWorkCalcResult.ATK_TYPE.NORMAL);
      for (int i = 0; i < listTargetBw_.Count; i++)
      {
        target = listTargetBw_[i];
        CardBattleCalculator.CalcAtkDmg(myCardWork_, target, pow_, isMagic_, _isRunEff ? result_ : null);
      }
    }
    
    public override bool Update() {
      base.Update();
      if (!isRun)
        return isEnd;
      if (step_.IsSubStep(0)) {
        CalcResult(true);
        // With no targets, the skill ends at once and lets the next effect run.
        if (listTargetBw_.Count == 0) {
          canRunNext_ = true;
          step_.step = (int)STEP.END;
          return true;
        }
        for (int i = 0; i < listTargetBw_.Count; i++) {
          myCardObj.uiCard.FxAttack();
          // Locus i is stored on result i, which relies on CalcResult having added one result per
          // target in order.
          result_.listResult[i].locus = CreateAtkLocus<BatEffParts_TargetLocusAtk>(myCardObj, CardBattle.cardMng.GetCard(listTargetBw_[i]), (AttrType.ID) myCardWork_.attr, myCardObj.bwCard.atk);
        }
        step_.subStep = 10;
      }
      if (step_.IsSubStep(10)) {
        // If the battle ends or every target dies, the skill is cut short before any hit effect.
        if (Work.battle.isShowEnd || IsTargetAllDead()) {
          canRunNext_ = true;
          step_.step = (int)STEP.END;
          return true;
        } else if (IsEndAtkLocus()) {
          canRunNext_ = true;
          CreateEffect();
          step_.subStep = 20;
        }
      }
      if (step_.IsSubStep(20) && IsEffAllDestroy())
        step_.subStep = 30;
      if (step_.IsSubStep(30))
        step_.step = (int)STEP.END;
      // This is skipped on the early-return paths above.
      step_.FxIncSubTime();
      return isEnd;
    }
    
    protected virtual void AddDmg(SolviVik.EventBase _e) {
      if (Work.battle.isShowEnd || IsTargetAllDead())
        return;
      object obj = _e.param["hitParam"];
      BattleWorkCalcResult.CalcResult _param = obj as BattleWorkCalcResult.CalcResult;
      // A defender that died in the meantime takes no further damage.
      if (_param.defCardObj.bwCard.isDead)
        return;
      BatEff_Damage damage = new BatEff_Damage();
      damage.Set(myCardWork_, myField_, enemyField_, true);
      damage.Regist(_param);
      sumDmg_ += _param.calcDamage;
      children_.Add(damage);
      if (_param.defCardObj.bwCard.isEnemy)
        GameSound.PlaySE(SoundID.ID.SE_ATTACK);
      else
        GameSound.PlaySE(SoundID.ID.SE_PLAYER_DAMAGE);
      AddDmgSubCB(_e);
    }
    
    protected virtual void AddDmgSubCB(SolviVik.EventBase _e) {
      object obj = _e.param["hitParam"];
      BattleWorkCalcResult.CalcResult result = obj as BattleWorkCalcResult.CalcResult;
      // A skill point drops only for an enemy weak to the attacker's attribute: affinity 1.5 drops
      // one, 1.0 does not.
      if (result.defCardObj.bwCard.isEnemy && result.defCardObj.bwCard.nowCardWork.attrAffinityDef[result.atkCardObj.bwCard.attr] > 1.0)
        DropSkillPointManager.CreateDropSkillPoint(result.defCardObj.uiCard.transform);
    }
    
    protected virtual void CreateEffect() {
      EffectBase effect = null;
      BattleCardBase target = null;
      BattleWorkCalcResult.CalcResult result = null;
      for (int i = 0; i < result_.listResult.Count; i++) {
        result = result_.listResult[i];
        target = result.defCardObj;
        effect = EffectManager.CreateEffect(target.uiCard.locCardFx.transform, "EFFECT_ID_HIT_00", CardBattle.uiBtl.goPanel41.transform);
        effect.AddEvent(new SolviVik.EventBase.EventCB(AddDmg), 0.0f, result);
        listEffObj_.Add(effect);
        // The critical effect has no event, so damage is still applied once per result.
        if (result.hitType == (int)HitType.ID.DMG_CRITICAL) {
          effect = EffectManager.CreateEffect(target.uiCard.locCardFx.transform, "EFFECT_ID_HIT_CRITICAL", CardBattle.uiBtl.goPanel41.transform);
          listEffObj_.Add(effect);
        }
      }
    }
    
    protected virtual void Think() {
      listTargetBw_ = GetTarget();
      pow_ = (int) Calc();
    }
    
    public override System.Collections.Generic.List<BattleWorkCardBase> GetTarget() {
      return GetTargetEnemy(true);
    }
    
    protected override float Calc() {
      // Uses card level, not skill level: 5 + 12 × 1.5 = 23, which is capped to 20.
      int pow = (int) (param_.param[0] + myCardWork_.lv * param_.param[1]);
      if (pow > 20)
        pow = 20;
      return pow;
    }
    
    public bool isPassive {
      get {
        return isPassive_;
      }
    }
  }
}
