/*
 * Power combo whose hit effects are scattered at random over each target card's sprite.
 */
namespace Sollanex
{
  internal class BatEff_ActComboPowerAtkRadPos : BatEff_ActComboPowerAtk {
    public BatEff_ActComboPowerAtkRadPos()
    {
    }
    
    protected override void CreateEffect(int _idx) {
      EffectBase effect = null;
      BattleCardBase target = null;
      target = result_.listResult[_idx].defCardObj;
      // Always uses param effect 0, with no fallback id and no sound, unlike the parent.
      string effectId = this.param_.effect[0];
      effect = EffectManager.CreateEffect(target.uiCard.locCardFx.transform, effectId, CardBattle.uiBtl.goPanel41.transform);
      var win = target.uiCard.cardSP.gameObject.GetComponent<UIWidget>();

      // The offset spans the sprite's widget size: a card 100 wide shifts x anywhere from -50 to
      // 50.
      effect.transform.localPosition += new UnityEngine.Vector3(UnityEngine.Random.Range(-win.width / 2f, win.width / 2f),
                                                                UnityEngine.Random.Range(-win.height / 2f, win.height / 2f),
                                                                0.0f);
      effect.AddEvent(new SolviVik.EventBase.EventCB(this.AddDmg), effect.GetSePlayTime(), result_.listResult[_idx]);
      this.listEffObj_.Add(effect);
    }
  }
}
