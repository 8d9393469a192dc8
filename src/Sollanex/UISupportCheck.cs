/*
 * Shows the chosen helper's leader card, with its details and skills, plus back and next buttons.
 * Create switches on the framework object, fills the detail window and back button, then makes
 * sure a UIPlayTweenPj sits on uiLocator and plays TWEEN_IN. Close and Destroy look that component
 * up with GetComponent and never add it, so Create must run before either one. All card data is
 * read from Work.quest.execData, which earlier steps must already have filled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sollanex
{
    public class UISupportCheck : UIQuest_Base
    {
        [SerializeField]
        private UiRoot uiRoot_ = new UiRoot();
        [SerializeField]
        private PrefabBox prefabBox_ = new PrefabBox();

        public override void Create()
        {
            this.uiRoot.Active();
            // The detail window is built before the back button and before the tween starts, so
            // the first frame of TWEEN_IN already shows the card.
            this.CreateDetailWindow();
            this.CreateBackBtn();
            var tween = uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>();
            if(tween == null)
            {
                tween = uiRoot.uiLocator.gameObject.AddComponent<UIPlayTweenPj>();
            }
            tween.Play(TWEEN_IN, 0);
        }

        public void CreateDetailWindow()
        {
            // friendLeader feeds the sprite and the detail text. The skill panels take a card
            // looked up in a battle work built from friend.deck.
            var leaderCard = Work.quest.execData.friendLeader;
            this.uiRoot.detailWindow.cancelBtn.isEnableBtn = true;
            this.uiRoot.detailWindow.cancelBtn.SetText(QuestSequence.MSG_BACK);
            // The true argument makes the registration one-shot, so each button fires its callback
            // once per Create. Calling Create again registers it afresh.
            EventDelegate.Add(uiRoot.detailWindow.cancelBtn.onClick, QuestSequence.PrevSequence, true);
            this.uiRoot.detailWindow.decideBtn.isEnableBtn = true;
            this.uiRoot.detailWindow.decideBtn.SetText(QuestSequence.MSG_NEXT);
            EventDelegate.Add(uiRoot.detailWindow.decideBtn.onClick, this.CheckRestTime, true);

            //カードのスプライト
            List<Transform> children = uiRoot.detailWindow.cardLocator.GetChildren();
            // Any card sprite left from an earlier Create is destroyed first, so repeated calls
            // never stack sprites under cardLocator.
            if (children.Count > 0)
            {
                foreach (Transform child in children)
                {
                    NGUITools.Destroy(child.gameObject);
                }
            }
            CardSpriteM card = NGUITools.AddChild<CardSpriteM>(uiRoot.detailWindow.cardLocator.gameObject);
            card.CreateBundle(leaderCard, CardSpriteBase.SIZE_TYPE.MEDIUM);
            // A fresh BattleWorkFieldPlayer is loaded with the helper's deck so the skill panels
            // get both the leader and the deck around it.
            BattleWorkFieldPlayer deckBattle = new BattleWorkFieldPlayer();
            deckBattle.SetCard(Work.quest.execData.friend.deck);
            // The index comes from Find on the deck and is used directly as an index into
            // deckBattle.listCard.
            var leader = deckBattle.listCard[Work.quest.execData.friend.deck.Find(CardWork.CARD_TYPE.TYPE_LEADER)];

            //カードの詳細情報
            uiRoot.detailWindow.cardDetail.Init(leaderCard);

            //カードのスキル
            uiRoot.detailWindow.cardSkill.SetCard(leader, deckBattle, false);
            // Unlike the plain skill panel, the leader-skill panel passes true, plus a flag that
            // is true when the helper is not a friend.
            uiRoot.detailWindow.cardLeaderSkill.SetCard(leader, deckBattle, true, !Work.quest.execData.friend.isFriend);
        }

        /// <summary>
        /// Gives the header the MSG_DETAIL title. Like the cancel button, it goes back through
        /// QuestSequence.PrevSequence as a one-shot handler.
        /// </summary>
        private void CreateBackBtn()
        {
            this.uiRoot.backBtn.uiBtn.isEnableBtn = true;
            this.uiRoot.backBtn.titleLabel.text = QuestSequence.MSG_DETAIL;
            this.uiRoot.backBtn.uiBtn.SetLabel(this.uiRoot.backBtn.backLabel);
            this.uiRoot.backBtn.uiBtn.SetText(QuestSequence.MSG_BACK);
            EventDelegate.Add(uiRoot.backBtn.uiBtn.onClick, QuestSequence.PrevSequence, true);
        }

        /// <summary>
        /// Only advances to the next sequence with the selected quest id and 1. No time is checked
        /// here.
        /// </summary>
        private void CheckRestTime()
        {
            QuestSequence.NextSequence(Work.quest.selectedQuestID, 1);
        }

        /// <summary>
        /// Plays the tween with TWEEN_OUT, the direction opposite to the TWEEN_IN used in Create; the callback is
        /// one-shot so it runs only after this close finishes.
        /// </summary>
        public override void Close(EventDelegate.Callback _callback)
        {
            var tween = uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>();
            EventDelegate.Add(tween.onFinished, _callback, true);
            tween.Play(TWEEN_OUT, 0);
        }

        /// <summary>
        /// Two one-shot handlers are queued on the tween's finish: first the caller's callback,
        /// then Sleep, which turns off the framework object. Only after that does TWEEN_OUT start,
        /// so both run once the exit animation ends.
        /// </summary>
        public override void Destroy(EventDelegate.Callback _callback)
        {
            var tween = uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>();
            EventDelegate.Add(uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>().onFinished, _callback, true);
            EventDelegate.Add(uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>().onFinished, uiRoot.Sleep, true);
            tween.Play(TWEEN_OUT, 0);
        }

        public UiRoot uiRoot { get { return this.uiRoot_; } }
        public PrefabBox prefabBox { get { return this.prefabBox_; } }

        /// <summary>
        /// Holds the scene references set in the inspector. Sleep and Active only toggle
        /// UiFrameworkObject_, which must be assigned.
        /// </summary>
        [System.Serializable]
        public class UiRoot
        {
            [SerializeField]
            private GameObject UiFrameworkObject_;
            [SerializeField]
            private Transform uiLocator_ = null;

            [SerializeField]
            private DetailWindow detailWindow_ = new DetailWindow();
            [SerializeField]
            private BackBtn backBtn_ = new BackBtn();

            public void Sleep()
            {
                UiFrameworkObject_.SetActive(false);
            }

            public void Active()
            {
                UiFrameworkObject_.SetActive(true);
            }

            public Transform uiLocator { get { return this.uiLocator_; } }
            public DetailWindow detailWindow { get { return this.detailWindow_; } }
            public BackBtn backBtn { get { return this.backBtn_; } }

            /// <summary>
            /// References to the card detail panel, the two skill panels, the cancel and decide
            /// buttons, and the locator that receives the card sprite.
            /// </summary>
            [System.Serializable]
            public class DetailWindow
            {
                [SerializeField]
                private GameObject windowObject_ = null;
                [SerializeField]
                private UICommonCardDetail cardDetail_ = null;
                [SerializeField]
                private UICommonCardSkill cardLeaderSkill_ = null;
                [SerializeField]
                private UICommonCardSkill cardSkill_ = null;
                [SerializeField]
                private UIBtn cancelBtn_ = null;
                [SerializeField]
                private UIBtn decideBtn_ = null;
                [SerializeField]
                private Transform cardLocator_ = null;
                
                public GameObject windowObject { get { return this.windowObject_; } }
                public UICommonCardDetail cardDetail { get { return this.cardDetail_; } }
                public UICommonCardSkill cardLeaderSkill { get { return this.cardLeaderSkill_; } }
                public UICommonCardSkill cardSkill { get { return this.cardSkill_; } }
                public UIBtn cancelBtn { get { return this.cancelBtn_; } }
                public UIBtn decideBtn { get { return this.decideBtn_; } }
                public Transform cardLocator { get { return this.cardLocator_; } }
            }

            /// <summary>
            /// Header bar pieces: a title label, the label that the button's text is routed to, and
            /// the button itself.
            /// </summary>
            [System.Serializable]
            public class BackBtn
            {
                [SerializeField]
                private GameObject btnObject_ = null;
                [SerializeField]
                private UILabel titleLabel_ = null;
                [SerializeField]
                private UILabel backLabel_ = null;
                [SerializeField]
                private UIBtn uiBtn_ = null;

                public GameObject btnObject { get { return this.btnObject_; } }
                public UILabel titleLabel { get { return this.titleLabel_; } }
                public UILabel backLabel { get { return this.backLabel_; } }
                public UIBtn uiBtn { get { return this.uiBtn_; } }
            }
        }

        /// <summary>
        /// Holds no prefabs. It is kept so both screens share the same layout.
        /// </summary>
        [System.Serializable]
        public class PrefabBox
        {
            public PrefabBox() { }
        }
    }
}
