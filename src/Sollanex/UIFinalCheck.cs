/*
 * Builds the pre-battle deck check screen for the selected quest stage. Create runs first: it
 * copies each deck set from Work.bag into deckListInFriend_, adds the chosen friend leader to
 * each, wires drag-and-drop on the six card slots, builds the windows and buttons, and draws the
 * deck at selectDeckNum_. Every later callback reads that deck through selectDeckWork_. The arrow
 * buttons change selectDeckNum_ and redraw, and drags swap cards inside the selected deck. The
 * start button calls Work.quest.StartBattle with the selected deck, and CheckError handles the
 * result through Work.quest.onFinished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sollanex
{
	public class UIFinalCheck : UIQuest_Base
	{
		/// <summary>
		/// Count of deck icon lights that SetDeckNumLight walks, so lightObject needs at least five
		/// entries.
		/// </summary>
		private const int DECK_MAX = 5;
		/// <summary>
		/// Card slots per deck. The drag-and-drop setup and SetDeckCard index listCard and every
		/// slot list in DeckRoot and DragAndDrop with 0..5, so each needs at least six entries.
		/// </summary>
		private const int DECK_CARD_MAX = 6;

		/// <summary>
		/// One entry per Work.bag deck set, in the same order, with the friend leader added when
		/// one is chosen. OnChangeCB edits these entries.
		/// </summary>
		private List<DeckWork> deckListInFriend_ = new List<DeckWork>();
		/// <summary>
		/// Which status the lower card labels show. It starts at the enum's default value, and
		/// RotateStatus cycles it, wrapping from NUM back to COST.
		/// </summary>
		private UICommonDeckCard.STATUS_MODE selectStatusID_;
		/// <summary>
		/// Index of the shown deck in deckListInFriend_. NextDeck and PrevDeck keep it in range by
		/// wrapping, and SetExecData passes it to StartBattle.
		/// </summary>
		private int selectDeckNum_;

		/// <summary>
		/// Reads the list directly, so every caller relies on at least one deck being present and
		/// selectDeckNum_ being in range.
		/// </summary>
		private DeckWork selectDeckWork_
		{
			get
			{
				return deckListInFriend_[selectDeckNum_];
			}
		}

		/// <summary>
		/// Scene references set in the inspector, grouped by screen area. The nested classes only
		/// expose them through getters.
		/// </summary>
		[Serializable]
		public class UiRoot
		{
			[Serializable]
			public class DecideBtnRoot
			{
				// 作成時に登録
				[SerializeField]
				private GameObject btnObject_;
				[SerializeField]
				private UILabel btnLabel_;

				public DecideBtnRoot(){}
				public GameObject btnObject { get { return btnObject_; } }
				public UILabel btnLabel { get { return btnLabel_; } }
			}

			[Serializable]
			public class BackWindowRoot
			{
				// 作成時に登録
				[SerializeField]
				private GameObject btnObject_;
				[SerializeField]
				private UILabel btnLabel_;
				[SerializeField]
				private UILabel backLabel_;
				[SerializeField]
				private UILabel windowLabel_;

				public BackWindowRoot(){}
				public GameObject btnObject { get { return btnObject_; } }
				public UILabel btnLabel { get { return btnLabel_; } }
				public UILabel backLabel { get { return backLabel_; } }
				public UILabel windowLabel { get { return windowLabel_; } }
			}

			[Serializable]
			public class QuestWindowRoot
			{
				// 作成時に登録
				[SerializeField]
				private UILabel windowLabel_;
				[SerializeField]
				private UILabel messageLabel_;

				public QuestWindowRoot(){}
				public UILabel windowLabel { get { return windowLabel_; } }
				public UILabel messageLabel { get { return messageLabel_; } }
			}

			[Serializable]
			public class LeaderSkillWindowRoot
			{
				// 作成時に登録
				[SerializeField]
				private UILabel skillNameLabel_;
				[SerializeField]
				private UILabel skillEffectLabel_;
				[SerializeField]
				private UICommonCardSkill cardSkill_;

				public LeaderSkillWindowRoot(){}
				public UILabel skillNameLabel { get { return skillNameLabel_; } }
				public UILabel skillEffectLabel { get { return skillEffectLabel_; } }
				public UICommonCardSkill cardSkill { get { return cardSkill_; } }
			}

			[Serializable]
			public class GuildSkillWindowRoot
			{
				// 作成時に登録
				[SerializeField]
				private UILabel skillNameLabel_;
				[SerializeField]
				private UILabel skillCostLabel_;
				[SerializeField]
				private UILabel skillEffectLabel_;
				[SerializeField]
				private UICommonCardSkill cardSkill_;

				public GuildSkillWindowRoot(){}
				public UILabel skillNameLabel { get { return skillNameLabel_; } }
				public UILabel skillCostLabel { get { return skillCostLabel_; } }
				public UILabel skillEffectLabel { get { return skillEffectLabel_; } }
				public UICommonCardSkill cardSkill { get { return cardSkill_; } }
			}

			[Serializable]
			public class ScrollIconRoot
			{
				// 作成時に登録
				[SerializeField]
				private GameObject rightObject_;
				[SerializeField]
				private GameObject leftObject_;
				[SerializeField]
				private GameObject numObject_;
				[SerializeField]
				private UIGrid numGrid_;

				public ScrollIconRoot(){}
				public GameObject rightObject { get { return rightObject_; } }
				public GameObject leftObject { get { return leftObject_; } }
				public GameObject numObject { get { return numObject_; } }
				public UIGrid numGrid { get { return numGrid_; } }
			}

			[Serializable]
			public class DeckIconRoot
			{
				// 作成時に登録
				[SerializeField]
				private List<GameObject> iconObject_;
				[SerializeField]
				private List<GameObject> lightObject_;

				public DeckIconRoot(){}
				public List<GameObject> iconObject { get { return iconObject_; } }
				public List<GameObject> lightObject { get { return lightObject_; } }
			}

			/// <summary>
			/// Each list is indexed by card slot 0..5. OnChangeCB swaps upperLabel and lowerLabel
			/// entries, so a position in those lists follows the card, not a fixed scene object.
			/// </summary>
			[Serializable]
			public class DeckRoot
			{
				// 作成時に登録
				[SerializeField]
				private List<GameObject> cardFramebject_;
				[SerializeField]
				private List<GameObject> cardStatusObject_;
				[SerializeField]
				private List<GameObject> cardObject_;
				[SerializeField]
				private List<GameObject> classObject_;
				[SerializeField]
				private List<GameObject> cardBgObject_;
				[SerializeField]
				private List<GameObject> lockIconObject_;
				[SerializeField]
				private List<UILabel> lockIconLabel_;
				[SerializeField]
				private List<UILabel> upperLabel_;
				[SerializeField]
				private List<UILabel> lowerLabel_;

				public DeckRoot(){}
				public List<GameObject> cardFramebject { get { return cardFramebject_; } }
				public List<GameObject> cardStatusObject { get { return cardStatusObject_; } }
				public List<GameObject> cardObject { get { return cardObject_; } }
				public List<GameObject> classObject { get { return classObject_; } }
				public List<GameObject> cardBgObject { get { return cardBgObject_; } }
				public List<GameObject> lockIconObject { get { return lockIconObject_; } }
				public List<UILabel> lockIconLabel { get { return lockIconLabel_; } }
				public List<UILabel> upperLabel { get { return upperLabel_; } }
				public List<UILabel> lowerLabel { get { return lowerLabel_; } }
			}

			/// <summary>
			/// containerObject[i] and itemObject[i] are paired by slot index when Create wires
			/// drag-and-drop.
			/// </summary>
			[Serializable]
			public class DragAndDrop
			{
				// 作成時に登録
				[SerializeField]
				private GameObject rootObject_;
				[SerializeField]
				private List<GameObject> containerObject_;
				[SerializeField]
				private List<GameObject> itemObject_;

				public DragAndDrop(){}
				public GameObject rootObject { get { return rootObject_; } }
				public List<GameObject> containerObject { get { return containerObject_; } }
				public List<GameObject> itemObject { get { return itemObject_; } }
			}

			// 作成時に登録
			// 全体
			[SerializeField]
			private GameObject UiFrameworkObject_;
			[SerializeField]
			private Transform uiLocator_;
			[SerializeField]
			private DecideBtnRoot decideBtnRoot_ = new DecideBtnRoot();
			[SerializeField]
			private BackWindowRoot backWindowRoot_ = new BackWindowRoot();
			[SerializeField]
			private QuestWindowRoot questWindowRoot_ = new QuestWindowRoot();
			[SerializeField]
			private LeaderSkillWindowRoot leaderSkillWindowRoot_ = new LeaderSkillWindowRoot();
			[SerializeField]
			private GuildSkillWindowRoot guildSkillWindowRoot_ = new GuildSkillWindowRoot();
			[SerializeField]
			private ScrollIconRoot scrollIconRoot_ = new ScrollIconRoot();
			[SerializeField]
			private DeckIconRoot deckIconRoot_ = new DeckIconRoot();
			[SerializeField]
			private DeckRoot deckRoot_ = new DeckRoot();
			[SerializeField]
			private DragAndDrop dragAndDrop_ = new DragAndDrop();

			/// <summary>
			/// Destroy queues Sleep after its tween. Create calls Active, so the screen can be
			/// shown again.
			/// </summary>
			public void Sleep(){ UiFrameworkObject_.SetActive(false); }
			public void Active(){ UiFrameworkObject_.SetActive(true); }
			public Transform uiLocator { get { return uiLocator_; } }
			public DecideBtnRoot decideBtnRoot { get { return decideBtnRoot_; } }
			public BackWindowRoot backWindowRoot { get { return backWindowRoot_; } }
			public QuestWindowRoot questWindowRoot { get { return questWindowRoot_; } }
			public LeaderSkillWindowRoot leaderSkillWindowRoot { get { return leaderSkillWindowRoot_; } }
			public GuildSkillWindowRoot guildSkillWindowRoot { get { return guildSkillWindowRoot_; } }
			public ScrollIconRoot scrollIconRoot { get { return scrollIconRoot_; } }
			public DeckIconRoot deckIconRoot { get { return deckIconRoot_; } }
			public DeckRoot deckRoot { get { return deckRoot_; } }
			public DragAndDrop dragAndDrop { get { return dragAndDrop_; } }
		}

		/// <summary>
		/// Prefabs that SetDeckCard instantiates under the slot objects. Leader and guild slots get
		/// a background and a class prefab, and other slots get only the normal background.
		/// </summary>
		[Serializable]
		public class PrefabBox
		{
			[Serializable]
			public class CardClass
			{
				[SerializeField]
				private GameObject guild_;
				[SerializeField]
				private GameObject leader_;

				public GameObject guild { get { return guild_; } }
				public GameObject leader { get { return leader_; } }
			}
			[Serializable]
			public class CardBg
			{
				[SerializeField]
				private GameObject normal_;
				[SerializeField]
				private GameObject guild_;
				[SerializeField]
				private GameObject leader_;

				public GameObject normal { get { return normal_; } }
				public GameObject guild { get { return guild_; } }
				public GameObject leader { get { return leader_; } }
			}
			[SerializeField]
			private CardClass cardClass_ = new CardClass();
			[SerializeField]
			private CardBg cardBg_ = new CardBg();

			public CardClass cardClass { get { return cardClass_; } }
			public CardBg cardBg { get { return cardBg_; } }
		}

		[SerializeField]
		private UiRoot uiRoot_ = new UiRoot();
		public UiRoot uiRoot { get { return uiRoot_; } }

		[SerializeField]
		private PrefabBox prefabBox_ = new PrefabBox();
		public PrefabBox prefabBox { get { return prefabBox_; } }

		/// <summary>
		/// These three lists hold what SetDeckCard created. SetDeckCard destroys and clears them on
		/// each call, so redraws do not stack objects.
		/// </summary>
		private List<GameObject> deckCardBg_ = new List<GameObject>();
		private List<GameObject> deckCardClass_ = new List<GameObject>();
		/// <summary>
		/// Gets a null for each empty slot, so index i stays aligned with slot i.
		/// </summary>
		private List<GameObject> deckCardSprite_ = new List<GameObject>();

        /// <summary>
        /// Create this instance.
        /// </summary>
        public override void Create()
        {
            // フレンドのデッキを作る
            deckListInFriend_ = new List<DeckWork>();
            // deckSetCount decides how many decks the screen offers. With zero decks, the later
            // reads of selectDeckWork_ have no entry to index.
            for (int i = 0; i < Work.bag.deckSetCount; i++)
            {
                DeckWork deck = Work.bag.GetCloneDeck(i);

                // フレンド
                if (!Work.quest.execData.friendLeader.isNull)
                {
                    // For a non-friend leader, the level becomes the deck's average, capped at the
                    // leader's own level.
                    if (!Work.quest.execData.friend.isFriend)
                    {
                        // レベルでかさ増しした時に勝手に出て行ったら酷い目にあうからレベルを調整する
                        int avg = 0;
                        foreach (CardWork card in deck.listCard)
                        {
                            if (card.isNull)
                            {
                                continue;
                            }
                            avg += card.lv;
                        }

                        // The sum of non-empty card levels is divided by numPlayerLimit, not by
                        // the count of cards, using integer division. For example, levels 10, 20
                        // and 30 with a limit of 5 give 60/5 = 12. A leader at lv 8 then stays at
                        // 8, and an all-empty deck gives 0, which is raised to 1.
                        avg /= deck.numPlayerLimit;

                        if (avg <= 0)
                        {
                            avg = 1;
                        }
                        if (Work.quest.execData.friendLeader.lv < avg)
                        {
                            avg = Work.quest.execData.friendLeader.lv;
                        }
                        // Add returns the slot the leader landed in, so SetLv changes only that
                        // card.
                        int idx = deck.Add(Work.quest.execData.friendLeader, true);
                        deck.listCard[idx].SetLv(avg);
                    }
                    else
                    {
                        // フレンドから取ってきたものはそのまま入れる
                        deck.Add(Work.quest.execData.friendLeader, true);
                    }
                }

                deckListInFriend_.Add(deck);
            }

            // UI 起動
            uiRoot.Active();

			// ドラッグアンドドロップ
			UIDragDropPj uiDragDrop = NGUITools.AddMissingComponent<UIDragDropPj>(uiRoot.dragAndDrop.rootObject);
			// Each finished drag raises CHANGE_CARD with start and end slot indexes, which
			// OnChangeCB applies to the deck.
			uiDragDrop.AddChangeEvent(new SolviVik.EventBase("CHANGE_CARD", OnChangeCB));
			// Slot i's container and item are registered as one drag-drop unit. The panel depth is
			// 56 at rest and 57 while dragging, so the dragged card draws above the others.
			for (int i = 0; i < DECK_CARD_MAX; i++)
			{
				UIDragDropRootPj dragger = NGUITools.AddMissingComponent<UIDragDropRootPj>(uiRoot.dragAndDrop.containerObject[i]);
				UIDragDropContainerPj droppper = NGUITools.AddMissingComponent<UIDragDropContainerPj>(uiRoot.dragAndDrop.containerObject[i]);
				NGUITools.AddMissingComponent<UIPanel>(uiRoot.dragAndDrop.containerObject[i]).depth = 56;
				UIDragDropItemPj item = NGUITools.AddMissingComponent<UIDragDropItemPj>(uiRoot.dragAndDrop.itemObject[i]);
                // 不毛すぎな気がする
				NGUITools.AddMissingComponent<BoxCollider>(uiRoot.dragAndDrop.itemObject[i]);
				NGUITools.AddMissingComponent<UIWidget>(uiRoot.dragAndDrop.itemObject[i]);

				dragger.Init(uiDragDrop);
				item.Init(uiDragDrop, -16, 96, 170, false);
                item.isEnableScale = true;
				uiDragDrop.AddDragDrop(dragger, droppper, item);

				uiDragDrop.changeDistance = 200;
				uiDragDrop.changeSE = SoundID.ID.SE_CHANGE_CARD_INDEX;
				dragger.uiPanelDepthDrag = 57;
				dragger.uiPanelDepthNormal = 56;
			}

			// UpdateDeckDetail calls SetDeckCard again. Because SetDeckCard first destroys what it
			// made earlier, only the second set of objects remains.
			SetDeckCard();
			CreateDeckWindow();
			CreateBackWindow();
			CreateDecideBtn();

            UpdateDeckDetail();

            // カードを立ち上げるアニメーションをさせる
            UIPlayTweenPj tween = uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>();
			if (tween == null)
			{
				tween = uiRoot.uiLocator.gameObject.AddComponent<UIPlayTweenPj>();
			}
			tween.Play(2, 0);
		}

		/// <summary>
		/// Close this instance.
		/// </summary>
		public override void Close(EventDelegate.Callback _callback)
		{
			UIPlayTweenPj tween = uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>();
			// The third argument makes the callback one-shot, so it runs on the next finish only
			// and is then removed.
			EventDelegate.Add(tween.onFinished, _callback, true);
			tween.Play(1, 0);
		}

		public void CreateDeckWindow()
		{
			uiRoot.questWindowRoot.messageLabel.text = QuestSequence.MSG_QUEST_START;
            uiRoot.questWindowRoot.windowLabel.text = Work.quest.selectedStage.stageName;

			// Shows only as many icons as there are decks. For example, three decks light icons
			// 0..2 and hide the rest, and Reposition then closes the gaps in the grid.
			for (int i = 0; i < uiRoot.deckIconRoot.iconObject.Count; i++)
			{
				uiRoot.deckIconRoot.iconObject[i].SetActive((deckListInFriend_.Count > i));
			}
			uiRoot.scrollIconRoot.numGrid.Reposition();

			if (deckListInFriend_.Count <= 0)
			{
			}
			else if (deckListInFriend_.Count == 1)
			{
				// デッキが一つしかない場合はスクロールしない
				uiRoot.scrollIconRoot.rightObject.transform.parent.gameObject.SetActive(false);
				// The arrows' parent objects are hidden, not the arrows themselves.
				uiRoot.scrollIconRoot.leftObject.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				// デッキリストがあるからスクロール可能
				EventDelegate.Add(uiRoot.scrollIconRoot.rightObject.GetComponent<DeckRotateBtn>().onClick, NextDeck);
				// These are added without a matching Remove, so each extra call of this method
				// would add another handler and advance the deck more than once per click.
				EventDelegate.Add(uiRoot.scrollIconRoot.leftObject.GetComponent<DeckRotateBtn>().onClick, PrevDeck);

				// スキル画像をクリックしてときはりをローテーションできるようにする
				for (int i = 0; i < DECK_CARD_MAX; i++)
				{
					// Status buttons are enabled only when there is more than one deck.
					uiRoot.deckRoot.cardStatusObject[i].GetComponent<UIBtn>().isEnableBtn = true;
				}
			}
		}

		public void CreateBackWindow()
		{
			QuestBtn qb = uiRoot.backWindowRoot.btnObject.GetComponent<QuestBtn>();
			if (qb == null)
			{
				qb = uiRoot.backWindowRoot.btnObject.AddComponent<QuestBtn>();
			}
			// QuestBtn is added only when absent, so it can be repeated without duplicating the
			// component.
			uiRoot.backWindowRoot.windowLabel.text = QuestSequence.MSG_STANDBY;

			// コールバック設定
			UIBtn btn = uiRoot.backWindowRoot.btnObject.GetComponent<UIBtn>();
			btn.SetLabel(uiRoot.backWindowRoot.backLabel);
			btn.SetText(QuestSequence.MSG_BACK);
			// Both branches register their click handler as one-shot, so the back button acts
			// once.
			if (Work.quest.execData.friendLeader.isNull)
			{
				// フレンドを決めてない場合は強制的に地方ブロックを選択させる
                EventDelegate.Add(btn.onClick, (EventDelegate.Callback)(() => { QuestSequence.NextSequence(QuestID.ID.QUEST_ID_NULL, -2); }), true);
			}
			else
			{
				// Handles the case where a friend leader was chosen.
				EventDelegate.Add(btn.onClick, qb.Prev, true);
			}
		}

		public void CreateDecideBtn()
		{
			QuestBtn btn = uiRoot.decideBtnRoot.btnObject.GetComponent<QuestBtn>();
			if (btn == null)
			{
				btn = uiRoot.decideBtnRoot.btnObject.AddComponent<QuestBtn>();
                btn.clickSE = SoundID.ID.SOUND_ID_NULL;
			}
			uiRoot.decideBtnRoot.btnLabel.text = QuestSequence.MSG_START;

			// コールバック
			UIBtn uibtn = uiRoot.decideBtnRoot.btnObject.GetComponent<UIBtn>();
            btn.clickSE = SoundID.ID.SE_DECIDE;
			uibtn.clickSE = SoundID.ID.SE_DECIDE;
			// Removing before adding keeps one subscription of each handler, even if this method
			// runs more than once.
			EventDelegate.Remove(Work.quest.onFinished, CheckError);
			EventDelegate.Add(Work.quest.onFinished, CheckError);
			EventDelegate.Remove(uibtn.onClick, SetExecData);
			EventDelegate.Add(uibtn.onClick, SetExecData);
		}

		// 開始時のクエスト実行データが取ったときのエラーチェック
		private void CheckError()
		{
			// 通信中にエラーが起きた場合はイベントを再度開けるようにする
			if (Work.quest.execData.questStartData.isNull || Work.quest.execData.questStartData.IsReceiveFailed())
			{
				// Runs when the start data is missing or its receive failed, and the screen stays
				// instead of advancing.
				QuestSequence.eventInvalidPanel.EventBlock(UIDepth.PANEL.BG - 1);
			}
			else
			{
				// Runs only when start data arrived without failure.
				QuestSequence.NextSequence();
			}
		}

		/// <summary>
		/// Destroy this instance.
		/// </summary>
		public override void Destroy(EventDelegate.Callback _callback)
		{
			UIPlayTweenPj tween = uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>();
			// Both are one-shot and run in the order added: the caller's callback first, then
			// Sleep hides the framework object.
			EventDelegate.Add(uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>().onFinished, _callback, true);
			EventDelegate.Add(uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>().onFinished, uiRoot.Sleep, true);
			tween.Play(1, 0);
		}

		private void UpdateDeckDetail()
		{
			SetDeckCard();
			SetDeckNumLight(selectDeckNum_);

			// リーダーデッキを表示する
			BattleWorkFieldPlayer fieldWork = new BattleWorkFieldPlayer();
			// The deck is wrapped in a battle player so the skill windows receive battle card
			// objects with their field context.
			fieldWork.SetCard(selectDeckWork_);

			// リーダーカードのスキルを出す
			BattleWorkCardBase card = fieldWork.listCard[selectDeckWork_.Find(CardWork.CARD_TYPE.TYPE_LEADER)];
            uiRoot.leaderSkillWindowRoot.cardSkill.SetCard(card, fieldWork, true);

			// ギルドカードを表示する
			int idx = selectDeckWork_.Find(CardWork.CARD_TYPE.TYPE_FRIEND);
			// A negative index means no friend card is in this deck, so the guild window is
			// hidden.
			if (idx >= 0)
			{
				uiRoot.guildSkillWindowRoot.cardSkill.gameObject.SetActive(true);
				card = fieldWork.listCard[idx];
				// The extra flag is true when the friend leader did not come from a friend.
				uiRoot.guildSkillWindowRoot.cardSkill.SetCard(card, fieldWork, true, !Work.quest.execData.friend.isFriend);
			}
			else
			{
				uiRoot.guildSkillWindowRoot.cardSkill.gameObject.SetActive(false);
			}
		}

		// 決定ボタンを押した時
		private void SetExecData()
		{
			// Input is blocked before the battle request. The outcome arrives through
			// Work.quest.onFinished in CheckError.
			QuestSequence.eventInvalidPanel.EventBlock(UIDepth.PANEL.UI + 1);
			Work.quest.StartBattle(selectDeckNum_, selectDeckWork_, Work.quest.selectedQuestID, Work.quest.selectedStageID);
		}

		// リーダーカードを取る
		public CardWork GetLeader(DeckWork _deck)
		{
			// Returns the first card marked as leader. If none is found, it returns a new empty
			// CardWork, never null.
			foreach (CardWork card in _deck.listCard)
			{
				if (card.isLeader)
				{
					return card;
				}
			}
			return new CardWork();
		}

		// ギルドカード（幹部）を取る
		public int GetFriendIdx(DeckWork _deck)
		{
			CardWork work = null;
			// Returns the position of the first card marked as friend, or -1 when there is none.
			for (int i = 0; i < _deck.listCard.Count; i++)
			{
				work = _deck.listCard[i];
				if (work.isFriend)
				{
					return i; // ギルドカードはplayerCardの中に入り込んだのでこっち
				}
			}
			return -1;
		}

		// ギルドカード（幹部）を取る
		public CardWork GetFriend(DeckWork _deck)
		{
			// This mirrors GetFriendIdx but returns the card itself, or a new empty CardWork when
			// there is none.
			foreach (CardWork card in _deck.listCard)
			{
				if (card.isFriend)
				{
					return card;
				}
			}
			return new CardWork();
		}

		#region DeckChange
		// デッキを回すボタンのコールバック
		private void NextDeck()
		{
			selectDeckNum_++;
			// Wraps forward. With three decks, index 2 becomes 3 and then resets to 0.
			if (deckListInFriend_.Count <= selectDeckNum_)
			{
				selectDeckNum_ = 0;
			}

			// デッキ情報変更
			UpdateDeckDetail();
		}

		private void PrevDeck()
		{
			selectDeckNum_--;
			// Wraps backward. With three decks, index 0 becomes -1 and then resets to 2.
			if (selectDeckNum_ < 0)
			{
				selectDeckNum_ = deckListInFriend_.Count - 1;
			}

			// デッキ情報変更
			UpdateDeckDetail();
		}
		#endregion DeckChange

		#region CardChange
		// カードを入れ替えるコールバック
		private void OnChangeCB(SolviVik.EventBase _e)
		{
			int start = (int)((SolviVik.ImpOperator.Cast(_e.param[UIDragDropPj.EVENT_CB_KEY_IDX_START])));
			int end = (int)((SolviVik.ImpOperator.Cast(_e.param[UIDragDropPj.EVENT_CB_KEY_IDX_END])));
			// Only the selected deck changes. The other decks keep their order.
			deckListInFriend_[selectDeckNum_].Swap(start, end);

			// ラベルも入れ替える
			UILabel swapUpper = uiRoot.deckRoot.upperLabel[start];
			uiRoot.deckRoot.upperLabel[start] = uiRoot.deckRoot.upperLabel[end];
			uiRoot.deckRoot.upperLabel[end] = swapUpper;
			UILabel swapLower = uiRoot.deckRoot.lowerLabel[start];
			uiRoot.deckRoot.lowerLabel[start] = uiRoot.deckRoot.lowerLabel[end];
			uiRoot.deckRoot.lowerLabel[end] = swapLower;
		}
		#endregion CardChange

		// 下部分のステータス表示切り替えを行う
		public void RotateStatus()
		{
			// Steps through the enum in declaration order. Reaching NUM jumps back to COST, not to
			// the first value.
			selectStatusID_++;
			if (selectStatusID_ == UICommonDeckCard.STATUS_MODE.NUM)
			{
				selectStatusID_ = UICommonDeckCard.STATUS_MODE.COST;
			}
			SetStatus();
		}

		/// <summary>
		/// ステータスを設定する
		/// </summary>
		private void SetStatus()
		{
			// Loops over listCard.Count, so both label lists must be at least that long. Every
			// slot's two labels are overwritten, including those of empty slots.
			for (int i = 0; i < selectDeckWork_.listCard.Count; i++)
			{
				CardWork card = selectDeckWork_.listCard[i];
				uiRoot.deckRoot.upperLabel[i].text = UICommonDeckCard.GetStatus1(card);
				uiRoot.deckRoot.lowerLabel[i].text = UICommonDeckCard.GetStatus2(selectStatusID_, card);
			}
		}

		// デッキアイコンのライトつけたり消したり
		public void SetDeckNumLight(int _deckNum)
		{
			for (int i = 0; i < DECK_MAX; i++)
			{
				// Only the light at _deckNum is on. A number of 5 or more turns every light off.
				uiRoot.deckIconRoot.lightObject[i].SetActive((i == _deckNum));
			}
		}

		// デッキカードセット
		public void SetDeckCard()
		{
			// 廃棄
			foreach (GameObject bg in deckCardBg_)
			{
				NGUITools.Destroy(bg);
			}
			deckCardBg_.Clear();
			foreach (GameObject cp in deckCardClass_)
			{
				NGUITools.Destroy(cp);
			}
			deckCardClass_.Clear();
			foreach (GameObject cs in deckCardSprite_)
			{
				NGUITools.Destroy(cs);
			}
			deckCardSprite_.Clear();

			// カード作る
			for (int i = 0; i < DECK_CARD_MAX; i++)
			{
				// Each deck is expected to hold at least DECK_CARD_MAX cards.
				CardWork card = selectDeckWork_.listCard[i];

				// If both lock indexes equal i, idxLimit1 takes precedence, and its text comes
				// from GetTextDeckLimit(true).
				if (selectDeckWork_.idxLimit1 == i)
				{
					uiRoot.deckRoot.lockIconLabel[i].text = DeckWork.GetTextDeckLimit(true);
					uiRoot.deckRoot.lockIconObject[i].SetActive(true);
				}
				else if (selectDeckWork_.idxLimit2 == i)
				{
					uiRoot.deckRoot.lockIconLabel[i].text = DeckWork.GetTextDeckLimit(false);
					uiRoot.deckRoot.lockIconObject[i].SetActive(true);
				}
				else
				{
					uiRoot.deckRoot.lockIconLabel[i].text = string.Empty;
					uiRoot.deckRoot.lockIconObject[i].SetActive(false);
				}

				// カード本体
				if (card.isNull)
				{
					uiRoot.deckRoot.upperLabel[i].text = string.Empty;
					uiRoot.deckRoot.lowerLabel[i].text = QuestSequence.MSG_NON_DATA;
					deckCardSprite_.Add(null);
				}
				else
				{
					CardSprite cardSprite = NGUITools.AddChild<CardSprite>(uiRoot.deckRoot.cardObject[i]);
					cardSprite.CreateBundle(card);
					deckCardSprite_.Add(cardSprite.gameObject);
					// Shows MSG_LV, a dot and the level, for example "Lv.25" if MSG_LV is "Lv".
					uiRoot.deckRoot.upperLabel[i].text = string.Format("{0}.{1}", QuestSequence.MSG_LV, card.lv.ToString());
					SetStatus();
				}

				// リーダー・ギルドの時ははりつける
				if (i == selectDeckWork_.idxLeader)
				{
					// 背景
					deckCardBg_.Add(NGUITools.AddChild(uiRoot.deckRoot.cardBgObject[i], prefabBox.cardBg.leader));
					// 職業替わりとかかれてる所
					deckCardClass_.Add(NGUITools.AddChild(uiRoot.deckRoot.classObject[i], prefabBox.cardClass.leader));
				}
				else if (i == selectDeckWork_.idxGuild)
				{
					// 背景
					deckCardBg_.Add(NGUITools.AddChild(uiRoot.deckRoot.cardBgObject[i], prefabBox.cardBg.guild));
					// 職業替わりとかかれてる所
					deckCardClass_.Add(NGUITools.AddChild(uiRoot.deckRoot.classObject[i], prefabBox.cardClass.guild));
				}
				else
				{
					// Every branch adds exactly one background per slot, which keeps
					// deckCardBg_[i] aligned with slot i. deckCardClass_ gets entries only for
					// leader and guild slots, so it is not slot-aligned.
					deckCardBg_.Add(NGUITools.AddChild(uiRoot.deckRoot.cardBgObject[i], prefabBox.cardBg.normal));
				}
				deckCardBg_[i].name = "deck_card_bg";
			}
		}
	}
}
