/*
 * Physical variant of the combo attack with faster 0.2 s hits, a locus per hit, and power scaled
 * while guarding forward.
 */
namespace Sollanex
{
  internal class BatEff_ActComboPowerAtk : BatEff_ActComboMagicAtk {
    public BatEff_ActComboPowerAtk()
    {
      isMagic_      = false;
      atkInterval_  = 0.2f;
      isDispLocusEffect = true;
    }
    
    protected override void MineSet() {
    }
    
    protected override float Calc() {
      // Base 20 with param 3 = 1.5 becomes 30.
      float guardRate = myCardWork_.IsGuardType(BattleWorkCardBase.GUARD_TYPE.FORWARD) ? param_.param[3] : 1f;
      return (int) ((param_.param[0] + myCardWork_.skillLv * (double) param_.param[1]) * guardRate);
    }
  }
}
