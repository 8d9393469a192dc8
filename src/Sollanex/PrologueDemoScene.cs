/*
 * Ties the prologue demo level to its sub-scene manager: the constructor starts the async load, an
 * end request closes the manager once, and Update returns true after that close completes.
 */
using UnityEngine;


namespace Sollanex
{
	public class PrologueDemoScene : SceneBase
	{
		public PrologueDemoScene()
			: base()
		{
			ApplicationLoadLevelAsync(SceneName.PrologueDemo);
		}

		public override void Destroy()
		{
			PrologueDemoSubSceneManager.Destroy();
		}

		public override void Init()
		{
			PrologueDemoSubSceneManager.Create();
		}

		public override bool Update()
		{
			if (isReqEnd_)
			{
				PrologueDemoSubSceneManager.Close();
				isReqEnd_ = false;
			}

			if(PrologueDemoSubSceneManager.isSceneEnd) {
				isEnd_ = true;
			}

			PrologueDemoSubSceneManager.Update();

			return isEnd;
		}
	}
}
