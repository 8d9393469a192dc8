/*
 * Wraps the static AchievementSequence as a scene: Init creates it and Destroy tears it down.
 * Update turns an end request into blocked input plus Close, then reports the scene finished once
 * the sequence flags its end.
 */
using UnityEngine;
using SolviVik;
//-----------------------------------------------------------------------------
namespace Sollanex
{
    public class AchievementScene : SceneBase
    {
        public AchievementScene()
        {
			ApplicationLoadLevelAsync( SceneName.Achievement, false );
        }
		
		public override void Destroy()
		{
			AchievementSequence.Destroy();
		}
		
		public override void Init()
		{
			AchievementSequence.Create();
		}
		
		public override bool Update()
		{
			//リクエストエンド
			if( this.isReqEnd_ == true )
			{
				AchievementSequence.eventInvalidPanel.EventBlock( UIDepth.PANEL.UI + 1 );	// イベント送信を禁止
				AchievementSequence.Close();
				isReqEnd_  = false;
			}

			// シーン終了
			if( AchievementSequence.isSceneEnd == true )
			{
				isEnd_ = true;
			}

			AchievementSequence.Update();
            return( this.isEnd );
        }
	}
}
