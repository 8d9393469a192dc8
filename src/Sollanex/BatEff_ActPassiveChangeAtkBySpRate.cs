/*
 * Passive power moving linearly from base at cntRate 0 to base × param 2 at 1; base 20, param 2 =
 * 2 and rate 0.5 give 30.
 */
namespace Sollanex
{
  public class BatEff_ActPassiveChangeAtkBySpRate : BatEff_ActPassiveSkillBase {
    public BatEff_ActPassiveChangeAtkBySpRate()
    {
    }
    
    protected override float Calc() {
      float cntRate = myCardWork_.countSkill.cntRate;
      float basePow = param_.param[0] + myCardWork_.skillLv * param_.param[1];
      return (int) ((1f - cntRate) * basePow + cntRate * param_.param[2] * basePow);
    }
  }
}
