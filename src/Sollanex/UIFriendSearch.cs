/*
 * Drives the friend search screen. Create wires the back and search buttons, activates the root
 * and hands Open to FriendSubSceneManager.WaitForFrame, which plays tween group 2 forward. The
 * search button opens a UISearchFriendWindow popup. Its right button copies the entered ID into
 * the friendID label, and unless that ID is already in Work.friendList, a network search is sent
 * with the label's text. A successful reply stores the found friend in FriendSubSceneManager and
 * switches to the VIEW sub scene. Close plays group 1, then deactivates the root and runs the
 * caller's callback.
 */
using System.Collections.Generic;
using UnityEngine;

using SolviVik;

namespace Sollanex
{
	public class UIFriendSearch : UIFriend_Base
	{
		private const string	INIT_ID_TEXT = "";

		private ReceivedFriendSearchData	findFriendData;
		/// <summary>
		/// Handle returned by UISearchFriendWindow.Open, -1 until the popup is first opened;
		/// SearchWindowCloseCB uses it to look the popup up through UIManager.
		/// </summary>
		private int							searchWinInnerID = -1;

	    /// <summary>
	    /// Inspector-wired references to the screen's objects; Sleep and Active switch the whole
	    /// framework object off and on.
	    /// </summary>
	    [System.Serializable]
		public class UiRoot{
			
			[SerializeField] private GameObject				UiFrameworkObject_;
			[SerializeField] private Transform				uiLocator_;
			[SerializeField] private GameObject				backObject_;
			[SerializeField] private UILabel				backTitle_;
			[SerializeField] private UILabel				backLabel_;

			[System.Serializable]
			public class SearchWindow{
				[SerializeField] private UILabel			friendID_;
				[SerializeField] private UILabel			playerID_;
				[SerializeField] private UILabel			friendText_;
				[SerializeField] private UILabel			playerText_;

				[SerializeField] private UIBtn				searchBtn_;
				[SerializeField] private UIBtn				inputBtn_;

				public UILabel friendID	{ get{ return friendID_; } }
				public UILabel playerID	{ get{ return playerID_; } }
				public UILabel friendText	{ get{ return friendText_; } }
				public UILabel playerText	{ get{ return playerText_; } }
				public UIBtn searchBtn	{ get{ return searchBtn_; } }
				public UIBtn inputBtn	{ get{ return inputBtn_; } }
			}
			[SerializeField] private SearchWindow			searchWindow_ = new SearchWindow();

			public void Sleep(){
				UiFrameworkObject_.SetActive (false);
			}

			public void Active(){
				UiFrameworkObject_.SetActive (true);
			}

			public Transform		uiLocator   	{ get{ return uiLocator_; } }
			public GameObject		backObject   	{ get{ return backObject_; } }
			public UILabel			backTitle   	{ get{ return backTitle_; } }
			public UILabel			backLabel   	{ get{ return backLabel_; } }
			public SearchWindow		searchWindow  	{ get{ return searchWindow_; } }
		}
		[SerializeField] private	UiRoot			uiRoot_ = new UiRoot();
		public UiRoot uiRoot				{ get{ return uiRoot_; } }

		[System.Serializable]
		public class PrefabBox
		{
			
		}
		[SerializeField] private	PrefabBox		prefabBox_ = new PrefabBox();
		public PrefabBox prefabBox				{ get{ return prefabBox_; } }


		private void SetupAnim()
		{
			// Both anim_root transforms are set to local X 1000 before the root is activated and
			// the open tween is queued.
			TransformExtensions.SetLocalPositionX (uiRoot.uiLocator.FindChild ("anim_root"), 1000);
			TransformExtensions.SetLocalPositionX (uiRoot.uiLocator.FindChild("L_PH_title/PH_title/anim_root"), 1000);
		}

		public override void Create ()
		{
			SetupAnim ();

			uiRoot.Active ();

			CreateBackTitle ();

			CreateSearchWindow ();

            UIPlayTweenPj uiPlayTW_ = NGUITools.AddMissingComponent<UIPlayTweenPj> (gameObject);
			StartCoroutine(FriendSubSceneManager.WaitForFrame (4, Open));
		}

		private void Open()
		{
			UIPlayTweenPj uiPlayTW_ = gameObject.GetComponent<UIPlayTweenPj>();
			uiPlayTW_.Play (2, 0.0f);
		}

		private void CreateSearchWindow()
		{
			uiRoot.searchWindow.playerID.text = Work.player.gameID;
			uiRoot.searchWindow.friendID.text = string.Empty;
			uiRoot.searchWindow.playerText.text = FriendSubSceneManager.MSG_PLAYER_ID;
			uiRoot.searchWindow.friendText.text = FriendSubSceneManager.MSG_SEARCH_TEXT;
			uiRoot.searchWindow.searchBtn.isEnableBtn = true;
            // Removing before adding keeps PopupInputWindow registered only once if Create runs
            // again on the same button.
            EventDelegate.Remove(uiRoot.searchWindow.searchBtn.onClick, PopupInputWindow);
			EventDelegate.Add (uiRoot.searchWindow.searchBtn.onClick, PopupInputWindow);
			uiRoot.searchWindow.searchBtn.SetText (FriendSubSceneManager.MSG_ID_INPUT);
		}

		private void PopupInputWindow()
		{
			searchWinInnerID = UISearchFriendWindow.Open (FriendSubSceneManager.MSG_FRIEND_SEARCH_TITLE, string.Empty, FriendSubSceneManager.MSG_CANCEL, FriendSubSceneManager.MSG_SEARCH, SearchWindowCloseCB);
		}

		private void SearchWindowCloseCB(SolviVik.EventBase _eb)
		{
			// Only the right-button event acts; any other close leaves the label untouched and
			// sends nothing.
			if (_eb.name == UIMessageWindow.UI_BTN_R_EVENT_NAME) {
				UISearchFriendWindow usfw_ = UIManager.GetUI (searchWinInnerID) as UISearchFriendWindow;
				// The label is written first because SearchStart sends the label's text, not the
				// popup's value.
				uiRoot.searchWindow.friendID.text = usfw_.GetID ();
				int friendIndex_ = Work.friendList.FindFriend (usfw_.GetID ());
				// Any index other than -1 counts as an existing friend, which only shows a message
				// and sends no request.
				if (friendIndex_ != -1) {
					UIMessageWindowS.Open (UIMessageWindow.BTN_MODE.ONE, FriendSubSceneManager.MSG_ALREADY_FRIEND_TITLE, FriendSubSceneManager.MSG_ALREADY_FRIEND, FriendSubSceneManager.MSG_BACK);
				} else {
					SearchStart ();
				}
			}
		}

		private void SearchStart()
		{
			// Raises the input blocker above the UI panel depth while the request is in flight;
			// OnSearch lowers it again.
			FriendSubSceneManager.eEnablePanel.EventBlock (UIDepth.PANEL.UI + 1, 0.8f, 0.8f);
			NetworkManager.Request_FriendSearch (uiRoot.searchWindow.friendID.text, OnSearch);
		}

		private void OnSearch(BaseReceiver _receiver)
		{
			findFriendData = (ReceivedFriendSearchData)ReceivedDataManager.Convert (_receiver);

			// The blocker drops below the background depth before the failure check, so input is
			// released whether or not the search succeeded; a failed reply changes nothing else
			// here.
			FriendSubSceneManager.eEnablePanel.EventBlock (UIDepth.PANEL.BG - 1, 0.8f, 0.0f);
			bool isFailed = findFriendData.IsReceiveFailed ();
			if (isFailed == false) {
                FriendSubSceneManager.isMyFriend = false;
				FriendSubSceneManager.selectFW = findFriendData.findFrined;
				FriendSubSceneManager.ChangeSubScene (FriendSubSceneManager.SCENE.VIEW);
			}
		}

		private void CreateBackTitle()
		{
			UIBtn uiBtn_ = NGUITools.AddMissingComponent<UIBtn>(uiRoot.backObject);
			uiBtn_.isEnableBtn = true;
			uiBtn_.SetLabel (uiRoot.backLabel);
			uiBtn_.SetText (FriendSubSceneManager.MSG_BACK);
            // The third argument makes this handler one-shot, so it is removed after its first
            // run.
            EventDelegate.Add(uiBtn_.onClick, () =>
            {
                FriendSubSceneManager.ChangeSubScene(FriendSubSceneManager.SCENE.TOP);
            }, true);

            uiRoot.backTitle.text = FriendSubSceneManager.MSG_SEARCH;
		}

		protected override void Update ()
		{
			base.Update ();
		}

		public override void Destroy (EventDelegate.Callback _callback)
		{
			
		}

		public override void Close (EventDelegate.Callback _callback)
		{
			UIPlayTweenPj uiPlayTW_ = gameObject.GetComponent<UIPlayTweenPj>();
			// Both handlers are one-shot and run in the order added, so the root is deactivated
			// before the caller's callback runs.
			EventDelegate.Add (uiPlayTW_.onFinished, uiRoot.Sleep, true);
			EventDelegate.Add (uiPlayTW_.onFinished, _callback, true);
			uiPlayTW_.Play (1, 0.0f);
		}
	}
}
