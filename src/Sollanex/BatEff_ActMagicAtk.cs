/*
 * Single-cast magic attack run as a step machine. It plays an optional charge effect on the
 * caster, calculates damage for the targets, plays an optional attribute-tinted sweep effect
 * toward them, then spawns one hit effect per result. Damage is applied later, when each hit
 * effect's sound-time event calls AddDmg; here that also shakes the background instead of dropping
 * skill points. The skill ends without hits when no targets were found or either side is already
 * wiped out.
 */
namespace Sollanex
{
  class BatEff_ActMagicAtk : BatEff_ActSkillBase {
    public BatEff_ActMagicAtk()
    {
      isMagic_ = true;
    }
    
    /// <summary>
    /// Unlike the base MineSet, this takes the skill attribute and leaves isEnableTargetX_
    /// untouched.
    /// </summary>
    protected override void MineSet() {
      attr_ = GetAttr();
    }
    
    protected override bool SubUpdate() {
      EffectBase effect = null;
      if (subStep_.IsStep(0)) {
        // An empty effect 1 skips the charge stage; otherwise step 1 waits until every effect so
        // far is destroyed.
        if (param_.effect[1] != string.Empty) {
          effect = EffectManager.CreateEffect(myCardObj.uiCard.locCardFx.transform, param_.effect[1], CardBattle.uiBtl.goPanel41.transform);
          listEffObj_.Add(effect);
          subStep_.step = 1;
        } else
          subStep_.step = 2;
      }
      if (subStep_.IsStep(1) && IsEffAllDestroy())
        subStep_.step = 2;
      if (subStep_.IsStep(2)) {
        // Targets and pow_ are chosen here, after the charge, through the base Think.
        CalcResult(true);
        if (Work.battle.fieldPlayer.isAllDead || Work.battle.fieldEnemy.isAllDead || listTargetBw_.Count == 0)
          subStep_.step = 99;
        else {
          if (param_.effect[2] != string.Empty) {
            // Effect 2 is placed on the panel, moved to the first target's height, and turned to
            // point down when the caster is an enemy.
            EffectUA effectUa = EffectManager.CreateEffect(CardBattle.uiBtl.goPanel41.transform, param_.effect[2]) as EffectUA;
            if (effectUa.anim != null) {
              UnityEngine.Transform child = null;
              effectUa.anim.gameObject.SetActive(true);
              child = effectUa.transform.SafeFindChildren("color_change_thick");
              SolviVik.FilterManager.SetColorChildren(child.gameObject, CardDataManager.GetAttrAddThickColor((AttrType.ID)GetAttr()));
              effectUa.anim.gameObject.SetActive(false);
            }
            BattleCardBase card = CardBattle.cardMng.GetCard(listTargetBw_[0]);
            effectUa.transform.position = new UnityEngine.Vector3(effectUa.transform.position.x, card.uiCard.transform.position.y, effectUa.transform.position.z);
            if (myCardWork_.isEnemy)
              effectUa.goFx.transform.localRotation = UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.up, UnityEngine.Vector3.down);
            listEffObj_.Add(effectUa);
            subStep_.step = 3;
          } else
            subStep_.step = 5;
        }
      }
      // Hits start once the sweep has run 0.6 s or has ended, whichever comes first.
      if (subStep_.IsStep(3) && (listEffObj_[listEffObj_.Count - 1].time >= 0.6f || listEffObj_[listEffObj_.Count - 1].isEnd))
        subStep_.step = 5;
      if (subStep_.IsStep(5))
        subStep_.step = 10;
      if (subStep_.IsStep(10)) {
        CreateEffect();
        // Returns true in this same call, while the damage still waits on the effects' events.
        subStep_.step = 99;
      }
      if (subStep_.IsStep(99))
        return true;
      return false;
    }
    
    protected override void CreateEffect() {
      EffectBase effect = null;
      BattleCardBase atkObj = result_.atkCardObj;
      BattleCardBase defObj = null;
      atkObj.uiCard.FxAttack();
      // Spawns one hit effect per damage result, each tinted by the skill attribute when it has an
      // animation.
      foreach (BattleWorkCalcResult.CalcResult result in result_.listResult) {
        defObj = result.defCardObj;
        string effId = param_.effect[0];
        effect = EffectManager.CreateEffect(defObj.uiCard.locCardFx.transform,
                                            effId, CardBattle.uiBtl.goPanel41.transform);
        EffectUA effectUa = effect as EffectUA;
        if (effectUa != null && effectUa.anim != null) {
          effectUa.anim.gameObject.SetActive(true);
          UnityEngine.Transform child = null;
          child = effectUa.transform.SafeFindChildren("color_change_thick");
          if (child != null)
            SolviVik.FilterManager.SetColorChildren(child.gameObject, CardDataManager.GetAttrAddThickColor((AttrType.ID)GetAttr()));
          effectUa.anim.gameObject.SetActive(false);
        }
        effect.AddEvent(new SolviVik.EventBase.EventCB(AddDmg), effect.GetSePlayTime(), result);
        listEffObj_.Add(effect);
      }
    }
    
    protected override void AddDmgSubCB(SolviVik.EventBase _e) {
      CardBattle.uiBtl.uiBg.Shake(UIBgBattle.SHAKE_TYPE.WEEK);
    }
    
    protected override float Calc() {
      return (int) (param_.param[0] + myCardWork_.skillLv * (double) param_.param[1]);
    }

    public override string GetSkillText() {
      string str = SolviVik.MsgManager.GetText(param_.skillTextMsgID, MsgType.ID.MSG_TYPE_CARD_SKILL);
      return SolviVik.MsgManager.ReplaceNum(str, new float[] { Calc() });
    }
  }
}
