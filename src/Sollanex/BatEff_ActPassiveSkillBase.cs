/*
 * Keeps physical-attack behaviour unchanged; only the passive flag differs for derived passive
 * skills.
 */
namespace Sollanex
{
  public class BatEff_ActPassiveSkillBase : BatEff_ActPhysicalAtk {
    public BatEff_ActPassiveSkillBase()
    {
      isPassive_ = true;
    }
  }
}
