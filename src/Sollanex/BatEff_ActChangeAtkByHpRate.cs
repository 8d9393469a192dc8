/*
 * When its hit event fires, gives the struck card a timed attack-by-HP-rate buff. The event's
 * hitParam must carry that card's battle work.
 */
namespace Sollanex
{
  internal class BatEff_ActChangeAtkByHpRate : BatEff_ActAddStatus {
    public BatEff_ActChangeAtkByHpRate()
    {
    }
    
    protected override void AddBuff(SolviVik.EventBase _e) {
      // Hits that land after the battle has ended add nothing.
      if (CardBattle.isEnd)
        return;
      object obj = _e.param["hitParam"];
      BattleWorkCardBase card = obj as BattleWorkCardBase;
      BatEff_ActBuffChangeAtkByHpRate changeAtkByHpRate = AddBuff<BatEff_ActBuffChangeAtkByHpRate>();
      changeAtkByHpRate.finalParam = param_.param[0];
      changeAtkByHpRate.time = param_.param[1];
      // The buff targets only the struck card and is tracked in listBuff_ with this skill.
      changeAtkByHpRate.listTargetBw = new System.Collections.Generic.List<BattleWorkCardBase>() {
        card
      };
      changeAtkByHpRate.listBuffName.Add(param.listBuff[0]);
      changeAtkByHpRate.Add(card);
      listBuff_.Add(changeAtkByHpRate);
    }

    /// <summary>
    /// Skill-text number: param 0 plus skill level times param 1, truncated.
    /// </summary>
    protected override float Calc() {
      return (int) (param_.param[0] + myCardWork_.skillLv * (double) param_.param[1]);
    }

    public override string GetSkillText() {
      string str = SolviVik.MsgManager.GetText(param_.skillTextMsgID, MsgType.ID.MSG_TYPE_CARD_SKILL);
      return SolviVik.MsgManager.ReplaceNum(str, new float[] { Calc() });
    }
  }
}
