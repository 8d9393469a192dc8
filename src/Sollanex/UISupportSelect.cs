/*
 * Builds a scrollable list of helper candidates from Work.quest.questHelperList, adding one row
 * prefab per helper. When a row's detail button is tapped, that helper's FriendWork goes into
 * Work.quest.execData.friend, TWEEN_OUT plays, and the next sequence starts once the tween
 * finishes. The skip button jumps straight to sequence 2, leaving execData.friend as the empty
 * FriendWork set during setup. BtnToFriend links each generated button to its helper, so one kind
 * of click handler can find the right row through UIBtn.current. Close and Destroy reuse the
 * UIPlayTweenPj that Create ensures is on uiLocator.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sollanex
{
    public class UISupportSelect : UIQuest_Base
    {
        CardWork detailCard = new CardWork();
        [SerializeField]
        private UiRoot uiRoot_ = new UiRoot();
        [SerializeField]
        private PrefabBox prefabBox_ = new PrefabBox();

        /// <summary>
        /// Maps each row's generated UIBtn to the FriendWork it stands for. It is rebuilt on every
        /// CreateGuildWindow.
        /// </summary>
        Dictionary< UIBtn, FriendWork > BtnToFriend = new Dictionary< UIBtn, FriendWork >();
        public override void Create()
        {
            // Exec data is reset before any window is built. CreateSkipBtn then sets friend to an
            // empty FriendWork, so a stale choice never carries into this screen.
            Work.quest.execData.Init();
            this.uiRoot.Active();
            this.CreateGuildWindow();
            this.CreateBackBtn();
            this.CreateSkipBtn();
            var tween = uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>();
            if (tween == null)
                tween = uiRoot.uiLocator.gameObject.AddComponent<UIPlayTweenPj>();
            tween.Play(TWEEN_IN, 0);
        }
        
        private void CreateGuildWindow()
        {
            // Clears the row references and the grid so a second Create rebuilds the list instead
            // of adding rows to it.
            uiRoot.friendList.Clear();
            uiRoot.guildWindow.scrollView.GridInitialize(false);
            uiRoot.guildWindow.instructionLabel.text = QuestSequence.MSG_LV_AVERAGE;
            // A fresh dictionary drops the buttons of earlier rows, so lookups only find rows from
            // this build.
            BtnToFriend = new Dictionary< UIBtn, FriendWork >();
            for (int i = 0; i < Work.quest.questHelperList.Count; ++i)
            {
                var friendInfo = Work.quest.questHelperList[i];
                var friend = new UiRoot.Friend();
                // Each row is a copy of validWindow placed in the scroll view's grid. Its labels
                // and anchors are then found by child name.
                friend.windowObject = uiRoot.guildWindow.scrollView.AddInGrid(prefabBox.guildWindow.validWindow);
                friend.cardLocator = friend.windowObject.transform.SafeFindChildren("L_card");
                friend.name = friend.windowObject.transform.SafeFindChildren("label_name").gameObject.GetComponent<UILabel>();
                friend.rank = friend.windowObject.transform.SafeFindChildren("label_rank").gameObject.GetComponent<UILabel>();
                friend.point = friend.windowObject.transform.SafeFindChildren("label_point").gameObject.GetComponent<UILabel>();
                friend.timeLimit = friend.windowObject.transform.SafeFindChildren("label_time").gameObject.GetComponent<UILabel>();
                // The detail button prefab is added under the row's L_PH_btn_guild_good anchor.
                friend.detailBtn = NGUITools.AddChild(friend.windowObject.transform.SafeFindChildren("L_PH_btn_guild_good").gameObject, prefabBox.guildWindow.detailBtn);
                // Friend rows hide the "guest" badge and use label_friend. Guest rows hide
                // "friend" and use label_guest. type therefore always points at the visible label.
                if (friendInfo.isFriend)
                {
                    friend.windowObject.transform.SafeFindChildren("guest").gameObject.SetActive(false);
                    friend.type = friend.windowObject.transform.SafeFindChildren("label_friend").gameObject.GetComponent<UILabel>();
                }
                else
                {
                    friend.windowObject.transform.SafeFindChildren("friend").gameObject.SetActive(false);
                    friend.type = friend.windowObject.transform.SafeFindChildren("label_guest").gameObject.GetComponent<UILabel>();
                }

                // A UIBtn is added at runtime to the prefab's "btn" child. Because each one is a
                // new component, its key in BtnToFriend is unique.
                UIBtn btn = friend.detailBtn.transform.SafeFindChildren("btn").gameObject.AddComponent<UIBtn>();
                btn.isEnableBtn = true;
                // The handler finds its helper through UIBtn.current instead of a captured
                // variable, so it depends on the BtnToFriend.Add call further down. The next
                // sequence is queued as a one-shot finish handler before TWEEN_OUT plays, so it
                // starts only after the exit animation.
                EventDelegate.Add(btn.onClick, () =>
                {
                    Work.quest.execData.friend = BtnToFriend[UIBtn.current];
                    var tween = uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>();
                    EventDelegate.Add(tween.onFinished, () =>
                    {
                        QuestSequence.NextSequence(Work.quest.execData.selectQuestID, 1);
                    }, true);
                    tween.Play(TWEEN_OUT, 0);
                }, true);
                var label = friend.detailBtn.transform.SafeFindChildren("label").gameObject.GetComponent<UILabel>();
                label.text = QuestSequence.MSG_DETAIL;

                // Passes drag, press and scroll from the button on to dragScrollObject. A drag
                // that begins on a row's button still scrolls the list.
                UIForwardEvents forward = btn.gameObject.AddComponent<UIForwardEvents>();
                forward.target = uiRoot.guildWindow.dragScrollObject;
                forward.onDrag = true;
                forward.onPress = true;
                forward.onScroll = true;

                friend.name.text = friendInfo.name;
                friend.rank.text = friendInfo.rank.ToString();
                // Friend and guest rows get fixed texts for type and points. Only name and rank
                // come from the helper's data.
                if (friendInfo.isFriend)
                {
                    friend.type.text = QuestSequence.MSG_FRIEND;
                    friend.point.text = QuestSequence.MSG_FRIEND_FP;
                }
                else
                {
                    friend.type.text = QuestSequence.MSG_GUEST;
                    friend.point.text = QuestSequence.MSG_GUEST_FP;
                }
                // The time-limit label is always emptied.
                friend.timeLimit.text = string.Empty;

                // The row's card is the helper's leader, taken from deck.listCard at
                // deck.idxLeader and drawn by a CardSprite component added to the row's card
                // anchor.
                var cardSp = friend.cardLocator.gameObject.AddComponent<CardSprite>();
                var cardInfo = friendInfo.deck.listCard[friendInfo.deck.idxLeader];
                cardSp.CreateBundle(cardInfo);

                var info = friend.cardLocator.gameObject.AddComponent<UICommonCardInfoText>();
                // Adds the card's info text at 0.5, 0.5 with all three text fields left empty.
                info.Init(0.5f, 0.5f, cardInfo, string.Empty, string.Empty, string.Empty);

                BtnToFriend.Add(btn, friendInfo);
                uiRoot.friendList.Add(friend);
            }
            // Called once after every row is added, so the grid is laid out once and not per row.
            // With no helpers it still runs on an empty grid.
            uiRoot.guildWindow.scrollView.GridReflection(0f);
        }

        /// <summary>
        /// The header title is MSG_FRIEND_LIST. The back button returns through PrevSequence as a
        /// one-shot handler.
        /// </summary>
        private void CreateBackBtn()
        {
            this.uiRoot.backBtn.uiBtn.isEnableBtn = true;
            this.uiRoot.backBtn.titleLabel.text = QuestSequence.MSG_FRIEND_LIST;
            this.uiRoot.backBtn.uiBtn.SetLabel(this.uiRoot.backBtn.backLabel);
            this.uiRoot.backBtn.uiBtn.SetText(QuestSequence.MSG_BACK);
            EventDelegate.Add(uiRoot.backBtn.uiBtn.onClick, QuestSequence.PrevSequence, true);
        }

        /// <summary>
        /// Resets execData.friend when the screen is built, not when skip is tapped. Tapping skip
        /// goes straight to sequence 2 with no exit tween, carrying the empty FriendWork unless a
        /// row tap has already overwritten it.
        /// </summary>
        private void CreateSkipBtn()
        {
            this.uiRoot.guildWindow.skipBtn.isEnableBtn = true;
            Work.quest.execData.friend = new FriendWork();
            EventDelegate.Add(uiRoot.guildWindow.skipBtn.onClick, () =>
            {
                QuestSequence.SetSequence(2);
            }, true);
        }

        /// <summary>
        /// Hooks the caller's callback as a one-shot on the tween's finish, then plays TWEEN_OUT.
        /// </summary>
        public override void Close(EventDelegate.Callback _callback)
        {
            var tween = uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>();
            EventDelegate.Add(tween.onFinished, _callback, true);
            tween.Play(TWEEN_OUT, 0);
        }

        /// <summary>
        /// Queues the caller's callback, then Sleep, on the tween's finish before playing
        /// TWEEN_OUT. The framework object is turned off only after the animation ends.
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

        [System.Serializable]
        public class UiRoot
        {
            [SerializeField]
            private GameObject UiFrameworkObject_;
            [SerializeField]
            private Transform uiLocator_ = null;

            [SerializeField]
            private GuildWindow guildWindow_ = new GuildWindow();
            /// <summary>
            /// Runtime references for each row, filled by CreateGuildWindow in questHelperList
            /// order and cleared at its start.
            /// </summary>
            [SerializeField]
            private List<Friend> friendList_ = new List<Friend>();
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
            public GuildWindow guildWindow { get { return this.guildWindow_; } }
            public List<Friend> friendList { get { return this.friendList_; } }
            public BackBtn backBtn { get { return this.backBtn_; } }

            /// <summary>
            /// Inspector references for the list area. dragScrollObject receives the events
            /// forwarded from the row buttons, and scrollView owns the grid that rows are added to.
            /// </summary>
            [System.Serializable]
            public class GuildWindow
            {
                [SerializeField]
                private GameObject dragScrollObject_ = null;
                [SerializeField]
                private GameObject gridObject_ = null;
                [SerializeField]
                private UIGrid grid_ = null;
                [SerializeField]
                private UIScrollViewPj scrollView_ = null;
                [SerializeField]
                private UIScrollBar scrollBar_ = null;
                [SerializeField]
                private UIPanel scrollPanel_ = null;
                [SerializeField]
                private UIBtn skipBtn_ = null;
                [SerializeField]
                private UILabel instructionLabel_ = null;

                public GameObject dragScrollObject { get { return this.dragScrollObject_; } }
                public GameObject gridObject { get { return this.gridObject_; } }
                public UIGrid grid { get { return this.grid_; } }
                public UIScrollViewPj scrollView { get { return this.scrollView_; } }
                public UIScrollBar scrollBar { get { return this.scrollBar_; } }
                public UIPanel scrollPanel { get { return this.scrollPanel_; } }
                public UIBtn skipBtn { get { return this.skipBtn_; } }
                public UILabel instructionLabel { get { return this.instructionLabel_; } }
            }

            /// <summary>
            /// Friend's fields are private and lack SerializeField, so Unity does not save them.
            /// They are only filled at runtime while rows are built.
            /// </summary>
            [System.Serializable]
            public class Friend
            {
                private GameObject windowObject_;
                private UILabel name_;
                private UILabel rank_;
                private UILabel type_;
                private UILabel point_;
                private UILabel timeLimit_;
                private GameObject detailBtn_;
                private Transform cardLocator_;

                public GameObject windowObject
                {
                    get { return this.windowObject_; }
                    set { this.windowObject_ = value; }
                }
                public UILabel name
                {
                    get { return this.name_; }
                    set { this.name_ = value; }
                }
                public UILabel rank
                {
                    get { return this.rank_; }
                    set { this.rank_ = value; }
                }
                public UILabel type
                {
                    get { return this.type_; }
                    set { this.type_ = value; }
                }
                public UILabel point
                {
                    get { return this.point_; }
                    set { this.point_ = value; }
                }
                public UILabel timeLimit
                {
                    get { return this.timeLimit_; }
                    set { this.timeLimit_ = value; }
                }
                public GameObject detailBtn
                {
                    get { return this.detailBtn_; }
                    set { this.detailBtn_ = value; }
                }
                public Transform cardLocator
                {
                    get { return this.cardLocator_; }
                    set { this.cardLocator_ = value; }
                }
            }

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
        /// Prefabs used to build rows. validWindow is copied once per helper and detailBtn is added
        /// into each copy.
        /// </summary>
        [System.Serializable]
        public class PrefabBox
        {
            [SerializeField]
            private GuildWindow guildWindow_ = new GuildWindow();

            public GuildWindow guildWindow { get { return this.guildWindow_; } }

            [System.Serializable]
            public class GuildWindow
            {
                [SerializeField]
                private GameObject validWindow_;
                [SerializeField]
                private GameObject invalidWindow_ = null;
                [SerializeField]
                private GameObject detailBtn_ = null;

                public GameObject validWindow { get { return this.validWindow_; } }
                public GameObject invalidWindow { get { return this.invalidWindow_; } }
                public GameObject detailBtn { get { return this.detailBtn_; } }
            }
        }
    }
}
