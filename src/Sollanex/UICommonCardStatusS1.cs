/*
 * Builds a card status panel on its own GameObject and keeps it in step with one card. Awake adds
 * a UICommonCardStatusBase wired to named child labels and attaches a race icon and a status-type
 * icon to two child objects. Start writes the captions and makes a first update. Init stores a
 * card and sets the dirty flag, and Update reapplies the card while that flag is set. The panel
 * counts as created only when its own flag is set and both icon components report created.
 */
using UnityEngine;

namespace Sollanex
{
    public class UICommonCardStatusS1 : UIBase
    {
        /// <summary>
        /// Holds the label references filled in by CreateUI; UpdateStatus pushes the card's values
        /// through it.
        /// </summary>
        UICommonCardStatusBase status_ = null;
        GameObject goLIcon0_ = null, goLIcon1_ = null;
        UICommonCardRace cardRace_ = null;
        UICommonCardStatusType cardStatusType_ = null;

        /// <summary>
        /// Init sets this flag, and it is cleared only at the end of a complete UpdateStatus, so a
        /// card given before the UI parts exist is applied on a later frame.
        /// </summary>
        bool isDirty_ = false;

        /// <summary>
        /// Starts as a CardWork, so the first UpdateStatus from Start has a card to show before any
        /// Init.
        /// </summary>
        CardWork_Base cwb_ = new CardWork();
        /// <summary>
        /// Does not touch the labels directly; the new card appears on the next Update.
        /// </summary>
        public void Init(CardWork_Base _cwb)
        {
            cwb_ = _cwb;
            isDirty_ = true;
        }

        public override bool isCreated
        {
            get
            {
                // The icon components load their prefabs over several frames, so this also waits
                // for both of them to report created.
                return isCreated_ &&
                    null != cardRace_ && cardRace_.isCreated &&
                    null != cardStatusType_ && cardStatusType_.isCreated;
            }
        }

        protected override void Awake()
        {
            CreateUI();
        }
        protected override void Start()
        {
            CreateUI_StartInit();
        }

        protected override void Update()
        {
            if(isDirty_)
            {
                UpdateStatus();
            }
        }

        /// <summary>
        /// Any missing part returns before isDirty_ is cleared, so Update keeps retrying. For
        /// example, if the child "L_icon_race_0" is absent, cardRace_ stays null and the flag never
        /// clears.
        /// </summary>
        void UpdateStatus()
        {
            if(null == status_)
            {
                return;
            }
            if (null == cardRace_)
            {
                return;
            }
            if (null == cardStatusType_)
            {
                return;
            }
            status_.SetStatus(cwb_);
            // Only a CardWork exposes GetCardParam; any other CardWork_Base gets the null race and
            // status-type IDs.
            CardWork cw = cwb_ as CardWork;
            if (null != cw)
            {
                cardRace_.Init(cw.GetCardParam().race1);
                cardStatusType_.Init(cw.GetCardParam().statusType);
            }
            else
            {
                cardRace_.Init(CardCategoryType.ID.CATE_NULL);
                cardStatusType_.Init(CardStatusType.ID.STATUS_TYPE_NULL);
            }
            isDirty_ = false;
        }

        void CreateUI()
        {
            status_ = gameObject.AddComponent<UICommonCardStatusBase>();
            if (null != status_)
            {
                status_.labelName = transform.SafeGetComponentInChildren<UILabel>("label_name");
                status_.labelCost = transform.SafeGetComponentInChildren<UILabel>("label_Cost");
                status_.labelCostNum = transform.SafeGetComponentInChildren<UILabel>("label_Costnum");
                status_.labelHp = transform.SafeGetComponentInChildren<UILabel>("label_HP");
                status_.labelHpNum = transform.SafeGetComponentInChildren<UILabel>("label_HPnum");
                status_.labelAtk = transform.SafeGetComponentInChildren<UILabel>("label_ATK");
                status_.labelAtkNum = transform.SafeGetComponentInChildren<UILabel>("label_ATKnum");
                status_.labelDef = transform.SafeGetComponentInChildren<UILabel>("label_DEF");
                status_.labelDefNum = transform.SafeGetComponentInChildren<UILabel>("label_DEFnum");
                status_.labelInt = transform.SafeGetComponentInChildren<UILabel>("label_INT");
                status_.labelIntNum = transform.SafeGetComponentInChildren<UILabel>("label_INTnum");
                status_.labelMnd = transform.SafeGetComponentInChildren<UILabel>("label_MND");
                status_.labelMndNum = transform.SafeGetComponentInChildren<UILabel>("label_MNDnum");
                status_.labelSpd = transform.SafeGetComponentInChildren<UILabel>("label_SPD");
                status_.labelSpdNum = transform.SafeGetComponentInChildren<UILabel>("label_SPDnum");
                status_.labelLSkl = transform.SafeGetComponentInChildren<UILabel>("label_Lskill");
                status_.labelLSklName = transform.SafeGetComponentInChildren<UILabel>("label_Lskillname");
                status_.labelSkl = transform.SafeGetComponentInChildren<UILabel>("label_skill");
                status_.labelSklCTNum = transform.SafeGetComponentInChildren<UILabel>("label_skillCT");
                status_.labelSklName = transform.SafeGetComponentInChildren<UILabel>("label_skillname");
            }

            // Icon slot 0 carries the race icon and slot 1 the status-type icon.
            goLIcon0_ = transform.SafeFindChildren("L_icon_race_0").SafeGetGameObject();
            goLIcon1_ = transform.SafeFindChildren("L_icon_race_1").SafeGetGameObject();
            if ( null != goLIcon0_)
            {
                cardRace_ = goLIcon0_.AddComponent<UICommonCardRace>();
                // Starts with the null category so the icon stays empty until UpdateStatus passes
                // the card's race.
                cardRace_.Init(CardCategoryType.ID.CATE_NULL);
            }
            if (null != goLIcon1_)
            {
                cardStatusType_ = goLIcon1_.AddComponent<UICommonCardStatusType>();
                cardStatusType_.Init(CardStatusType.ID.STATUS_TYPE_NULL);
            }
        }
        /// <summary>
        /// Runs in Start, after Awake has built the labels and icons, then writes the captions
        /// before the first values.
        /// </summary>
        void CreateUI_StartInit()
        {
            if(null != status_)
            {
                status_.SetCaption();
            }
            UpdateStatus();
        }
    }
}
