/*
 * Card-edit scene. The constructor loads its level and creates the sub-scene manager, Init starts
 * the TOP sub-scene before setting up the scenario, and each Update drives the scenario and then
 * the sub-scenes.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
    public class CardEditScene : SceneBase
    {
		private bool	isReqEndSub_;

        public CardEditScene()
        {
			//画面をロードする
			ApplicationLoadLevelAsync( SceneName.CardEdit, false );

			CardEditSubSceneManager.Create();
			isReqEndSub_	= false;
        }
		
		public override void Destroy()
		{
			CardEditSubSceneManager.Destroy();
		}

		public override void Init()
		{
			CardEditSubSceneManager.CreateStartSubScene();		// 先に行う

			scenario_ = new ScenarioCardEdit();
		}
		
		public override bool Update()
        {
			//リクエストエンド
			if( this.isReqEnd_ == true )
			{
				// Ending takes two phases. First the NULL sub-scene is requested so the current
				// one closes; isEnd_ is set only after the manager reports NULL as current.
				if( isReqEndSub_ == false )
				{
					CardEditSubSceneManager.ReqNextSubScene( CardEditSubSceneManager.SUB_SCENE.NULL );		//サブシーンを最後に
					isReqEndSub_ = true;
				}
				else if( CardEditSubSceneManager.IsNowSub( CardEditSubSceneManager.SUB_SCENE.NULL ) == true )	// 最後のサブシーンの終了
				{
	                isEnd_ = true;
				}
			}
			
			if( scenario != null ) { scenario.Update(); }
			
			CardEditSubSceneManager.Update();
            return( this.isEnd );
        }
    }
}
