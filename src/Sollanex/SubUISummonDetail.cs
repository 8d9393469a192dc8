/*
 * Builds a scrollable list of drop groups for one summon. Each group shows its rate, an optional
 * highlighted card with full stats, and a grid of its other cards. Setting summonId loads the
 * summon parameters and derives dropId, which OnEnable uses to read the drop data, so summonId
 * must be set before the object is enabled. OnEnable stacks title bar, pickup and grid downward by
 * carrying a running currentY from each placed object to the next. Every created object is added
 * to addedObjects, and the scroll view is reset once everything is placed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sollanex
{

public class SubUISummonDetail : SubUISummon
{
    /// <summary> タイトルバーの初期位置。 </summary>
    private const float FIRST_TITLEBAR_Y = 420f;

    /// <summary> タイトルバーからピックアップの距離。 </summary>
    private const float DIFF_TITLEBAR_AND_PICKUP = -140f;

    /// <summary> ピックアップからグリッドの距離。 </summary>
    private const float DIFF_PICKUP_AND_GRID = -177f;

    /// <summary> タイトルバーからグリッドの距離 </summary>
    private const float DIFF_TITLEBAR_AND_GRID = -126f;

    /// <summary> グリッドからタイトルバーの距離。 </summary>
    private const float DIFF_GRID_AND_TITLEBAR = -84f;

    /// <summary> 区切りグリッドの幅。 </summary>
    private const float GRID_WIDTH = 133f;

    /// <summary> 区切りグリッドの高さ。 </summary>
    private const float GRID_HEIGHT = 161;

    /// <summary> カードの幅。 </summary>
    private const float CARD_WIDTH = 128f;

    /// <summary> カードの高さ。 </summary>
    private const float CARD_HEIGHT = 160f;

    /// <summary> グリッドの最大数。 </summary>
    private const int GRID_MAX_PER_LINE = 5;

    /// <summary> 区切りにいるカードの拡縮。 </summary>
    private const float CARD_SCALE = 0.8f;

    // ------------------------------------------ Ref Object: Prefab
    /// <summary> 出現確率リストのタイトルバー。 </summary>
    [SerializeField] private SummonDetailTitle PH_summon_detail_title;

    /// <summary> pick upの標準カード。 </summary>
    [SerializeField] private CardDetailMax PH_card_detailMAX;

    [SerializeField] private SummonDetailLabels labels = new SummonDetailLabels();

    /// <summary>
    /// Holds an empty parameter set until summonId is assigned.
    /// </summary>
    private SummonParamData _summonParam = new SummonParamData();

    /// <summary> 出現確率テーブル用。 </summary>
    public string summonId
    {
        get { return _summonParam.summonID; }
        set {
            // Replaces the whole parameter set, so the getter returns the id stored in the loaded
            // parameters. dropId is refreshed at the same time.
            _summonParam = SummonDataManager.GetSummonParam(value);
            dropId = _summonParam.dropID;
        }
    }

    /// <summary> 出現確率テーブル用。 </summary>
    public string dropId { get; private set; }

    [System.Serializable]
    private class SummonDetailLabels {
        public UILabel title;
        public UILabel titleBackButton;
    }

    protected override void OnEnable()
    {
        labels.title.text = SolviVik.MsgManager.GetText(
            "MSG_ID_SYS_SUMMON_TITLE", MsgType.ID.MSG_TYPE_SYSTEM
        );
        labels.titleBackButton.text = SolviVik.MsgManager.GetText(
            "MSG_ID_SYS_BUTTON_PREV", MsgType.ID.MSG_TYPE_SYSTEM
        );

        // dropId comes from the summonId setter. Each group in this drop becomes one block of the
        // list.
        var dropParam = DropDataManager.GetDropParam(dropId);
        var scrollView = GetComponentInChildren<UIScrollView>();

        // スクロールビューに区切りとピックアップカードを作成。
        var currentY = FIRST_TITLEBAR_Y - DIFF_GRID_AND_TITLEBAR;
        // currentY starts one grid-to-title gap above FIRST_TITLEBAR_Y (420 - (-84) = 504). The
        // first title bar therefore gets the same offset as the bars that follow a grid.
        var sortedItemList = dropParam.GetSortedItemList();
        foreach(var item in sortedItemList)
        {
            // 注目アイテムを取得。
            ItemData mainItem;
            // A group with no recommended item gets an empty ItemData, and one with no display
            // items gets an empty list, so the check below can test both the same way.
            if(!dropParam.groupRecommendDic.TryGetValue(item.groupID, out mainItem))
            {
                mainItem = new ItemData();
            }
            List<ItemData> disp;
            if(!dropParam.displayDic.TryGetValue(item.groupID, out disp))
            {
                disp = new List<ItemData>(0);
            }

            // どっちもなけりゃ作らない。
            if(mainItem.cate == ItemCategoryType.ID.CATE_NULL && disp.Count == 0)
                continue;

            // --------------- タイトルバー + 確率
            var summonDetailTitle
                = scrollView.gameObject.AddChild(PH_summon_detail_title.gameObject)
                    .GetComponent<SummonDetailTitle>();
            addedObjects.Add(summonDetailTitle.gameObject);
            // Every block is placed the same way. Set the world position to currentY, zero the
            // local x, move down by a local offset, then read the world y back as the new
            // currentY.
            summonDetailTitle.transform.position = new Vector3(0f, currentY);
            summonDetailTitle.transform.SetLocalPositionX(0f);
            summonDetailTitle.transform.AddLocalPositionY(DIFF_GRID_AND_TITLEBAR);
            currentY = summonDetailTitle.transform.position.y;

            // The group rate is appended after the frequency caption, wrapped in green color
            // markup.
            summonDetailTitle.rateLavelText
                = SolviVik.MsgManager.GetText(
                    "MSG_ID_SYS_SUMMON_FREQUENCY", MsgType.ID.MSG_TYPE_SYSTEM)
                    + "[00ff00]" + dropParam.CalcGroupRate(item.groupID) + "%[-]";
            summonDetailTitle.textLavelText = dropParam.GetDispMessage(item.groupID);

            // ----------- 出現可能なカードリスト用のグリッドを生成しておく。
            var cardGrid = scrollView.gameObject.AddChild<UIGrid>();
            // The grid is created now but positioned only after the pickup, if any, is placed.
            addedObjects.Add(cardGrid.gameObject);

            // ------------ ピックアップ
            if(mainItem.cate != ItemCategoryType.ID.CATE_NULL)
            {
                var cardDetailMAX
                    = scrollView.gameObject.AddChild(
                        PH_card_detailMAX.gameObject).GetComponent<CardDetailMax>();
                addedObjects.Add(cardDetailMAX.gameObject);
                cardDetailMAX.transform.position = new Vector3(0f, currentY);
                cardDetailMAX.transform.SetLocalPositionX(0f);
                cardDetailMAX.transform.AddLocalPositionY(DIFF_TITLEBAR_AND_PICKUP);
                currentY = cardDetailMAX.transform.position.y;

                // カードスプライト。
                var cardSprite = cardDetailMAX.cardLocatorObject.AddChild<CardSprite>();
                cardSprite.CreateBundle(mainItem);

                // ステータス、スキル。
                var dummyCardWork = new CardWork(mainItem.idName, -1, 1, 0);
                // Stats come from a throwaway CardWork set to its maximum level, so the pickup
                // shows max-level values.
                dummyCardWork.SetByLv(mainItem.idName, dummyCardWork.maxLv, 0);

                // 表示反映。
                cardDetailMAX.raceLocatorObject.AddChild<UICommonCardRace>().Init(
                    dummyCardWork.GetCardParam().race1
                );
                cardDetailMAX.statisTypeLocatorObject.AddChild<UICommonCardStatusType>().Init(
                    dummyCardWork.GetCardParam().statusType);
                cardDetailMAX.nameLavelText = dummyCardWork.card.cardName;
                cardDetailMAX.costLavelText = "" + dummyCardWork.cost;
                cardDetailMAX.hpLavelText = "" + dummyCardWork.hpMax;
                cardDetailMAX.atkLavelText = "" + dummyCardWork.atk;
                cardDetailMAX.defLavelText = "" + dummyCardWork.def;
                cardDetailMAX.intLavelText = "" + dummyCardWork.intelligence;
                cardDetailMAX.mndLavelText = "" + dummyCardWork.mnd;
                cardDetailMAX.spdLavelText = "" + dummyCardWork.spd;
                cardDetailMAX.leaderSkillNameLavelText = dummyCardWork.leaderSkill.skillName;
                cardDetailMAX.skillNameLavelText = dummyCardWork.skill.skillName;
                string ctText = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_STAT_CT", MsgType.ID.MSG_TYPE_SYSTEM);
                // The caption's number is replaced with the skill's cool time, and its color with
                // the CT system color.
                ctText = SolviVik.MsgManager.ReplaceNum(ctText, new float[] { dummyCardWork.skill.coolTime });
                ctText = SolviVik.MsgManager.ReplaceColor(ctText, new Color32[] { SolviVik.SysColor.GetCol(SolviVik.SysColor.TYPE.CARD_STAT_CT) });
                cardDetailMAX.skillCTLavelText = ctText;
                cardDetailMAX.skillText = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_STAT_SKILL", MsgType.ID.MSG_TYPE_SYSTEM);
                cardDetailMAX.leaderSkillText = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_STAT_L_SKILL", MsgType.ID.MSG_TYPE_SYSTEM);

                // カードグリッドはピックアップに続けて配置。
                cardGrid.transform.position = new Vector3(0f, currentY);
                // The grid top goes 177 below the pickup. Without a pickup it goes 126 below the
                // title bar instead.
                cardGrid.transform.AddLocalPositionY(DIFF_PICKUP_AND_GRID);
            }
            else
            {
                cardGrid.transform.position = new Vector3(0f, currentY);
                cardGrid.transform.AddLocalPositionY(DIFF_TITLEBAR_AND_GRID);
            }
            cardGrid.transform.SetLocalPositionX(0f);

            // ------------ グリッドカード
            cardGrid.pivot = UIWidget.Pivot.Top;
            cardGrid.maxPerLine = GRID_MAX_PER_LINE;
            cardGrid.cellWidth = GRID_WIDTH;
            cardGrid.cellHeight = GRID_HEIGHT;

            // Looked up by name once per group and handed to each card's collision linker.
            var dragScrollViewPanel = GameObject.Find("PH_drag_scroll_view");
            foreach(var itemData in disp)
            {
                // カード作成
                var cardSprite = cardGrid.gameObject.AddChild<CardSprite>();
                cardSprite.transform.localScale = new Vector3(CARD_SCALE, CARD_SCALE);
                cardSprite.CreateBundle(itemData);
                // currentY ends at the grid's last row, so the next title bar is spaced from the
                // bottom of the grid whatever the number of rows.
                currentY = cardGrid.transform.TransformPoint(new Vector3(
                    0f, -((cardGrid.transform.childCount - 1) / GRID_MAX_PER_LINE) * GRID_HEIGHT, 0f)).y;

                // ステータス画面を開くイベントリンク
                var linkedItem = itemData;
                // Tapping a card opens its status window with a new CardWork built from that
                // card's own captured item.
                EventDelegate.Add(
                    cardSprite.gameObject.AddComponent<UIButton>().onClick,
                    new EventDelegate.Callback(() => {
                        UICardStatusWindowEX.Open(
                            new CardWork(linkedItem.idName, -1, 1, 0),
                            0f, 0f, UICardStatusWindowEX.MODE.NORMAL, null
                        );
                    })
                );

                // The collider uses the full 128 by 160 card size in the sprite's local space,
                // which is already scaled by 0.8.
                var collision = cardSprite.gameObject.AddComponent<BoxCollider>();
                collision.size = new Vector3(CARD_WIDTH, CARD_HEIGHT);
                var collisionLinker = cardSprite.gameObject.AddComponent<SolviVik.CollisionLinker>();
                collisionLinker.targetCollider = collision;
                collisionLinker.target = dragScrollViewPanel;
                collisionLinker.isEnable = true;
            }
        }

        // Run after all blocks exist, so the scroll view is reset against the final content.
        scrollView.ResetPosition();
        base.OnEnable();
    }
}

} // namespace Sollanex
