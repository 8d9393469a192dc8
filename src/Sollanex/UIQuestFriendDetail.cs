/*
 * Shows the detail of the friend chosen for the current quest, all read from Work.quest.execData:
 * the friend's leader card sprite, card info, both skill panels, name and game ID. Create wakes
 * the root object, fills the detail window and wires the header back button. It then makes sure a
 * UIPlayTweenPj exists on uiLocator and plays the opening group. Both back buttons go to quest
 * select when the stage has exactly one friend, and to the friend list otherwise. Close and
 * Destroy hang their callbacks on the tween that Create added.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sollanex{
	public class UIQuestFriendDetail : UIQuest_Base {
		[System.Serializable]
		public class UiRoot {
			[SerializeField]private GameObject UiFrameworkObject_;
			[SerializeField]private Transform uiLocator_;
			[System.Serializable]
			public class DetailWindow{
				[SerializeField]private GameObject windowObject_;
				public GameObject windowObject { get { return windowObject_; } }
				[SerializeField]private UICommonCardDetail cardDetail_;
				public UICommonCardDetail cardDetail { get { return cardDetail_; } }
				[SerializeField]private UICommonCardSkill cardLeaderSkill_;
				public UICommonCardSkill cardLeaderSkill { get { return cardLeaderSkill_; } }
				[SerializeField]private UICommonCardSkill cardSkill_;
				public UICommonCardSkill cardSkill { get { return cardSkill_; } }
				[SerializeField]private GameObject backObject_;
				public GameObject backObject { get { return backObject_; } }
				[SerializeField]private UILabel friendName_;
				public UILabel friendName { get { return friendName_; } }
				[SerializeField]private UILabel friendID_;
				public UILabel friendID { get { return friendID_; } }
				[SerializeField]private Transform cardLocator_;
				public Transform cardLocator { get { return cardLocator_; } }
			}
			[SerializeField]private DetailWindow detailWindow_ = new DetailWindow();
			public DetailWindow detailWindow { get { return detailWindow_; } }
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
		}
		[SerializeField]private PrefabBox prefabBox_ = new PrefabBox();
		public PrefabBox prefabBox { get { return prefabBox_; } }
		public override void Create(){
			uiRoot.Active();
			CreateDetailWindow();
			CreateBackBtn();
			// GetComponent comes first so that a second Create reuses the tween instead of
			// stacking another component on uiLocator.
			UIPlayTweenPj tween = uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>();
			if(tween == null){
				tween = uiRoot.uiLocator.gameObject.AddComponent<UIPlayTweenPj>();
			}
			tween.Play(TWEEN_IN,0f);
		}
		public void CreateDetailWindow(){
			CardWork friendLeader = Work.quest.execData.friendLeader;
			List<Transform> cardLocatorChildren = uiRoot.detailWindow.cardLocator.GetChildren();
			// Clearing old children stops repeated builds from piling a new card sprite on top of
			// the previous one. An empty locator just skips the loop.
			if(cardLocatorChildren.Count > 0){
				foreach(Transform child in cardLocatorChildren){
					NGUITools.Destroy(child.gameObject);
				}
			}
			CardSpriteM bundle = NGUITools.AddChild<CardSpriteM>(uiRoot.detailWindow.cardLocator.gameObject);
			bundle.CreateBundle(friendLeader,CardSpriteM.SIZE_TYPE.MEDIUM);
			FriendWork friend = Work.quest.execData.friend;
			uiRoot.detailWindow.friendName.text = friend.name;
			uiRoot.detailWindow.friendID.text = friend.gameID;
			// A throwaway BattleWorkFieldPlayer is built from the friend's deck so the skill
			// panels get battle-side card objects. The leader is picked by the index deck.Find
			// returns for TYPE_LEADER, so that index has to line up with cardSlot.listCard.
			BattleWorkFieldPlayer cardSlot = new BattleWorkFieldPlayer();
			cardSlot.SetCard(Work.quest.execData.friend.deck);
			BattleWorkCardBase leaderCard = cardSlot.listCard[Work.quest.execData.friend.deck.Find(CardWork.CARD_TYPE.TYPE_LEADER)];
			uiRoot.detailWindow.cardDetail.Init(friendLeader);
			// Both skill panels get the same leader card and slot. Only the last flag differs, and
			// it is true for the leader-skill panel.
			uiRoot.detailWindow.cardSkill.SetCard(leaderCard,cardSlot,false);
			uiRoot.detailWindow.cardLeaderSkill.SetCard(leaderCard,cardSlot,true);
			// The inner back button sits under the child "btn_common_1". AddMissingComponent
			// reuses a UIBtn already there rather than adding a second one.
			UIBtn backBtn = NGUITools.AddMissingComponent<UIBtn>(uiRoot.detailWindow.backObject.transform.SafeFindChildren("btn_common_1").gameObject);
			backBtn.isEnableBtn = true;
			backBtn.SetText(QuestSequence.MSG_BACK);
			// With exactly one friend for checkStageID, the button returns to quest select; with
			// zero, two or more it returns to the friend list. The true argument makes the handler
			// one-shot, so it is removed after its first call.
			if(Work.friendList.GetFriends(QuestSequence.checkStageID).Count == 1){
				EventDelegate.Add(backBtn.onClick,GoSelectMap,true);
			} else {
				EventDelegate.Add(backBtn.onClick,GoFriendView,true);
			}
		}
		private void CreateBackBtn(){
			uiRoot.backBtn.uiBtn.isEnableBtn = true;
			uiRoot.backBtn.titleLabel.text = QuestSequence.MSG_DETAIL;
			uiRoot.backBtn.uiBtn.SetLabel(uiRoot.backBtn.backLabel);
			uiRoot.backBtn.uiBtn.SetText(QuestSequence.MSG_BACK);
			// Applies the same routing rule as the window's back button, this time to the header
			// button.
			if(Work.friendList.GetFriends(QuestSequence.checkStageID).Count == 1){
				EventDelegate.Add(uiRoot.backBtn.uiBtn.onClick,GoSelectMap,true);
			} else {
				EventDelegate.Add(uiRoot.backBtn.uiBtn.onClick,GoFriendView,true);
			}
		}
		private void GoFriendView(){
			QuestSequence.SetSequence(QuestSequence.SEQUENCE.FRIEND_VIEW);
		}
		private void GoSelectMap(){
			QuestSequence.SetSequence(QuestSequence.SEQUENCE.QUEST_SELECT);
		}
		/// <summary>
		/// Uses the UIPlayTweenPj added in Create. The callback is one-shot and runs when the
		/// closing group finishes.
		/// </summary>
		public override void Close(EventDelegate.Callback _callback){
			UIPlayTweenPj tween = uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>();
			EventDelegate.Add(tween.onFinished,_callback,true);
			tween.Play(TWEEN_OUT,0f);
		}
		/// <summary>
		/// Works like Close, but also queues uiRoot.Sleep after the caller's callback, so the root
		/// object is switched off once the closing tween ends.
		/// </summary>
		public override void Destroy(EventDelegate.Callback _callback){
			UIPlayTweenPj tween = uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>();
			EventDelegate.Add(uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>().onFinished,_callback,true);
			EventDelegate.Add(uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>().onFinished,uiRoot.Sleep,true);
			tween.Play(TWEEN_OUT,0f);
		}
	}
}
