/*
 * Wraps the quest level around QuestSequence. Loading starts in OpenScene rather than the
 * constructor, and each area's background ID is listed for preloading.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Sollanex
{
	public class QuestScene : SceneBase
	{
		public QuestScene()
			: base()
		{
			isAutoLoadingDestoryUI_ = false;
		}

		public override void Destroy()
		{
			QuestSequence.Destroy();
		}

		public override void OpenScene()
		{
			ApplicationLoadLevelAsync(SceneName.Quest, false);
		}

		public override void Init()
		{
			QuestSequence.Create();
		}
		public override string[] GetPreloadUrl()
		{
			List<string> url = new List<string>();
			foreach(AreaID.ID areaID in Work.quest.GetAllAreaID()){
				// Areas with AREA_ID_NULL are skipped and duplicates are kept: for IDs {NULL, A,
				// B} the result holds two entries, and with no areas it is empty.
				if(areaID == AreaID.ID.AREA_ID_NULL) continue;
				AreaWork work = Work.quest.GetAreaWork(areaID);
				url.Add(work.bgID);
			}

			return url.ToArray();
		}

		public override bool Update()
		{
			if (isReqEnd_)
			{
				// 画面操作を無効にしてシーンを終了
				QuestSequence.eventInvalidPanel.EventBlock(UIDepth.PANEL.UI + 1);
				QuestSequence.Close();
				isReqEnd_ = false;
			}

			if(QuestSequence.isSceneEnd) {
				isEnd_ = true;
			}

			QuestSequence.Update();

			return isEnd;
		}
	}
}
