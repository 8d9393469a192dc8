/*
 * On Init, this passive skill attaches a no-abnormal buff with this skill's effect and buff name
 * to its own card; no duration is set.
 */
namespace Sollanex
{
  public class BatEff_ActPassiveNoAbnormal : BatEff_ActPassiveSkillBase {
    public BatEff_ActPassiveNoAbnormal()
    {
    }
    
    public override void Init() {
      base.Init();
      BatEff_ActBuffNoAbnormal noAbnormal = AddBuff<BatEff_ActBuffNoAbnormal>();
      noAbnormal.param.effect[0] = param_.effect[0];
      noAbnormal.listBuffName.Add(param.listBuff[0]);
      noAbnormal.Add(myCardWork_);
      listBuff_.Add(noAbnormal);
    }
  }
}
