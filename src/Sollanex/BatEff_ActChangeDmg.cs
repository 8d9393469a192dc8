/*
 * On each hit event, gives the struck card a timed buff that alters its physical and magic damage
 * affinities. The duration comes from param 0 and the two affinities from params 1 and 2.
 */
namespace Sollanex
{
  class BatEff_ActChangeDmg : BatEff_ActAddStatus {
    public BatEff_ActChangeDmg()
    {
    }
    
    protected override void AddBuff(SolviVik.EventBase _e) {
      // Does nothing once the battle has ended.
      if (CardBattle.isEnd)
        return;
      object obj = _e.param["hitParam"];
      BattleWorkCardBase card = obj as BattleWorkCardBase;
      BatEff_ActBuffChangeDmg changeDmg = AddBuff<BatEff_ActBuffChangeDmg>();
      changeDmg.physicsAffinity = param_.param[1];
      changeDmg.magicAffinity = param_.param[2];
      changeDmg.listTargetBw = new System.Collections.Generic.List<BattleWorkCardBase>() {
        card
      };
      changeDmg.listBuffName.Add(param.listBuff[0]);
      changeDmg.time = param_.param[0];
      changeDmg.Add(card);
      listBuff_.Add(changeDmg);
    }
    
    /// <summary>
    /// Value shown in the skill text, truncated: 10 + skillLv 2 × 3 = 16.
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
