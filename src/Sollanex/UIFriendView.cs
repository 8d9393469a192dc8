/*
 * Shows the detail panel for the friend entry held in FriendSubSceneManager.selectFW: leader card
 * art and stats, active and leader skills, name and game ID, a back button, and either a remove or
 * an invite button chosen by FriendSubSceneManager.isMyFriend. Create moves the animated roots to
 * their start offset, activates the UI root, builds the back bar and detail window, then calls
 * Open four frames later to play the entry tween. The remove and invite buttons raise an input
 * block and open a two-button message window, whose callbacks send the network request and change
 * sub-scene or lower the block again. Close plays the exit tween, then deactivates the UI root and
 * runs the caller's callback.
 */
using UnityEngine;

namespace Sollanex {
	public class UIFriendView : UIFriend_Base {
		/// <summary>
		/// Instance of the remove or invite prefab; kept so that rebuilding the detail window
		/// destroys the old button before adding a new one.
		/// </summary>
		private UnityEngine.GameObject nextBtn;

		[SerializeField] private UiRoot uiRoot_ = new UiRoot();
		[SerializeField] private PrefabBox prefabBox_ = new PrefabBox();

		#region PrivateCallbackFunctions
		/// <summary>
		/// Places both animated roots at local x 1000 before the panel is shown, so the tween
		/// started by Open begins from that offset.
		/// </summary>
		private void SetupAnim() {
			uiRoot.uiLocator.FindChild("anim_root").SetLocalPositionX(1000);
			uiRoot.uiLocator.FindChild ("L_PH_title/PH_title/anim_root").SetLocalPositionX (1000);
		}
		#endregion // PrivateCallbackFunctions
		#region PublicFunctions

		// 生成
		public override void Create() {
			// Runs first so the offsets are in place before the UI root becomes visible.
			SetupAnim();

			uiRoot.Active();
			CreateBackTitle();

			CreateDetaiolWindow();

			// ポジ戻し用
			UIPlayTweenPj tween = NGUITools.AddMissingComponent<UIPlayTweenPj>(gameObject);
			// Open is called after four frames and looks up the UIPlayTweenPj added just above, so
			// that component must exist by then.
			StartCoroutine(FriendSubSceneManager.WaitForFrame(4, Open));
		}

		// 戻るやつ
		private void CreateBackTitle() {
			// AddMissingComponent reuses a UIBtn already on the object, so a repeated Create does
			// not stack components.
			UIBtn btn = NGUITools.AddMissingComponent<UIBtn>(uiRoot.backObject);
			btn.isEnableBtn = true;
			btn.SetLabel(uiRoot.backLabel);
			btn.SetText(FriendSubSceneManager.MSG_BACK);
			// A handler left unfired (the view was left by invite or delete) is dropped, so one back
			// press makes one scene change; the last argument makes the new one one-shot.
			btn.onClick.Clear();
			// An existing friend came from the friend list, so back returns to TOP; any other
			// entry came from search and returns to SEARCH.
			if (FriendSubSceneManager.isMyFriend) {
				EventDelegate.Add(btn.onClick, delegate () {
					FriendSubSceneManager.ChangeSubScene(FriendSubSceneManager.SCENE.TOP);
				}, true);
			} else {
				EventDelegate.Add(btn.onClick, delegate () {
					FriendSubSceneManager.ChangeSubScene(FriendSubSceneManager.SCENE.SEARCH);
				}, true);
			}




			uiRoot.backTitle.text = FriendSubSceneManager.MSG_DETAIL;
		}

		// 黒いウィンドウ
		private void CreateDetaiolWindow() {
			// Read without a null check, so selectFW must be set before Create runs.
			FriendWork work = FriendSubSceneManager.selectFW;

			// The leader is the deck card at idxLeader; the card sprite below uses the same card.
			uiRoot.detailWindow.cardDetail.Init(work.deck.listCard[work.deck.idxLeader]);

			// Builds a battle-side player from the deck so the skill widgets receive a
			// BattleWorkCardBase together with its owner.
			BattleWorkFieldPlayer bwfp = new BattleWorkFieldPlayer();
			bwfp.SetCard(work.deck);

			BattleWorkCardBase bwcb = bwfp.listCard[work.deck.Find(CardWork.CARD_TYPE.TYPE_LEADER)];
			// The same card feeds both skill panels; the flag is false for the active skill and
			// true for the leader skill.
			uiRoot.detailWindow.skillDetail.SetCard(bwcb, bwfp, false);
			uiRoot.detailWindow.leaderSkillDetail.SetCard(bwcb, bwfp, true);

			uiRoot.detailWindow.friendName.text = work.name;
			uiRoot.detailWindow.friendID.text = work.gameID;

			// Clears the previous card sprite so a rebuild leaves exactly one under cardLocator.
			foreach( UnityEngine.Transform tf in uiRoot.detailWindow.cardLocator.transform.GetChildren() ) {
				NGUITools.Destroy(tf.gameObject);
			}

			CardSpriteM c_sp = NGUITools.AddChild<CardSpriteM>(uiRoot.detailWindow.cardLocator);
			c_sp.CreateBundle(work.deck.listCard[work.deck.idxLeader], CardSpriteBase.SIZE_TYPE.MEDIUM);

			if( nextBtn != null ) {
				NGUITools.Destroy(nextBtn);
				nextBtn = null;
			}

			if( FriendSubSceneManager.isMyFriend ) {
				nextBtn = NGUITools.AddChild(uiRoot.detailWindow.backObject, prefabBox.btn.deleteFriend);
				// The two prefabs name their button child differently, btn_common_1 here and
				// btn_common for the invite prefab.
				UIBtn btn = NGUITools.AddMissingComponent<UIBtn>(nextBtn.transform.SafeFindChildren("btn_common_1").gameObject);
				btn.isEnableBtn = true;
				btn.SetText(FriendSubSceneManager.MSG_REMOVE);
				// Removing before adding leaves a single DeleteFriend handler even when the UIBtn
				// is reused.
				EventDelegate.Remove(btn.onClick, DeleteFriend);
				EventDelegate.Add(btn.onClick, DeleteFriend);
			} else {
				nextBtn = NGUITools.AddChild(uiRoot.detailWindow.backObject, prefabBox.btn.entryFriend);
				UIBtn btn = NGUITools.AddMissingComponent<UIBtn>(nextBtn.transform.SafeFindChildren("btn_common").gameObject);
				btn.isEnableBtn = true;
				btn.SetText(FriendSubSceneManager.MSG_INVITE);
				EventDelegate.Remove(btn.onClick, EntryFriend);
				EventDelegate.Add(btn.onClick, EntryFriend);
			}
		}
		#endregion // PublicFunctions

		#region BtnCallbackFuntions
		// フレンド削除ボタンが押された時
		private void DeleteFriend() {
			// Blocks input just below the UI depth while the dialog is open; both dialog callbacks
			// move the block down to BG-1 when they are done.
			FriendSubSceneManager.eEnablePanel.EventBlock(UIDepth.PANEL.UI-1, 0.8f, 0f, 0);
			UIMessageWindowS.Open(UIMessageWindow.BTN_MODE.TWO, FriendSubSceneManager.MSG_FRIEND_REMOVE, FriendSubSceneManager.MSG_CONF_REMOVE, FriendSubSceneManager.MSG_CANCEL, FriendSubSceneManager.MSG_REMOVE,
				DeleteCB);
		}

		// ダイアログが抜けた時
		private void DeleteCB(SolviVik.EventBase _eb) {
			// The left button carries the cancel label and the right one the confirm label, as
			// passed in DeleteFriend.
			if ( _eb.name == UIMessageWindow.UI_BTN_L_EVENT_NAME ) {
				FriendSubSceneManager.eEnablePanel.EventBlock(UIDepth.PANEL.BG-1, 0.8f, 0f, 0);
			}
			if ( _eb.name == UIMessageWindow.UI_BTN_R_EVENT_NAME ) {
				// The request gets no reply callback: the friend is removed from the local list
				// and the view returns to TOP straight away.
				SolviVik.NetworkManager.Request_RemoveFriend(FriendSubSceneManager.selectFW.gameID, null);
				Work.friendList.RemoveFriend(FriendSubSceneManager.selectFW);
				FriendSubSceneManager.ChangeSubScene(FriendSubSceneManager.SCENE.TOP);
			}
		}

		// フレンド追加ボタンが押された時
		private void EntryFriend() {
			FriendSubSceneManager.eEnablePanel.EventBlock(UIDepth.PANEL.UI-1, 0.8f, 0f, 0);
			UIMessageWindowS.Open(UIMessageWindow.BTN_MODE.TWO, FriendSubSceneManager.MSG_FRIEND_INVITE, FriendSubSceneManager.MSG_FRIEND_INVITE_TEXT, FriendSubSceneManager.MSG_CANCEL, FriendSubSceneManager.MSG_SEND,
				EntryCB);
		}

		// ダイアログが抜けた時
		private void EntryCB(SolviVik.EventBase _eb) {
			if ( _eb.name == UIMessageWindow.UI_BTN_L_EVENT_NAME ) {
				FriendSubSceneManager.eEnablePanel.EventBlock(UIDepth.PANEL.BG-1, 0.8f, 0f, 0);
			}
			if ( _eb.name == UIMessageWindow.UI_BTN_R_EVENT_NAME ) {
				// Checks whether there is room for one more friend; without it, the over-limit
				// window opens and its close button lowers the input block.
				if( Work.friendList.IsAddFriend(1) ) {
					SolviVik.NetworkManager.Request_FriendApply(FriendSubSceneManager.selectFW.gameID, OnApply);
				} else {
					CreateFriendOverWindow(_e => FriendSubSceneManager.eEnablePanel.EventBlock(UIDepth.PANEL.BG-1, 0.8f, 0f, 0), true);
				}
			}
		}

		/// <summary>
		/// Reply to the friend application: on success the view returns to SEARCH.
		/// </summary>
		private void OnApply(SolviVik.BaseReceiver _receiver) {
			SolviVik.ReceivedFriendApplyData data = (SolviVik.ReceivedFriendApplyData)SolviVik.ReceivedDataManager.Convert(_receiver);
			bool receiveFailed = data.IsReceiveFailed();
			// On failure the screen stays put and takes taps again.
			if( !receiveFailed ) {
				FriendSubSceneManager.ChangeSubScene(FriendSubSceneManager.SCENE.SEARCH);
			} else {
				FriendSubSceneManager.eEnablePanel.EventBlock(UIDepth.PANEL.BG-1, 0.8f, 0f, 0);
			}
		}

		// フレンド人数オーバーウィンドウ
		private void CreateFriendOverWindow( SolviVik.EventBase.EventCB _callback, bool _isSelf ) {
			// Chooses the message about the player's own limit when true and the target's limit
			// otherwise; this view only passes true.
			if ( _isSelf ) {
				UIMessageWindowS.Open(UIMessageWindow.BTN_MODE.ONE, FriendSubSceneManager.MSG_FRIEND_INVITE, FriendSubSceneManager.MSG_ERROR_FRIEND_OVER, FriendSubSceneManager.MSG_CLOSE, string.Empty, _callback);
			} else {
				UIMessageWindowS.Open(UIMessageWindow.BTN_MODE.ONE, FriendSubSceneManager.MSG_FRIEND_INVITE, FriendSubSceneManager.MSG_ERROR_FRIEND_OVER_TARGET, FriendSubSceneManager.MSG_CLOSE, string.Empty, _callback);
			}
		}

		#endregion

		/// <summary>
		/// Plays tween group 2 to show the panel; Close plays group 1.
		/// </summary>
		private void Open() {
			UIPlayTweenPj tween = gameObject.GetComponent<UIPlayTweenPj>();
			tween.Play( 2, 0f);
		}

		// 更新
		protected override void Update() {
			base.Update();
		}

		public override void Destroy( EventDelegate.Callback _callback) {
		}

		// 終了
		public override void Close( EventDelegate.Callback _callback) {
			UIPlayTweenPj tween = gameObject.GetComponent<UIPlayTweenPj>();
			// Both handlers are one-shot and run in the order added: the UI root is hidden first,
			// then the caller is told.
			EventDelegate.Add(tween.onFinished, uiRoot.Sleep, true);
			EventDelegate.Add(tween.onFinished, _callback, true);
			tween.Play(1, 0f);
		}

		/// <summary>
		/// Read-only access to the inspector-assigned groups.
		/// </summary>
		public UiRoot uiRoot { get { return uiRoot_; } }
		public PrefabBox prefabBox { get { return prefabBox_; } }

		/*------------------------------------------------
		 * 
		 * 
		 *  アウターパック
		 * 
		 * 
		 * 
		 */
		[System.Serializable] public class UiRoot {
			/// <summary>
			/// The object Active and Sleep switch on and off to show or hide the whole view.
			/// </summary>
			[SerializeField] private UnityEngine.GameObject UiFrameworkObject_;
			[SerializeField] private UnityEngine.Transform uiLocator_;

			[SerializeField] private UnityEngine.GameObject backObject_;
			[SerializeField] private UILabel backTitle_;
			[SerializeField] private UILabel backLabel_;

			[SerializeField] private DetailWindow detailWindow_ = new DetailWindow();

			public void Sleep() {
				UiFrameworkObject_.SetActive(false);
			}

			public void Active() {
				UiFrameworkObject_.SetActive(true);
			}

			public UnityEngine.Transform uiLocator { get { return uiLocator_; } }
			public UnityEngine.GameObject backObject { get { return backObject_; } }
			public UILabel backTitle { get { return backTitle_; } }
			public UILabel backLabel { get { return backLabel_; } }
			public DetailWindow detailWindow { get { return detailWindow_; } }

			/*------------------------------------------------
			 * 
			 * 
			 *  アウターパック
			 * 
			 * 
			 * 
			 */
			[System.Serializable] public class DetailWindow {
				[SerializeField] private UICommonCardDetail cardDetail_;		// カード能力詳細
				[SerializeField] private UICommonCardSkill skillDetail_;		// カードスキル（アクティブ）詳細
				[SerializeField] private UICommonCardSkill leaderSkillDetail_;	// カードスキル（リーダー）詳細
				/// <summary>
				/// Parent for the remove or invite button instance; distinct from the back-bar
				/// object on UiRoot.
				/// </summary>
				[SerializeField] private GameObject backObject_;
				[SerializeField] private GameObject cardLocator_;

				[SerializeField] private UILabel friendName_;
				[SerializeField] private UILabel friendID_;

				public UICommonCardDetail cardDetail { get { return cardDetail_; } }
				public UICommonCardSkill skillDetail { get { return skillDetail_; } }
				public UICommonCardSkill leaderSkillDetail { get { return leaderSkillDetail_; } }
				public UnityEngine.GameObject backObject { get { return backObject_; } }
				public UnityEngine.GameObject cardLocator { get { return cardLocator_; } }
				public UILabel friendName { get { return friendName_; } }
				public UILabel friendID { get { return friendID_; } }
			}
		}

		/*------------------------------------------------
		 * 
		 * 
		 *  アウターパック PrefabBox
		 * 
		 * 
		 * 
		 */
		[System.Serializable] public class PrefabBox {
			/*------------------------------------------------
			* 
			* 
			*  アウターパック
			* 
			* 
			* 
			*/
			[System.Serializable] public class Btn {
				/// <summary>
				/// Prefabs instantiated under DetailWindow.backObject: one for removing a friend,
				/// one for sending an invite.
				/// </summary>
				[SerializeField] private UnityEngine.GameObject deleteFriend_;
				[SerializeField] private UnityEngine.GameObject entryFriend_;

				public UnityEngine.GameObject deleteFriend { get { return deleteFriend_; } }
				public UnityEngine.GameObject entryFriend { get { return entryFriend_; } }
			}

			[SerializeField] Btn btn_ = new Btn();
			public Btn btn { get { return btn_; } }
		}
	}
}
