/*
 * Lists the friends available for QuestSequence.checkStageID as scrollable rows, each showing
 * name, rank, a friend tag and the leader card, with a button that picks that friend.
 * CreateGuildWindow copies one row prefab per friend into the scroll grid and finds the row's
 * parts by child name. It records each row's button in BtnToFriend so the shared click handler can
 * find its friend. A click stores the friend in Work.quest.execData.friend, plays the closing
 * tween and then calls QuestSequence.NextSequence. The header back button returns to quest select,
 * and Close and Destroy reuse the tween added in Create.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sollanex{
	public class UIQuestFriendView : UIQuest_Base {
		/// <summary>
		/// Maps each row's detail button to the FriendWork it stands for. It is rebuilt from
		/// scratch on every CreateGuildWindow, so buttons from an earlier build are dropped.
		/// </summary>
		Dictionary<UIBtn,FriendWork> BtnToFriend = new Dictionary<UIBtn,FriendWork>();
		[System.Serializable]
		public class UiRoot {
			[SerializeField]private GameObject UiFrameworkObject_;
			[SerializeField]private Transform uiLocator_;
			[System.Serializable]
			public class GuildWindow{
				[SerializeField]private GameObject dragScrollObject_;
				public GameObject dragScrollObject { get { return dragScrollObject_; } }
				[SerializeField]private GameObject gridObject_;
				public GameObject gridObject { get { return gridObject_; } }
				[SerializeField]private UIGrid grid_;
				public UIGrid grid { get { return grid_; } }
				[SerializeField]private UIScrollViewPj scrollView_;
				public UIScrollViewPj scrollView { get { return scrollView_; } }
				[SerializeField]private UIScrollBar scrollBar_;
				public UIScrollBar scrollBar { get { return scrollBar_; } }
				[SerializeField]private UIPanel scrollPanel_;
				public UIPanel scrollPanel { get { return scrollPanel_; } }
				[SerializeField]private UIBtn skipBtn_;
				public UIBtn skipBtn { get { return skipBtn_; } }
			}
			[SerializeField]private GuildWindow guildWindow_ = new GuildWindow();
			public GuildWindow guildWindow { get { return guildWindow_; } }
			[System.Serializable]
			public class Friend{
				private GameObject windowObject_;
				public GameObject windowObject { get { return windowObject_; } set { windowObject_ = value; } }
				private UILabel name_;
				public UILabel name { get { return name_; } set { name_ = value; } }
				private UILabel rank_;
				public UILabel rank { get { return rank_; } set { rank_ = value; } }
				private UILabel type_;
				public UILabel type { get { return type_; } set { type_ = value; } }
				private UILabel point_;
				public UILabel point { get { return point_; } set { point_ = value; } }
				private UILabel timeLimit_;
				public UILabel timeLimit { get { return timeLimit_; } set { timeLimit_ = value; } }
				private GameObject detailBtn_;
				public GameObject detailBtn { get { return detailBtn_; } set { detailBtn_ = value; } }
				private Transform cardLocator_;
				public Transform cardLocator { get { return cardLocator_; } set { cardLocator_ = value; } }
			}
			/// <summary>
			/// Holds one entry per row, in the same order as the friends list, and is cleared at
			/// the start of each build.
			/// </summary>
			List<Friend> friendList_ = new List<Friend>();
			public List<Friend> friendList { get { return friendList_; } }
			[System.Serializable]
			public class BackBtn{
				[SerializeField]private GameObject btnObject_;
				public GameObject btnObject { get { return btnObject_; } }
				[SerializeField]private UILabel titleLabel_;
				public UILabel titleLabel { get { return titleLabel_; } }
				[SerializeField]private UILabel backLabel_;
				public UILabel backLabel { get { return backLabel_; } }
				[SerializeField]private UIBtn uiBtn_;
				public UIBtn uiBtn { get { return uiBtn_; } }
			}
			[SerializeField]private BackBtn backBtn_ = new BackBtn();
			public BackBtn backBtn { get { return backBtn_; } }
			public void Sleep(){
				UiFrameworkObject_.SetActive( false );
			}
			public void Active(){
				UiFrameworkObject_.SetActive( true );
			}
			public Transform uiLocator { get { return uiLocator_; } }
		}
		[SerializeField]private UiRoot uiRoot_ = new UiRoot();
		public UiRoot uiRoot { get { return uiRoot_; } }
		[System.Serializable]
		public class PrefabBox{
			[System.Serializable]
			public class GuildWindow{
				[SerializeField]private GameObject validWindow_;
				public GameObject validWindow { get { return validWindow_; } }
				[SerializeField]private GameObject invalidWindow_;
				public GameObject invalidWindow { get { return invalidWindow_; } }
				[SerializeField]private GameObject detailBtn_;
				public GameObject detailBtn { get { return detailBtn_; } }
			}
			[SerializeField]private GuildWindow guildWindow_ = new GuildWindow();
			public GuildWindow guildWindow { get { return guildWindow_; } }
		}
		[SerializeField]private PrefabBox prefabBox_ = new PrefabBox();
		public PrefabBox prefabBox { get { return prefabBox_; } }
		public override void Create(){
			uiRoot.Active();
			CreateGuildWindow();
			CreateBackBtn();
			UIPlayTweenPj tween = uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>();
			if(tween == null){
				tween = uiRoot.uiLocator.gameObject.AddComponent<UIPlayTweenPj>();
			}
			tween.Play(TWEEN_IN,0f);
		}
		private void CreateGuildWindow(){
			// Resets the row list and the scroll grid before filling them again, so a rebuild does
			// not keep rows from a previous call.
			uiRoot.friendList.Clear();
			uiRoot.guildWindow.scrollView.GridInitialize(true);
			List<FriendWork> friends = Work.friendList.GetFriends(QuestSequence.checkStageID);
			BtnToFriend = new Dictionary<UIBtn,FriendWork>();
			for(int i=0;i<friends.Count;++i){
				UiRoot.Friend friend = new UiRoot.Friend();
				// Each row is a copy of the validWindow prefab placed in the scroll grid. The
				// lookups below depend on its child names.
				friend.windowObject = uiRoot.guildWindow.scrollView.AddInGrid(prefabBox.guildWindow.validWindow);
				friend.cardLocator = friend.windowObject.transform.SafeFindChildren("L_card");
				friend.name = friend.windowObject.transform.SafeFindChildren("label_name").gameObject.GetComponent(typeof(UILabel)) as UILabel;
				friend.rank = friend.windowObject.transform.SafeFindChildren("label_rank").gameObject.GetComponent(typeof(UILabel)) as UILabel;
				friend.point = friend.windowObject.transform.SafeFindChildren("label_point").gameObject.GetComponent(typeof(UILabel)) as UILabel;
				friend.timeLimit = friend.windowObject.transform.SafeFindChildren("label_time").gameObject.GetComponent(typeof(UILabel)) as UILabel;
				// The detail button prefab is instantiated under the row's placeholder child
				// rather than being part of the row prefab.
				friend.detailBtn = NGUITools.AddChild(friend.windowObject.transform.SafeFindChildren("L_PH_btn_guild_good").gameObject,prefabBox.guildWindow.detailBtn);
				friend.type = friend.windowObject.transform.SafeFindChildren("label_friend").gameObject.GetComponent(typeof(UILabel)) as UILabel;
				friend.windowObject.transform.SafeFindChildren("guest").gameObject.SetActive(false);
				UIBtn btn = friend.detailBtn.transform.SafeFindChildren("btn").gameObject.AddComponent(typeof(UIBtn)) as UIBtn;
				btn.isEnableBtn = true;
				// The handler reads UIBtn.current and looks it up in BtnToFriend instead of using
				// friends[i]. A for-loop variable is shared across iterations, so a closure over i
				// would see friends.Count by the time any click happens.
				EventDelegate.Add(btn.onClick,delegate{
					Work.quest.execData.friend = BtnToFriend[UIBtn.current];
					UIPlayTweenPj tween = uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>();
					// NextSequence runs only after the closing tween finishes, by which point
					// execData.friend is already set.
					EventDelegate.Add(tween.onFinished,delegate{
						QuestSequence.NextSequence(Work.quest.execData.selectQuestID,1);
					},true);
					tween.Play(TWEEN_OUT,0f);
				},true);
				UILabel label = friend.detailBtn.transform.SafeFindChildren("label").gameObject.GetComponent(typeof(UILabel)) as UILabel;
				label.text = QuestSequence.MSG_DETAIL;
				// Forwarding drag, press and scroll to dragScrollObject lets the list scroll even
				// when the gesture starts on a button.
				UIForwardEvents forward = btn.gameObject.AddComponent<UIForwardEvents>();
				forward.target = uiRoot.guildWindow.dragScrollObject;
				forward.onDrag = true;
				forward.onPress = true;
				forward.onScroll = true;
				friend.name.text = friends[i].name;
				friend.rank.text = friends[i].rank.ToString();
				friend.type.text = QuestSequence.MSG_FRIEND;
				// Point and time-limit text are left blank, and the FP child is hidden only if the
				// row has one.
				friend.point.text = string.Empty;
				friend.timeLimit.text = string.Empty;
				Transform fp = friend.windowObject.transform.SafeFindChildren("FP");
				if(fp != null){
					fp.gameObject.SetActive(false);
				}
				CardSprite card = friend.cardLocator.gameObject.AddComponent(typeof(CardSprite)) as CardSprite;
				// The leader card is taken at deck.idxLeader. The info text gets 0.5, 0.5 and
				// three empty strings.
				CardWork leader = friends[i].deck.listCard[friends[i].deck.idxLeader];
				card.CreateBundle(leader);
				UICommonCardInfoText cardInfo = friend.cardLocator.gameObject.AddComponent(typeof(UICommonCardInfoText)) as UICommonCardInfoText;
				cardInfo.Init(0.5f,0.5f,leader,string.Empty,string.Empty,string.Empty);
				// Each button is created fresh in this iteration, so Add never meets a duplicate
				// key.
				BtnToFriend.Add(btn,friends[i]);
				uiRoot.friendList.Add(friend);
			}
			// Applied once, after every row is in the grid. With zero friends the loop adds
			// nothing and this still runs.
			uiRoot.guildWindow.scrollView.GridReflection(0f);
		}
		private void CreateBackBtn(){
			uiRoot.backBtn.uiBtn.isEnableBtn = true;
			uiRoot.backBtn.titleLabel.text = QuestSequence.MSG_FRIEND_LIST;
			uiRoot.backBtn.uiBtn.SetLabel(uiRoot.backBtn.backLabel);
			uiRoot.backBtn.uiBtn.SetText(QuestSequence.MSG_BACK);
			// Unlike the detail screen, this back button always returns to quest select.
			EventDelegate.Add(uiRoot.backBtn.uiBtn.onClick,GoSelectMap,true);
		}
		private void GoSelectMap(){
			QuestSequence.SetSequence(QuestSequence.SEQUENCE.QUEST_SELECT);
		}
		/// <summary>
		/// Needs the tween added by Create. The callback runs once, when the closing group
		/// finishes.
		/// </summary>
		public override void Close(EventDelegate.Callback _callback){
			UIPlayTweenPj tween = uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>();
			EventDelegate.Add(tween.onFinished,_callback,true);
			tween.Play(TWEEN_OUT,0f);
		}
		/// <summary>
		/// Works like Close, but also queues uiRoot.Sleep after the callback so the root is
		/// switched off when the tween ends.
		/// </summary>
		public override void Destroy(EventDelegate.Callback _callback){
			UIPlayTweenPj tween = uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>();
			EventDelegate.Add(uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>().onFinished,_callback,true);
			EventDelegate.Add(uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>().onFinished,uiRoot.Sleep,true);
			tween.Play(TWEEN_OUT,0f);
		}
	}
}
