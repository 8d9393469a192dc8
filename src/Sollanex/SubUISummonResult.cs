/*
 * Shows the detail screen for one summoned card. Assigning resultItemId builds the card's work
 * data, shows the matching rarity badge, and fills the detail and skill panels. OnEnable then
 * places the card sprite from that data, so the id must be assigned before enabling.
 */
using UnityEngine;

namespace Sollanex
{

public class SubUISummonResult : SubUISummon
{
    public string resultItemId
    {
        set
        {
            resultCardWork =  new CardWork(value, 0, 0, 0);

            // Only one badge is visible at a time, so the previous one is hidden first. LEGEND and
            // rarities below RARE show none, and activeRarity keeps pointing at the hidden badge.
            if(activeRarity != null)
            {
                activeRarity.SetActive(false);
            }
            switch(CardDataManager.GetCardParam(value).rare)
            {
            case RarityType.ID.ULTRA_RARE:
                rarityUR.SetActive(true);
                activeRarity = rarityUR;
                break;
            case RarityType.ID.SUPER_RARE:
                raritySR.SetActive(true);
                activeRarity = raritySR;
                break;
            case RarityType.ID.RARE:
                rarityR.SetActive(true);
                activeRarity = rarityR;
                break;
            default:
                break;
            }
            // Both skill panels read from battle work data wrapping the same CardWork.
            BattleWorkCardBase bw_card = new BattleWorkCardBase();
            bw_card.Set(resultCardWork, BattleWorkCardBase.GUARD_TYPE.FORWARD, 0);
            cardDetail.Init(resultCardWork);
            cardSkillLeader.SetCard(bw_card, null, true);
            cardSkill.SetCard(bw_card, null, false);
        }
    }

    private UnityEngine.GameObject activeRarity;
    [SerializeField] private UnityEngine.GameObject rarityUR;
    [SerializeField] private UnityEngine.GameObject raritySR;
    [SerializeField] private UnityEngine.GameObject rarityR;

    [SerializeField] private UnityEngine.Transform cardTransform;
    [SerializeField] private UICommonCardDetail cardDetail;
    [SerializeField] private UICommonCardSkill cardSkillLeader;
    [SerializeField] private UICommonCardSkill cardSkill;
    [SerializeField] private SummonResultLabels labels = new SummonResultLabels();

    [System.Serializable]
    private class SummonResultLabels
    {
        public UILabel okButton;
    };

    private CardWork resultCardWork;
    private CardSprite cardSprite;

    protected override void OnEnable()
    {
        labels.okButton.text
            = SolviVik.MsgManager.GetText(
                "MSG_ID_SYS_BUTTON_OK",
                MsgType.ID.MSG_TYPE_SYSTEM);

        addedObjects.Add(CardSpriteBase.PutCard
        (
            resultCardWork, CardSpriteBase.SIZE_TYPE.MEDIUM, cardTransform
        ).gameObject);
        base.OnEnable();
    }

}

} // namespace Sollanex
