/*
 * Holds the quest screen's client-side state and drives a quest's network round trips.
 * AreaWorkBundle builds area, stage and quest records from the data managers in Init, then
 * InitStage applies per-stage progress and InitStageEnd works out which area and stage the player
 * reaches next. StartBattle sends the quest-start request, and EndStep sends the quest-end request
 * on a failure or once the quest is cleared. Each response callback stores its data in execData,
 * sets isFinished and runs onFinished, after which EndBattle_ turns the end response into rewards,
 * bonus animations and next-stage unlocks. QuestBonusWork, QuestResultWork and QuestWork are the
 * per-bonus, result-screen and per-quest records these use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Sollanex;
using SolviVik;

namespace Sollanex
{
	/****************************************************
		AreaWorkクラス
		クエスト画面データ管理
	*****************************************************/
	[System.Serializable]
	public class AreaWorkBundle
	{
		//フィールド
		private bool					isFinished_ = false;				// 通信処理が終わってるかどうか

		private float					dragPosition_ = 0f;					// 画面位置

		private AreaID.ID				selectedAreaID_ = AreaID.ID.AREA_M01;		// 選んだエリアのID
		private StageID.ID				selectedStageID_ = StageID.ID.STAGE_M001;	// 選んだステージのID
		private QuestID.ID				selectedQuestID_;							// 選んだクエストのID
		/// <summary>
		/// Clear count per stage as set by InitStage. GetClearCount inserts a 0 entry for an
		/// unknown stage, and EndBattle_ treats a count of exactly 1 as a first clear.
		/// </summary>
		private Dictionary<StageID.ID, int> stageClearCount_ = new Dictionary<StageID.ID, int>();

		private List<FriendWork>		guestList_		 = new List<FriendWork>();	// ゲスト用リスト

		private List<FriendWork>		questHelperListt_ = new List<FriendWork>();

		/// <summary>
		/// Lookups through GetAreaWork, GetStageWork and GetQuestWork never fail on a missing key.
		/// They return a new default record that is not stored, so changes made to it are lost.
		/// </summary>
		private Dictionary<AreaID.ID, AreaWork>	areaDic_  = new Dictionary<AreaID.ID, AreaWork>();	// 全エリアのデータ

		private Dictionary<StageID.ID, StageWork> stageDic_  = new Dictionary<StageID.ID, StageWork>();		// 全ステージのデータ

		private Dictionary<QuestID.ID, QuestWork>	questDic_  = new Dictionary<QuestID.ID, QuestWork>();		// 全クエストのデータ

		/// <summary>
		/// EventDelegate.Execute runs this list at the end of QuestStartCallback and
		/// QuestEndCallback, after isFinished is set to true. EndBattle adds a one-shot entry here.
		/// </summary>
		public List<EventDelegate> onFinished = new List<EventDelegate>();	// 終わったときのコールバック

		//プロパティ
		public bool isFinished {
			// Set to false when a start or end request is sent and back to true in the matching
			// callback, so callers can poll it while waiting.
			get { return isFinished_; }
			set { isFinished_ = value; }
		}

		/// <summary>
		/// クエスト実行中のデータへのアクセサ
		/// </summary>
		public QuestData execData { get; private set; }

		/// <summary>
		/// 受け取ったデータを初期化
		/// </summary>
		public void Init()
		{
			// Must run before InitStage, which indexes stageDic_ directly and throws
			// KeyNotFoundException for a stage not built here. Every call discards all earlier
			// progress and starts a fresh execData.
			execData = new QuestData();

			stageClearCount_ = new Dictionary<StageID.ID, int>();
			areaDic_  = new Dictionary<AreaID.ID, AreaWork>();
			foreach(AreaID.ID areaID in AreaDataManager.GetAllAreaID())
			{
				AreaWork areaWork = new AreaWork();
				areaWork.SetArea(areaID);
				// Dictionary.Add throws ArgumentException if a data manager lists the same ID
				// twice.
				areaDic_.Add(areaID, areaWork);
			}

			stageDic_			 = new Dictionary<StageID.ID, StageWork>();
			foreach(StageID.ID stageID in StageDataManager.GetAllStageID())
			{
				StageWork stageWork = new StageWork();
				stageWork.SetStage(stageID);
				stageDic_.Add(stageID, stageWork);
			}

			questDic_  = new Dictionary<QuestID.ID, QuestWork>();
			foreach(QuestID.ID questID in QuestDataManager.GetAllQuestID())
			{
				QuestWork questWork = new QuestWork();
				questWork.SetQuest(questID);
				questDic_.Add(questID, questWork);
			}

			// Only the first area is opened here. The other areas keep whatever state SetArea gave
			// them until InitStageEnd or EndBattle_ changes it.
			GetAreaWork(AreaID.ID.AREA_M01).areaState = AreaWork.STATE.OPEN;
		}

		public void InitStage(string _stageID, int _clearCnt, List<QuestBonusType.ID> _bonusTypeList, int _evalPoint)
		{
			// An unknown stage name maps to STAGE_ID_NULL, and then the whole call is skipped.
			StageID.ID id = StageID.NAME_TO_ID(_stageID);
			if(id == StageID.ID.STAGE_ID_NULL)
				return;

			if(stageClearCount_.ContainsKey(id))
				stageClearCount_[id] = _clearCnt;
			else
				stageClearCount_.Add(id, _clearCnt);

			stageDic_[id].maxEvalPoint = _evalPoint;

			// A positive count marks the stage CLEAR. A zero count closes it unless it is already
			// CLEAR, so a cleared stage is never downgraded here: calls with counts 2 then 0 leave
			// it CLEAR.
			if( _clearCnt > 0 )
				stageDic_[id].stageState = StageWork.STATE.CLEAR;
			else if( stageDic_[id].stageState != StageWork.STATE.CLEAR )
				stageDic_[id].stageState = StageWork.STATE.CLOSE;

			StageWork stageWork = GetStageWork(id);
			foreach(QuestBonusType.ID bonusID in _bonusTypeList)
			{
				// Bonus flags are only ever set to true here. Types missing from the list keep
				// their current flag.
				stageWork.GetBonusData(bonusID).SetGetFlg(true);
			}
		}

		public void InitStageEnd()
		{
			// Meant to run once after all InitStage calls, and it walks each area's main stages.
			// The first locked stage is opened together with its area, and the whole pass ends; an
			// open stage also ends the pass. An area whose main stages are neither locked nor open
			// is marked CLEAR, and the walk moves on.
			foreach(AreaID.ID id in areaDic_.Keys)
			{
				List<StageWork> stageWorkList = GetAllMainStageWork(id);
				foreach(StageWork stageWork in stageWorkList)
				{
					if(stageWork.IsLock())
					{
						areaDic_[id].areaState = AreaWork.STATE.OPEN;
						stageDic_[stageWork.stageID].stageState = StageWork.STATE.OPEN;
						return;
					}
					else if(stageWork.IsOpen())
					{
						return;
					}
				}
				areaDic_[id].areaState = AreaWork.STATE.CLEAR;
			}
		}

		// エリアデータのgetter
		public AreaWork GetAreaWork(AreaID.ID _id)
		{
			if( ! areaDic_.ContainsKey(_id))
			{
				return new AreaWork();
			}

			return areaDic_[_id];
		}

		// エリアIDに対応するステージリストのgetter
		public List<StageWork> GetAllStageWork(AreaID.ID _id)
		{
			AreaWork areaWork = GetAreaWork(_id);

			List<StageWork> stageWorkList = new List<StageWork>();

			// Keeps the area's stageIDList order. IDs without a stage record come back as empty
			// StageWork objects.
			foreach(StageID.ID stageID in areaWork.stageIDList)
				stageWorkList.Add(GetStageWork(stageID));

			return stageWorkList;
		}

		// エリアIDに対応するメインステージリストのgetter
		public List<StageWork> GetAllMainStageWork(AreaID.ID _id)
		{
			AreaWork areaWork = GetAreaWork(_id);

			List<StageWork> stageWorkList = new List<StageWork>();

			foreach(StageID.ID stageID in areaWork.stageIDList)
			{
				StageWork stageWork = GetStageWork(stageID);
				// Only TYPE_MAIN stages count in InitStageEnd, GetStageWorkInPlayer and the
				// next-area unlock.
				if( stageWork.stageType == StageType.ID.TYPE_MAIN )
					stageWorkList.Add(stageWork);
			}

			return stageWorkList;
		}
		
		// 選択しているエリアのgetter
		public AreaWork selectedArea {
			get { return GetAreaWork(selectedAreaID_); }
		}

		// プレイヤーが進めるエリアのgetter
		public AreaWork GetAreaWorkInPlayer()
		{
			AreaWork areaWork = null;
			// Walks areas in AreaDataManager order and returns the last one before the first
			// locked area. With areas A open, B open and C locked it returns B. If the first area
			// is locked it returns null, and if none is locked it returns the last area.
			foreach(AreaID.ID areaID in AreaDataManager.GetAllAreaID())
			{
				AreaWork work = GetAreaWork(areaID);
				if(work.IsLock())
					return areaWork;

				areaWork = work;
			}

			return areaWork;
		}

		// ステージデータのgetter
		public StageWork GetStageWork(StageID.ID _id)
		{
			if( ! stageDic_.ContainsKey(_id))
			{
				return new StageWork();
			}

			return stageDic_[_id];
		}

		// 選択しているステージのgetter
		public StageWork selectedStage {
			get { return GetStageWork(selectedStageID_); }
		}

		// プレイヤーが進めるおおもとのステージのgetter
		public StageWork GetStageWorkInPlayer()
		{
			AreaID.ID id = GetAreaWorkInPlayer().areaID;
			StageWork stage = null;
			List<StageWork> stageWorkList = GetAllMainStageWork(id);
			// Returns the first open main stage of the player's area. When none is open it returns
			// the last main stage, or null if the area has none.
			foreach(var work in stageWorkList)
			{
				if(work.IsOpen())
					return work;

				stage = work;
			}
			return stage;
		}

		public QuestWork GetQualifiedQuestWork(StageID.ID _id)
		{
			StageWork stageWork = GetStageWork(_id);
			stageWork.GetQualifiedNote();

			// The quest is whichever one the stage's qualified note names, looked up through the
			// shared Work.quest instance.
			return Work.quest.GetQuestWork(GetStageWork(_id).GetQualifiedNote().questID);
		}

		// クエストデータのgetter
		public QuestWork GetQuestWork(QuestID.ID _id)
		{
			if( ! questDic_.ContainsKey(_id))
			{
				return new QuestWork();
			}

			return questDic_[_id];
		}
		
		// 選択しているクエストのgetter
		public QuestWork selectedQuest {
			// Derived from the selected stage's qualified note rather than from selectedQuestID_.
			get { return Work.quest.GetQuestWork(selectedStage.GetQualifiedNote().questID); }
		}

		// エリアIDのリストを返す
		public List<AreaID.ID> GetAllAreaID()
		{
			// Builds a fresh list of the keys on each call, so callers may change it without
			// touching the dictionary. The stage and quest versions below work the same way.
			List<AreaID.ID> list = new List<AreaID.ID>();

			foreach(AreaID.ID id in areaDic_.Keys)
			{
				list.Add(id);
			}

			return list;
		}

		// ステージIDのリストを返す
		public List<StageID.ID> GetAllStageID()
		{
			List<StageID.ID> list = new List<StageID.ID>();

			foreach(StageID.ID id in stageDic_.Keys)
			{
				list.Add(id);
			}

			return list;
		}

		// クエストIDのリストを返す
		public List<QuestID.ID> GetAllQuestID()
		{
			List<QuestID.ID> list = new List<QuestID.ID>();

			foreach(QuestID.ID id in questDic_.Keys)
			{
				list.Add(id);
			}

			return list;
		}

		// 画面位置のgetter・setter
		public float dragPosition {
			get { return dragPosition_; }
			set { dragPosition_ = value; }
		}

		// 選んでるエリアのIDのgetter・setter
		public AreaID.ID selectedAreaID {
			get { return selectedAreaID_; }
			set { selectedAreaID_ = value; }
		}

		// 選んでるステージのIDのgetter・setter
		public StageID.ID selectedStageID {
			get { return selectedStageID_; }
			set { selectedStageID_ = value; }
		}

		public QuestID.ID selectedQuestID {
			get { return selectedQuestID_; }
			set { selectedQuestID_ = value; }
		}

		/// <summary>
		/// クエストを開始する
		/// </summary>
		/// <param name="_deckNo">デッキ番号</param>
		/// <param name="_deck">デッキ</param>
		public void StartBattle(int _deckNo, DeckWork _deck, QuestID.ID _questID, StageID.ID _stageID)
		{
			// Both selections must be stored first: the overload below sends selectedStageID, and
			// QuestStartCallback starts the battle with selectedQuestID.
			selectedQuestID_ = _questID;
			selectedStageID_ = _stageID;
			StartBattle(_deckNo, _deck);
		}
		/// <summary>
		/// クエストを開始する
		/// </summary>
		/// <param name="_deckNo">デッキ番号</param>
		/// <param name="_deck">デッキ</param>
		public void StartBattle(int _deckNo, DeckWork _deck)
		{
			// Cleared here so waiters see the request as pending until QuestStartCallback sets it
			// back.
			isFinished_ = false;
			execData.SetDeckNo(_deckNo);
			execData.SetDeckData(_deck);
			// Called before the request is sent. EndBattle_ later compares current bonus ownership
			// with execData.orgBonusFlg to decide which bonuses animate.
			execData.SetOrgBonusFlg();
			PhantomDataConverter phantomData = null;
			// Without a friend the request carries null instead of the friend leader's phantom
			// data.
			if( ! execData.friend.isNull)
			{
				phantomData = execData.friendLeader.ToRecvParam() as PhantomDataConverter;
			}
			NetworkManager.Request_QuestStart(_deckNo, selectedStageID.ToString(), phantomData, QuestStartCallback);
		}

		private void QuestStartCallback(BaseReceiver _receiver)
		{
			// Stores the start response before Work.battle.SetQuest runs and before onFinished
			// fires, so listeners can read questStartData.
			Work.quest.execData.questStartData = ReceivedDataManager.Convert(_receiver);
			Work.battle.SetQuest(selectedQuestID, 0);
			isFinished_ = true;
			EventDelegate.Execute(onFinished);
		}

		/// <summary>
		/// ステップ終了時の処理
		/// </summary>
		/// <param name="_isStepClear">ステップが終わればクリアかどうかをボスデータで判断していたが、
		/// 　　              経験値クエストなどは全滅じゃなきゃ終わらないように出来ないので、
		/// 　　                              true = ステップクリア、false = クエスト失敗</param>
		public void EndStep(bool _isStepClear)
		{
			// execStep counts cleared steps. The battle ends either on a failure or once
			// execData.IsClear returns true after the increment.
			if(_isStepClear)
				execData.execStep++;

			if( ! _isStepClear || execData.IsClear())
			{
				EndBattle(_isStepClear);
			}
		}
		
		private void EndBattle(bool _isStepClear)
		{
			// Registered as one-shot before the request is sent. It is therefore already in
			// onFinished when QuestEndCallback executes the list, runs after questEndData is
			// stored, and is dropped after one run.
			EventDelegate.Add(onFinished, () => EndBattle_(_isStepClear), true);
			QuestEndRequest(_isStepClear);
		}

		private void EndBattle_(bool _isStepClear)
		{
			// Rewards are rebuilt from questEndData: the server's getItemList becomes the step 0
			// reward and rewardItemList the clear reward.
			execData.InitRewards();

			execData.SetStepReward(0, execData.questEndData.getItemList);

			execData.SetClearReward(execData.questEndData.rewardItemList);

			// ステージクリアしたか？
			if(_isStepClear)
			{
				StageWork stageWork = Work.quest.GetStageWork(execData.selectStageID);

				bool isAnim = false;
				for(int i = 0; i < stageWork.bonusList.Count; ++i)
				{
					// A bonus animates only when it is owned now and its type's entry in
					// orgBonusFlg is false. Owned T,T,F with original flags T,F,F gives animations
					// F,T,F.
					bool get = stageWork.bonusList[i].IsMine() && ! execData.orgBonusFlg[stageWork.bonusList[i].bonusType];
					stageWork.bonusList[i].SetAnimFlg(get);
					if(get)
					{
						isAnim = true;
					}
				}
				if(isAnim)
				{
					// Checked only when some bonus animates. The complete animation is set only
					// when every bonus is owned, so owned T,T,F gives false.
					bool isComplete = true;
					foreach(var work in stageWork.bonusList)
					{
						isComplete &= work.IsMine();
					}
					
					stageWork.SetCompleteAnim(isComplete);
				}

				// 初めてクリアしたステージだったら
				if(stageClearCount_.ContainsKey(execData.selectStageID) && stageClearCount_[execData.selectStageID] == 1)
				{
					// ボスステージならフレンドにボスステージクリアを通知
					if(selectedStage.stageType == StageType.ID.TYPE_MAIN)
					{
						string stageID = selectedStageID_.ToString();
						// Collects the game IDs of the friends Work.friendList returns for the
						// selected stage. An empty list is still sent.
						List<string> gameIDList = new List<string>();
						List<FriendWork> friendList = Work.friendList.GetFriends(selectedStageID_);
						foreach(var work in friendList)
						{
							gameIDList.Add(work.gameID);
						}
						NetworkManager.Request_NoticeAhead(stageID, gameIDList);
					}

					// 次のエリアがあればそのエリアと最初のステージをOPEN_NOWにする
					AreaID.ID nextAreaID = stageWork.nextAreaID;
					// AREA_ID_NULL is the stage data's value for "no next area". Any other value
					// means this stage leads into a new area.
					if(nextAreaID != AreaID.ID.AREA_ID_NULL)
					{
						AreaWork nextAreaWork = Work.quest.GetAreaWork(nextAreaID);
						nextAreaWork.areaState = AreaWork.STATE.OPEN_NOW;
						// Takes the first main stage of the next area, and promotes it to OPEN_NOW
						// only if IsOpen already holds for it.
						stageWork = Work.quest.GetAllMainStageWork(nextAreaWork.areaID)[0];
						if(stageWork.IsOpen())
							stageWork.stageState = StageWork.STATE.OPEN_NOW;
					}
					else
					{
						// Within the same area the next stage is the following enum value. A value
						// with no stage record yields a new StageWork that is not stored.
						stageWork = Work.quest.GetStageWork(execData.selectStageID + 1);
						if(stageWork.IsOpen())
							stageWork.stageState = StageWork.STATE.OPEN_NOW;
					}
				}
			}
		}

		/// <summary>
		/// クエスト完了のリクエストを投げる
		/// </summary>
		public void QuestEndRequest(bool _isStepClear)
		{
			// SetMyRank runs before serialization. The request needs questStartData.innerID, so
			// QuestStartCallback must have completed first.
			execData.SetMyRank();
			// Defaults to a clear and switches to RESULT_FAILED only when the step was not
			// cleared.
			NetworkManager.QuestResult result = NetworkManager.QuestResult.RESULT_CLEAR;

			// ステージクリアしたか？
			if(! _isStepClear)
			{
				result = NetworkManager.QuestResult.RESULT_FAILED;
			}

			isFinished_ = false;
			NetworkManager.Request_QuestEnd(execData.questStartData.innerID, result, SerializeGetStepReward(), QuestEndCallback);
		}
		private void QuestEndCallback(BaseReceiver _receiver)
		{
			execData.questEndData = ReceivedDataManager.Convert(_receiver);

			// While the opening scenario flag is unset, the full user flag list is sent with no
			// callback, and this method does not wait for it.
			if( ! Work.flag.GetFlag(UserFlagID.ID.USER_FLAG_SCENARIO_OPENING))
			{
				NetworkManager.Request_UpdateFlag(Work.flag.GetUserFlagList(), null);
			}

			isFinished_ = true;

			EventDelegate.Execute(onFinished);
		}

		// ステップリワードCoreと一緒に送信する何かをシリアライズ
		private string SerializeGetStepReward()
		{
			int core = execData.GetRewardCore(QuestData.REWARD_TYPE.STEP);
			int exp  = execData.GetRewardCardExp(QuestData.REWARD_TYPE.STEP);
			List<ItemData> rewards = execData.GetRewardCard(QuestData.REWARD_TYPE.STEP);
			// Card and item step rewards are merged into one list after the core and card
			// experience totals are read.
			rewards.AddRange(execData.GetRewardItem(QuestData.REWARD_TYPE.STEP));

			// ステップリワードの内容を送って何が得られるかサーバー側で判断する
			// core：         コア
			// cardExp：      カードに入る経験値
			// rewards：       アイテム ハンターカードID、材料、ファントムなど得られるアイテムのID、カテゴリ、個数のリスト
			// pcDeadCount：  誰が何回死んだかを__CC-xxxxx__形式で送る
			// evaluateData： 評価に使うポイントを、所持補正付きで送る

			Dictionary<string, object> data = new Dictionary<string, object>();
			                                                                                             
			List<object> jsondataList = new List<object>();
			foreach(ItemData reward in rewards)
			{
				Dictionary<string, object> jsonData = new Dictionary<string, object>();
				// Each reward becomes an object with itemID, cate, num and param. MiniJSON writes
				// the dictionaries as JSON objects and the lists as arrays.
				jsonData.Add("itemID", reward.idName.ToString());
				jsonData.Add("cate", reward.cate.ToString());
				jsonData.Add("num", reward.num);
				jsonData.Add("param", reward.extendedData);
				jsondataList.Add(jsonData);
			}

			data.Add("core", core);
			data.Add("cardExp", exp);
			data.Add("rewards", jsondataList);

			data.Add("pcDeadCount", execData.phantomDeadCount);

			Dictionary<string, object> evaluateJSON = new Dictionary<string, object>();
			// The evaluation block pairs a fixed version tag with the total that Evaluate returns
			// for the selected stage's evalParamList.
			evaluateJSON.Add("version", "VER_1");
			evaluateJSON.Add("totalPoint", execData.Evaluate(selectedStage.evalParamList));
			data.Add("evaluateData", evaluateJSON);

			data.Add("questLog", execData.logConverter.GetJSON());

			return MiniJSON.Json.Serialize(data);
		}
		
		// クエストクリア記録のgetter
		public int GetClearCount(StageID.ID _stageID)
		{
			if(stageClearCount_.ContainsKey(_stageID))
				return stageClearCount_[_stageID];

			// A missing stage gets a 0 entry as a side effect, so later calls and first-clear
			// checks see it.
			stageClearCount_.Add(_stageID, 0);
			return stageClearCount_[_stageID];
		}

		// ゲスト用リストのgetter・setter
		public List<FriendWork> guestList {
			get { return guestList_; }
			set { guestList_ = value; }
		}

		public List<FriendWork> questHelperList {
			get { return questHelperListt_; }
			set { questHelperListt_ = value; }
		}
	}





	/// <summary>
	/// クエストのボーナスの情報を持つ（１つのボーナス）
	/// </summary>
	public class QuestBonusWork
	{
		private bool			getFlg_ = false;						// ボーナスを持っているか
		private bool			animFlg_ = false;						// ボーナス達成アニメーションを再生するか

		private string			bonusName_ = string.Empty;			// ボーナス名
		private string			bonusExplanation_ = string.Empty;	// ボーナス説明文
		
		private QuestBonusType.ID	bonusType_ = QuestBonusType.ID.QUEST_BONUS_TYPE_NULL;	// ボーナスの種類
		private ItemData				rewardItemData_   = null;											// ボーナス条件を満たしたときの報酬

		/// <summary>
		/// コンストラクタ
		/// 初期化
		/// </summary>
		public QuestBonusWork()
		{
			getFlg_				= false;
			animFlg_			= false;

			bonusName_			= string.Empty;
			bonusExplanation_	= string.Empty;

			bonusType_			= QuestBonusType.ID.QUEST_BONUS_TYPE_NULL;

			rewardItemData_	= null;
		}
		/// <summary>
		/// 初期化処理
		/// </summary>
		/// <param name="_type">クエストボーナスの種類</param>
		/// <param name="_name">クエストボーナス名</param>
		/// <param name="_exp">クエストボーナス説明文</param>
		/// <param name="_reward">クエストボーナス達成時の報酬</param>
		public void Init(QuestBonusType.ID _type, string _name, string _exp, bool _getFlg, ItemData _reward)
		{
			// Unlike the constructor, this leaves animFlg_ alone, so a pending animation survives
			// reinitialization.
			getFlg_				= _getFlg;

			bonusType_			= _type;

			bonusName_			= _name;
			bonusExplanation_	= _exp;

			rewardItemData_	= _reward;
		}

		// ボーナスを所持しているかのフラグ
		public void SetGetFlg(bool _flg)
		{
			getFlg_ = _flg;
		}

		// ボーナス達成アニメーション再生フラグ
		public void SetAnimFlg(bool _flg)
		{
			animFlg_ = _flg;
		}

		// ボーナス達成アニメーション再生終了フラグ
		public void SetAnimEndFlg()
		{
			animFlg_ = false;
		}

		// ボーナスを持っているかどうか true:持っている false:持ってない
		public bool IsMine()
		{
			return getFlg_;
		}

		public bool IsAnimPlay()
		{
			return animFlg_;
		}


		// ボーナスの名前のgetter
		public string bonusName {
			get { return bonusName_; }
		}

		// ボーナスの説明のgetter
		public string bonusExplanation {
			get { return bonusExplanation_; }
		}

		// ボーナスの種類
		public QuestBonusType.ID bonusType {
			get { return bonusType_; }
		}

		// ボーナス満たした時の報酬
		public ItemData rewardData {
			get { return rewardItemData_; }
		}

		public bool IsNull()
		{
			// A bonus counts as empty while its type is QUEST_BONUS_TYPE_NULL, as it is after the
			// constructor.
			return bonusType_ == QuestBonusType.ID.QUEST_BONUS_TYPE_NULL;
		}
	}

	/// <summary>
	/// Holds the result-screen data: rank experience, quest rewards, deck cards, a bonus text, and
	/// phantoms and items. Each list is a converted copy made by SetResult.
	/// </summary>
	public class QuestResultWork
	{
		//クエストクリア時に獲得したハンター経験値
		private int rankExp_;

		//クエストクリア時に獲得する報酬
		private List<CardWork_Base> questRewards_;

		//クエストに出港したデッキのカード情報
		private List<CardWork_Base> deckCards_;

		private List<CardWork_Base> phantomsAndItems_;

		/// <summary>
		/// Fills the result with fixed values through SetResult, including hard-coded item and card
		/// IDs.
		/// </summary>
		public void Init()
		{
			// 量産用サンプル
			int rankExp = 365;
			List<CardWork_Base> questRewards = new List<CardWork_Base>()
			{
				new ItemWork("ITEM_ID_100008_00"),   //0
				new ItemWork("ITEM_ID_100008_00"),   //0
				new ItemWork("ITEM_ID_100008_00"),   //0
				new CardWork("CARD_ID_10000051_2000", -1, 1, 0),//1 
				new CardWork("CARD_ID_10000011_1000", -1, 1, 0),//1
				new CardWork("CARD_ID_10000012_1000", -1, 1, 0),//1
				new CardWork("CARD_ID_10000013_1000", -1, 1, 0),//1
				new CardWork("CARD_ID_10000015_1000", -1, 1, 0)//1
			}; 
			List<CardWork_Base> deckCards = new List<CardWork_Base>()
			{
				new CardWork("CARD_ID_10000051_2000", -1, 1, 0),//1
				new CardWork("CARD_ID_10000011_1000", -1, 1, 0),//1
				new CardWork("CARD_ID_10000012_1000", -1, 1, 0),//1 
				new CardWork("CARD_ID_10000013_1000", -1, 1, 0),//1
				new CardWork("CARD_ID_10000015_1000", -1, 1, 0)//1
			};
			string clearBonusText = "経験値クエストクリアボーナス×1.2";
			List<CardWork_Base> phantomsAndItems = new List<CardWork_Base>()
			{
				new CardWork("CARD_ID_10000051_2000", -1, 1, 0),//1
				new CardWork("CARD_ID_10000011_1000", -1, 1, 0),//1
				new ItemWork("ITEM_ID_100101_00"),   //0
				new CardWork("CARD_ID_10000012_1000", -1, 1, 0),//1 
				new CardWork("CARD_ID_10000013_1000", -1, 1, 0),//1
				new ItemWork("ITEM_ID_100201_00"),   //0
				new CardWork("CARD_ID_10000015_1000", -1, 1, 0),//1
				new ItemWork("ITEM_ID_100301_00"),   //0
			};

			SetResult (rankExp, questRewards, deckCards, clearBonusText, phantomsAndItems);
		}

		public void SetResult(int _rankExp, List<CardWork_Base> _questRewards, List<CardWork_Base> _deckCards, string _clearBonusText, List<CardWork_Base> _phantomsAndItems)
		{
			rankExp = _rankExp;
			// ConvertAll gives new lists holding each element's Clone result, so adding or
			// removing entries in the caller's lists does not affect these. A null argument
			// throws.
			questRewards_ = _questRewards.ConvertAll( work => work.Clone() );
			deckCards_ = _deckCards.ConvertAll( work => work.Clone() );
			clearBonusText = _clearBonusText;
			phantomsAndItems_ = _phantomsAndItems.ConvertAll( work => work.Clone() );
		}

		public int rankExp
		{
			get
			{
				return rankExp_;
			}
			private set
			{
				// Negative values are ignored and the previous value is kept, so SetResult(-5, …)
				// on a new instance leaves rankExp at 0.
				if (value < 0)
				{
					// ランク経験値は負数になり得ないと思います
					return;
				}
				rankExp_ = value;
			}
		}

		/// <summary>
		/// Exposed as IEnumerable, so callers cannot add entries without a cast. The value stays
		/// null until SetResult runs.
		/// </summary>
		public IEnumerable<CardWork_Base> questRewards
		{
			get
			{
				return questRewards_;
			}
		}

		public IEnumerable<CardWork_Base> deckCards
		{
			get
			{
				return deckCards_;
			}
		}
		public string clearBonusText
		{
			get;
			private set;
		}
		public IEnumerable<CardWork_Base> phantomsAndItems
		{
			get
			{
				return phantomsAndItems_;
			}
		}

	}


	/****************************************************
		QuestWorkクラス
		クエスト一つ分のデータ(ステップ、入場料)
	*****************************************************/
	public class QuestWork
	{
		/// <summary>
		/// Init runs here, so even the default record GetQuestWork returns for an unknown ID has
		/// non-null lists and a QUEST_ID_NULL id.
		/// </summary>
		public QuestWork()
		{
			Init();
		}

		/// <summary>
		/// An unset quest: QUEST_ID_NULL, no steps, no fee.
		/// </summary>
		public void Init()
		{
			questID				= QuestID.ID.QUEST_ID_NULL;
			iconID				= QuestIconID.ID.TYPE_NULL;
			bgID				= string.Empty;
			stepList			= new List<QuestStepParamData>();
			admissionItem		= new ItemData();
			rewardDropIDList	= new List<string>();
			infoList			= new List<ItemData>();
		}

		public void SetQuest(QuestID.ID _questID)
		{
			// A quest the data lacks leaves this quest as it was.
			QuestParamData param = QuestDataManager.GetQuestData(_questID);
			if (param == null)
			{
				return;
			}
			// Init runs only after the lookup succeeds, so old step entries are cleared before the
			// new ones are added.
			Init();

			questID				= param.questID;
			iconID				= param.iconID;
			bgID				= param.bgID;
			admissionItem		= param.admissionItemData;
			rewardDropIDList	= param.rewardDropIDList;
			infoList			= param.infoList;

			// Steps in table order; QuestData indexes this list with execStep.
			foreach (string stepID in param.stepIDList)
			{
				QuestStepParamData step = QuestDataManager.GetStepData(stepID);
				// Steps missing from the data are skipped, so stepCount can be smaller than the
				// length of param.stepIDList.
				if (step != null)
					stepList.Add(step);
			}
		}

		public QuestID.ID questID					{ get; private set; }
		public QuestIconID.ID iconID				{ get; private set; }	// マップの属性アイコン
		public string bgID							{ get; private set; }	// 演出背景ID
		public List<QuestStepParamData> stepList	{ get; private set; }
		public ItemData admissionItem				{ get; private set; }	// 入場に使うアイテム(スタミナ)
		public List<string> rewardDropIDList		{ get; private set; }
		public List<ItemData> infoList				{ get; private set; }	// 入手できるかもしれないカード

		public int stepCount		{ get { return stepList.Count;		} }
		/// <summary>
		/// Reads num from admissionItem, the item the quest data names as its entry cost.
		/// </summary>
		public int admissionFee		{ get { return admissionItem.num;	} }
	}
}
