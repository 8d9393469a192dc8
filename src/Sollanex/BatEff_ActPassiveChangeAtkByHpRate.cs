/*
 * Passive power that moves linearly from the base value at full HP to base times param 2 at zero
 * HP.
 */
namespace Sollanex
{
  public class BatEff_ActPassiveChangeAtkByHpRate : BatEff_ActPassiveSkillBase {

    public BatEff_ActPassiveChangeAtkByHpRate()
    {}

    protected override float Calc() {
      float basePow = param_.param[0] + myCardWork_.skillLv * param_.param[1];
      return (int) ((1 - myCardWork_.hpRate) * basePow * param_.param[2] + myCardWork_.hpRate * basePow);
    }
  }
}
