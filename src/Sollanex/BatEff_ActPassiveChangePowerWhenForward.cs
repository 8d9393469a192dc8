/*
 * Passive power from base plus skill level times param 1, multiplied by param 2 while the card is
 * guarding forward.
 */
namespace Sollanex
{
  public class BatEff_ActPassiveChangePowerWhenForward : BatEff_ActPassiveSkillBase {
    public BatEff_ActPassiveChangePowerWhenForward()
    {
    }
    
    protected override float Calc() {
      float guardRate = myCardWork_.IsGuardType(BattleWorkCardBase.GUARD_TYPE.FORWARD) ? param_.param[2] : 1f;
      return (int) ((param_.param[0] + myCardWork_.skillLv * (double) param_.param[1]) * guardRate);
    }
  }
}
