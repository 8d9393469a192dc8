/*
 * Builds and tears down the quest detail screen for the stage and quest currently selected in
 * Work.quest. Create activates the UI root and fills the detail labels and the step/fee item. It
 * then rebuilds one bonus object per stage bonus and one card icon per quest info entry, wires the
 * decide and back buttons, and plays an opening tween on the locator. Bonus and icon objects are
 * kept in lists, so a later Create destroys the old ones before building new ones. Close and
 * Destroy play the reverse tween through the tween component that Create finds or adds on the
 * locator, so Create must run first; Destroy also hides the UI root once that tween ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sollanex
{
	/// <summary>
	/// Detail view whose scene references all come from the serialized UiRoot and PrefabBox fields.
	/// </summary>
	public class UIDetailView : UIQuest_Base
	{
		/// <summary>
		/// UIフレームワーク
		/// </summary>
		[Serializable]
		public class UiRoot
		{
			/// <summary>
			/// Root object that Active and Sleep show and hide as a whole.
			/// </summary>
			[SerializeField]
			private GameObject UiFrameworkObject_;

			/// <summary>
			/// Holds the UIPlayTweenPj shared by Create, Close and Destroy for the open and close
			/// tweens.
			/// </summary>
			[SerializeField]
			private Transform uiLocator_;

			/// <summary>
			/// 詳細ウィンドウ
			/// </summary>
			[Serializable]
			public class DetailWindowRoot
			{
				/// <summary>
				/// 消費アイテム
				/// </summary>
				[SerializeField]
				private GameObject consumeItemObject_;

				/// <summary>
				/// 詳細ウィンドウのラベル
				/// </summary>
				[SerializeField]
				private UILabel detailWindowLabel_;

				/// <summary>
				/// 入手ウィンドウのラベル
				/// </summary>
				[SerializeField]
				private UILabel acquireWindowLabel_;

				/// <summary>
				/// 報酬ウィンドウのラベル
				/// </summary>
				[SerializeField]
				private UILabel rewardInfoLabel_;

				/// <summary>
				/// 報酬の数
				/// </summary>
				[SerializeField]
				private BonusRoot bonusRoot_ = new BonusRoot();

				/// <summary>
				/// 入手できるカードなどの種類
				/// </summary>
				[SerializeField]
				private AcquireRoot acquireRoot_ = new AcquireRoot();

				/// <summary>
				/// Parent under which a child named "stepAndStamina" is reused or created from the
				/// prefab.
				/// </summary>
				public GameObject consumeItemObject { get { return this.consumeItemObject_; } }

				public UILabel detailWindowLabel { get { return detailWindowLabel_; } }

				public UILabel acquireWindowLabel { get { return acquireWindowLabel_; } }

				public UILabel rewardInfoLabel { get { return rewardInfoLabel_; } }

				public BonusRoot bonusRoot { get { return bonusRoot_; } }

				public AcquireRoot acquireRoot { get { return acquireRoot_; } }

				/// <summary>
				/// 報酬ルート
				/// </summary>
				[Serializable]
				public class BonusRoot
				{
					/// <summary>
					/// Indexed by bonus number, so it needs at least as many entries as the stage's
					/// bonusCount.
					/// </summary>
					[SerializeField]
					private List<Transform> bonusLocator_;


					public List<Transform> bonusLocator { get { return bonusLocator_; } }
				}

				/// <summary>
				/// 入手できるアイテムのルート
				/// </summary>
				[Serializable]
				public class AcquireRoot
				{
					/// <summary>
					/// 入手ラベル.
					/// </summary>
					[SerializeField]
					private UILabel acquireLabel_;

					/// <summary>
					/// Indexed by position in the quest info list, so it needs at least as many
					/// entries as that list has items.
					/// </summary>
					[SerializeField]
					private List<Transform> cardLocator_;

					public UILabel acquireLabel { get { return acquireLabel_; } }

					public List<Transform> cardLocator { get { return cardLocator_; } }
				}
			}

			[SerializeField]
			private DetailWindowRoot detailWindowRoot_ = new DetailWindowRoot();

			/// <summary>
			/// 決定ボタン
			/// </summary>
			[Serializable]
			public class DecideBtnRoot
			{
				/// <summary>
				/// CreateDeceideBtn adds a UIBtn to this object if one is missing.
				/// </summary>
				[SerializeField]
				private GameObject btnObject_;


				[SerializeField]
				private UILabel btnLabel_;

				public GameObject btnObject { get { return btnObject_; } }

				public UILabel btnLabel { get { return btnLabel_; } }
			}

			[SerializeField]
			private DecideBtnRoot decideBtnRoot_ = new DecideBtnRoot();

			/// <summary>
			/// キャンセルボタン
			/// </summary>
			[Serializable]
			public class CancelBtnRoot
			{
				/// <summary>
				/// CreateCancelBtn reads a UIBtn from this object without adding one, so the object
				/// must already carry it.
				/// </summary>
				[SerializeField]
				private GameObject btnObject_;

				[SerializeField]
				private UILabel btnLabel_;

				public GameObject btnObject { get { return btnObject_; } }

				public UILabel btnLabel { get { return btnLabel_; } }
			}

			[SerializeField]
			private CancelBtnRoot cancelBtnRoot_ = new CancelBtnRoot();

			/// <summary>
			/// Registered by Destroy to run once the closing tween finishes.
			/// </summary>
			public void Sleep() { UiFrameworkObject_.SetActive(false); }

			public void Active() { UiFrameworkObject_.SetActive(true); }

			public Transform uiLocator { get { return this.uiLocator_; } }

			public DetailWindowRoot detailWindowRoot { get { return this.detailWindowRoot_; } }

			public DecideBtnRoot decideBtnRoot { get { return this.decideBtnRoot_; } }

			public CancelBtnRoot cancelBtnRoot { get { return this.cancelBtnRoot_; } }
		}

		/// <summary>
		/// UI振り分け
		/// </summary>
		[SerializeField]
		private UiRoot uiRoot_ = new UiRoot();

		/// <summary>
		/// プレハブ.
		/// </summary>
		[Serializable]
		public class PrefabBox
		{
			/// <summary>
			/// 報酬プレハブ.
			/// </summary>
			[Serializable]
			public class Bonus
			{
				/// <summary>
				/// Instantiated for a bonus the player owns whose animation is not pending.
				/// </summary>
				[SerializeField]
				private GameObject bonusCoin_;

				/// <summary>
				/// Instantiated both for an owned bonus whose animation should play and for a bonus
				/// the player does not own.
				/// </summary>
				[SerializeField]
				private GameObject bonusCoinAnim_;

				[SerializeField]
				private GameObject bonusCrystal_;

				[SerializeField]
				private GameObject bonusCrystalAnim_;


				public GameObject bonusCoin
				{
					get
					{
						return this.bonusCoin_;
					}
				}

				public GameObject bonusCoinAnim
				{
					get
					{
						return this.bonusCoinAnim_;
					}
				}

				public GameObject bonusCrystal
				{
					get
					{
						return this.bonusCrystal_;
					}
				}

				public GameObject bonusCrystalAnim
				{
					get
					{
						return this.bonusCrystalAnim_;
					}
				}
			}


			/// <summary>
			/// 消費アイテムプレハブ.
			/// </summary>
			[Serializable]
			public class ConsumeItem
			{
				/// <summary>
				/// The prefab needs children "root/step" and "root/stamina", each with a UILabel
				/// below it.
				/// </summary>
				[SerializeField]
				private GameObject stepAndStamina_;


				public GameObject stepAndStamina
				{
					get
					{
						return this.stepAndStamina_;
					}
				}
			}

			[SerializeField]
			private Bonus bonus_ = new Bonus();

			[SerializeField]
			private ConsumeItem consumeItem_ = new ConsumeItem();


			public Bonus bonus
			{
				get
				{
					return this.bonus_;
				}
			}

			public ConsumeItem consumeItem
			{
				get
				{
					return this.consumeItem_;
				}
			}
		}

		/// <summary>
		/// プレハブボックス
		/// </summary>
		[SerializeField]
		private PrefabBox prefabBox_ = new PrefabBox();

		/// <summary>
		/// The order C, B, A, S is the order used to pick a letter by evaluation level. A level
		/// outside these four entries activates no letter.
		/// </summary>
		private List<string> valueToName = new List<string> { "C", "B", "A", "S" };

		/// <summary>
		/// 報酬アイテムのリスト
		/// </summary>
		private List<GameObject> bonusItemList_ = new List<GameObject>();

		/// <summary>
		/// 消費アイテムのリスト.
		/// </summary>
		private List<GameObject> consumeItemList_ = new List<GameObject>();


		/// <summary>
		/// UIルート
		/// </summary>
		public UiRoot uiRoot { get { return this.uiRoot_; } }

		/// <summary>
		/// プレハブボックス
		/// </summary>
		public PrefabBox prefabBox { get { return this.prefabBox_; } }

		/// <summary>
		/// ビュー生成.
		/// </summary>
		public override void Create()
		{
			//UI生成.
			this.uiRoot.Active();

			//ルート
			StageWork sw = Work.quest.selectedStage;
			// Both works are read once here and passed down, so every window reflects the same
			// selection.
			QuestWork qw = Work.quest.selectedQuest;

			//詳細ウィンドウ生成.
			CreateDetailWindow(sw.stageName, qw.stepCount, qw.admissionFee, qw.admissionItem);

			//ボーナス生成.
			CreateBonusWindow(sw);

			//消費アイテム生成.
			CreateConsumeWindow(qw);

			//決定ボタン生成.
			CreateDeceideBtn();

			//戻るボタン生成.
			CreateCancelBtn();

			//再生.
			UIPlayTweenPj playtween = this.uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>();
			// The component is added only when missing, so repeated Create calls reuse one tween
			// instead of stacking them.
			if (playtween == null) playtween = this.uiRoot.uiLocator.gameObject.AddComponent<UIPlayTweenPj>();
			playtween.Play(UIPlayTweenPj.Type.Forward_OpenWindow2, 0f);
		}

		/// <summary>
		/// View破棄
		/// </summary>
		public override void Close(EventDelegate.Callback _callback)
		{
			UIPlayTweenPj playtween = this.uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>();
			// The true flag registers the callback as one-shot, so it fires for this close only.
			// This line fails if Create never added the tween.
			EventDelegate.Add(playtween.onFinished, _callback, true);
			playtween.Play(UIPlayTweenPj.Type.Reverse_CloseWindow2, 0f);
		}

		/// <summary>
		/// 詳細ウィンドウ生成
		/// </summary>
		private void CreateDetailWindow(string _stageName, int _stepCount, int _admissionFee, ItemData _admissionItem)
		{
			//報酬の情報.
			this.uiRoot.detailWindowRoot.rewardInfoLabel.text = QuestSequence.MSG_REWARD_INFO;

			//クリア条件ウィンドウ.
			this.uiRoot.detailWindowRoot.detailWindowLabel.text = _stageName;

			//消費アイテム.
			GameObject itemObj;
			// Looking the child up first keeps a second Create from adding a duplicate
			// step/stamina panel.
			Transform itemTran = this.uiRoot.detailWindowRoot.consumeItemObject.transform.FindChild("stepAndStamina");
			if (itemTran == null)
			{
				itemObj = NGUITools.AddChild(this.uiRoot.detailWindowRoot.consumeItemObject, this.prefabBox.consumeItem.stepAndStamina);
				itemObj.name = "stepAndStamina";
			}
			else
			{
				itemObj = itemTran.gameObject;
			}

			//コストアイテム数.
			itemObj.transform.FindChild("root/step").GetComponentInChildren<UILabel>().text = QuestSequence.MSG_STEP + ":" + _stepCount.ToString(); ;
			// The label is the admission item's name, a colon, and the fee; a fee of 10 shows as
			// the name followed by ":10".
			itemObj.transform.FindChild("root/stamina").GetComponentInChildren<UILabel>().text = ItemManager.GetCardName(_admissionItem.cate, _admissionItem.idName) + ":" + _admissionFee.ToString();
		}

		/// <summary>
		/// ボーナス生成
		/// </summary>
		private void CreateBonusWindow(StageWork _sw)
		{
			//破棄.
			foreach (GameObject bonusItem in this.bonusItemList_)
			{
				// The old objects are destroyed and the list cleared so that, in the loop below,
				// list index i always matches bonus index i.
				NGUITools.Destroy(bonusItem);
			}
			this.bonusItemList_.Clear();


			//評価段階を取得
			int evalLevel = StageDataManager.PointToValue(_sw.maxEvalPoint);


			// ボーナスの数だけループ
			for (int i = 0; i < _sw.bonusCount; i++)
			{
				//チェックしているボーナスを持っているとき
				if (_sw.IsMine(i))
				{
					// A pending animation gets the animated prefab plus a bonus decoration tween
					// delayed by 1.5 seconds. SetAnimEndFlg is hooked to the tween's onInitialize.
					if (_sw.GetBonusData(i).IsAnimPlay())
					{
						// ボーナスアイテムアニメーション生成
						this.bonusItemList_.Add(NGUITools.AddChild(this.uiRoot.detailWindowRoot.bonusRoot.bonusLocator[i].gameObject, this.prefabBox.bonus.bonusCoinAnim));

						UIPlayTweenPj playtween = this.uiRoot.detailWindowRoot.bonusRoot.bonusLocator[i].gameObject.GetComponent<UIPlayTweenPj>();
						if (playtween == null) playtween = this.uiRoot.detailWindowRoot.bonusRoot.bonusLocator[i].gameObject.AddComponent<UIPlayTweenPj>();
						playtween.Play(UIPlayTweenPj.Type.Forward_BonusDecoration, 1.5f);

						//アニメーション再生完了のフラグ
						EventDelegate.Add(playtween.onInitialize, _sw.GetBonusData(i).SetAnimEndFlg);
					}
					else
					{
						// ボーナスアイテム生成
						this.bonusItemList_.Add(NGUITools.AddChild(this.uiRoot.detailWindowRoot.bonusRoot.bonusLocator[i].gameObject, this.prefabBox.bonus.bonusCoin));
					}

					//評価アイコン着色
					foreach (var reg in this.valueToName)
					{
						// Reading bonusItemList_[i] is valid because the list starts empty and
						// each iteration adds exactly one object. A prefab missing a letter child
						// returns null and is skipped.
						var targetTran = this.bonusItemList_[i].transform.SafeFindChildren(reg);
						if (targetTran == null) continue;

						// Only the child whose position in valueToName equals the evaluation level
						// stays active; names the prefab lacks are skipped. The letter comes from
						// the evaluation level, so level 0 shows "C" and level 3 shows "S".
						targetTran.gameObject.SetActive(this.valueToName.IndexOf(reg) == evalLevel);
					}

				}
				//チェックしているボーナスを持ってないとき
				else
				{
					// ボーナスアイテム生成
					this.bonusItemList_.Add(NGUITools.AddChild(this.uiRoot.detailWindowRoot.bonusRoot.bonusLocator[i].gameObject, this.prefabBox.bonus.bonusCoinAnim));
				}


				// 報酬情報コンポーネント取得
				UIClearBonus bonusComp = this.bonusItemList_[i].GetComponent<UIClearBonus>();

				// 報酬名称設定
				bonusComp.bonusNameLabel.text = SolviVik.MsgManager.GetText(_sw.GetBonusData(i).bonusName, MsgType.ID.MSG_TYPE_QUEST);

				// 報酬の説明を作成
				string bonusExText = ItemManager.GetCardName(_sw.GetBonusData(i).rewardData.cate, _sw.GetBonusData(i).rewardData.idName)
					+ " x" + _sw.GetBonusData(i).rewardData.num.ToString();

				// 報酬の説明
				bonusComp.bonusExplanationLabel.text = bonusExText;
			}
		}

		/// <summary>
		/// 消費アイテム生成
		/// </summary>
		private void CreateConsumeWindow(QuestWork _qw)
		{
			//破棄.
			foreach (GameObject consumeItem in this.consumeItemList_)
			{
				// Previous icons are removed so a rebuilt view does not keep cards from an earlier
				// quest.
				NGUITools.Destroy(consumeItem);
			}
			this.consumeItemList_.Clear();

			//ラベル.
			this.uiRoot.detailWindowRoot.acquireWindowLabel.text = QuestSequence.MSG_CHANCE; ;

			//消費アイテムの列挙.
			List<ItemData> idList = QuestDataManager.GetQuestInfoList(_qw.questID);

			//取得した個数分のアイテムを作成
			for (int i = 0; i < idList.Count; ++i)
			{
				//ワークが作られていない仮生成の物として生成するため
				CardSprite icon = NGUITools.AddChild<CardSprite>(this.uiRoot.detailWindowRoot.acquireRoot.cardLocator[i].gameObject);

				//カテゴリなしにアイテム作成(アイテム画像もカード画像も用意していないため)
				if (idList[i].ContainsCate(ItemCategoryType.ID.CATE_CARD)) icon.CreateBundle(new CardWork(idList[i].idName, -1, 1, 0));
				else icon.CreateBundle(new ItemWork(idList[i].idName));

				// Kept so the next CreateConsumeWindow can destroy this icon.
				this.consumeItemList_.Add(icon.gameObject);
			}
		}

		/// <summary>
		/// 決定ボタン生成
		/// </summary>
		private void CreateDeceideBtn()
		{
			//ボタン生成
			UIBtn uiButton = NGUITools.AddMissingComponent<UIBtn>(this.uiRoot.decideBtnRoot.btnObject);
			// The button is re-enabled on every Create, whatever state it was left in.
			uiButton.isEnableBtn = true;
			uiButton.SetText(QuestSequence.MSG_NEXT);
			// Removing before adding ensures CheckError is registered once, even though Create can
			// run several times on the same button.
			EventDelegate.Remove(uiButton.onClick, CheckError);
			EventDelegate.Add(uiButton.onClick, CheckError);
		}


		/// <summary>
		/// エラー確認.
		/// </summary>
		private void CheckError()
		{
			// Bag capacity is checked before the cost, so a full bag reports that error even when
			// the cost is also short.
			if (Work.bag.isBagCountMaxOrLess == false)
			{
				// バック空き容量不足
				UIClientErrorWindow.Open(UIClientErrorWindow.TEXT_TYPE.BAG_CAPACITY_OVER, null, new string[0]);
			}
			else if (Work.stamina.IsCalc(-Work.quest.selectedQuest.admissionFee) == false)
			{
				//消費スタミナ不足エラー.
				QuestWork work = Work.quest.selectedQuest;
				// The admission item's idName is passed as the message argument for the shortage
				// text.
				UIClientErrorWindow.Open
				(
					UIClientErrorWindow.TEXT_TYPE.COST_NOT_ENOUGH,
					null,
					work.admissionItem.idName
				);
			}
			else
			{
				// The sequence advances only when both the bag check and the cost check pass.
				QuestSequence.NextSequence();
			}
		}

		/// <summary>
		/// 戻るボタン生成
		/// </summary>
		private void CreateCancelBtn()
		{
			// QuestBtn is added on first use and reused afterwards; its Prev handles the back
			// action.
			QuestBtn questBtn = this.uiRoot.cancelBtnRoot.btnObject.GetComponent<QuestBtn>();
			if (questBtn == null) questBtn = this.uiRoot.cancelBtnRoot.btnObject.AddComponent<QuestBtn>();
			this.uiRoot.cancelBtnRoot.btnLabel.text = QuestSequence.MSG_BACK;

			UIBtn btn = this.uiRoot.cancelBtnRoot.btnObject.GetComponent<UIBtn>();
			// Prev is one-shot and is dropped after the first click, so the next Create registers
			// it again.
			EventDelegate.Add(btn.onClick, questBtn.Prev, true);
		}

		/// <summary>
		/// ビュー破棄.
		/// </summary>
		public override void Destroy(EventDelegate.Callback _callback)
		{
			// The callback and Sleep are both one-shot on onFinished. When the reverse tween ends,
			// the caller is notified and the UI root is hidden. The tween must already exist from
			// Create.
			var playtweenPj = this.uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>();
			EventDelegate.Add(this.uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>().onFinished, _callback, true);
			EventDelegate.Add(this.uiRoot.uiLocator.gameObject.GetComponent<UIPlayTweenPj>().onFinished, this.uiRoot.Sleep, true);

			//再生.
			playtweenPj.Play(UIPlayTweenPj.Type.Reverse_CloseWindow2, 0f);
		}

	}
}
