/*
 * Ties the opening demo level to its sub-scene manager: the constructor starts loading the level,
 * an end request closes the manager once, and Update reports completion after that close finishes.
 */
using UnityEngine;


namespace Sollanex
{
	public class OpeningDemoScene : SceneBase
	{
		public OpeningDemoScene()
			: base()
		{
			ApplicationLoadLevelAsync(SceneName.OpeningDemo);
		}

		public override void Destroy()
		{
			OpeningDemoSubSceneManager.Destroy();
		}

		public override void Init()
		{
			OpeningDemoSubSceneManager.Create();
		}

		public override bool Update()
		{
			if (isReqEnd_)
			{
				OpeningDemoSubSceneManager.Close();
				isReqEnd_ = false;
			}

			if(OpeningDemoSubSceneManager.isSceneEnd) {
				isEnd_ = true;
			}

			OpeningDemoSubSceneManager.Update();

			return isEnd;
		}
	}
}
