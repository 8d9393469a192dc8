/*
 * Shows all summoned cards at once in fixed slots, one per entry in cardOpenEffects, and a tapped
 * card opens its single result. Awake resolves each slot's card locator and allocates a collider
 * per slot. OnEnable places a small card in every slot that has a summoned item, with its collider
 * off and its slot hidden unless willPlayEffect is false. After the open animation, slots are
 * either revealed one by one with effect and sound, or left as they are. Either way, the colliders
 * are then sized and enabled.
 */
using System.Linq;
using UnityEngine;

namespace Sollanex
{

public class SubUISummonResultAll : SubUISummon
{
    private const string CARD_LOCATOR_PASS_FROM_EFFECT = "root/L_card";

    [SerializeField] private Animation[] cardOpenEffects;
    private Transform[] cardLocators;
    private BoxCollider[] cardColliders;

    [SerializeField] private SummonResultAllLabels labels = new SummonResultAllLabels();

    /// <summary>
    /// Readable only inside the class. Awake sets it to true, and OnEnable and OnOpenAnimeFinished
    /// use it to decide whether slots are revealed by effect.
    /// </summary>
    public bool willPlayEffect { private get; set; }

    [System.Serializable]
    private class SummonResultAllLabels
    {
        public UILabel title;
        public UILabel okButton;
    }

    public void SwitchCrystalSummonMode()
    {
        labels.title.text
            = SolviVik.MsgManager.GetText(
                "MSG_ID_SYS_SUMMON_ADVANCED_SUMMON_TITLE",
                MsgType.ID.MSG_TYPE_SYSTEM);
    }

    public void SwitchGuildPointSummonMode()
    {
        labels.title.text
            = SolviVik.MsgManager.GetText(
                "MSG_ID_SYS_SUMMON_NORMAL_SUMMON_TITLE",
                MsgType.ID.MSG_TYPE_SYSTEM);
    }

    protected override void Awake()
    {
        base.Awake();

        willPlayEffect = true;

        // Each slot's card locator sits at the same path under its effect, so slots, locators and
        // colliders share indices.
        cardLocators = cardOpenEffects.Select(
            effect => effect.transform.Find(CARD_LOCATOR_PASS_FROM_EFFECT)).ToArray();

        cardColliders = new BoxCollider[cardOpenEffects.Length];
    }

    protected override void OnEnable()
    {
        labels.okButton.text
            = SolviVik.MsgManager.GetText(
                "MSG_ID_SYS_BUTTON_OK",
                MsgType.ID.MSG_TYPE_SYSTEM);

        foreach(var effect in cardOpenEffects)
        {
            effect.enabled = willPlayEffect;
        }

        for(int i = 0; i < cardOpenEffects.Length; ++i)
        {
            // カードの登場演出中はコライダを切っておく。
            cardOpenEffects[i].transform.parent.gameObject.SetActive(false);

            // Slots beyond the summoned count stay hidden and get no card or collider.
            if(i < Work.summon.summonData.summonedItemList.Count)
            {
                var cardId = Work.summon.summonData.summonedItemList[i].idName;
                var card = CardSpriteBase.PutCard(
                    new CardWork(cardId, 0, 0, 0),
                    CardSpriteBase.SIZE_TYPE.SMALL,
                    cardLocators[i]);
                // 演出終わってればリザルトに飛べるように。
                EventDelegate.Add(
                    card.gameObject.AddComponent<UIButton>().onClick,
                    () => { UISummon.instance.SwitchResult(cardId); });
                // Colliders start disabled so cards can't be tapped before they are revealed.
                // AllCollidersEnable turns them on later.
                cardColliders[i] = card.gameObject.AddComponent<BoxCollider>();
                cardColliders[i].enabled = false;
                addedObjects.Add(card.gameObject);

                if(!willPlayEffect)
                {
                    cardOpenEffects[i].transform.parent.gameObject.SetActive(true);
                }
            }
        }

        base.OnEnable();
    }

    protected override void OnOpenAnimeFinished()
    {
        base.OnOpenAnimeFinished();

        if(willPlayEffect)
        {
            StartCoroutine(CardOpenEffectCoroutine());
        }
        else
        {
            AllCollidersEnable();
        }
    }

    private void AllCollidersEnable()
    {
        // 全てのカードを調べて、有効化
        for(int i = 0; i < Work.summon.summonData.summonedItemList.Count; ++i)
        {
            // Each collider takes the size of a UIWidget found under the slot's locator, where the
            // card was placed.
            cardColliders[i].size = cardLocators[i].SafeGetComponentInChildren<UIWidget>().localSize;
            cardColliders[i].enabled = true;
        }
    }

    private System.Collections.IEnumerator CardOpenEffectCoroutine()
    {
        var cardCount = Work.summon.summonData.summonedItemList.Count;
        // Slots appear 0.1 seconds apart, so with ten cards the tenth is shown 0.9 seconds after
        // the first.
        for(int i = 0; i < cardCount; ++i)
        {
            GameSound.PlaySE(SoundID.ID.SE_SUMMON_GET_CARD_01);
            cardOpenEffects[i].transform.parent.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.1f);
        }

        // 居ないカードのエフェクトは無視するにして最後のカード演出が終わったら判定開始
        while(cardOpenEffects[cardCount - 1].isPlaying)
        {
            yield return null;
        }
        AllCollidersEnable();
    }
}

} // namespace Sollanex
