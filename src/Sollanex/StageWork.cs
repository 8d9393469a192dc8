// ステージの処理

using System.Collections.Generic;
using Sollanex;

namespace Sollanex
{
	/****************************************************
		StageWorkクラス
		ステージ一つ分の状態(ロック・オープン・クリア、ボーナス、評価)
	*****************************************************/
	public class StageWork
	{
		// Same states and order as AreaWork, so IsLock/IsOpen/IsClear compare the same way.
		public enum STATE
		{
			NULL = 0,

			CLOSE_NOW,
			CLOSE,

			OPEN_NOW,
			OPEN,

			CLEAR_NOW,
			CLEAR,
		};

		// 完了ボーナスの名前のメッセージID
		private const string MSG_ID_BONUS_COMPLETE = "MSG_ID_QUEST_BONUS_COMPLETE";

		private StageParamData			stageParam_;			// マスターデータ
		private List<QuestBonusWork>	bonusList_;				// クエストボーナス
		private List<EvaluateParamData>	evalParamList_;			// 評価パラメータ
		private ItemData				completeBonus_;			// ボーナス全獲得の報酬
		private bool					playCompleteAnim_;		// 全獲得アニメーションを再生するか

		public StageWork()
		{
			Init();
		}

		/// <summary>
		/// An unset stage: STAGE_ID_NULL, state NULL (locked), no bonuses.
		/// </summary>
		public void Init()
		{
			stageParam_			= new StageParamData();
			bonusList_			= new List<QuestBonusWork>();
			evalParamList_		= new List<EvaluateParamData>();
			completeBonus_		= new ItemData();
			playCompleteAnim_	= false;

			stageState			= STATE.NULL;
			maxEvalPoint		= 0;
		}

		public void SetStage(StageID.ID _stageID)
		{
			// Like AreaWork.SetArea: without loaded data, or for a stage the data lacks, the
			// stage stays as it was.
			if (!StageDataManager.IsComplete())
			{	// ステージデータがロードできていない
				return;
			}
			StageParamData param = StageDataManager.GetStageParam(_stageID);
			if (param == null)
			{
				return;
			}
			// Init resets stageState to NULL, so the caller sets the state after SetStage.
			Init();

			stageParam_ = param;

			foreach (QuestBonusParamData bonusParam in param.bonusList)
			{
				// The name stays a message ID; the explanation is the reward, "name xN".
				ItemData reward = bonusParam.rewardItem;
				string explanation = ItemManager.GetCardName(reward.cate, reward.idName) + " x" + reward.num.ToString();

				QuestBonusWork bonusWork = new QuestBonusWork();
				bonusWork.Init(bonusParam.bonusID, bonusParam.name, explanation, false, reward);
				bonusList_.Add(bonusWork);
			}

			// An evaluation ID the tables lack gives a null entry in the stage data; it is left out.
			foreach (EvaluateParamData evalParam in param.evalList)
			{
				if (evalParam != null)
					evalParamList_.Add(evalParam);
			}

			if (param.bonusCompleteRewardData != null)
				completeBonus_ = param.bonusCompleteRewardData;
		}

		public bool IsNull()
		{
			return (stageID == StageID.ID.STAGE_ID_NULL);
		}

		public bool IsLock()
		{
			return (stageState <= STATE.CLOSE);		// NULL, CLOSE_NOW or CLOSE
		}

		public bool IsUnlock()
		{
			return (stageState > STATE.CLOSE);		// OPEN_NOW and above
		}

		public bool IsOpen()
		{
			// A stage opened just now counts too, so GetStageWorkInPlayer finds it.
			return (stageState == STATE.OPEN_NOW || stageState == STATE.OPEN);
		}

		public bool IsClear()
		{
			return (stageState > STATE.OPEN);		// CLEAR_NOW or CLEAR
		}

		public STATE stageState { get; set; }

		// 保存されている最高評価ポイント
		public int maxEvalPoint { get; set; }

		/// <summary>
		/// Copies of the stage data. The name is resolved text; nextAreaID is AREA_ID_NULL unless
		/// the stage leads into another area.
		/// </summary>
		public StageID.ID stageID					{ get { return (stageParam_.stageID);			} }
		public StageType.ID stageType				{ get { return (stageParam_.stageType);			} }
		public string stageName						{ get { return (stageParam_.stageName);			} }
		public string stagePrefabName				{ get { return (stageParam_.stagePrefabName);	} }
		public string routePrefabName				{ get { return (stageParam_.routePrefabName);	} }
		public string nextRoutePrefabName			{ get { return (stageParam_.nextAreaRoutePrefabName ?? string.Empty); } }
		public StageIconType.ID stageIcon			{ get { return (stageParam_.stageIcon);			} }
		public StageIconType.ID afterStageIcon		{ get { return (stageParam_.afterStageIcon);	} }
		public StageRewardIconType.ID rewardIcon	{ get { return (stageParam_.rewardIcon);		} }
		public AreaID.ID nextAreaID					{ get { return (stageParam_.nextAreaID);		} }

		public List<EvaluateParamData> evalParamList	{ get { return (evalParamList_);	} }

		//-----------------------------------------------
		// クエスト
		//-----------------------------------------------
		/// <summary>
		/// The first quest row whose term holds, in table order. With none, an empty row
		/// (QUEST_ID_NULL), so callers can always read questID.
		/// </summary>
		public StageNoteParamData GetQualifiedNote()
		{
			foreach (StageNoteParamData note in stageParam_.paramList)
			{
				if (IsQualified(note))
					return note;
			}

			return new StageNoteParamData();
		}

		private bool IsQualified(StageNoteParamData _note)
		{
			// param3 names the stage the term looks at; without it the term looks at this stage.
			StageID.ID targetID = (_note.paramList.Count > 0) ? _note.targetStageID : stageID;

			switch (_note.termID)
			{
				case StageTermType.ID.TYPE_NOT_CLEAR:
					return !Work.quest.GetStageWork(targetID).IsClear();

				case StageTermType.ID.TYPE_CLEAR:
					return Work.quest.GetStageWork(targetID).IsClear();

				default:
					return true;
			}
		}

		//-----------------------------------------------
		// ステージ報酬
		//-----------------------------------------------
		/// <summary>
		/// True while the stage has a reward drop that is not yet earned; the map then shows the
		/// rewardIcon marker.
		/// </summary>
		public bool IsRewardPopup()
		{
			if (string.IsNullOrEmpty(stageParam_.rewardDropID) || rewardIcon == StageRewardIconType.ID.TYPE_NULL)
			{
				return false;
			}

			switch (stageParam_.rewardTerm)
			{
				case StageRewardTermType.ID.TYPE_BONUS_COMPLETE:
					return !IsComplete();

				case StageRewardTermType.ID.TYPE_CLEAR_COUNT:
				{
					int needCount = (stageParam_.rewardTermParamList.Count > 0) ? (int)(SolviVik.ImpOperator)stageParam_.rewardTermParamList[0] : 1;
					return Work.quest.GetClearCount(stageID) < needCount;
				}

				default:
					return !IsClear();
			}
		}

		//-----------------------------------------------
		// クエストボーナス
		//-----------------------------------------------
		public List<QuestBonusWork> bonusList	{ get { return (bonusList_);		} }
		public int bonusCount					{ get { return (bonusList_.Count);	} }

		public QuestBonusWork GetBonusData(int _idx)
		{
			return bonusList_[_idx];
		}

		/// <summary>
		/// A kind the stage does not have gives a new bonus that is not stored, so setting its
		/// flag has no effect.
		/// </summary>
		public QuestBonusWork GetBonusData(QuestBonusType.ID _type)
		{
			foreach (QuestBonusWork bonusWork in bonusList_)
			{
				if (bonusWork.bonusType == _type)
					return bonusWork;
			}

			return new QuestBonusWork();
		}

		public bool IsMine(int _idx)
		{
			return bonusList_[_idx].IsMine();
		}

		// ボーナスを全て獲得しているか(ボーナスのないステージはfalse)
		public bool IsComplete()
		{
			if (bonusList_.Count == 0)
				return false;

			foreach (QuestBonusWork bonusWork in bonusList_)
			{
				if (!bonusWork.IsMine())
					return false;
			}
			return true;
		}

		/// <summary>
		/// Owned bonuses plus one when all are owned: 3 bonuses all owned give 4.
		/// </summary>
		public int clearBonusCount
		{
			get
			{
				int count = 0;
				foreach (QuestBonusWork bonusWork in bonusList_)
				{
					if (bonusWork.IsMine())
						count++;
				}
				if (IsComplete())
					count++;
				return count;
			}
		}

		// ボーナス全獲得の報酬
		public ItemData completeBonus	{ get { return (completeBonus_);	} }

		public string completeBonusName
		{
			get { return SolviVik.MsgManager.GetText(MSG_ID_BONUS_COMPLETE, MsgType.ID.MSG_TYPE_QUEST); }
		}

		public string completeBonusExplanation
		{
			get { return ItemManager.GetCardName(completeBonus_.cate, completeBonus_.idName) + " x" + completeBonus_.num.ToString(); }
		}

		// 全獲得アニメーション
		public bool playCompleteAnim	{ get { return (playCompleteAnim_);	} }

		public void SetCompleteAnim(bool _flg)
		{
			playCompleteAnim_ = _flg;
		}
	}
}
