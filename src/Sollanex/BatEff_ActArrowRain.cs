/*
 * Fires an arrow locus from the caster toward each target in a staggered volley. In the same
 * frame, it attaches an arrow-rain buff to the caster's side that carries the skill power and
 * duration. SubUpdate then waits until IsEndAtkLocus reports true before finishing. GetSkillText
 * shows the Calc value.
 */
namespace Sollanex
{
  class BatEff_ActArrowRain : BatEff_ActSkillBase {
    public BatEff_ActArrowRain()
    {
    }
    
    protected override void MineSet() {
    }
    
    protected override bool SubUpdate() {
      BatEffParts_TargetLocusSetPos locusSetPos = null;
      BattleCardBase card;
      if (subStep_.IsStep(0))
      {
        myCardObj.uiCard.FxAttack();
        listTargetBw_ = GetTarget();
        // SortCardByRad shuffles the launch order, so the 0.3 s stagger below follows that
        // order.
        SortCardByRad(listTargetBw_);
        int i = 0;
        for (; i < listTargetBw_.Count; i++)
        {
          card = CardBattle.cardMng.GetCard(listTargetBw_[i]);
          UnityEngine.Vector3 pos = card.uiCard.transform.position;
          // Aims above each target: y is fixed at 1 and x is halved, so a card at x 4 is aimed at
          // x 2.
          pos.y = 1f;
          pos.x *= 0.5f;
          locusSetPos = CreateLocus(myCardObj.uiCard.transform.position, pos, (AttrType.ID) myCardWork_.attr, myCardObj.bwCard.atk);
          // With this stagger, the third arrow (i = 2) leaves 0.6 s after the first.
          locusSetPos.delay = i * 0.3f;
        }
        BatEff_ActBuffArrowRain buffArrowRain = AddBuff<BatEff_ActBuffArrowRain>();
        // The buff is added at launch, not when the arrows land. Calc truncates, so 10 + skillLv 3
        // × 2 gives pow 16.
        buffArrowRain.pow = (int) Calc();
        buffArrowRain.maxTime = param_.param[2];
        buffArrowRain.time = buffArrowRain.maxTime;
        buffArrowRain.cnt = 1f;
        buffArrowRain.Add(myCardWork_, myField_);
        listBuff_.Add(buffArrowRain);
        subStep_.step = 10;
      }
      if (subStep_.IsStep(10) && IsEndAtkLocus())
        subStep_.step = 99;
      if (subStep_.IsStep(99))
        return true;
      else
        return false;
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
