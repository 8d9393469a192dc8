/*
 * On each hit event, rolls paralysis against the struck card and, on success, applies a paralysis
 * buff of random length.
 */
using System;

namespace Sollanex
{
  internal class BatEff_ActPararysis : BatEff_ActAddStatus {
    public BatEff_ActPararysis()
    {
    }
    
    protected override void MineSet() {
    }
    
    protected override void AddBuff(SolviVik.EventBase _e) {
      if (CardBattle.isEnd)
        return;
      object obj = _e.param["hitParam"];
      BattleWorkCardBase card = obj as BattleWorkCardBase;
      if (CardBattleCalculator.IsAbnormal(myCardWork_, card, param_.param[0], AbnormalType.ID.PARALYSIS)) {
        BatEff_ActBuffPararysis paralysis = AddBuff<BatEff_ActBuffPararysis>();
        // The length is drawn between params 1 and 2; param 0 feeds the roll above.
        paralysis.time = UnityEngine.Random.Range(param_.param[1], param_.param[2]);
        paralysis.param.effect[0] = param_.effect[1];
        paralysis.listBuffName.Add(param.listBuff[0]);
        paralysis.Add(card);
        listBuff_.Add(paralysis);
      }
    }
  }
}
