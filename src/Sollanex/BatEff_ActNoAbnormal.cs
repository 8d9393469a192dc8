/*
 * On each hit event, gives the struck card a timed no-abnormal buff with this skill's effect and
 * buff name.
 */
namespace Sollanex
{
  internal class BatEff_ActNoAbnormal : BatEff_ActAddStatus {
    public BatEff_ActNoAbnormal()
    {
    }
    
    protected override void MineSet() {
    }
    
    protected override void AddBuff(SolviVik.EventBase _e) {
      // Nothing is added after the battle ends.
      if (CardBattle.isEnd)
        return;
      object obj = _e.param["hitParam"];
      BattleWorkCardBase card = obj as BattleWorkCardBase;
      BatEff_ActBuffNoAbnormal NoAbnormal = AddBuff<BatEff_ActBuffNoAbnormal>();
      // The duration is param 0 truncated, so 5.9 gives 5.
      NoAbnormal.time = Calc();
      NoAbnormal.param.effect[0] = param_.effect[0];
      NoAbnormal.listBuffName.Add(param.listBuff[0]);
      NoAbnormal.Add(card);
      listBuff_.Add(NoAbnormal);
    }
    
    protected override float Calc() {
      // Skill level plays no part in this value.
      return (int) param_.param[0];
    }

    public override string GetSkillText() {
      string str = SolviVik.MsgManager.GetText(param_.skillTextMsgID, MsgType.ID.MSG_TYPE_CARD_SKILL);
      return SolviVik.MsgManager.ReplaceNum(str, new float[] { Calc() });
    }
  }
}
