/*
 * Plays a summon reveal one card at a time. A draw animation runs until the screen is tapped, then
 * a rarity-specific effect shows the card at index in Work.summon.summonData.summonedItemList.
 * OnEnable resets the per-card flags and decides whether to show the draw animation or jump
 * straight to the next card. Update creates the draw player on its first frame, waits for a
 * pending summon request, builds the effects once through OnSummonLoaded, and turns taps into
 * skipping, advancing or leaving for the result screens. willSkipDrawAnime and index persist
 * across enables, which is how successive cards are stepped through.
 */
using UnityEngine;

namespace Sollanex
{

public class SubUISummonDemo : SubUISummon
{
    /// <summary>
    /// Effect ids per rarity. Rarity N has an effect but no label effect.
    /// </summary>
    private const string EFFECT_ID_L = "UA_EFFECT_ID_DEMO_CARD_L";
    private const string EFFECT_ID_UR = "UA_EFFECT_ID_DEMO_CARD_UR";
    private const string EFFECT_ID_SR = "UA_EFFECT_ID_DEMO_CARD_SR";
    private const string EFFECT_ID_R = "UA_EFFECT_ID_DEMO_CARD_R";
    private const string EFFECT_ID_N = "UA_EFFECT_ID_DEMO_CARD_N";

    private const string LABEL_EFFECT_ID_L = "UA_EFFECT_ID_DEMO_CARD_LABEL_L";
    private const string LABEL_EFFECT_ID_UR = "UA_EFFECT_ID_DEMO_CARD_LABEL_UR";
    private const string LABEL_EFFECT_ID_SR = "UA_EFFECT_ID_DEMO_CARD_LABEL_SR";
    private const string LABEL_EFFECT_ID_R = "UA_EFFECT_ID_DEMO_CARD_LABEL_R";

    /// <summary>
    /// Path, under the effect's first child, of the node the card sprite is attached to.
    /// </summary>
    private const string CARD_PASS_FROM_EFFECT = "root/L_card";

    [SerializeField] private UnityEngine.GameObject bgCrystal;
    [SerializeField] private UnityEngine.GameObject bgGuildPoint;

    [SerializeField] private UnityEngine.GameObject tapButton;

    [SerializeField] private UnityEngine.GameObject skipButton;

    [SerializeField] private Animation drawAnime;

    [SerializeField] private SummonDemoLabels labels;

    private UIPlayAnimation drawPlayAnime;

    /// <summary>
    /// While isLoadingSubScene is true, Update ignores taps. It starts true and is cleared only at
    /// the end of OnEnable.
    /// </summary>
    private bool isFirstFrame = true;
    private bool isLoadingSubScene = true;
    private bool isPlayed;
    /// <summary>
    /// Stays set across disabling. If true when OnEnable runs, it advances index and skips the draw
    /// animation.
    /// </summary>
    private bool willSkipDrawAnime;
    private bool willInitAfterLoad;

    /// <summary> ポイントガチャ要求を送って返ってくるまでは停止するためのフラグ。 </summary>
    public bool isWaitingSummonRequestReturn { get; set; }

    [System.Serializable]
    private class SummonDemoLabels
    {
        public UILabel tapToScreen;
        public UILabel skipButton;
    }

    public void SwitchCrystalSummonMode()
    {
        bgGuildPoint.SetActive(false);
        bgCrystal.SetActive(true);
    }

    public void SwitchGuildPointSummonMode()
    {
        bgCrystal.SetActive(false);
        bgGuildPoint.SetActive(true);
    }

    protected override void OnEnable()
    {
        labels.tapToScreen.text
            = SolviVik.MsgManager.GetText(
                "MSG_ID_SYS_SUMMON_TAP_TO_SCREEN",
                MsgType.ID.MSG_TYPE_SYSTEM);
        labels.skipButton.text
            = SolviVik.MsgManager.GetText(
                "MSG_ID_SYS_BUTTON_SKIP",
                MsgType.ID.MSG_TYPE_SYSTEM);

        isFirstFrame = true;
        willInitAfterLoad = true;
        isPlayed = false;

        tapButton.SetActive(false);
        // A UIPlayAnimation left from an earlier enable is removed together with the
        // ActiveAnimation on the same object. Update adds a fresh player on its first frame.
        if(drawPlayAnime != null)
        {
            UnityEngine.Object.Destroy(drawPlayAnime);
            UnityEngine.Object.Destroy(drawAnime.gameObject.GetComponent<ActiveAnimation>());
        }

        skipButton.SetActive(willSkipDrawAnime);

        // Skipping means a follow-up card, so index moves to the next summoned item. Otherwise the
        // sequence restarts at card 0 with the draw animation enabled.
        if(willSkipDrawAnime)
        {
            ++index;
        }
        else
        {
            SolviVik.SoundManager.SetVol(SoundID.ID.SE_ENV_SUMMON_01, 1f, 1f);
            drawAnime.enabled = true;
            index = 0;
        }

        base.OnEnable();

        // Cleared only after base.OnEnable, so taps are ignored until enabling has finished.
        isLoadingSubScene = false;
    }

    private int index;
    /// <summary>
    /// Builds the effects for the card at index. LEGEND, ULTRA_RARE, SUPER_RARE and RARE each get
    /// their own effect plus a label effect; any other rarity gets the N effect and no label. Both
    /// effects are created with auto play and auto destroy off and tracked in addedObjects.
    /// </summary>
    private void OnSummonLoaded()
    {
        var summonData = Work.summon.summonData;
        var cards = summonData.summonedItemList;
        var card = cards[index];

        string effectRareId;
        string labelEffectRareId;

        switch(CardDataManager.GetCardParam(card.idName).rare)
        {
        case RarityType.ID.LEGEND:
            effectRareId = EFFECT_ID_L;
            labelEffectRareId = LABEL_EFFECT_ID_L;
            break;
        case RarityType.ID.ULTRA_RARE:
            effectRareId = EFFECT_ID_UR;
            labelEffectRareId = LABEL_EFFECT_ID_UR;
            break;
        case RarityType.ID.SUPER_RARE:
            effectRareId = EFFECT_ID_SR;
            labelEffectRareId = LABEL_EFFECT_ID_SR;
            break;
        case RarityType.ID.RARE:
            effectRareId = EFFECT_ID_R;
            labelEffectRareId = LABEL_EFFECT_ID_R;
            break;
        default:
            effectRareId = EFFECT_ID_N;
            labelEffectRareId = null;
            break;
        }

        EffectBase demoEffect
            = EffectManager.CreateEffect(transform, effectRareId);
        addedObjects.Add(demoEffect.gameObject);
        demoEffect.isAutoPlay = false;
        demoEffect.isAutoDestroy = false;

        EffectBase labelEffect = null;
        if(labelEffectRareId != null)
        {
            labelEffect = EffectManager.CreateEffect(transform, labelEffectRareId);
            addedObjects.Add(labelEffect.gameObject);
            labelEffect.isAutoPlay = false;
            labelEffect.isAutoDestroy = false;
        }

        StartCoroutine(InitEffect(demoEffect, new CardWork(card.idName, 0, 0, 0), labelEffect));

        // On a follow-up card, the effect plays as soon as it loads. On the first card, it waits
        // for the draw animation to finish, which only starts after a tap.
        if(willSkipDrawAnime)
        {
            StartCoroutine(LoadAndPlayCoroutine(demoEffect));
        }
        else
        {
            // drawPlayAnime exists here because Update creates it earlier in the same frame,
            // before calling this method.
            EventDelegate.Add(drawPlayAnime.onFinished,
                () => { StartCoroutine(LoadAndPlayCoroutine(demoEffect)); });

            tapButton.SetActive(true);
        }
    }

    /// <summary>
    /// Waits for the effect to load, then one more frame before Play. That frame lets InitEffect,
    /// which waits on the same flag, attach its finish handlers and the card first.
    /// </summary>
    private System.Collections.IEnumerator LoadAndPlayCoroutine(EffectBase _demoEffect)
    {
        while(!_demoEffect.isLoaded)
        {
            yield return null;
        }
        yield return null;
        _demoEffect.Play();
    }

    /// <summary> ダミー（プレビュー）カードを演出にセットアップ。 </summary>
    private System.Collections.IEnumerator InitEffect(
        EffectBase _demoEffect, CardWork _demoCardWork, EffectBase _labelEffect)
    {
        // The card can only be attached once the effect's hierarchy has loaded.
        while(!_demoEffect.isLoaded) { yield return null; }

        // isPlayed going true on finish is what lets the next tap advance. The label effect, if
        // any, starts at the same moment.
        _demoEffect.AddEventOnFinished((SolviVik.EventBase e) => {
            isPlayed = true;
        }, null);

        if(_labelEffect != null)
        {
            _demoEffect.AddEventOnFinished((SolviVik.EventBase e) => {
                _labelEffect.Play();
            }, null);
        }

        CardSpriteBase.PutCard(
            _demoCardWork,
            CardSpriteBase.SIZE_TYPE.MEDIUM,
            _demoEffect.transform.GetChild(0).Find(CARD_PASS_FROM_EFFECT)
        );
    }

    /// <summary>
    /// Blocks further tap handling and clears the skip flag, so the next OnEnable starts again from
    /// card 0.
    /// </summary>
    public void OnSkipDemo()
    {
        isLoadingSubScene = true;
        willSkipDrawAnime = false;
    }

    public void Update()
    {
        // Runs on the first frame after each enable, replacing the player that OnEnable destroyed.
        if(isFirstFrame)
        {
            drawPlayAnime = drawAnime.gameObject.AddComponent<UIPlayAnimation>();
            drawPlayAnime.target = drawAnime;
            isFirstFrame = false;
        }

        // ポイントガチャ実行後に返ってくるまではブロック
        if(isWaitingSummonRequestReturn)
        {
            // Returns early every frame until Work.summon.isFinished. Only then is the flag
            // cleared and the card built below.
            if(!Work.summon.isFinished)
            {
                return;
            }
            isWaitingSummonRequestReturn = false;
        }

        // 完了後、プレビューを演出とくっつける必要があるが、
        // その前にプレビューを生成しようとした際は一時停止。
        if(willInitAfterLoad)
        {
            OnSummonLoaded();
            willInitAfterLoad = false;
        }

        // Taps count only once OnEnable has finished and no screen switch is in progress.
        if(!isLoadingSubScene && Input.GetMouseButtonDown(0))
        {
            // Once the card effect has finished, a single summoned card goes straight to its
            // result. With three cards, taps at index 0 and 1 set willSkipDrawAnime and call
            // ContinueDemo, and the tap at index 2 opens the all-results screen.
            if(isPlayed)
            {
                isLoadingSubScene = true;
                willSkipDrawAnime = false;

                if(Work.summon.summonData.summonedItemList.Count <= 1)
                {
                    UISummon.instance.SwitchResult(
                        Work.summon.summonData.summonedItemList[index].idName);
                }
                else
                {
                    if(index < Work.summon.summonData.summonedItemList.Count - 1)
                    {
                        GameSound.PlaySE(SoundID.ID.SE_SUMMON_CREATE_APPEAR_CARD_01);
                        willSkipDrawAnime = true;
                        UISummon.instance.ContinueDemo();
                    }
                    else
                    {
                        UISummon.instance.SwitchResultAll(true);
                    }
                }
            }
            else
            {
                // Before the card has played, the first tap plays the draw animation forward with
                // its sounds. willSkipDrawAnime then stops later taps from restarting it.
                if(!willSkipDrawAnime)
                {
                    willSkipDrawAnime = true;
                    tapButton.SetActive(false);
                    skipButton.SetActive(true);

                    drawPlayAnime.Play(true);
                    GameSound.PlaySE(SoundID.ID.SE_SUMMON_CREATE_01);
                    GameSound.PlaySE(SoundID.ID.SE_SUMMON_CREATE_APPEAR_CARD_01, 0f, 2f);
                }
            }
        }
    }
}

} // namespace Sollanex
