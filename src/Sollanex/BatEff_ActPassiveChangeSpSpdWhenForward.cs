/*
 * On Init, this passive skill attaches one BatEff_ActBuffChangeSpSpdWhenForward to its own card,
 * with param 0 as its final value and the skill's buff name, and keeps it in listBuff_.
 */
namespace Sollanex
{
  public class BatEff_ActPassiveChangeSpSpdWhenForward : BatEff_ActPassiveSkillBase {
    public BatEff_ActPassiveChangeSpSpdWhenForward()
    {
    }
    
    public override void Init() {
      base.Init();
      BattleWorkCardBase cardWork = myCardWork_;
      BatEff_ActBuffChangeSpSpdWhenForward spSpdWhenForward = AddBuff<BatEff_ActBuffChangeSpSpdWhenForward>();
      spSpdWhenForward.finalParam = param_.param[0];
      spSpdWhenForward.listTargetBw = new System.Collections.Generic.List<BattleWorkCardBase>(){ cardWork };
      spSpdWhenForward.listBuffName.Add(param.listBuff[0]);
      spSpdWhenForward.Add(cardWork);
      listBuff_.Add(spSpdWhenForward);
    }
  }
}
