/*
 * Ties the quest result level to its sub-scene manager. On an end request, it first raises the
 * manager's invalid panel above the UI depth so no input lands while the result screen closes.
 */
using UnityEngine;


namespace Sollanex
{
	public class QuestResultScene : SceneBase
	{
		public QuestResultScene()
			: base()
		{
			ApplicationLoadLevelAsync(SceneName.QuestResult);
		}

		public override void Destroy()
		{
			QuestResultSubSceneManager.Destroy();
		}

		public override void Init()
		{
			QuestResultSubSceneManager.Create();
		}

		public override bool Update()
		{
			if (isReqEnd_)
			{
				// 画面操作を無効にしてシーンを終了
				QuestResultSubSceneManager.eInvalidPanel.EventBlock(UIDepth.PANEL.UI + 1);
				QuestResultSubSceneManager.Close();
				isReqEnd_ = false;
			}

			if(QuestResultSubSceneManager.isSceneEnd) {
				isEnd_ = true;
			}

			QuestResultSubSceneManager.Update();

			return isEnd;
		}
	}
}
