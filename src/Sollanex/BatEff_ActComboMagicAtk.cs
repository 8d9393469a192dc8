/*
 * Magic combo attack that picks a fresh enemy one hit at a time, up to param 2 hits, with
 * atkInterval_ seconds between hits. Each pick computes damage into the shared result_ and spawns
 * a hit effect whose sound-time event applies that damage through AddDmg. The combo stops early
 * when no enemy can be picked, then waits for every effect to be destroyed. listTargetBw_ and
 * result_.listResult grow together, and each effect indexes both by position.
 */
namespace Sollanex
{
  class BatEff_ActComboMagicAtk : BatEff_ActSkillBase {
    protected int currentIdx_;
    protected float atkInterval_ = 0.7f;
    /// <summary>
    /// When true, each hit first flies a skill locus, and its effect is spawned only when that
    /// locus finishes.
    /// </summary>
    protected bool isDispLocusEffect = false;
    
    public BatEff_ActComboMagicAtk()
    {
      isMagic_ = true;
    }
    
    protected override void MineSet() {
      attr_ = GetAttr();
    }
    
    protected override bool SubUpdate() {
      if (subStep_.IsStep(0)) {
        CalcResult(true);
        myCardObj.uiCard.FxAttack();
        currentIdx_ = 0;
        subStep_.step = 5;
      }

      if (subStep_.IsStep(5)) {
        // AddTarget runs only while hits remain: with param 2 = 3, picks happen at indices 0, 1
        // and 2, and the combo stops at 3.
        if (currentIdx_ >= (int) param_.param[2] || !AddTarget(1))
          subStep_.step = 10;
        else
          subStep_.step = 6;
      }

      if (subStep_.IsStep(6) && subStep_.time > (double) atkInterval_) {
        currentIdx_++;
        subStep_.step = 5;
      }

      if (subStep_.IsStep(10) && IsEffAllDestroy())
        subStep_.step = 99;
      if (subStep_.IsStep(99))
        return true;
      subStep_.FxIncTime();
      return false;
    }
    
    protected virtual void CreateEffect(int _idx) {
      EffectBase effect = null;
      AtkType.ID cardWorkType;
      BattleCardBase cardObj = this.result_.atkCardObj;
      BattleCardBase targetObj = null;
      targetObj = result_.listResult[_idx].defCardObj;
      string effectId = this.param_.effect[0];
      // An empty effect id falls back to one derived from the attacker's attack type, and no sound
      // is started here.
      if (effectId == string.Empty) {
        cardWorkType = cardObj.bwCard.nowCardWork.card.atkType;
        effectId = AtkType.ID_TO_EFFECTID_1(cardWorkType);
      }
      else
        GameSound.PlayByEffID(this.param_.effect[0]);
      effect = EffectManager.CreateEffect(targetObj.uiCard.locCardFx.transform, effectId, CardBattle.uiBtl.goPanel41.transform);
      effect.AddEvent(new SolviVik.EventBase.EventCB(this.AddDmg), effect.GetSePlayTime(), this.result_.listResult[_idx]);
      this.listEffObj_.Add(effect);
    }
    
    protected override float Calc() {
      return (int) (param_.param[0] + myCardWork_.skillLv * (double) param_.param[1]);
    }
    
    public override void CalcResult(bool _isRunEff) {
      Think();
      result_ = new BattleWorkCalcResult();
      result_.Init();
      result_.Set(myCardObj, BattleWorkCalcResult.ATK_TYPE.NORMAL);
    }
    
    protected bool AddTarget(int _num) {
      System.Collections.Generic.List<BattleWorkCardBase> listTargetBw = null;
      switch (param_.target)
      {
        case TargetType.ID.ONE:
          listTargetBw = GetEnemyDefalut(_num, true);
          break;

        case TargetType.ID.RAD:
          listTargetBw = GetEnemyRad(_num, true);
          break;
      }
      if (listTargetBw.Count <= 0)
        return false;
      BattleWorkCardBase cardWork = null;
      for (int i = 0; i < listTargetBw.Count; i++)
      {
        cardWork = listTargetBw[i];
        listTargetBw_.Add(cardWork);
        // The index listTargetBw_.Count - 1 below assumes this call has just added the target's
        // entry to result_.listResult.
        CardBattleCalculator.CalcAtkDmg(myCardWork_, cardWork, pow_, isMagic_, result_);
        if (isDispLocusEffect) {
          BatEffParts_TargetLocusSkill targetLocusSkill = CreateSkillLocus<BatEffParts_TargetLocusSkill>(myCardObj, CardBattle.cardMng.GetCard(cardWork), (AttrType.ID)myCardWork_.attr, myCardObj.bwCard.intelligence);
          targetLocusSkill.SetFinishedFunc(new BatEffParts_TargetLocusSkill.OnFinishedFunc(CreateEffect), listTargetBw_.Count - 1);
        } else
          CreateEffect(listTargetBw_.Count - 1);
      }
      return true;
    }
    
    /// <summary>
    /// Unlike the base Think, this leaves the targets alone; they come from AddTarget one hit at a
    /// time.
    /// </summary>
    protected override void Think() {
      pow_ = (int) Calc();
    }

    public override string GetSkillText() {
      string str = SolviVik.MsgManager.GetText(param_.skillTextMsgID, MsgType.ID.MSG_TYPE_CARD_SKILL);
      return SolviVik.MsgManager.ReplaceNum(str, new float[] { Calc() });
    }
  }
}
