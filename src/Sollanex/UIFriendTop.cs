/*
 * Builds the friend top screen, which shows either friends' activity posts or the player's friend
 * list in one shared scroll grid. Create refreshes the friend list and then requests activities.
 * OnGetActivity copies the friends into fwList, sets up the back button and builds the window for
 * menuType, then plays the open tween four frames later. CreateWindow hands off to
 * CreateActivityWindow or CreateMemberWindow, which fill the grid from prefabs and map each row
 * button to its data in dictionaries that click handlers read through UIBtn.current. Update builds
 * one queued leader card per frame, and Close saves the scroll value that the member list passes
 * back to the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SolviVik;

namespace Sollanex {
	
	public class UIFriendTop : UIFriend_Base {

		/// <summary>
		/// Chooses which list CreateWindow builds. ACTIVITY is the enum default, so a fresh
		/// instance shows activities first.
		/// </summary>
		private enum MENU_TYPE {

			ACTIVITY,
			MEMBER,
		}

		[System.Serializable]
		public class UiRoot {

			[SerializeField]
			private GameObject UiFrameworkObject_;

			[SerializeField]
			private Transform uiLocator_;

			[SerializeField]
			private GameObject backObject_;
			[SerializeField]
			private UILabel backTitle_;
			[SerializeField]
			private UILabel backLabel_;

			[SerializeField]
			private GameObject activityObject_;
			[SerializeField]
			private UILabel activityTitle_;

			[SerializeField]
			private GameObject memberObject_;
			[SerializeField]
			private UILabel memberTitle_;

			[SerializeField]
			private GameObject searchObject_;
			[SerializeField]
			private UILabel searchTitle_;

			[SerializeField]
			private GameObject sortObject_;
			[SerializeField]
			private UILabel sortTitle_;
			[SerializeField]
			private UILabel sortText_;

			/// <summary>
			/// Friend count group, shown in member mode and hidden in activity mode.
			/// </summary>
			[SerializeField]
			private GameObject friendCntObject_;
			[SerializeField]
			private UILabel friendCntTextLabel_;
			[SerializeField]
			private UILabel friendCntLabel_;
			[SerializeField]
			private UILabel friendCntMaxLabel_;

			[SerializeField]
			private FriendWindow friendWindow_ = new FriendWindow();


			/** メソッド */
			public void Sleep() {

				UiFrameworkObject_.SetActive(false);
			}
			public void Active() {

				UiFrameworkObject_.SetActive(true);
			}


			/** プロパティ */
			public Transform uiLocator {

				get { return uiLocator_; }
			}
			public GameObject backObject {

				get { return backObject_; }
			}
			public UILabel backTitle {

				get { return backTitle_; }
			}
			public UILabel backLabel {

				get { return backLabel_; }
			}
			public GameObject activityObject {

				get { return activityObject_; }
			}
			public UILabel activityTitle {

				get { return activityTitle_; }
			}
			public GameObject memberObject {

				get { return memberObject_; }
			}
			public UILabel memberTitle {

				get { return memberTitle_; }
			}
			public GameObject searchObject {

				get { return searchObject_; }
			}
			public UILabel searchTitle {

				get { return searchTitle_; }
			}
			public GameObject sortObject {

				get { return sortObject_; }
			}
			public UILabel sortTitle {

				get { return sortTitle_; }
			}
			public UILabel sortText {

				get { return sortText_; }
			}
			public GameObject friendCntObject {

				get { return friendCntObject_; }
			}
			public UILabel friendCntTextLabel {

				get { return friendCntTextLabel_; }
			}
			public UILabel friendCntLabel {

				get { return friendCntLabel_; }
			}
			public UILabel friendCntMaxLabel {

				get { return friendCntMaxLabel_; }
			}
			public FriendWindow friendWindow {

				get { return friendWindow_; }
			}

			[System.Serializable]
			public class FriendWindow {

				[SerializeField]
				private GameObject dragScrollObject_;

				[SerializeField]
				private GameObject gridObject_;
				[SerializeField]
				private UIGrid grid_;

				[SerializeField]
				private UIScrollViewPj scrollView_;
				[SerializeField]
				private UIScrollBar scrollBar_;
				[SerializeField]
				private UIPanel scrollPanel_;

				/** プロパティ */
				public GameObject dragScrollObject {

					get { return dragScrollObject_; }
				}
				public GameObject gridObject {

					get { return gridObject_; }
				}
				public UIGrid grid {

					get { return grid_; }
				}
				public UIScrollViewPj scrollView {

					get { return scrollView_; }
				}
				public UIScrollBar scrollBar {

					get { return scrollBar_; }
				}
				public UIPanel scrollPanel {

					get { return scrollPanel_; }
				}
			}
		}

		[System.Serializable]
		public class PrefabBox {

			[SerializeField]
			private Activity activity_ = new Activity();

			[SerializeField]
			private Member member_ = new Member();

			/** プロパティ */
			public Activity activity { get { return activity_; } }
			public Member member { get { return member_; } }

			[System.Serializable]
			public class Activity {

				/// <summary>
				/// Row prefab handed to AddInGrid once for each displayed activity.
				/// </summary>
				[SerializeField]
				private GameObject window_;

				/// <summary>
				/// Like button prefab, added only to rows whose activity is not yet liked.
				/// </summary>
				[SerializeField]
				private GameObject likeBtn_;

				/** プロパティ */
				public GameObject window { get { return window_; } }
				public GameObject likeBtn { get { return likeBtn_; } }
			}

			[System.Serializable]
			public class Member {

				[SerializeField]
				private GameObject window_;

				/// <summary>
				/// Detail button prefab added to every member row; clicking it opens that friend's
				/// view.
				/// </summary>
				[SerializeField]
				private GameObject detailBtn_;

				/** プロパティ */
				public GameObject window { get { return window_; } }
				public GameObject detailBtn { get { return detailBtn_; } }
			}
		}

		/** メンバ変数 */
		private float scroll;

		// friend top
		private MENU_TYPE menuType;

		/// <summary>
		/// Index into activityWindowData of the activity whose like request is in flight.
		/// OnClickLike sets it and OnSendLikeMessage reads it; it stays -1 until the first click.
		/// </summary>
		private int nowActivityIdx = -1;
		/// <summary>
		/// Snapshot of the friend list taken in OnGetActivity, re-sorted by lastLoginTime each time
		/// the member window is built.
		/// </summary>
		private List<FriendWork> fwList = new List<FriendWork>();
		/// <summary>
		/// Replaced whole by each activity response and re-sorted newest first on every activity
		/// build. The indices stored in btnToActivityIdx refer to this sorted order.
		/// </summary>
		private List<ActivityWindowData> activityWindowData = new List<ActivityWindowData>();
		
		/// <summary>
		/// Cleared and refilled on each member build. ChangeView uses UIBtn.current as the key to
		/// find the clicked friend.
		/// </summary>
		private Dictionary<UIBtn, FriendWork> btnToFriend = new Dictionary<UIBtn, FriendWork>();
		/// <summary>
		/// Holds only the rows that got a like button, so only unliked activities have entries.
		/// </summary>
		private Dictionary<UIBtn, int> btnToActivityIdx = new Dictionary<UIBtn, int>();

		/// <summary>
		/// Leader cards awaiting another CreateBundle call. Update drains it one entry per frame.
		/// </summary>
		private Queue<KeyValuePair<CardSprite, CardWork>> creatingCardSprite = new Queue<KeyValuePair<CardSprite, CardWork>>();

		/** SerializeField */
		[SerializeField]
		private UiRoot uiRoot_ = new UiRoot();
		[SerializeField]
		private PrefabBox prefabBox_ = new PrefabBox();

		/** プロパティ */
		public UiRoot uiRoot { get { return uiRoot_; } }
		public PrefabBox prefabBox { get { return prefabBox_; } }

		/** メソッド */
		private void SetupAnim()
		{
			// anim_rootが次画面に被ると見苦しいので、ここでずらしてアクティブでないとき
			// 画面中央にくるようにずらす
			TransformExtensions.SetLocalPositionX(uiRoot.uiLocator.FindChild("anim_root"), 1000);
			TransformExtensions.SetLocalPositionX(uiRoot.uiLocator.FindChild("L_PH_title/PH_title/anim_root"), 1000);
		}

		/// <summary>
		/// Nothing is shown until both the friend update and the activity request finish, because
		/// all display work happens in OnGetActivity.
		/// </summary>
		public override void Create () {

			// The friends come first: the member list and the activities read Work.friendList.
			Work.friendList.FriendUpdate(new EventDelegate.Callback(() => NetworkManager.Request_FriendActivity(OnGetActivity)));
		}

		/// <summary>
		/// Response handler for the activity request. It is the point where the screen is first
		/// built and shown.
		/// </summary>
		void OnGetActivity(BaseReceiver _receiver) {

			ReceivedFriendActivityData data = (ReceivedFriendActivityData)ReceivedDataManager.Convert(_receiver);

			// Replaces the list wholesale, so isLiked flags set locally by earlier likes are
			// overwritten by the server data.
			activityWindowData = data.awdList;

			SetupAnim();
			uiRoot.Active();

			// A new list is made so that a repeated response does not append the friends a second
			// time.
			fwList = new List<FriendWork>();
			for (int i=0; i < Work.friendList.friendCount;i++) {
				fwList.Add(Work.friendList.GetFriend(i));
			}

			CreateBackTitle();

			// Clears the grid with false before the first build. The tab switch methods pass true
			// instead.
			uiRoot.friendWindow.scrollView.GridInitialize(false);
			CreateWindow(menuType);

			// Ensures the tween component exists on this object, because Open and Close fetch it
			// with GetComponent.
			UIPlayTweenPj upt = NGUITools.AddMissingComponent<UIPlayTweenPj>(gameObject);
			// Open runs four frames later, through the coroutine returned by WaitForFrame.
			StartCoroutine(FriendSubSceneManager.WaitForFrame(4, Open));
		}

		/// <summary>
		/// Sets up the back button, which leaves the friend screens for the home scene.
		/// </summary>
		private void CreateBackTitle() {

			UIBtn backBtn = NGUITools.AddMissingComponent<UIBtn>(uiRoot.backObject);
			backBtn.isEnableBtn = true;
			// The NGUI one-shot flag removes this handler after it fires once.
			EventDelegate.Add(backBtn.onClick, () => {
				
				FriendSubSceneManager.ChangeScene(SceneType.ID.HOME);
			}, true);

			uiRoot.backTitle.text = FriendSubSceneManager.MSG_FRIEND;
			backBtn.SetLabel(uiRoot.backLabel);
			backBtn.SetText(FriendSubSceneManager.MSG_BACK);
		}

		/// <summary>
		/// Records the mode, refreshes the three tab titles and builds exactly one list, because
		/// the enum has only these two values.
		/// </summary>
		private void CreateWindow(MENU_TYPE _type) {

			menuType = _type;

			uiRoot.activityTitle.text	= FriendSubSceneManager.MSG_ACTIVITY;
			uiRoot.memberTitle.text		= FriendSubSceneManager.MSG_FRIEND_LIST;
			uiRoot.searchTitle.text	= FriendSubSceneManager.MSG_SEARCH;

			if (menuType == MENU_TYPE.ACTIVITY) {
				CreateActivityWindow();
			}
			if (menuType == MENU_TYPE.MEMBER) {
				CreateMemberWindow();
			}
		}

		private void CreateActivityWindow()
		{
			// リストを降順にする
			activityWindowData = (activityWindowData.OrderByDescending(item => item.date)).ToList();

			// The friend count and sort controls do not apply to activities, so they are hidden.
			uiRoot.friendCntObject.SetActive(false);
			uiRoot.sortObject.transform.parent.gameObject.SetActive(false);

			GameObject window = prefabBox.activity.window;
			UIPlayTweenPj upt = NGUITools.AddMissingComponent<UIPlayTweenPj>(uiRoot.activityObject.transform.parent.gameObject);

			// Starts the highlight tween on the active tab's parent and stops the member tab's
			// tween.
			upt.Play(130, 0);
			upt.LoopActive();

			upt = NGUITools.AddMissingComponent<UIPlayTweenPj>(uiRoot.memberObject.transform.parent.gameObject);
			upt.Stop();
			upt.LoopSleep();

			UIBtn btn1 = NGUITools.AddMissingComponent<UIBtn>(uiRoot.activityObject);
			btn1.isEnableBtn = true;

			UIBtn btn2 = NGUITools.AddMissingComponent<UIBtn>(uiRoot.memberObject);
			btn2.isEnableBtn = true;
			// Registered as one-shot. Each rebuild of this window registers it again.
			EventDelegate.Add(btn2.onClick, () => {

				SwitchMemberView();
			}, true);

			UIBtn btn3 = NGUITools.AddMissingComponent<UIBtn>(uiRoot.searchObject);
			btn3.isEnableBtn = true;
			EventDelegate.Add(btn3.onClick, () => {

				SwitchSearch();
			}, true);

			// Cleared because every row and its buttons are recreated on each build.
			btnToActivityIdx.Clear();
			for (int i=0; i < activityWindowData.Count; i++) {

				ActivityWindowData awd = activityWindowData[i];
				// Skipped entries keep their index i, so a like button maps to a position in
				// activityWindowData, not in the grid. For example, if entry 0 is illegal, the
				// first row shown maps to 1.
				if (awd.isNull || awd.isIllegal) continue;
				// Activities whose sender is no longer in the friend list are not shown.
				if (Work.friendList.FindFriend(awd.senderID) == -1) continue;

				FriendWork fw = Work.friendList.GetFriend(awd.senderID);

				GameObject m = uiRoot.friendWindow.scrollView.AddInGrid(window);
				Transform t = m.transform;

				// 发送者的信息
				GameObject CardParent = t.SafeFindChildren("L_card").gameObject;
				CardSprite card =  NGUITools.AddChild<CardSprite>(CardParent);
				// The card shown is the sender's deck card at idxLeader.
				card.CreateBundle(fw.deck.listCard[fw.deck.idxLeader]);
	
				// isLikedの状態で赞ぼたんの制御
				if (!awd.isLiked) {
					// 赞 button
					GameObject L_btn = t.SafeFindChildren("L_PH_btn_commonS").gameObject;
					GameObject likeBtnObject = NGUITools.AddChild(L_btn, prefabBox.activity.likeBtn);

					UIBtn likeBtn = NGUITools.AddMissingComponent<UIBtn>(likeBtnObject.transform.SafeFindChildren("btn").gameObject);
					UILabel likeLabel = likeBtnObject.transform.SafeGetComponentInChildren<UILabel>();
					likeBtn.isEnableBtn = true;
					likeBtn.SetLabel(likeLabel);
					likeBtn.SetText(FriendSubSceneManager.MSG_LIKE);

					// Ties this like button to the activity index read back in OnClickLike.
					btnToActivityIdx.Add(likeBtn, i);
					// Removing before adding keeps a single copy of the handler on the button.
					EventDelegate.Remove(likeBtn.onClick, OnClickLike);
					EventDelegate.Add(likeBtn.onClick, OnClickLike);
				}

				// タイトル
				UILabel title = t.SafeFindChildren("label_title").GetComponent<UILabel>();
				title.text = fw.name;

				// テキスト
				UILabel text = t.SafeFindChildren("label_text").GetComponent<UILabel>();
				text.text = awd.dispMessage;

				// メッセージが表示された時間
				UILabel dateLabel = t.transform.SafeFindChildren("label_date").GetComponent<UILabel>();
				// The age of the post, found by subtracting its date from the current
				// GameTime.ticks and formatted as a time-ago string.
				dateLabel.text = TimeUtil.ToStrTimeSpanEx(GameTime.ticks - awd.date, TimeUtil.NO_TIME_TEXT.BEFORE, true);
			}

			// The activity list always starts scrolled to 0.
			uiRoot.friendWindow.scrollView.GridReflection(0);
		}

		/// <summary>
		/// Blocks input above the UI depth while the request runs. It finds the clicked activity
		/// through UIBtn.current and sends that activity's senderID and innerID.
		/// </summary>
		void OnClickLike() {
			
			FriendSubSceneManager.eEnablePanel.EventBlock(UIDepth.PANEL.UI + 1, 0.0f, 0.0f);
			nowActivityIdx = btnToActivityIdx[UIBtn.current];

			NetworkManager.Request_LikeActivity(
			activityWindowData[nowActivityIdx].senderID, 
			activityWindowData[nowActivityIdx].innerID, 
			OnSendLikeMessage
			);
		}

		/// <summary>
		/// On success, shows the activity's dispWindowText in a one-button dialog and marks the
		/// activity liked. Closing the dialog rebuilds the activity window.
		/// </summary>
		void OnSendLikeMessage(BaseReceiver _receiver) {

			ReceivedSendLikeData rd = (ReceivedSendLikeData)ReceivedDataManager.Convert(_receiver);
			if (!rd.IsReceiveFailed()) {
				
				ActivityParamData param = ActivityDataManager.GetActivityParam(activityWindowData[nowActivityIdx].activityID);
				string dispText = param.text;

				UIMessageWindow.Open(UIMessageWindow.BTN_MODE.ONE, FriendSubSceneManager.MSG_ACTIVITY, 
					activityWindowData[nowActivityIdx].dispWindowText, FriendSubSceneManager.MSG_CLOSE, string.Empty, (EventBase eb) => {

						CreateWindow(MENU_TYPE.ACTIVITY);
					});

				// Set before the dialog can close, so the rebuild it triggers leaves out this
				// row's like button.
				activityWindowData[nowActivityIdx].isLiked = true;

				// The grid stays empty until the dialog's close callback runs CreateWindow.
				uiRoot.friendWindow.scrollView.GridInitialize(false);
			}

			// Runs whether or not the request failed, so the input block is released either way.
			FriendSubSceneManager.eEnablePanel.EventBlock(UIDepth.PANEL.BG - 1, 0.0f, 0.0f);
		}

		/// <summary>
		/// Builds one row per friend, most recently logged in first, each with name, rank, last
		/// login, leader card and a detail button.
		/// </summary>
		private void CreateMemberWindow()
		{
			// リストをログイン時間の降順にする
			fwList = (fwList.OrderByDescending(item => item.lastLoginTime)).ToList();
			uiRoot.friendCntObject.SetActive(true);
			uiRoot.friendCntTextLabel.text = FriendSubSceneManager.MSG_FRIEND_LIST;
			uiRoot.friendCntLabel.text = Work.friendList.friendCount.ToString();
			// With a friendCount of 12 and a rank limit of 30, the labels read "12" and "/30".
			uiRoot.friendCntMaxLabel.text = "/" + GameDataManager.GetRankFriendLimit(Work.player.rank).ToString();

			uiRoot.sortObject.transform.parent.gameObject.SetActive(false);

			GameObject window = prefabBox.member.window;

			UIPlayTweenPj upt = NGUITools.AddMissingComponent<UIPlayTweenPj>(uiRoot.memberObject.transform.parent.gameObject);
			upt.Play(130, 0);
			upt.LoopActive();
			
			upt = NGUITools.AddMissingComponent<UIPlayTweenPj>(uiRoot.activityObject.transform.parent.gameObject);
			upt.Stop();
			upt.LoopSleep();
			
			// UIBtn
			
			UIBtn btn1 = NGUITools.AddMissingComponent<UIBtn>(uiRoot.activityObject);
			btn1.isEnableBtn = true;
			// Registered without the one-shot flag, unlike the tab handlers in the activity
			// window.
			EventDelegate.Add(btn1.onClick, () => {

				SwitchActivity();
			});

			UIBtn btn2 = NGUITools.AddMissingComponent<UIBtn>(uiRoot.memberObject);
			btn2.isEnableBtn = true;

			UIBtn btn3 = NGUITools.AddMissingComponent<UIBtn>(uiRoot.searchObject);
			btn3.isEnableBtn = true;
			EventDelegate.Add(btn3.onClick, () => {

				SwitchSearch();
			});

			btnToFriend.Clear();
			foreach (FriendWork f in fwList) {
				
				GameObject m = uiRoot.friendWindow.scrollView.AddInGrid(window);

				// Name
				m.transform.SafeFindChildren("label_name").GetComponent<UILabel>().text = f.name;
				
				// rank
				m.transform.SafeFindChildren("label_rank").GetComponent<UILabel>().text = f.rank.ToString();
				
				// last login
				string dispLogin = MsgManager.ReplaceName(FriendSubSceneManager.MSG_LAST_LOGIN, new string[]{TimeUtil.ToStrTimeSpanEx(f.loginTimeSpan, TimeUtil.NO_TIME_TEXT.BEFORE)});
				m.transform.SafeFindChildren("label_date").GetComponent<UILabel>().text = dispLogin;
				
				// leader card
				Transform leaderCardLoc = m.transform.SafeFindChildren("L_card");
				// Reuses a CardSprite already on the row's locator and adds a child only when none
				// exists.
				CardSprite leaderCs = leaderCardLoc.GetComponent<CardSprite>();
				
				if ( leaderCs == null ) {
					
					leaderCs = NGUITools.AddChild<CardSprite>(leaderCardLoc.gameObject);
				}
				
				leaderCs.CreateBundle( f.deck.listCard[f.deck.idxLeader] );
				
				// The same card is queued so that Update calls CreateBundle on it again, one card
				// per frame.
				creatingCardSprite.Enqueue(new KeyValuePair<CardSprite, CardWork>(leaderCs, f.deck.listCard[f.deck.idxLeader]));

				UICommonCardInfoText uiCommonText = NGUITools.AddMissingComponent<UICommonCardInfoText>(leaderCs.gameObject);
				uiCommonText.Init(0.5f, 0.5f, f.deck.listCard[f.deck.idxLeader], string.Empty, string.Empty, string.Empty);

				// m now refers to the detail button instance, and the rest of the loop body only
				// uses this instance.
				m = NGUITools.AddChild(m.transform.SafeFindChildren("L_PH_btn_guild_member").gameObject, prefabBox.member.detailBtn);

				UIBtn btn = NGUITools.AddMissingComponent<UIBtn>(m.transform.SafeFindChildren("btn").gameObject);
				UILabel btnLabel = m.transform.SafeGetComponentInChildren<UILabel>();
				btn.isEnableBtn = true;
				btn.SetLabel(btnLabel);
				btn.SetText(FriendSubSceneManager.MSG_DETAIL);

				btnToFriend.Add(btn, f);
				// One-shot, like the other per-row handlers; the row is rebuilt on the next visit.
				EventDelegate.Add(btn.onClick, ChangeView, true);
			}

			// Passes back the scroll value that Close stored.
			uiRoot.friendWindow.scrollView.GridReflection(scroll);
		}

		/// <summary>
		/// Passes the chosen friend through static fields on FriendSubSceneManager before switching
		/// sub-scene. isMyFriend is true because the friend comes from the player's own list.
		/// </summary>
		void ChangeView() {

			FriendSubSceneManager.isMyFriend = true;
			FriendSubSceneManager.selectFW = btnToFriend[UIBtn.current];
			FriendSubSceneManager.ChangeSubScene(FriendSubSceneManager.SCENE.VIEW);
		}

		/// <summary>
		/// Clears the grid with true, then rebuilds it in member mode.
		/// </summary>
		void SwitchMemberView() {

			uiRoot.friendWindow.scrollView.GridInitialize(true);
			CreateWindow(MENU_TYPE.MEMBER);
		}
		
		void SwitchActivity() {

			uiRoot.friendWindow.scrollView.GridInitialize(true);
			CreateWindow(MENU_TYPE.ACTIVITY);
		}

		void SwitchSearch() {

			FriendSubSceneManager.ChangeSubScene(FriendSubSceneManager.SCENE.SEARCH);
		}

		/// <summary>
		/// Plays tween group 2 on the component that OnGetActivity ensured exists.
		/// </summary>
		void Open() {

			UIPlayTweenPj playTween = this.gameObject.GetComponent<UIPlayTweenPj>();
			playTween.Play(2, 0);
		}

		protected override void Update() {

			base.Update();

			// At most one card is processed per frame, which spreads the work when the member list
			// is long.
			if (creatingCardSprite.Count > 0) {

				KeyValuePair<CardSprite, CardWork> kvp = creatingCardSprite.Dequeue();

				// A null or destroyed card (Unity's overloaded equality) empties the queue, and
				// all remaining entries are dropped.
				if (kvp.Key != null) {
					kvp.Key.CreateBundle( kvp.Value );
				} else {
					creatingCardSprite.Clear();
				}
			}
		}

		/// <summary>
		/// Saves the scroll position first, then plays tween group 1. When it finishes, Sleep hides
		/// the root and the callback runs, both registered one-shot so a later Close does not
		/// invoke them twice.
		/// </summary>
		public override void Close (EventDelegate.Callback _callback)
		{
			scroll = uiRoot.friendWindow.scrollView.scrollValue;

			UIPlayTweenPj playTween = this.gameObject.GetComponent<UIPlayTweenPj>();
			EventDelegate.Add(playTween.onFinished, uiRoot.Sleep, true);
			EventDelegate.Add(playTween.onFinished, _callback, true);
			playTween.Play(1, 0);
		}

		public override void Destroy (EventDelegate.Callback _callback)
		{
		}
	}
}
