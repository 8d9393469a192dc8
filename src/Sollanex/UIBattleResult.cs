/*
 * Builds and runs a quest result screen. Create fills labels with starting values, places reward
 * cards and deck cards into serialized locators, wires the Next button, and schedules Open. The
 * open tween then calls OnOpen, which creates the animation helper and starts PlayAnimation. Each
 * stage's completion callback starts the stage with the next ANIM_TYPE value, until the
 * step-reward stage sets isAnimFinished. While stages play, the Next button requests a skip. Once
 * isAnimFinished is set, the button routes through OnFinished to the opening demo, a friend window
 * or EndProc, which changes to the quest scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SolviVik;

namespace Sollanex
{
    /// <summary>
    /// final用に、古い戦闘リザルトをクエストリザルトのレイヤーの元ネタにしたもの.
    /// </summary>
    public class UIBattleResult : UIQuestResult_Base
    {
        /// <summary>
        /// アニメーションタイプ.
        /// </summary>
        private enum ANIM_TYPE
        {
            /// <summary>
            /// The order of these values is the playback order. Each completion callback in
            /// PlayAnimation casts nowAnim + 1 back to ANIM_TYPE, so inserting or moving a value
            /// changes which stage follows which. For example, after ANIM_CORE (5) comes ANIM_EXP
            /// (6), and after ANIM_LVUP (7) comes ANIM_STEP_REWARD (8).
            /// </summary>
            ANIM_NULL = 0,      ///< なし.
            ANIM_EVALUATE,      ///< クエスト評価.
            ANIM_CLEAR_REWARD,  ///< クエスト達成報酬.
            ANIM_RANK,          ///< 名誉ランク.
            ANIM_RANK_UP,       ///< 名誉ランクアップ.
            ANIM_CORE,          ///< ゲームコア.
            ANIM_EXP,           ///< 経験値.
            ANIM_LVUP,          ///< レベルアップ.
            ANIM_STEP_REWARD,   ///< ステップ報酬.
            ANIM_RED_CORE,      ///< 紅コア.
        };

        /// <summary>
        /// UI稼働物.
        /// </summary>
        [System.Serializable]
        public class UiRoot
        {
            /// <summary>
            /// 評価アイテム.
            /// </summary>
            [System.Serializable]
            public class EvalItem
            {
                /// <summary>
                /// SetText writes each condition's text here, or "---" when the quest cannot be
                /// evaluated.
                /// </summary>
                [SerializeField]
                private UILabel condLabel_; // 条件.
                public UILabel condLabel { get { return condLabel_; } }

                /// <summary>
                /// Not read directly by this class. The whole uiRoot is handed to
                /// animCore.EvalAnimation together with prefabBox.
                /// </summary>
                [SerializeField]
                private List<GameObject> starLocators_; // 星配置.
                public List<GameObject> starLocators { get { return starLocators_; } }
            };

            /// <summary>
            /// 戦闘結果.
            /// </summary>
            [System.Serializable]
            public class BattleResult
            {
                /// <summary>
                /// CreateBattleResult resets this gauge to 0 when the screen is built.
                /// </summary>
                [SerializeField]
                private UISlider gauge_; // ゲージ.
                public UISlider gauge { get { return gauge_; } }

                /// <summary>
                /// Not read directly by this class. It reaches the animation helper only as part of
                /// uiRoot.
                /// </summary>
                [SerializeField]
                private GameObject effMedalLoc_; // メダルエフェクト配置.
                public GameObject effMedalLoc { get { return effMedalLoc_; } }
            };

            /// <summary>
            /// クエスト報酬.
            /// </summary>
            [System.Serializable]
            public class ClearReward
            {
                /// <summary>
                /// Set from QuestResultSubSceneManager.MSG_CLEAR_REWARD in SetText.
                /// </summary>
                [SerializeField]
                private UILabel titleLabel_; // タイトル.
                public UILabel titleLabel { get { return titleLabel_; } }

                /// <summary>
                /// Filled by PutRewardCards with CLEAR rewards, without merging. Each locator's
                /// grandparent must be the slot object, and that slot needs a child named "root".
                /// That grandparent is what gets hidden when unused, collected for the reward
                /// animation and given a UIPlayAnimationPj.
                /// </summary>
                [SerializeField]
                private List<GameObject> rewardLocators_; // 報酬配置.
                public List<GameObject> rewardLocators { get { return rewardLocators_; } }
            };
            
            /// <summary>
            /// 合計報酬.
            /// </summary>
            [System.Serializable]
            public class TotalReward
            {
                [SerializeField]
                private UILabel titleLabel_; // タイトル.
                public UILabel titleLabel { get { return titleLabel_; } }
                
                /// <summary>
                /// CreateTotalReward adds a placeholder rank card here, built from a zero-amount
                /// ItemData.
                /// </summary>
                [SerializeField]
                private GameObject rankCardLoc_; // 名誉ランク配置.
                public GameObject rankCardLoc { get { return rankCardLoc_; } }
                
                /// <summary>
                /// Starts as "+0" and is counted up during the ANIM_RANK stage to the total rank
                /// reward.
                /// </summary>
                [SerializeField]
                private UILabel rankNumLabel_; // 名誉ランク数値.
                public UILabel rankNumLabel { get { return rankNumLabel_; } }
                
                [SerializeField]
                private GameObject coreCardLoc_; // ゲームコア配置.
                public GameObject coreCardLoc { get { return coreCardLoc_; } }
                
                [SerializeField]
                private UILabel coreNumLabel_; // ゲームコア枚数.
                public UILabel coreNumLabel { get { return coreNumLabel_; } }
                
                /// <summary>
                /// Disabled in SetText and not re-enabled anywhere in this class.
                /// </summary>
                [SerializeField]
                private UILabel coreBonusLabel_; // ゲームコアボーナス枚数.
                public UILabel coreBonusLabel { get { return coreBonusLabel_; } }
                // 紅コア--->
                [SerializeField]
                private GameObject redCoreCardLoc_; // 紅コア配置.
                /// <summary>
                /// CreateTotalReward deactivates this object, so no red core card is shown. Its
                /// number label still starts as "+0".
                /// </summary>
                public GameObject redCoreCardLoc { get { return redCoreCardLoc_; } }
                
                [SerializeField]
                private UILabel redCoreNumLabel_; // 紅コア枚数.
                public UILabel redCoreNumLabel { get { return redCoreNumLabel_; } }
                
                [SerializeField]
                private UILabel redCoreBonusLabel_; // 紅コアボーナス枚数.
                public UILabel redCoreBonusLabel { get { return redCoreBonusLabel_; } }
                // <--- 紅コア
                [SerializeField]
                private GameObject expCardLoc_; // 経験値配置.
                /// <summary>
                /// Receives a placeholder experience card built from a zero-amount ItemData.
                /// </summary>
                public GameObject expCardLoc { get { return expCardLoc_; } }
                
                [SerializeField]
                private UILabel expNumLabel_; // 経験値枚数.
                /// <summary>
                /// Starts as "+0" and is counted up to the total card experience during the
                /// ANIM_EXP stage.
                /// </summary>
                public UILabel expNumLabel { get { return expNumLabel_; } }
                
                [SerializeField]
                private UILabel expBonusLabel_; // 経験値ボーナス枚数.
                public UILabel expBonusLabel { get { return expBonusLabel_; } }
                
                [SerializeField]
                private List<GameObject> phantomLocators_; // 幻影配置.
                /// <summary>
                /// CreateTotalReward places one small card for each non-empty deck slot, in deck
                /// order, until this list runs out.
                /// </summary>
                public List<GameObject> phantomLocators { get { return phantomLocators_; } }
            };

            /// <summary>
            /// 幻影報酬.
            /// </summary>
            [System.Serializable]
            public class PhantomReward
            {
                [SerializeField]
                private UILabel titleLabel_; // タイトル.
                /// <summary>
                /// Set from QuestResultSubSceneManager.MSG_STEP_REWARD.
                /// </summary>
                public UILabel titleLabel { get { return titleLabel_; } }

                [SerializeField]
                private List<GameObject> rewardLocators_; // 報酬配置.
                /// <summary>
                /// Filled by PutRewardCards with STEP rewards. Non-card items with the same idName
                /// are merged into one slot. The same two-level parent layout as the clear reward
                /// locators applies.
                /// </summary>
                public List<GameObject> rewardLocators { get { return rewardLocators_; } }
            }

            /// <summary>
            /// 次へボタン.
            /// </summary>
            [System.Serializable]
            public class NextBtn
            {
                [SerializeField]
                private GameObject btn_; // ボタン.
                /// <summary>
                /// A UIBtn is added to this object at runtime by CreateNextBtn, if it is not
                /// already there.
                /// </summary>
                public GameObject btn { get { return btn_; } }
            }

            /// <summary>
            /// UI解釈.
            /// </summary>
            [SerializeField]
            private GameObject UiFrameworkObject_;
            /// <summary>
            /// UI解釈.
            /// </summary>
            [SerializeField]
            private Transform uiLocator_;
            /// <summary>
            /// 評価アイテム.
            /// </summary>
            [SerializeField]
            private List<EvalItem> evalItems_;
            /// <summary>
            /// 戦闘結果.
            /// </summary>
            [SerializeField]
            private BattleResult battleResult_ = new BattleResult();
            /// <summary>
            /// クエスト報酬.
            /// </summary>
            [SerializeField]
            private ClearReward clearReward_  = new ClearReward();
            /// <summary>
            /// 合計報酬.
            /// </summary>
            [SerializeField]
            private TotalReward totalReward_ = new TotalReward();
            /// <summary>
            /// 幻影報酬.
            /// </summary>
            [SerializeField]
            private PhantomReward phantomReward_ = new PhantomReward();
            /// <summary>
            /// 次へボタン.
            /// </summary>
            [SerializeField]
            private NextBtn nextBtn_ = new NextBtn();

            /// <summary>
            /// UI解釈.
            /// </summary>
            public Transform uiLocator { get { return uiLocator_; } }
            /// <summary>
            /// 評価アイテム.
            /// </summary>
            public List<EvalItem> evalItems { get { return evalItems_; } }
            /// <summary>
            /// 戦闘結果.
            /// </summary>
            public BattleResult battleResult { get { return battleResult_; } }
            /// <summary>
            /// クエスト報酬.
            /// </summary>
            public ClearReward clearReward { get { return clearReward_; } }
            /// <summary>
            /// 合計報酬.
            /// </summary>
            public TotalReward totalReward { get { return totalReward_; } }
            /// <summary>
            /// 幻影報酬.
            /// </summary>
            public PhantomReward phantomReward { get { return phantomReward_; } }
            /// <summary>
            /// 次へボタン.
            /// </summary>
            public NextBtn nextBtn { get { return nextBtn_; } }

            /// <summary>
            /// スリープ.
            /// </summary>
            public void Sleep()
            {
                // Deactivates the framework object. Nothing in this class calls it.
                UiFrameworkObject_.SetActive(false);
            }

            /// <summary>
            /// アクティベート.
            /// </summary>
            public void Active()
            {
                // Create calls this right after SetupAnim, before any label or card is set up.
                UiFrameworkObject_.SetActive(true);
            }
        }

        /// <summary>
        /// プレハブドロワー.
        /// </summary>
        [System.Serializable]
        public class PrefabBox
        {
            /// <summary>
            /// メダル集団.
            /// </summary>
            [System.Serializable]
            public class Medal
            {
                /// <summary>
                /// The four medal prefabs reach the animation helper through prefabBox in the
                /// ANIM_EVALUATE stage.
                /// </summary>
                [SerializeField]
                private GameObject bronze_; // ブロンズ.
                public GameObject bronze { get { return bronze_; } }

                [SerializeField]
                private GameObject silver_; // シルバー.
                public GameObject silver { get { return silver_; } }

                [SerializeField]
                private GameObject gold_; // ゴールド.
                public GameObject gold { get { return gold_; } }

                [SerializeField]
                private GameObject platinum_; // プラチナ.
                public GameObject platinum { get { return platinum_; } }
            };

            /// <summary>
            /// 星.
            /// </summary>
            [System.Serializable]
            public class Star
            {
                /// <summary>
                /// Passed with prefabBox to the evaluation animation.
                /// </summary>
                [SerializeField]
                private GameObject star_; // 非獲得状態、獲得状態.
                public GameObject star { get { return star_; } }
            }

            /// <summary>
            /// ラベル集団.
            /// </summary>
            [System.Serializable]
            public class Label
            {
                /// <summary>
                /// Passed with prefabBox to LvUpAnimation in the ANIM_LVUP stage.
                /// </summary>
                [SerializeField]
                private GameObject lvup_; // レベルアップ.
                public GameObject lvup { get { return lvup_; } }
            };

            /// <summary>
            /// メダル集団.
            /// </summary>
            [SerializeField]
            private Medal medal_ = new Medal();
            /// <summary>
            /// 星.
            /// </summary>
            [SerializeField]
            private Star star_ = new Star();
            /// <summary>
            /// ラベル集団.
            /// </summary>
            [SerializeField]
            private Label label_ = new Label();

            /// <summary>
            /// メダル集団.
            /// </summary>
            public Medal medal { get { return medal_; } }
            /// <summary>
            /// 星.
            /// </summary>
            public Star star { get { return star_; } }
            /// <summary>
            /// ラベル集団.
            /// </summary>
            public Label label { get { return label_; } }
        }

        /// <summary>
        /// UI稼働物.
        /// </summary>
        [SerializeField]
        private UiRoot uiRoot_ = new UiRoot();

        /// <summary>
        /// プレハブドロワー.
        /// </summary>
        [SerializeField]
        private PrefabBox prefabBox_ = new PrefabBox();

        /// <summary>
        /// UI稼働物.
        /// </summary>
        public UiRoot uiRoot { get { return uiRoot_; } }
        /// <summary>
        /// プレハブドロワー.
        /// </summary>
        public PrefabBox prefabBox { get { return prefabBox_; } }

        /// <summary>
        /// クエストが評価可能か？.
        /// </summary>
        private bool isEvaluate
        {
            get
            {
                // Both conditions must hold. For example, a stage with three evaluation params
                // that was not cleared gives false, so the condition labels show "---" and
                // playback starts at the clear reward stage instead of the evaluation.
                return Work.quest.selectedStage.evalParamList.Count > 0 &&
                    Work.quest.execData.IsClear();
            }
        }

        /// <summary>
        /// アニメーション終了フラグ.
        /// </summary>
        private bool isAnimFinished;

        /// <summary>
        /// 再生中のアニメーション.
        /// </summary>
        private ANIM_TYPE nowAnim;

        /// <summary>
        /// クエストリザルトアニメコア.
        /// </summary>
        private QuestResultAnim animCore;

        /// <summary>
        /// ステップ報酬、獲得済み.
        /// </summary>
        private List<GameObject> stepRewardGoList = new List<GameObject>();

        /// <summary>
        /// クリア報酬、獲得済み.
        /// </summary>
        private List<GameObject> clearRewardGoList = new List<GameObject>();

        /// <summary>
        /// アニメ用のセットアップ処理.
        /// </summary>
        private void SetupAnim()
        {
            // The child is looked up by the name "anim_root" under uiLocator. If that name is
            // missing from the prefab, the lookup yields null and the next line throws.
            Transform animRoot = uiRoot.uiLocator.FindChild("anim_root");
            // Places anim_root at local x 1000 before the screen activates and anything is played.
            animRoot.SetLocalPositionX(1000.0f);
        }
        
        /// <summary>
        /// The order matters. The slot lists that the reward stages animate are filled here, by
        /// CreateClearReward and CreateStepReward, before any animation can start. The tween
        /// component is added before Open is scheduled.
        /// </summary>
        public override void Create()
        {
            SetupAnim();

            uiRoot.Active(); // 稼働.

            SetText(); // テキストセット.
            CreateBattleResult(); // 戦闘結果を作る.
            CreateClearReward(); // クエスト報酬を作る.
            CreateTotalReward(); // 合計報酬を作る.
            CreateStepReward(); // ステップ報酬を作る.
            CreateNextBtn(); // Nextボタンを作る.

            // Open, Close and Destroy all fetch UIPlayTweenPj with GetComponent, so it is made
            // sure here that the component exists.
            NGUITools.AddMissingComponent<UIPlayTweenPj>(gameObject);
            // Open is not called directly. It is handed to MenuSubSceneManager.WaitForFrame with a
            // count of 4 and runs as a coroutine.
            StartCoroutine(MenuSubSceneManager.WaitForFrame(4, Open));
        }

        /// <summary>
        /// 演出再生.
        /// </summary>
        private void PlayAnimation(ANIM_TYPE _anim)
        {
            // The completion callbacks read nowAnim when they fire, not when they are created.
            // They advance from whatever stage is stored here, which is the current one as long as
            // only one chain is running.
            nowAnim = _anim;

            switch (_anim)
            {
                // Stage 1. The evaluation params are the same list that SetText used for the
                // condition labels.
                case ANIM_TYPE.ANIM_EVALUATE:
                    // クエストの評価を再生するぞ.
                    StartCoroutine(animCore.EvalAnimation(
                        uiRoot, prefabBox, Work.quest.selectedStage.evalParamList, delegate()
                        {
                            PlayAnimation((ANIM_TYPE)((int)(nowAnim) + 1));
                        }
                    ));
                    break;

                // Animates the slot objects that PutRewardCards collected for CLEAR rewards. The
                // list may be empty if there were no rewards.
                case ANIM_TYPE.ANIM_CLEAR_REWARD:
                    // クエスト達成報酬をフレイムアップだ.
                    StartCoroutine(animCore.RewardAnimation(clearRewardGoList, delegate()
                        {
                            PlayAnimation((ANIM_TYPE)((int)(nowAnim) + 1));
                        }
                    ));
                    break;

                // Counts the rank label up from its "+0" start to the TOTAL rank experience
                // reward.
                case ANIM_TYPE.ANIM_RANK:
                    // 名誉ランクのカウントアップを再生だ.
                    StartCoroutine(animCore.CountUpAnimation(
                        Work.quest.execData.GetRewardRankExp(QuestData.REWARD_TYPE.TOTAL),
                        uiRoot.totalReward.rankNumLabel,
                        delegate()
                        {
                            PlayAnimation((ANIM_TYPE)((int)(nowAnim) + 1));
                        }
                    ));
                    break;

                // The rank-up window appears only if the player's current rank is above the rank
                // stored in execData at quest start. Otherwise the chain moves on at once, inside
                // this same call.
                case ANIM_TYPE.ANIM_RANK_UP:
                    // ランクアップ発生なら再生しろだ.
                    if (Work.player.rank > Work.quest.execData.orgPlayerRank)
                    {
                        // The window's own callback continues the chain, so the next stage waits
                        // until the window reports back.
                        UIRankUpWindow.Open(Work.player.rank, 0.0f, 0.0f, delegate(EventBase _eb)
                        {
                            PlayAnimation((ANIM_TYPE)((int)(nowAnim) + 1));
                        });
                    }
                    else
                    {
                        PlayAnimation((ANIM_TYPE)((int)(nowAnim) + 1));
                    }
                    break;

                // Counts the core label up to the TOTAL core reward.
                case ANIM_TYPE.ANIM_CORE:
                    // ゲームコアのカウントアップを再生だ.
                    StartCoroutine(animCore.CountUpAnimation(
                        Work.quest.execData.GetRewardCore(QuestData.REWARD_TYPE.TOTAL),
                        uiRoot.totalReward.coreNumLabel,
                        delegate()
                        {
                            PlayAnimation((ANIM_TYPE)((int)(nowAnim) + 1));
                        }
                    ));
                    break;

                // Reached only if the stage before it advances by one. The count-up targets
                // redCoreNumLabel, whose card object CreateTotalReward deactivated.
                case ANIM_TYPE.ANIM_RED_CORE:
                    // 紅コアのカウントアップを再生だ.
                    StartCoroutine(animCore.CountUpAnimation(
                        Work.quest.execData.GetRewardRedCore(QuestData.REWARD_TYPE.TOTAL),
                        uiRoot.totalReward.redCoreNumLabel,
                        delegate() 
                        {
                            PlayAnimation((ANIM_TYPE)((int)(nowAnim) + 1));
                        }
                    ));
                    break;

                // Counts the experience label up to the TOTAL card experience reward.
                case ANIM_TYPE.ANIM_EXP:
                    // 経験値のカウントアップを再生だ.
                    StartCoroutine(animCore.CountUpAnimation(
                        Work.quest.execData.GetRewardCardExp(QuestData.REWARD_TYPE.TOTAL),
                        uiRoot.totalReward.expNumLabel,
                        delegate()
                        {
                            PlayAnimation((ANIM_TYPE)((int)(nowAnim) + 1));
                        }
                    ));
                    break;

                // Called directly rather than through StartCoroutine. The chain continues only
                // when LvUpAnimation invokes the callback itself.
                case ANIM_TYPE.ANIM_LVUP:
                    // レベルアップだ.
                    animCore.LvUpAnimation(uiRoot, prefabBox, delegate()
                    {
                        PlayAnimation((ANIM_TYPE)((int)(nowAnim) + 1));
                    });
                    break;

                // Final stage. Instead of advancing, its callback sets isAnimFinished, which
                // switches the Next button from skipping to leaving the screen.
                case ANIM_TYPE.ANIM_STEP_REWARD:
                    // 幻影報酬をフレイムアップだ.
                    StartCoroutine(animCore.RewardAnimation(stepRewardGoList, delegate()
                        {
                            isAnimFinished = true;
                        }
                    ));
                    break;

                // ANIM_NULL or any unhandled value starts nothing. The chain stops there and
                // isAnimFinished stays false.
                default:
                    break;
            }
        }

        /// <summary>
        /// テキストセット処理.
        /// </summary>
        private void SetText()
        {
            // When isEvaluate is true, evalParamList is indexed with the same i as evalItems. So
            // it must hold at least as many entries as there are eval items; otherwise the index
            // goes out of range.
            for (int i = 0; i < uiRoot.evalItems.Count; i++)
            {
                if (isEvaluate)
                {
                    uiRoot.evalItems[i].condLabel.text = Work.quest.selectedStage.evalParamList[i].text;
                }
                else
                {
                    uiRoot.evalItems[i].condLabel.text = "---";
                }
            }

            uiRoot.clearReward.titleLabel.text = QuestResultSubSceneManager.MSG_CLEAR_REWARD;
            uiRoot.totalReward.titleLabel.text = QuestResultSubSceneManager.MSG_TOTAL_REWARD;
            uiRoot.phantomReward.titleLabel.text = QuestResultSubSceneManager.MSG_STEP_REWARD;
            // These "+0" values are the start points that the count-up stages replace.
            uiRoot.totalReward.rankNumLabel.text = "+0";
            uiRoot.totalReward.coreNumLabel.text = "+0";
            uiRoot.totalReward.redCoreNumLabel.text = "+0"; // 紅コア.

            // Bonus labels are hidden from the start. This class never shows them again.
            uiRoot.totalReward.coreBonusLabel.enabled = false;
            uiRoot.totalReward.redCoreBonusLabel.enabled = false; // 紅コア.
            uiRoot.totalReward.expNumLabel.text = "+0";
            uiRoot.totalReward.expBonusLabel.enabled = false;
        }

        /// <summary>
        /// 戦闘結果作成処理.
        /// </summary>
        private void CreateBattleResult()
        {
            // The gauge is only reset here. Any later change to it comes from outside this method.
            uiRoot.battleResult.gauge.value = 0.0f;
        }

        /// <summary>
        /// クエスト報酬作成処理.
        /// </summary>
        private void CreateClearReward()
        {
            // Clear rewards are placed one item per slot, with no merging of same-name items
            // (false).
            PutRewardCards(uiRoot.clearReward.rewardLocators, QuestData.REWARD_TYPE.CLEAR, false);
        }

        /// <summary>
        /// 合計報酬作成処理.
        /// </summary>
        private void CreateTotalReward()
        {
            // ダミーの名誉ランクを表示.
            CardSprite rankCard = NGUITools.AddChild<CardSprite>(uiRoot.totalReward.rankCardLoc);
            // A placeholder card with zero amounts. The real totals are shown through the count-up
            // labels, not on the card.
            rankCard.CreateBundle(new ItemData(ItemCategoryType.ID.CATE_RANK_EXP, "ITEM_ID_100005_00", 0, 0, 0));
            // ダミーのゲームコアを表示.
            CardSprite coreCard = NGUITools.AddChild<CardSprite>(uiRoot.totalReward.coreCardLoc);
            // Placeholder core card, also built with zero amounts.
            coreCard.CreateBundle(new ItemData(ItemCategoryType.ID.CATE_CORE, "ITEM_ID_100002_00", 0, 0, 0));
            // 紅コア--->
            uiRoot.totalReward.redCoreCardLoc.SetActive(false);
            // <--- 紅コア
            // ダミーの経験値を表示.
            CardSprite expCard = NGUITools.AddChild<CardSprite>(uiRoot.totalReward.expCardLoc);
            // Placeholder experience card, using the same category as the rank card but a
            // different item id.
            expCard.CreateBundle(new ItemData(ItemCategoryType.ID.CATE_RANK_EXP, "ITEM_ID_100006_00", 0, 0, 0));

            // 使用デッキのカードを配置.
            int phantom = 0;
            // Reads the deck chosen for this quest by selectDeckNo. Empty slots are skipped
            // without using a locator. For example, a 5-slot deck with slot 2 empty and 3 locators
            // places cards 1, 3 and 4, then stops.
            foreach (CardWork card in Work.bag.GetDeck(Work.quest.execData.selectDeckNo).listCard)
            {
                if (card.isNull) continue;
                if (phantom >= uiRoot.totalReward.phantomLocators.Count) break;

                CardSpriteBase.PutCard(card, CardSpriteBase.SIZE_TYPE.SMALL,
                    uiRoot.totalReward.phantomLocators[phantom].transform);
                ++phantom;
            }
        }

        /// <summary>
        /// ステップ報酬作成処理.
        /// </summary>
        private void CreateStepReward()
        {
            // Step rewards pass true, so non-card items with the same idName are combined into one
            // slot.
            PutRewardCards(uiRoot.phantomReward.rewardLocators, QuestData.REWARD_TYPE.STEP, true);
        }

        /// <summary>
        /// Nextボタン生成処理.
        /// </summary>
        private void CreateNextBtn()
        {
            // AddMissingComponent reuses a UIBtn that is already on the object, so repeated setup
            // does not stack components.
            UIBtn Btn = NGUITools.AddMissingComponent<UIBtn>(uiRoot.nextBtn.btn);		//< ボタンにコンポーネントを追加する

            Btn.isEnableBtn = true;												    //< イベントを有効にする
            Btn.SetText(QuestResultSubSceneManager.MSG_NEXT);							//< テキストの設定
            // Without the Remove, running this setup a second time would register OnNextBtnClick
            // twice, and one click would run it twice.
            EventDelegate.Remove(Btn.onClick, this.OnNextBtnClick );			    //< 処理を追加する前に、一回このオブジェクトに設定されているDelegateを消しておく
            EventDelegate.Add(Btn.onClick, this.OnNextBtnClick );				    //< UIBtnのイベントに処理を追加する
        }

        /// <summary>
        /// Nextボタンが押されたときの処理
        /// </summary>
        private void OnNextBtnClick()
        {
            // The button has two modes. Once the final stage has set isAnimFinished, it leaves the
            // screen. Before that, it only asks animCore to skip.
            if (isAnimFinished)
            {
                // 次に進むだ.
                UIBtn Btn = uiRoot.nextBtn.btn.GetComponent<UIBtn>();		
                // Disabling the button first stops a second tap from starting the exit flow again.
                Btn.isEnableBtn = false;
                // ボーナスが点滅しちゃうのが嫌なので、止めるだ.
                for (int i = 0; i < Work.quest.selectedStage.bonusList.Count; i++)
                {
                    // Every bonus on the selected stage gets SetAnimFlg(false) before leaving.
                    Work.quest.selectedStage.bonusList[i].SetAnimFlg(false);
                }
                Work.quest.selectedStage.SetCompleteAnim(false);
                // The blocker is found by the object name "panelXX_EventBlocker". If no object has
                // that name, Find yields null and this line throws.
                UIEventInvalidPanel eventBlocker =
                    GameObject.Find("panelXX_EventBlocker").GetComponent<UIEventInvalidPanel>();
                // Blocks input at one depth below the UI panel depth, so the rest of the UI cannot
                // be used while the exit flow runs.
                eventBlocker.EventBlock(UIDepth.PANEL.UI - 1, 0.0f, 0.0f, 0);
                // 直接遷移する.
                OnFinished();
            }
            else
            {
                // アニメをスキップするんだ.
                if (animCore != null) animCore.isSkipAnim = true;
            }
        }

        /// <summary>
        /// 終了.
        /// </summary>
        private void OnFinished()
        {
            // オープニングのフラグが立っていなければデモへ.
            if (!Work.flag.GetFlag(UserFlagID.ID.USER_FLAG_SCENARIO_OPENING))
            {
                // Without the opening scenario flag, the player goes to the opening demo. The
                // return skips the friend flow and EndProc.
                SceneManager.ReqNextScene(SceneType.ID.OPENING_DEMO);
                return;
            }

            // フレンドに申請だ.
            if (Work.quest.execData.friend.isNull == false)
            {
                // This fade window is closed again in EndProc, which finds it through UIManager.
                UIFadeWindow.Open();

                // An existing friend gets the friend point amount and EndProc as the callback. A
                // non-friend gets the guest amount and FriendRequest, so an application can be
                // offered.
                bool isFriend = Work.quest.execData.friend.isFriend;
                if (isFriend)
                {
                    UIResultFriendWindow.Open(isFriend, GameDataManager.GetGetFPFromFriend(), Work.quest.execData.friend, EndProc);
                }
                else
                {
                    UIResultFriendWindow.Open(isFriend, GameDataManager.GetGetFPFromGuest(), Work.quest.execData.friend, FriendRequest);
                }
            }
            else
            {
                // No helper was used, so the method goes straight to the scene change. EndProc
                // does not read its argument, so null is passed.
                EndProc(null);
            }
        }

        /// <summary>
        /// 開け.
        /// </summary>
        private void Open()
        {
            // This relies on the UIPlayTweenPj that Create added.
            UIPlayTweenPj tween = this.gameObject.GetComponent<UIPlayTweenPj>();
        
		    // The true argument registers OnOpen as a one-shot listener, so later tweens on the
		    // same component do not start the animation chain again.
		    EventDelegate.Add(tween.onFinished, OnOpen, true);
            tween.Play((int)UIPlayTweenPj.ID.OPEN, 0f);
        }

        /// <summary>
        /// 開けたら.
        /// </summary>
        private void OnOpen()
        {
            // animCore is only created once the open tween has finished. Until then it is null,
            // and OnNextBtnClick does not set isSkipAnim.
            animCore = new QuestResultAnim();

            // Evaluable quests start at ANIM_EVALUATE. Others start at ANIM_CLEAR_REWARD and never
            // run the evaluation stage.
            if (isEvaluate)
            {
                // クエスト評価することだ.
                PlayAnimation(ANIM_TYPE.ANIM_EVALUATE);
            }
            else
            {
                // 評価できないので、達成報酬から再生.
                PlayAnimation(ANIM_TYPE.ANIM_CLEAR_REWARD);
            }
        }

        /// <summary>
        /// 閉じる.
        /// </summary>
        public override void Close(EventDelegate.Callback _callback)
        {
            // The caller's callback is also one-shot. It runs once, when the close tween finishes.
            UIPlayTweenPj tween = this.gameObject.GetComponent<UIPlayTweenPj>();

            EventDelegate.Add(tween.onFinished, _callback, true);
            tween.Play((int)UIPlayTweenPj.ID.CLOSE, 0f);
        }

        /// <summary>
        /// 破壊.
        /// </summary>
        public override void Destroy()
        {
            // Closeで出来ない可能性があるので、念のため直接Close演出を入れる.
            UIPlayTweenPj tween = this.gameObject.GetComponent<UIPlayTweenPj>();
            // Plays the close tween with no callback attached, even if Close has already played
            // it.
            tween.Play((int)UIPlayTweenPj.ID.CLOSE, 0f);
        }

        /// <summary>
        /// 報酬の札配置処理.
        /// ※_locatorsで指定した配置の数が、_rewardのアイテム数より多い場合、
        ///   その配置は消える。.
        /// </summary>
        /// <param name="_locators">Locators.</param>
        /// <param name="_type">Type.</param>
        /// <param name="_collectSame">If set to <c>true</c> collect same.</param>
        private void PutRewardCards(List<GameObject> _locators, QuestData.REWARD_TYPE _type, bool _collectSame)
        {
            // カード生成し、渡された配置に置いていくだ
            int locIndex = 0;
            CardSpriteBase card = null;

            // カード
            foreach (ItemData reward in Work.quest.execData.GetRewardCard(_type))
            {
                // Any rewards beyond the number of locators are not shown. Stopping here still
                // runs the face-down setup below.
                if (locIndex >= _locators.Count) break;
                // locIndex is shared by all placement phases. Cards take the first locators and
                // items continue from where the cards stopped. For example, with 4 locators, 2
                // cards and 3 items: cards go in slots 0 and 1, items in slots 2 and 3, and the
                // third item is not shown.
                card = CardSpriteBase.PutCard(reward, CardSpriteBase.SIZE_TYPE.SMALL, _locators[locIndex].transform);
                if (_type == QuestData.REWARD_TYPE.CLEAR)
                {
                    // The slot object two levels above the locator is collected. This is the
                    // object that RewardAnimation later plays and that the face-down setup below
                    // acts on.
                    clearRewardGoList.Add(_locators[locIndex].transform.parent.parent.gameObject);
                }
                else if (_type == QuestData.REWARD_TYPE.STEP)
                {
                    stepRewardGoList.Add(_locators[locIndex].transform.parent.parent.gameObject);
                }
                ++locIndex;
            }

            // カード以外
            if (_collectSame)
            {
                // 同名要素をまとめていくのだ.
                Dictionary<string, ItemData> dircItem = new Dictionary<string, ItemData>(_locators.Count);
                Queue<ItemData> queItem = new Queue<ItemData>(_locators.Count);

                // 同名要素をまとめていくのだ
                foreach (ItemData item in Work.quest.execData.GetRewardItem(_type))
                {
                    // Items are merged by idName. The first occurrence is stored via Clone() and
                    // queued, which keeps the first-seen order. Later ones add their numOrg and
                    // numBonus into the stored entry. For example, A(2), B(1), A(3) becomes A(5)
                    // then B(1).
                    if (dircItem.ContainsKey(item.idName))
                    {
                        ItemData top = dircItem[item.idName];
                        top.Set(top.cate, top.idName, top.numOrg + item.numOrg, top.numBonus + item.numBonus, 0);
                    }
                    else
                    {
                        ItemData newItem = item.Clone();
                        dircItem.Add(newItem.idName, newItem);
                        queItem.Enqueue(newItem);
                    }
                }

                // Merged items are placed until either the queue or the locators run out. The for
                // statement advances locIndex here, unlike the foreach loops, which advance it by
                // hand.
                for (; queItem.Count > 0 && locIndex < _locators.Count; locIndex++)
                {
                    card = CardSpriteBase.PutCard(queItem.Dequeue(), CardSpriteBase.SIZE_TYPE.SMALL,
                        _locators[locIndex].transform);
                    if (_type == QuestData.REWARD_TYPE.CLEAR)
                    {
                        clearRewardGoList.Add(_locators[locIndex].transform.parent.parent.gameObject);
                    }
                    else if (_type == QuestData.REWARD_TYPE.STEP)
                    {
                        stepRewardGoList.Add(_locators[locIndex].transform.parent.parent.gameObject);
                    }
                }
            }
            else
            {
                foreach (ItemData reward in Work.quest.execData.GetRewardItem(_type))
                {
                    // Without merging, each reward item takes its own slot until the locators run
                    // out.
                    if (locIndex >= _locators.Count) break;
                    card = CardSpriteBase.PutCard(reward, CardSpriteBase.SIZE_TYPE.SMALL, _locators[locIndex].transform);
                    if (_type == QuestData.REWARD_TYPE.CLEAR)
                    {
                        clearRewardGoList.Add(_locators[locIndex].transform.parent.parent.gameObject);
                    }
                    else if (_type == QuestData.REWARD_TYPE.STEP)
                    {
                        stepRewardGoList.Add(_locators[locIndex].transform.parent.parent.gameObject);
                    }
                    ++locIndex;
                }
            }

            // Every locator after the last one filled has its slot object deactivated. For
            // example, with 6 locators and 4 rewards, slots 4 and 5 are hidden.
            for (; locIndex < _locators.Count; locIndex++)
            {
                // 使わない配置は親オブジェクトごと非表示.
                _locators[locIndex].transform.parent.parent.gameObject.SetActive(false);
            }

            // Every slot collected so far for this type gets a UIPlayAnimationPj. Its "root" child
            // is kept invisible until played, so the cards stay face-down until their reward stage
            // runs.
            if (_type == QuestData.REWARD_TYPE.CLEAR)
            {
                // クエスト達成報酬は、一旦裏向きにする.
                foreach (GameObject go in clearRewardGoList)
                {
                    UIPlayAnimationPj play = go.AddComponent<UIPlayAnimationPj>();
                    play.InvisibleUntilPlay(go.transform.FindChild("root").gameObject);
                }
            }
            else if (_type == QuestData.REWARD_TYPE.STEP)
            {
                // 幻影報酬は、一旦裏向きにする.
                foreach (GameObject go in stepRewardGoList)
                {
                    UIPlayAnimationPj play = go.AddComponent<UIPlayAnimationPj>();
                    play.InvisibleUntilPlay(go.transform.FindChild("root").gameObject);
                }
            }
        }

        /// <summary>
        /// フレンド申請送信.
        /// </summary>
        /// <param name="_eb"></param>
        private void FriendRequest(EventBase _eb)
        {
            // Only the event named "MSG_WIN_BTN_R" counts as accepting the application. Any other
            // button ends the screen through EndProc.
            if (_eb.name == "MSG_WIN_BTN_R")
            {
                // If IsAddFriend(1) allows it, the apply request is sent with the helper's gameID
                // and OnApply handles the reply. Otherwise the friend-over-limit message is shown,
                // and closing it ends via EndProc.
                if (Work.friendList.IsAddFriend(1))
                {
                    NetworkManager.Request_FriendApply(Work.quest.execData.friend.gameID, OnApply);
                }
                else
                {
                    CreateFriendOverWindow(EndProc, true);
                }
            }
            else
            {
                EndProc(null);
            }
        }

        /// <summary>
        /// ウィンドウ生成(フレンド申請).
        /// </summary>
        /// <param name="_callback">イベント.</param>
        /// <param name="_isSelf">自分かどうか.</param>
        private void CreateFriendOverWindow(EventBase.EventCB _callback, bool _isSelf)
        {
            // True shows the message about the player's own friend limit, false the one about the
            // target's limit. The only caller in this class passes true.
            if (_isSelf == true)
            {
                UIMessageWindowS.Open(
                    UIMessageWindow.BTN_MODE.ONE,
                    QuestResultSubSceneManager.MSG_FRIEND_APPLY,
                    QuestResultSubSceneManager.MSG_ERROR_FRIEND_OVER,
                    QuestResultSubSceneManager.MSG_CLOSE,
                    string.Empty,
                    _callback);
            }
            else
            {
                UIMessageWindowS.Open(
                    UIMessageWindow.BTN_MODE.ONE,
                    QuestResultSubSceneManager.MSG_FRIEND_APPLY,
                    QuestResultSubSceneManager.MSG_ERROR_FRIEND_OVER_TARGET,
                    QuestResultSubSceneManager.MSG_CLOSE,
                    string.Empty,
                    _callback);
            }
        }

        /// <summary>
        /// レシーバー（フレンド申請）.
        /// </summary>
        /// <param name="_receiver"></param>
        private void OnApply(BaseReceiver _receiver)
        {
            // 戻り値判定.
            ReceivedFriendApplyData data = (ReceivedFriendApplyData)ReceivedDataManager.Convert(_receiver);
            // On failure the screen ends at once with no message. On success, a message with the
            // helper's name filled in is shown, and closing it calls EndProc.
            bool result = data.IsReceiveFailed();

            if (result == true)
            {
                // 送信失敗.
                EndProc(null);
            }
            else
            {
                // 送信成功.
                string message = MsgManager.ReplaceName(QuestResultSubSceneManager.MSG_FRIEND_INVITE, new string[] { Work.quest.execData.friend.name });
                UIMessageWindowS.Open(
                    UIMessageWindow.BTN_MODE.ONE,
                    QuestResultSubSceneManager.MSG_FRIEND_APPLY,
                    message,
                    QuestResultSubSceneManager.MSG_CLOSE,
                    string.Empty,
                    EndProc);
            }
        }

        /// <summary>
        /// 終了処理.
        /// </summary>
        private void EndProc(EventBase _eb)
        {

            // フェードウィンドウが開いていれば閉じておく.
            UIFadeWindow fadeWindow = UIManager.GetUI(UIName.ID.FADE_WINDOW) as UIFadeWindow;
            // The fade window exists only if OnFinished took the friend path, so it may be
            // missing. The as cast returns null rather than throwing, hence the null check.
            if (null != fadeWindow)
            {
                fadeWindow.Close();
            }

            // Every exit path except the opening demo ends here, moving to the quest scene.
            QuestResultSubSceneManager.ChangeScene(SceneType.ID.QUEST);
        }
    };
}
