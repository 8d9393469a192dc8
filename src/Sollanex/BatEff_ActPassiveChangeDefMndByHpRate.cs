/*
 * On Init, this passive skill attaches two HP-rate buffs to its own card:
 * BatEff_ActBuffChangeDefByHpRate and BatEff_ActBuffChangeMndByHpRate. Both take param 0 as their
 * final value.
 */
namespace Sollanex
{
  public class BatEff_ActPassiveChangeDefMndByHpRate : BatEff_ActPassiveSkillBase {
    public BatEff_ActPassiveChangeDefMndByHpRate()
    {
    }
    
    public override void Init() {
      base.Init();
      BattleWorkCardBase cardWork = myCardWork_;
      BatEff_ActBuffChangeDefByHpRate changeDefByHpRate = AddBuff<BatEff_ActBuffChangeDefByHpRate>();
      changeDefByHpRate.finalParam = param_.param[0];
      changeDefByHpRate.listTargetBw = new System.Collections.Generic.List<BattleWorkCardBase>() { cardWork };
      changeDefByHpRate.listBuffName.Add(param.listBuff[0]);
      changeDefByHpRate.Add(cardWork);
      listBuff_.Add(changeDefByHpRate);
      // The second buff reuses listBuff[0] as its name, so both buffs share one name.
      BatEff_ActBuffChangeMndByHpRate mndByHpRate = AddBuff<BatEff_ActBuffChangeMndByHpRate>();
      mndByHpRate.finalParam = param_.param[0];
      mndByHpRate.listTargetBw = new System.Collections.Generic.List<BattleWorkCardBase>() { cardWork };
      mndByHpRate.listBuffName.Add(param.listBuff[0]);
      mndByHpRate.Add(cardWork);
      listBuff_.Add(mndByHpRate);
    }
  }
}
