// エリアの処理

using System.Collections.Generic;
using System.Linq;	// CAUTION: Requrire .NET Framework v3.0-
using Sollanex;

namespace Sollanex
{
	public class AreaWork
	{
		/// <summary>
		/// Comparisons in IsLock, IsUnlock and IsClear depend on this declaration order, so new
		/// states must keep NULL &lt; CLOSE group &lt; OPEN group &lt; CLEAR group.
		/// </summary>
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

		private AreaParamData areaParam;
		
		public AreaWork()
		{
			Init ();
		}

		public void Init()
		{
			areaParam = null;
			areaState = STATE.NULL;
			areaID = AreaID.ID.AREA_ID_NULL;
		}

		public void SetArea(AreaID.ID _areaID)
		{
			// When area data is not loaded yet, the previous area, state and parameters stay
			// unchanged.
			if (!AreaDataManager.IsComplete())
			{	// エリアデータがロードできていない
				return;
			}
			// Resetting first means the state goes back to NULL for the new area.
			Init ();

			areaID = _areaID;
			areaParam = AreaDataManager.GetAreaParam (areaID);
		}

		public bool IsNull()
		{
			return (areaID == AreaID.ID.AREA_ID_NULL);
		}

		public bool IsLock()
		{
			// NULL (0) also counts as locked.
			return (areaState <= STATE.CLOSE);	// CLOSE_NOW or CLOSE
		}

		public bool IsUnlock()
		{
			return (areaState > STATE.CLOSE);	// > CLOSE_NOW or CLOSE
		}

		public bool IsClear()
		{
			// True only for CLEAR_NOW or CLEAR.
			return (areaState > STATE.OPEN);	// > CLEAR_NOW or CLEAR
		}

		public int GetBonusCountInArea()
		{
			int bonusAreaCount = 0;
			// Sums the per-stage counts of every stage listed in the area parameters.
			foreach (StageID.ID stageID in stageIDList)
			{
				StageWork stageWork = Work.quest.GetStageWork( stageID );
				bonusAreaCount += stageWork.bonusCount;
			}
			return bonusAreaCount;
		}

		public int GetPlatinumMedalCountInArea()
		{
			int medalAreaCount = 0;
			foreach (StageID.ID stageID in stageIDList)
			{
				StageWork stageWork = Work.quest.GetStageWork( stageID );
				// A stage scores a platinum medal only when its clearBonusCount is exactly 4.
				if (stageWork.clearBonusCount == 4)
				{	// ステージ内のボーナス挑戦達成数がMAX
					medalAreaCount++;
				}
			}
			return medalAreaCount;
		}

		public STATE areaState { get; set; }
		public AreaID.ID areaID { get; private set; }

		/// <summary>
		/// These accessors read areaParam, so they need a SetArea call made after area data
		/// finished loading.
		/// </summary>
		public int areaNumber			{	get { return (areaParam.number);		}	}
		public string areaName			{	get { return (SolviVik.MsgManager.GetText( areaParam.name, MsgType.ID.MSG_TYPE_AREA ));	} }
		public string bgID				{	get { return (areaParam.bgID);			} }
		public AreaType.ID areaType		{	get { return (areaParam.type);			} }
		public List<StageID.ID> stageIDList
		{	
			get { return (areaParam.stageList);		}
		}

	}
}
