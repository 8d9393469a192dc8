/*
 * Singleton, not a MonoBehaviour, that owns the scene layer; GameMain creates it in InitGame2 and
 * ticks it through the static Update. Its first Update creates SceneManager and the start scene,
 * then switches to RUN. In RUN each frame applies stamina auto-recovery and then updates
 * SceneManager. Destroy leaves teardown of the scenes to SceneManager.
 */
using UnityEngine;
using SolviVik;


namespace Sollanex {
//****************************************************************

	public class GameRootManager {
//============================================================

		private enum STEP {
			NOP							= 0,
			INIT,
			RUN,
		}

		private Step					step_		= new Step( (int)STEP.INIT );

//============================================================

		private GameRootManager() {
			// Storing this here makes later Create calls return the existing instance.
			instance_ = this;
		}

		static private GameRootManager instance_ = null;
		
		static public GameRootManager Create() {
			return instance ?? (
				new GameRootManager()
			);
		}

		static public void Destroy() {
			if( null == instance ) {
				return;
			}

			instance.Destroy_();
		}

		private void Destroy_() {
			// 子破棄はSceneManagerに任せる
			SceneManager.Destroy();
		}


		/// <summary>
		/// Stays false until the first Update has created the start scene.
		/// </summary>
		static public bool isRun { get { return null != instance ? instance.step_.IsStep( (int)STEP.RUN ) : false; } }
		

		static public void Update() {
			if( null == instance ) {
				return;
			}

			instance.Update_();
		}

		private void Update_() {
			switch( (STEP)step_.step ) {
			case STEP.INIT:			UpdateInit();		break;
			case STEP.RUN:			UpdateRun();		break;
			}
		}
		

		static private GameRootManager instance {
			get { return instance_; }
		}

		private void UpdateInit() {
			SceneManager.Create();
			SceneManager.CreateStartScene();
			
			step_.step = (int)STEP.RUN;
		}

		
		private void UpdateRun() {
			Work.stamina.AutoRecovery();
			SceneManager.Update();
		}
	}
}
