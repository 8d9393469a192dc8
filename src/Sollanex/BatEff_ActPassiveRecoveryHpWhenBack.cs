/*
 * On Init, this passive skill attaches an HP-recovery buff to its own card, with param 0 as
 * maxTime, param 1 as rate, and guard type BACK.
 */
namespace Sollanex
{
  public class BatEff_ActPassiveRecoveryHpWhenBack : BatEff_ActPassiveSkillBase {
    public BatEff_ActPassiveRecoveryHpWhenBack()
    {
    }
    
    public override void Init() {
      base.Init();
      BatEff_ActBuffRecoveryHp recoveryHp = AddBuff<BatEff_ActBuffRecoveryHp>();
      recoveryHp.maxTime = param_.param[0];
      recoveryHp.rate = param_.param[1];
      recoveryHp.param.effect[0] = param_.effect[0];
      recoveryHp.guardType = BattleWorkCardBase.GUARD_TYPE.BACK;
      recoveryHp.Add(myCardWork_);
      listBuff_.Add(recoveryHp);
    }
  }
}
