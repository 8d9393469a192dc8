/*
 * Loads the Home scene asynchronously when opened and drives HomeSubSceneManager, created in Init
 * and destroyed in Destroy, plus an optional scenario.
 */
using UnityEngine;


namespace Sollanex
{
	public class HomeScene : SceneBase
	{
		public HomeScene()
		{
			isAutoLoadingDestoryUI_ = false;
		}
		
		public override void Destroy(){
			HomeSubSceneManager.Destroy();
		}
		
		public override void OpenScene()
		{
			ApplicationLoadLevelAsync( SceneName.Home, false );
		}
		
		public override void Init(){
			HomeSubSceneManager.Create();
		}
		
		
		public override bool Update()
		{
			// Input is blocked and the sub-scenes closed once per request, and the scene ends when
			// the manager reports isSceneEnd.
			if( isReqEnd_ )
			{
				HomeSubSceneManager.eInvalidPanel.EventBlock( UIDepth.PANEL.UI + 1 );
				HomeSubSceneManager.Close();
				isReqEnd_ = false;
			}
			if( HomeSubSceneManager.isSceneEnd )
			{
				isEnd_ = true;
			}
			
			// A scenario exists only after CreateScenario has been called; until then this step is
			// skipped.
			if( scenario != null ) scenario.Update();
			
			HomeSubSceneManager.Update();
			return isEnd;
		}
		
		public void CreateScenario(){
			scenario_ = new ScenarioHome();
		}
	}
}
