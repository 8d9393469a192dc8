/*
 * On each hit event, rolls poison against the struck card and, on success, applies a poison buff
 * with a random length, a maxTime and a fixed power.
 */
namespace Sollanex
{
  internal class BatEff_ActPoison : BatEff_ActAddStatus {
    public BatEff_ActPoison()
    {
    }
    
    protected override void MineSet() {
    }
    
    protected override void AddBuff(SolviVik.EventBase _e) {
      if (CardBattle.isEnd)
        return;
      object obj = _e.param["hitParam"];
      BattleWorkCardBase card = obj as BattleWorkCardBase;
      if (CardBattleCalculator.IsAbnormal(myCardWork_, card, param_.param[0], AbnormalType.ID.POISON)) {
        BatEff_ActBuffPoison poison = AddBuff<BatEff_ActBuffPoison>();
        // The length lies between params 1 and 2; maxTime is param 3.
        poison.time = UnityEngine.Random.Range(param_.param[1], param_.param[2]);
        poison.maxTime = param_.param[3];
        poison.pow = (int) Calc();
        // The skill's two effect ids are swapped when copied into the buff.
        poison.param.effect[0] = param_.effect[1];
        poison.param.effect[1] = param_.effect[0];
        poison.listBuffName.Add(param.listBuff[0]);
        poison.Add(card);
        listBuff_.Add(poison);
      }
    }
    
    protected override float Calc() {
      // Power is param 4 truncated, independent of skill level.
      return (int) param_.param[4];
    }

    public override string GetSkillText() {
      string str = SolviVik.MsgManager.GetText(param_.skillTextMsgID, MsgType.ID.MSG_TYPE_CARD_SKILL);
      return SolviVik.MsgManager.ReplaceNum(str, new float[] { Calc() });
    }
  }
}
