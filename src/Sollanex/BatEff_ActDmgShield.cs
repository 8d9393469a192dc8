/*
 * On each hit event, gives the struck card a shield whose HP is a fraction of that card's maximum
 * HP.
 */
namespace Sollanex
{
  class BatEff_ActDmgShield : BatEff_ActAddStatus {
    public BatEff_ActDmgShield()
    {
    }
    
    protected override void MineSet() {
    }
    
    protected override void AddBuff(SolviVik.EventBase _e) {
      if (CardBattle.isEnd)
        return;
      object obj = _e.param["hitParam"];
      BattleWorkCardBase card = obj as BattleWorkCardBase;
      BatEff_ActBuffDmgShield dmgShield = AddBuff<BatEff_ActBuffDmgShield>();
      // Calc is not truncated, so it acts as a rate: hpMax 1000 × (0.1 + 5 × 0.02) = 200.
      dmgShield.hp = (int) (card.hpMax * Calc());
      dmgShield.Add(card);
      listBuff_.Add(dmgShield);
    }
    
    protected override float Calc() {
      return (float) (param_.param[0] + myCardWork_.skillLv * (double) param_.param[1]);
    }
    
    public override string GetSkillText() {
      string str = SolviVik.MsgManager.GetText(param_.skillTextMsgID, MsgType.ID.MSG_TYPE_CARD_SKILL);
      return SolviVik.MsgManager.ReplaceNum(str, new float[] { Calc() });
    }
  }
}
