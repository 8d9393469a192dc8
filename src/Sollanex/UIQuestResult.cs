/*
 * Drives the quest result screen: once the game root is running and the quest is finished, Update
 * calls Initialize a single time, which sets localized labels and places the bonus panels, clear
 * rewards, totals, deck and step rewards. It then plays a chain of animations linked by Invoke,
 * coroutines and callbacks: clear-bonus tweens, the rank exp count-up and an optional rank-up
 * window, then the clear reward cards, the core, silver core and exp count-ups, the deck level-up
 * markers and finally the step rewards. Sound effects are queued in standbySEList, and each
 * scheduled PlaySEList call plays and removes the head. The static lists clearRewardGoList and
 * stepRewardGoList are reset in Start, filled while rewards are placed, and read by the later
 * animation steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SolviVik;
using System.Xml.Serialization;

namespace Sollanex
{
public class UIQuestResult : MonoBehaviour
{
	#region 定数

	/// <summary>
	/// Item IDs used to build the display-only ItemData for the total core, silver core and card
	/// exp cards in PutTotalRewardsUI.
	/// </summary>
	const string CORE_ID = "ITEM_ID_100002_00";
	const string SILVER_CORE_ID = "ITEM_ID_014";
	const string CARD_EXP_ID = "ITEM_ID_100006_00";

	#endregion

	#region SerializeField

	// アニメーション管理用
	[SerializeField] UIPlayTweenPj tweenPlayer = null;

	// クエストボーナス
	// パターン２: 獲得、獲得済表示しない用
	[SerializeField] UIClearBonus PH_bonus_coinget_ = null;

	/// <summary>
	/// Regular bonus prefab, used whenever a bonus is not both owned and unflagged for animation;
	/// its tween plays only when IsAnimPlay is true.
	/// </summary>
	[SerializeField] UIClearBonus PH_bonus_coin_ = null;
	/// <summary>
	/// Crystal versions for the completion bonus: the get version is used when the stage is
	/// complete and playCompleteAnim is false.
	/// </summary>
	[SerializeField] UIClearBonus PH_bonus_crystalget_ = null;
	[SerializeField] UIClearBonus PH_bonus_crystal_ = null;

	/// <summary>
	/// Parents for bonus panels: indexes 0 to bonusCount-1 take the regular bonuses and index
	/// bonusCount takes the completion bonus, so four entries are used when bonusCount is 3.
	/// </summary>
	[SerializeField] List<Transform> clearBonus_ = null;

	// ランク経験値
	[SerializeField] UILabel rankExpLabel_ = null;

	// クリア報酬
	[SerializeField] List<Transform> questRewards_ = null;

	// 総獲得
	// コア
	[SerializeField] Transform totalRewardsCore_ = null;
	// シルバーコア
	[SerializeField] Transform totalRewardsSilverCore_ = null;
	// 経験値
	[SerializeField] Transform totalRewardsExp_ = null;
	// デッキ（経験値獲得分を反映する）
	[SerializeField] List<Transform> totalRewardsDeck_ = null;

	// 獲得ファントム・アイテム
	[SerializeField] List<Transform> phantomsAndItems_ = null;
	/// <summary>
	/// Prefab added under a deck slot whose card level changed, in LvUpAnimation.
	/// </summary>
	[SerializeField] GameObject lvUpAnim_ = null;

	/// <summary>
	/// Both panels get a tween component and are hidden in Initialize; only the testFlg branches
	/// activate them.
	/// </summary>
	[SerializeField] GameObject clearBonusObjectTop_ = null;
	[SerializeField] GameObject clearBonusObjectBottom_ = null;
	[SerializeField] UILabel clearBonusLabelTop_ = null;
	[SerializeField] UILabel clearBonusLabelBottom_ = null;

	// ラベル管理用
	[SerializeField] UILabel titleLabel_ = null;
	[SerializeField] UILabel backLabel_ = null;
	[SerializeField] UILabel nextBtnLabel_ = null;

	[SerializeField] UILabel coreLabel_ = null;
	[SerializeField] UILabel coreBonusLabel_ = null;

	[SerializeField] UILabel silverCoreLabel_ = null;
	[SerializeField] UILabel silverCoreBonusLabel_ = null;

	[SerializeField] UILabel expLabel_ = null;
	[SerializeField] UILabel expBonusLabel_ = null;

	[SerializeField] UILabel bonusTitleLabel_ = null;
	[SerializeField] UILabel rankExpTitleLabel_ = null;
	[SerializeField] UILabel clearRewardTitleLabel_ = null;
	[SerializeField] UILabel totalTitleLabel_ = null;
	[SerializeField] UILabel stepTitleLabel_ = null;

	/// <summary>
	/// Effect prefab instanced under the total core and total exp objects; its root stays invisible
	/// until played.
	/// </summary>
	[SerializeField] GameObject PH_quest_result_clearbonus_1;	// 総獲得した効果アピール用

	// 無効パネル
	[SerializeField] UIEventInvalidPanel eInvalidPanel_ = null;

	#endregion

	#region メンバ変数

	// 初期化フラグ
	private bool hadInitialized_ = false;

	// 効果音再生リスト
	private List<SoundID.ID> standbySEList = new List<SoundID.ID>();

	#endregion

	#region プロパティ

	/// <summary>
	/// Each property fetches its text from MsgManager on every access; Initialize reads each one
	/// once.
	/// </summary>
	private string MSG_GET_REWARD
	{
		get { return MsgManager.GetText("MSG_ID_SYS_BUTTON_GET_REWARD", MsgType.ID.MSG_TYPE_SYSTEM); }
	}

	private string MSG_BACK
	{
		get { return MsgManager.GetText("MSG_ID_SYS_BUTTON_PREV", MsgType.ID.MSG_TYPE_SYSTEM); }
	}
	
	private string MSG_NEXT
	{
		get { return MsgManager.GetText("MSG_ID_SYS_BUTTON_NEXT", MsgType.ID.MSG_TYPE_SYSTEM); }
	}

	private string MSG_CLEAR_BONUS
	{
		get { return MsgManager.GetText("MSG_ID_SYS_RESULT_CLEAR_BONUS", MsgType.ID.MSG_TYPE_QUEST); }
	}

	private string MSG_RANK_EXP
	{
		get { return MsgManager.GetText("MSG_ID_SYS_RESULT_RANK_EXP", MsgType.ID.MSG_TYPE_QUEST); }
	}

	private string MSG_CLEAR_REWARD
	{
		get { return MsgManager.GetText("MSG_ID_SYS_RESULT_CLEAR_REWARD", MsgType.ID.MSG_TYPE_QUEST); }
	}

	private string MSG_TOTAL_REWARD
	{
		get { return MsgManager.GetText("MSG_ID_SYS_RESULT_TOTAL_REWARD", MsgType.ID.MSG_TYPE_QUEST); }
	}

	private string MSG_STEP_REWARD
	{
		get { return MsgManager.GetText("MSG_ID_SYS_RESULT_STEP_REWARD", MsgType.ID.MSG_TYPE_QUEST); }
	}

	#endregion

	#region 静的メソッド

	/// <summary>
	/// Static, so shared by every instance; Start replaces both lists so objects from an earlier
	/// result screen are not replayed. PutRewardCards adds the grandparent of each used locator,
	/// and the animation steps later play them in list order.
	/// </summary>
	static private List<GameObject> stepRewardGoList = new List<GameObject>();
	static private List<GameObject> clearRewardGoList = new List<GameObject>();

	/// <summary>
	/// 報酬カードを配置(カードサイズは小)
	/// </summary>
	/// <param name="_collectSame">同じカードをまとめるか</param>
	static private void PutRewardCards(List<Transform> _locators, QuestData.REWARD_TYPE _type, bool _collectSame)
	{
		// Locators are filled in order, reward cards first and then items, stopping when locators
		// run out, so any extra rewards are not shown.
		int index = 0;
		CardSpriteBase addCard = null;
		List<ItemData> rewardCards = Work.quest.execData.GetRewardCard(_type);
		foreach (ItemData data in rewardCards)
		{
			if (index >= _locators.Count)
			{
				break;
			}
			addCard = CardSpriteBase.PutCard(data, CardSpriteBase.SIZE_TYPE.SMALL, _locators[index]);

			if (_type == QuestData.REWARD_TYPE.CLEAR)
			{
				clearRewardGoList.Add(_locators[index].parent.parent.gameObject);
			}
			else if (_type == QuestData.REWARD_TYPE.STEP)
			{
				stepRewardGoList.Add(_locators[index].parent.parent.gameObject);
			}
			

			index++;
		}

		if (_collectSame)
		{
			#region 同種で数を集計して表示

			// Items sharing an idName are merged into one clone with summed numOrg and numBonus;
			// e.g. two entries of one id with numOrg 3 and 2 become a single card showing 5. The
			// queue keeps first-seen order for placement.
			Dictionary<string, ItemData> collectItems = new Dictionary<string, ItemData>(_locators.Count);
			Queue<ItemData> collectQueue = new Queue<ItemData>(_locators.Count);

			List<ItemData> rewardItems = Work.quest.execData.GetRewardItem(_type);
			foreach (ItemData data in rewardItems)
			{
				// 既に加算対象に含まれていれば、そっちに加算して追加しない
				if (collectItems.ContainsKey(data.idName))
				{
					ItemData incData = collectItems[data.idName];
					incData.Set(incData.cate, incData.idName, incData.numOrg + data.numOrg, incData.numBonus + data.numBonus);
				}
				else
				{
					ItemData newData = data.Clone();
					collectItems.Add(newData.idName, newData);

					// 最初は順序を合わせて入れる
					collectQueue.Enqueue(newData);
				}
			}

			// 配置
			while (collectQueue.Count > 0 && index < _locators.Count)
			{
				// Placement stops when either the merged queue empties or the locators run out.
				addCard = CardSpriteBase.PutCard(collectQueue.Dequeue(), CardSpriteBase.SIZE_TYPE.SMALL, _locators[index]);

				if (_type == QuestData.REWARD_TYPE.CLEAR)
				{
					clearRewardGoList.Add(_locators[index].parent.parent.gameObject);
				}
				else if (_type == QuestData.REWARD_TYPE.STEP)
				{
					stepRewardGoList.Add(_locators[index].parent.parent.gameObject);
				}

				index++;
			}

			#endregion
		}
		else
		{
			#region それぞれを表示

			List<ItemData> items = Work.quest.execData.GetRewardItem(_type);
			foreach (ItemData data in items)
			{
				if (index >= _locators.Count)
				{
					break;
				}
				addCard = CardSpriteBase.PutCard(data, CardSpriteBase.SIZE_TYPE.SMALL, _locators[index]);

				if (_type == QuestData.REWARD_TYPE.CLEAR)
				{

					clearRewardGoList.Add(_locators[index].parent.parent.gameObject);

				}
				else if (_type == QuestData.REWARD_TYPE.STEP)
				{

					stepRewardGoList.Add(_locators[index].parent.parent.gameObject);

				}

				index++;
			}

			#endregion
		}

		// Grandparents of unused locators are hidden so empty slots do not show.
		for (; index < _locators.Count; index++)
		{
			_locators[index].parent.parent.gameObject.SetActive(false);
		}

		// Each recorded object gets a new UIPlayAnimationPj that keeps its root child invisible
		// until Play; the later animation steps fetch it with GetComponent.
		if(_type == QuestData.REWARD_TYPE.CLEAR)
		{
			foreach(GameObject cl in clearRewardGoList)
			{
				UIPlayAnimationPj cl_ani = cl.AddComponent<UIPlayAnimationPj>();
				cl_ani.InvisibleUntilPlay(cl.transform.FindChild("root").gameObject);
			}
		}
		else if (_type == QuestData.REWARD_TYPE.STEP)
		{
			foreach (GameObject st in stepRewardGoList)
			{
				UIPlayAnimationPj st_ani = st.AddComponent<UIPlayAnimationPj>();
				st_ani.InvisibleUntilPlay(st.transform.FindChild("root").gameObject);
			}
		}

	}

	/// <summary>
	/// ラベルを増加させるコルーチン
	/// </summary>
	static IEnumerator IncrementLavelValue(UILabel _lavel, int _from, int _to, float _time_s)
	{
		// Each frame shows the rounded linear interpolation between _from and _to by elapsed
		// fraction, prefixed with "+"; e.g. 0 to 100 over 0.5 s shows about +50 at 0.25 s. The
		// final assignment sets the exact target, since the loop exits before the fraction reaches
		// 1.
		float waitTime_s = _time_s / (_to - _from);
		float elapsedTime_s = 0;

		while (elapsedTime_s < _time_s)
		{
			_lavel.text = "+" + Mathf.RoundToInt(NGUIMath.Lerp(_from, _to, elapsedTime_s / _time_s)).ToString();
			yield return null;
			elapsedTime_s += Time.deltaTime;
		}

		_lavel.text = "+" + _to.ToString();
	}

	#endregion

	#region Unityイベント

	public void Start()
	{
		// The static lists are replaced here so Initialize, which runs later from Update, starts
		// with empty lists.
		hadInitialized_ = false;

		stepRewardGoList = new List<GameObject>();
		clearRewardGoList = new List<GameObject>();
	}

	public void Update()
	{
		// Initialize runs on the first frame where the game root is running and the quest is
		// finished; hadInitialized_ blocks reruns.
		if (!hadInitialized_ && GameRootManager.isRun && Work.quest.isFinished)
		{
			Initialize();
		}
		if(QuestResultBtn.endFlag)
		{
			// The flag is cleared before the scene request so the request is made only once after
			// the window with winInnerID is gone.
			if(!UIManager.IsExist(QuestResultBtn.winInnerID))
			{
				QuestResultBtn.endFlag = false;
				SceneManager.ReqNextScene(SceneType.ID.QUEST);	// 遷移先は維持
			}
		}

	}
	

	#endregion

	#region 非公開メソッド

	/// <summary>
	/// 初期化
	/// </summary>
	private void Initialize()
	{
		// Drops queued sound effects so PlaySEList pairs only with calls scheduled from this run.
		standbySEList.Clear();

		// ラベルの文言決定
		backLabel_.text = MSG_BACK;
		titleLabel_.text = MSG_GET_REWARD;
		nextBtnLabel_.text = MSG_NEXT;
		bonusTitleLabel_.text = MSG_CLEAR_BONUS;
		rankExpTitleLabel_.text = MSG_RANK_EXP;
		clearRewardTitleLabel_.text = MSG_CLEAR_REWARD;
		totalTitleLabel_.text = MSG_TOTAL_REWARD;
		stepTitleLabel_.text = MSG_STEP_REWARD;

		// アニメーション追加
		NGUITools.AddMissingComponent<UIPlayTweenPj>(clearBonusObjectTop_);
		// Tween components are ensured here because later steps call GetComponent<UIPlayTweenPj>()
		// on these objects.
		clearBonusObjectTop_.SetActive(false);
		NGUITools.AddMissingComponent<UIPlayTweenPj>(clearBonusObjectBottom_);
		clearBonusObjectBottom_.SetActive(false);
		NGUITools.AddMissingComponent<UIPlayTweenPj>(totalRewardsExp_.gameObject);
		NGUITools.AddMissingComponent<UIPlayTweenPj>(totalRewardsCore_.gameObject);
		NGUITools.AddMissingComponent<UIPlayTweenPj>(totalRewardsSilverCore_.gameObject);

		if (!SceneManager.IsPrevSceneType(SceneType.ID.NULL) && SceneManager.IsPrevSceneType(SceneManager.nowSceneType))
		{
		}

		// クエストボーナスアニメーション再生
		PutQuestBonusUI();

		// ランク経験値アニメーション再生
		rankExpLabel_.text = "+0";

		// クリア報酬の配置
		PutQuestRewardsUI();

		// 総獲得の配置
		PutTotalRewardsUI();

		// ファントム・アイテムの配置
		PutPhantomsAndItemsUI();


		// The animation chain started by PutQuestBonusUI runs through Invoke, so it begins only
		// after this method returns and every Put call has placed its objects.
		hadInitialized_ = true;
	}

	#region クエストボーナス

	/// <summary>
	/// Bonus panels are built only for non-extra stages with exactly three bonuses. Each animated
	/// bonus adds one SE and an Invoke at the current delay, then advances the delay by 0.5 s; e.g.
	/// two animated bonuses give delays 0 and 0.5, the delay reaches 1.0, the final step adds 0.5,
	/// and the rank exp step starts at 1.5 s. With none animated, the next step is invoked at 0.
	/// </summary>
	private void PutQuestBonusUI()
	{
		//テストのため
		StageWork work = null;


		float seDelayTime_ = 0f;


		if (work == null)
		{
			// Stage data for the stage selected in the running quest.
			work = Work.quest.GetStageWork(Work.quest.execData.selectStageID);
		}

		//ファントムクエストにはクエストボーナスがないので手を加えました
		//ボーナスの数が3かどうか
		if (work.stageType != StageType.ID.TYPE_EXTRA
	&& work.bonusCount == 3)
		{
			#region ボーナス

			UIPlayTweenPj tweenPhj = null;



			// ボーナス情報
			for (int i = 0; i < work.bonusCount; i++)
			{


				QuestBonusWork bonusData = work.GetBonusData(i);
				UIClearBonus bonusSprite;

				if (bonusData.IsMine() && !bonusData.IsAnimPlay())
				{// 獲得判定が今クリアしたからであれば 獲得済表示しない版を使う
					bonusSprite = NGUITools.AddChild(clearBonus_[i].gameObject, PH_bonus_coinget_.gameObject)
						.GetComponent<UIClearBonus>();
				}
				else
				{
					// 獲得判定がそれ以前のクエストならば 獲得済表示する時間しない時間を加味して使う
					bonusSprite = NGUITools.AddChild(clearBonus_[i].gameObject, PH_bonus_coin_.gameObject)
						.GetComponent<UIClearBonus>();




					if (bonusData.IsAnimPlay())
					{// 未獲得しかない為、オフにはしない(ゲットアニメを一度きりにしたい場合はここにオフがあるはず)

						//レンガが飛び出してくるアニメーション
						tweenPhj = bonusSprite.gameObject.AddComponent<UIPlayTweenPj>();

						//レンガが飛び出てくるアニメーション再生
						standbySEList.Add(SoundID.ID.SE_QUEST_SELECT_FX_QUEST_ACHIEVE_03);

						Invoke("PlaySEList", seDelayTime_);

						// Tween group 101 starts after the same delay as its queued SE.
						tweenPhj.Play(101, seDelayTime_);

						// SE追加
						seDelayTime_ += 0.5f;
					}
				}

				bonusSprite.bonusNameLabel.text = SolviVik.MsgManager.GetText(bonusData.bonusName, MsgType.ID.MSG_TYPE_QUEST);
				bonusSprite.bonusExplanationLabel.text = bonusData.bonusExplanation;
			}

			// 完了ボーナス情報
			if (work.completeBonus.cate == ItemCategoryType.ID.CATE_CRYSTAL)
			{
				UIClearBonus completeBonus;

				if (work.IsComplete() && !work.playCompleteAnim)
				{// 獲得判定が今クリアしたからであれば 獲得済表示しない版を使う
					// The completion bonus takes the slot after the regular bonuses, index
					// bonusCount.
					completeBonus = NGUITools.AddChild(clearBonus_[work.bonusCount].gameObject, PH_bonus_crystalget_.gameObject)
						.GetComponent<UIClearBonus>();
				}
				else
				{
					// 獲得判定がそれ以前のクエストならば 獲得済表示する時間しない時間を加味して使う
					completeBonus = NGUITools.AddChild(clearBonus_[work.bonusCount].gameObject, PH_bonus_crystal_.gameObject)
						.GetComponent<UIClearBonus>();



					if (work.playCompleteAnim)
					{// 未獲得しかない為、オフにはしない(ゲットアニメを一度きりにしたい場合はここにオフがあるはず)

						//レンガが飛び出してくるアニメーション
						tweenPhj = completeBonus.gameObject.AddComponent<UIPlayTweenPj>();

						//レンガが飛び出てくるアニメーション再生
						standbySEList.Add(SoundID.ID.SE_QUEST_SELECT_FX_QUEST_ACHIEVE_03);
						
						Invoke("PlaySEList",seDelayTime_);

						// Tween group 102 starts after the same delay as its queued SE.
						tweenPhj.Play(102, seDelayTime_);

						// SE追加
						seDelayTime_ += 0.5f;
					}
				}

				completeBonus.bonusNameLabel.text = work.completeBonusName;
				completeBonus.bonusExplanationLabel.text = work.completeBonusExplanation;
			}

			#endregion
		}

		// SE追加
		if (seDelayTime_ > 0f)
		{
			// Adds 0.5 s after the last animated bonus before the rank exp step; skipped when no
			// bonus animated.
			seDelayTime_ += 0.5f;
		}
		
		Invoke("OnFinishedClearBonusAnimation", seDelayTime_);
	}

	/// <summary>
	/// Plays and removes the head of standbySEList; each Invoke is preceded by one Add, so calls
	/// and entries stay balanced. At least one entry must be queued when it runs.
	/// </summary>
	private void PlaySEList()
	{

		int num = standbySEList.Count;
		GameSound.PlaySE(standbySEList[0]);
		standbySEList.RemoveAt(0);

	}

	#endregion

	#region クリア報酬

	private void PutQuestRewardsUI()
	{
		// Clear rewards are shown one card per entry, without merging.
		PutRewardCards(questRewards_, QuestData.REWARD_TYPE.CLEAR, false);
	}

	#endregion

	#region 総獲得

	/// <summary>
	/// Total core, silver core and exp are shown as small cards with labels starting at +0 and
	/// bonus labels disabled; the count-up coroutines fill them later. Only core and exp get the
	/// effect child, so only they have a UIPlayAnimationPj below them.
	/// </summary>
	private void PutTotalRewardsUI()
	{
		GameObject effectObj = null;
		

		// コア
		ItemData coreData = new ItemData(ItemCategoryType.ID.CATE_CORE, CORE_ID, Work.quest.execData.GetRewardCore(QuestData.REWARD_TYPE.TOTAL), 0);
		CardSpriteBase.PutCard(coreData, CardSpriteBase.SIZE_TYPE.SMALL, totalRewardsCore_);
		coreLabel_.text = "+0";
		coreBonusLabel_.enabled = false;
		//アイテム獲得した時のエフェクト追加
		//アイテムをタップした際に出る、エフェクト追加
		effectObj = NGUITools.AddChild(totalRewardsCore_.gameObject, PH_quest_result_clearbonus_1);
		effectObj.AddComponent<UIPlayAnimationPj>().InvisibleUntilPlay(effectObj.transform.FindChild("root").gameObject);
		
		// シルバーコア
		ItemData scoreData = new ItemData(ItemCategoryType.ID.CATE_SILVER_CORE, SILVER_CORE_ID, Work.quest.execData.GetRewardSilverCore(QuestData.REWARD_TYPE.TOTAL), 0);
		CardSpriteBase.PutCard(scoreData, CardSpriteBase.SIZE_TYPE.SMALL, totalRewardsSilverCore_);
		silverCoreLabel_.text = "+0";
		silverCoreBonusLabel_.enabled = false;
		// 経験値
		ItemData expData = new ItemData(ItemCategoryType.ID.CATE_CARD_EXP, CARD_EXP_ID, Work.quest.execData.GetRewardCardExp(QuestData.REWARD_TYPE.TOTAL), 0);
		CardSpriteBase.PutCard(expData, CardSpriteBase.SIZE_TYPE.SMALL, totalRewardsExp_);
		expLabel_.text = "+0";
		expBonusLabel_.enabled = false;
		//アイテム獲得した時のエフェクト追加
		//アイテムをタップした際に出る、エフェクト追加
		effectObj = NGUITools.AddChild(totalRewardsExp_.gameObject, PH_quest_result_clearbonus_1);
		effectObj.AddComponent<UIPlayAnimationPj>().InvisibleUntilPlay(effectObj.transform.FindChild("root").gameObject);

		// デッキ編成カード
		int fillBlankChar = 0;
		// Deck cards fill slots in order, skipping null entries; LvUpAnimation walks the same deck
		// the same way, so its slot indexes match these.
		foreach (CardWork work in Work.bag.GetDeck(Work.quest.execData.selectDeckNo).listCard)
		{
			if (work.isNull) { continue; }
			if (fillBlankChar >= totalRewardsDeck_.Count) { break; }

			CardSpriteBase.PutCard(work, CardSpriteBase.SIZE_TYPE.SMALL, totalRewardsDeck_[fillBlankChar++]);
		}
		//クエストクリアできたフレーバー、フレーバー登場
		clearBonusLabelBottom_.text = Work.questResult.clearBonusText;
	}

	#endregion

	#region 獲得ファントム・アイテム

	private void PutPhantomsAndItemsUI()
	{
		// Step rewards are merged by idName before placement.
		PutRewardCards(phantomsAndItems_, QuestData.REWARD_TYPE.STEP, true);
	}

	#endregion

	#region アニメーション終了後の処理

	private void OnFinishedClearBonusAnimation()
	{
		// Start of the post-bonus chain; every later step is triggered by the end of the previous
		// one.
		StartCoroutine(LankExpAnimationCoroutine());		// ランク経験値アニメ
	}



	private IEnumerator LankExpAnimationCoroutine()
	{
		// Counts rank exp from 0 over 0.5 s with the gauge SE playing only during the count; a
		// zero total skips both.
		int totalRank = Work.quest.execData.GetRewardRankExp(QuestData.REWARD_TYPE.TOTAL);

		if (totalRank != 0)
		{
			GameSound.PlaySE(SoundID.ID.SE_CARD_GAUGE_UP);		// SE
			IEnumerator func = IncrementLavelValue(rankExpLabel_, 0, totalRank, 0.5f);
			while (func.MoveNext())
			{
				yield return func.Current;
			}
			GameSound.StopSE(SoundID.ID.SE_CARD_GAUGE_UP);
		}

		// ランクアップ
		if (Work.player.rank > Work.quest.execData.orgPlayerRank)
		{
			// If the player's rank rose during the quest, the next step waits for the rank-up
			// window's callback.
			UIRankUpWindow.Open(Work.player.rank, 0, 0,
				(_eve) =>
				{
					OnFinishedLankExpAnimation();		// ファントム・アイテムの獲得アニメ
				}
			);
		}
		else
		{
			OnFinishedLankExpAnimation();		// ファントム・アイテムの獲得アニメ
		}
	}
	

	private void OnFinishedLankExpAnimation()
	{
		// Clear reward objects start at 0.8 s and 0.1 s apart, each with one SE; e.g. three
		// rewards start at 0.8, 0.9 and 1.0 s.
		float delayTime = 0.8f;
		UIPlayAnimationPj tmpa = null;
		foreach (GameObject cl in clearRewardGoList)
		{
			tmpa = cl.GetComponent<UIPlayAnimationPj>();
			// SE追加
			standbySEList.Add(SoundID.ID.SE_QUEST_CLEAR_GET_CARD_01);
			
			Invoke("PlaySEList", delayTime);
			
			tmpa.Play(0, delayTime);
			delayTime += 0.1f;
		}

		// With no clear rewards tmpa stays null, so the core step starts at once.
		if (tmpa == null)
		{
			TotalRewardAnimation_core();	// 総獲得アニメ・コア
		}
		else
		{

			// The core step is bound to the last object's animation, the one that starts latest.
			EventDelegate.Set(tmpa.onFinished, TotalRewardAnimation_core);
		}
	}

	#endregion

	#region 総獲得アニメーション

	private void TotalRewardAnimation_core()
	{
		StartCoroutine(CoreAnimation());
	}

	private IEnumerator CoreAnimation()
	{
		// Counts total core from 0 over 0.5 s with the gauge SE; a zero total skips the count and
		// SE.
		int totalCore = Work.quest.execData.GetRewardCore(QuestData.REWARD_TYPE.TOTAL);

		if (totalCore != 0)
		{
			GameSound.PlaySE(SoundID.ID.SE_CARD_GAUGE_UP);		// SE
			IEnumerator func = IncrementLavelValue(coreLabel_, 0, totalCore, 0.5f);
			while (func.MoveNext())
			{
				yield return func.Current;
			}
			GameSound.StopSE(SoundID.ID.SE_CARD_GAUGE_UP);
		}

		bool testFlg = false;

		if(testFlg)
		{
			// テスト用
			totalRewardsCore_.GetComponentInChildren<UIPlayAnimationPj>().Play(0, 0);
			clearBonusLabelTop_.text = "獲得コアUPクエストクリアボーナス×1.2";
			clearBonusObjectTop_.GetComponent<UIPlayTweenPj>().Play(2, 0);
			clearBonusObjectTop_.SetActive(true);
			Invoke("TotalRewardAnimation_coreBonus", 0.3f);
		}
		else
		{
			// Core is followed directly by the silver core count-up.
			TotalRewardAnimation_silverCore();	// 総獲得アニメ・シルバーコア
		}
	}

	private void TotalRewardAnimation_coreBonus()
	{
		StartCoroutine(CoreBonusAnimation());
	}

	private IEnumerator CoreBonusAnimation()
	{
		// 表示確定用にここで倍率を取得する
		int baseCore = Work.quest.execData.GetRewardCore(QuestData.REWARD_TYPE.TOTAL);
		// Bonus target is base × 1.2 truncated; e.g. 50 becomes 60, 7 becomes 8.
		int calcCore = (int)((float)baseCore * 1.2);
		coreLabel_.enabled = false;
		coreBonusLabel_.enabled = true;
		// Switches to the bonus label and plays tween group 11 on the total core object before
		// counting from base to target over 0.6 s.
		totalRewardsCore_.GetComponent<UIPlayTweenPj>().Play(11, 0);
		GameSound.PlaySE(SoundID.ID.SE_CARD_GAUGE_UP);		// SE
		IEnumerator func = IncrementLavelValue(coreBonusLabel_, baseCore, calcCore, 0.6f);
		while (func.MoveNext())
		{
			yield return func.Current;
		}
		GameSound.StopSE(SoundID.ID.SE_CARD_GAUGE_UP);

		TotalRewardAnimation_silverCore();	// 総獲得アニメ・シルバーコア
	}

	private void TotalRewardAnimation_silverCore()
	{
		StartCoroutine(SilverCoreAnimation());
	}

	private IEnumerator SilverCoreAnimation()
	{
		// Counts total silver core from 0 over 0.5 s; a zero total skips the count and SE.
		int totalSilverCore = Work.quest.execData.GetRewardSilverCore(QuestData.REWARD_TYPE.TOTAL);

		if (totalSilverCore != 0)
		{
			GameSound.PlaySE(SoundID.ID.SE_CARD_GAUGE_UP);		// SE
			IEnumerator func = IncrementLavelValue(silverCoreLabel_, 0, totalSilverCore, 0.5f);
			while (func.MoveNext())
			{
				yield return func.Current;
			}
			GameSound.StopSE(SoundID.ID.SE_CARD_GAUGE_UP);
		}

		TotalRewardAnimation_exp();	// 総獲得アニメ・経験値
	}

	private void TotalRewardAnimation_exp()
	{
		StartCoroutine(ExpAnimation());
	}

	private IEnumerator ExpAnimation()
	{
		// Counts total card exp from 0 over 0.5 s; a zero total skips the count and SE.
		int totalExp = Work.quest.execData.GetRewardCardExp(QuestData.REWARD_TYPE.TOTAL);

		if (totalExp != 0)
		{
			GameSound.PlaySE(SoundID.ID.SE_CARD_GAUGE_UP);		// SE
			IEnumerator func = IncrementLavelValue(expLabel_, 0, totalExp, 0.5f);
			while (func.MoveNext())
			{
				yield return func.Current;
			}
			GameSound.StopSE(SoundID.ID.SE_CARD_GAUGE_UP);
		}

		bool testFlg = false;

		if (testFlg)
		{
			// テスト用
			totalRewardsExp_.GetComponentInChildren<UIPlayAnimationPj>().Play(0, 0);
			clearBonusLabelBottom_.text = "経験値クエストクリアボーナス×1.2";
			clearBonusObjectBottom_.GetComponent<UIPlayTweenPj>().Play(2, 0);
			clearBonusObjectBottom_.SetActive(true);
			Invoke("TotalRewardAnimation_expBonus", 0.6f);
		}
		else
		{
			// Exp is followed directly by the deck level-up step.
			LvUpAnimation();	// デッキレベルアップアニメ
		}
	}

	private void TotalRewardAnimation_expBonus()
	{
		StartCoroutine(ExpBonusAnimation());
	}

	private IEnumerator ExpBonusAnimation()
	{
		// 表示確定用にここで倍率を取得する
		int baseExp = Work.quest.execData.GetRewardCardExp(QuestData.REWARD_TYPE.TOTAL);
		// Bonus target is base × 1.2 truncated; e.g. 200 becomes 240.
		int calcExp = (int)((float)baseExp * 1.2);
		expLabel_.enabled = false;
		expBonusLabel_.enabled = true;
		totalRewardsExp_.GetComponent<UIPlayTweenPj>().Play(11, 0);
		GameSound.PlaySE(SoundID.ID.SE_CARD_GAUGE_UP);		// SE
		IEnumerator func = IncrementLavelValue(expBonusLabel_, baseExp, calcExp, 0.6f);
		while (func.MoveNext())
		{
			yield return func.Current;
		}
		GameSound.StopSE(SoundID.ID.SE_CARD_GAUGE_UP);

		LvUpAnimation();	// デッキレベルアップアニメ

	}

	private void LvUpAnimation()
	{
		// ステータスを反映していない為、これで良し
		int fillBlankChar = 0;
		// Each non-null deck card is matched by innerID against the deckData snapshot; a changed
		// lv adds the level-up prefab to that card's slot, and a card absent from the snapshot
		// gets none.
		foreach (CardWork current in Work.bag.GetDeck(Work.quest.execData.selectDeckNo).listCard)
		{
			if (current.isNull) { continue; }

			bool diff = false;
			foreach (CardWork orgCard in Work.quest.execData.deckData.listCard)
			{
				if (current.innerID == orgCard.innerID)
				{
					diff = current.lv != orgCard.lv ? true : false;
					break;
				}
			}
			if (diff)
			{
				NGUITools.AddChild(totalRewardsDeck_[fillBlankChar].gameObject, lvUpAnim_);
			}
			fillBlankChar += 1;
		}

		// Called synchronously, so the step rewards start in the same frame as the level-up
		// markers.
		OnFinishedTotalRewardAnimation();	// 総獲得アニメの終了
	}
	#endregion

	#region 総獲得アニメの終了

	private void OnFinishedTotalRewardAnimation()
	{
		// Step reward objects start at 0.1 s and 0.1 s apart, each with one SE; this ends the
		// chain.
		float delayTime = 0.1f;

		foreach (GameObject st in stepRewardGoList)
		{
			st.GetComponent<UIPlayAnimationPj>().Play(0, delayTime);
			// SE追加
			standbySEList.Add(SoundID.ID.SE_QUEST_CLEAR_GET_CARD_01);

			Invoke("PlaySEList", delayTime);

			delayTime += 0.1f;
		}
	}

	#endregion

	#endregion
}
}
