/*
 * Loads the Friend scene asynchronously and drives FriendSubSceneManager, which it creates in Init
 * and destroys in Destroy.
 */
using UnityEngine;


namespace Sollanex
{
	public class FriendScene : SceneBase
	{
		public FriendScene()
		{
			ApplicationLoadLevelAsync( SceneName.Friend, false );
		}
		
		public override void Destroy()
		{
			FriendSubSceneManager.Destroy();
		}
		
		
		public override void Init()
		{
			FriendSubSceneManager.Create();
		}
		
		public override bool Update()
		{
			if( isReqEnd_ )
			{
				// Input is blocked and the current friend UI closed once; clearing isReqEnd_ keeps
				// both calls from repeating, and the scene ends when the manager reports
				// isSceneEnd.
				FriendSubSceneManager.eEnablePanel.EventBlock( UIDepth.PANEL.UI + 1 );
				FriendSubSceneManager.Close();
				isReqEnd_ = false;
			}
			if( FriendSubSceneManager.isSceneEnd )
			{
				isEnd_ = true;
			}
			FriendSubSceneManager.Update();
			return isEnd;
		}
	}
}
