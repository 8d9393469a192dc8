/*
 * Runs app startup as a per-frame state machine. Update dispatches on step_ through INIT, LOGIN,
 * LOADING, INIT2, USERDATA and RUN, and each handler advances subStep or step once its condition
 * holds. OnInitialize fixes the total number of startup units in maxStartupProgress_. The handlers
 * add finished units to numStartupProgress_, while nowStartupProgress_ holds the partial count of
 * the current frame, and the static properties combine these into a 0..1 ratio. Login and the full
 * user-data request advance only from their success callbacks, and once RUN is reached each frame
 * is forwarded to GameRootManager.Update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

using SolviVik;


namespace Sollanex {

//****************************************************************

	
	public class GameMain : SingletonMonoBehaviour<GameMain> {
		/// <summary>
		/// Units finished in stages that have completed; only ever increased during startup.
		/// </summary>
		private int numStartupProgress_;
		/// <summary>
		/// Units found complete during this frame's polling; Update resets it to 0 at the start of
		/// every frame, so it never accumulates across frames.
		/// </summary>
		private int nowStartupProgress_;
		/// <summary>
		/// Total unit count set once in OnInitialize; the denominator of startupProgress.
		/// </summary>
		private int maxStartupProgress_;

		private	Step					step_		= new Step( (int)STEP.NOP );
		private	List<MonoBehaviourPjBase>	listDataManager_	= new List<MonoBehaviourPjBase>();

		/// <summary>
		/// Added by name in LOADING substep 0; each is cast to MonoBehaviourPjBase and polled
		/// through isComplete.
		/// </summary>
		static private readonly ReadOnlyCollection<string> LOADING_COMPONENT_1 = Array.AsReadOnly( new string[] {
			"MsgManager",
		} );
		
		/// <summary>
		/// Added by name in LOADING substep 2 but not kept; their completion is read by reflection
		/// from a static IsComplete method.
		/// </summary>
		static private readonly ReadOnlyCollection<string> LOADING_COMPONENT_2 = Array.AsReadOnly( new string[] {
			"EnemyManager",
			"DropDataManager",
			"EffectDataManager",
			"GameDataManager",
			"HomeDataManager",
			"AreaDataManager",
			"StageDataManager",
			"QuestDataManager",
		} );

		/// <summary>
		/// Added by name in LOADING substep 2 and kept in listDataManager_ so their isComplete can
		/// be polled.
		/// </summary>
		static private readonly ReadOnlyCollection<string> LOADING_COMPONENT_2_2 = Array.AsReadOnly( new string[] {
			"ActivityDataManager",
			"BattleDataManager",
			"BgDataManager",
			"CardDataManager",
			"DailyBonusDataManager",
			"ExchangeDataManager",
			"FlagDataManager",
			"ItemDataManager",
			"ShopDataManager",
			"SoundDataManager",
			"SummonDataManager",
			"TrophyDataManager",
		} );

//============================================================

		private enum STEP{
			NOP = 0,
			INIT,
			LOGIN,
			LOADING,
			INIT2,
			USERDATA,
			RUN,
		}
		
//============================================================

		#region COMMON_SYSTEM
//-------------------------------------

		public override void OnInitialize() {
			// With the current lists the total is 2 + 1 + 8 + 12 + 2 = 25. This matches what the
			// handlers add by the time RUN starts: one each in INIT, LOGIN, INIT2 and USERDATA,
			// plus one per loaded component.
			step_.step = (int)STEP.INIT;
			
			numStartupProgress_ = 0;
			nowStartupProgress_ = 0;
			maxStartupProgress_ = 0;
			
			// 初期登録
			//----------
			// GameMain::InitSystem
			maxStartupProgress_ ++;
			// GameMain::InitSystem2
			maxStartupProgress_ ++;
			
			// 起動時に使用するコンポーネント
			//--------------------------------
			// GameMain::LOADING_COMPONENT_1
			maxStartupProgress_ += LOADING_COMPONENT_1.Count;
			
			// 起動時に使用するWork
			//----------------------
			// GameMain::LOADING_COMPONENT_2
			maxStartupProgress_ += LOADING_COMPONENT_2.Count;
			// GameMain::LOADING_COMPONENT_2_2
			maxStartupProgress_ += LOADING_COMPONENT_2_2.Count;
			
			// ゲーム初期化
			//--------------
			// GameMain::InitGame
			maxStartupProgress_ ++;
			// GameMain::InitGame2
			maxStartupProgress_ ++;
//-------------------------------------
		}
		

		/// <summary>
		/// Tears down the game-level singletons before Work, then returns to NOP so Update does
		/// nothing further.
		/// </summary>
		public override void OnFinalize() {
			GameInfoManager.Destroy();
			GameRootManager.Destroy();
			
			Work.Destroy();
			
			step_.step = (int)STEP.NOP;
		}
		

		/// <summary>
		/// Includes the partial count so a progress bar moves while a loading substep is still
		/// polling; returns 0 when no instance exists.
		/// </summary>
		static public int numStartupProgress { get {
			return null != instance ? instance.numStartupProgress_ + instance.nowStartupProgress_ : 0;
		} }


		static public int maxStartupProgress { get {
			return null != instance ? instance.maxStartupProgress_ : 0;
		} }

		/// <summary>
		/// Example: 10 finished units out of 25 gives 0.4. The guard returns 0 instead of dividing
		/// by zero before OnInitialize has set a total.
		/// </summary>
		static public float startupProgress { get {
			return 0 < maxStartupProgress ? (float)numStartupProgress / (float)maxStartupProgress : 0;
		} }


		/// <summary>
		/// Creates and initialises Work's system data before any child manager component is added.
		/// </summary>
		private void InitSystem() {
			SolviVik.FacebookManager.Init();
			Work.Create();
			Work.CreateSystem();
			Work.InitSystem();

			// Component
			//-----------
			gameObject.transform.SafeCreateGameObjectAndAddComponent<GlobalTimer>();

			gameObject.transform.SafeCreateGameObjectAndAddComponent<ResourceManager>();

			gameObject.transform.SafeCreateGameObjectAndAddComponent<SoundManager>();

			gameObject.transform.SafeCreateGameObjectAndAddComponent<UIManager>();

			gameObject.transform.SafeCreateGameObjectAndAddComponent<NetworkManager>();
			
			gameObject.transform.SafeCreateGameObjectAndAddComponent<ErrorManager>();
			
			gameObject.transform.SafeCreateGameObjectAndAddComponent<MsgReplaceManager>();
		}
		

		/// <summary>
		/// Called only after NetworkManager reports it is complete.
		/// </summary>
		private void InitSystem2() {
			UserManager.Create();
			PurchaseManager.Create();
		}
		

		/// <summary>
		/// Adds the in-game components, then creates and initialises Work's game data.
		/// </summary>
		private void InitGame() {
			gameObject.transform.SafeCreateGameObjectAndAddComponent<GameTime>();
			gameObject.transform.SafeCreateGameObjectAndAddComponent<EffectManager>();
			gameObject.transform.SafeCreateGameObjectAndAddComponent<CardBattleCalculator>();
			gameObject.transform.SafeCreateGameObjectAndAddComponent<CardBattleActionManager>();

			Work.CreateGame();
			Work.InitGame();
		}
		

		private void InitGame2() {
			GameInfoManager.Create();
			GameInfoManager.InitParam();
			
			GameRootManager.Create();
		}
		

		/// <summary>
		/// The reset lets the polling substeps recount completions from zero on every frame.
		/// </summary>
		protected override void Update() {
			nowStartupProgress_ = 0;
			
			switch( (STEP)step_.step ) {
				case STEP.NOP:			break;
				case STEP.INIT:			UpdateInit();			break;
				case STEP.LOGIN:		UpdateLogin();			break;
				case STEP.LOADING:		UpdateLoading();		break;
				case STEP.INIT2:		UpdateInit2();			break;
				case STEP.USERDATA:		UpdateUserData();		break;
				case STEP.RUN:			UpdateRun();			break;
			}
		}
		

		private void UpdateInit() {
			// The substep checks are separate ifs, not else-ifs, so raising subStep lets the next
			// block run in the same frame.
			if( step_.IsSubStep(0) ) {
				//------------
				// InitSystem
				InitSystem();
				step_.subStep ++;
			}
			
			if( step_.IsSubStep(1) ) {
				// Polled every frame until the network manager is ready; the INIT unit is counted
				// only then.
				if( NetworkManager.IsComplete() ) {
					//-------------
					// InitSystem2
					InitSystem2();
					
					numStartupProgress_ ++;
					
					step_.step = (int)STEP.LOGIN;
				}
			}
		}
		

		private void UpdateLogin() {
			if( step_.IsSubStep(0) ) {
				// The success callback raises subStep from 1 to 2, which ends the wait below.
				UserManager.ServerLogin( OnServerLoginCompleteCB , OnServerLoginFailedCB );
				step_.subStep ++;
			}
			
			// Waits here until a login callback arrives.
			if( step_.IsSubStep(1) ) {
			}
			
			if( step_.IsSubStep(2) ) {
				numStartupProgress_ ++;
				
				step_.step = (int)STEP.LOADING;
			}
		}
		
		private void OnServerLoginCompleteCB() {
			step_.subStep ++;
		}

		/// <summary>
		/// A failed login does not advance, so startup stays in LOGIN substep 1.
		/// </summary>
		private void OnServerLoginFailedCB() {
		}
		

		private void UpdateLoading() {

			//----------------------------------------
			// AddCompoenentで作成するもの
			//----------------------------------------
			if( step_.IsSubStep(0) ) {
				// Clearing first keeps the list limited to this batch of components.
				listDataManager_.Clear();
				foreach( string componentName in LOADING_COMPONENT_1 ) {
					// AddComponent is called with a type name; the cast gives null if the
					// component is not a MonoBehaviourPjBase.
					MonoBehaviourPjBase temp = gameObject.AddComponent( componentName ) as MonoBehaviourPjBase;
					listDataManager_.Add( temp );
				}
				step_.subStep ++;
			}

			if( step_.IsSubStep(1) ) {
				foreach( MonoBehaviourPjBase temp in listDataManager_ ) {
					// Recounted each frame; nowStartupProgress_ was set to 0 by Update.
					if( temp.isComplete ) {
						nowStartupProgress_ ++;
					}
				}
				// When all are complete, the count is committed to numStartupProgress_ and
				// cleared, so the progress properties do not count it twice.
				if( nowStartupProgress_ >= listDataManager_.Count ) {
					numStartupProgress_ += nowStartupProgress_;
					nowStartupProgress_ = 0;
					step_.subStep ++;
				}	
			}
			
			//----------------------------------------
			// AddCompoenentで作成したものの、完了確認
			//----------------------------------------
			if( step_.IsSubStep(2) ) {
				// 静的クラス
				listDataManager_.Clear();
				foreach( string componentName in LOADING_COMPONENT_2 ) {
					// These components are not stored; substep 3 finds them again by name.
					gameObject.AddComponent( componentName );
				}
				// MonoBehaviourPjBase
				foreach( string componentName in LOADING_COMPONENT_2_2 ) {
					MonoBehaviourPjBase temp = gameObject.AddComponent( componentName ) as MonoBehaviourPjBase;
					listDataManager_.Add( temp );
				}
				step_.subStep ++;
			}
			
			if( step_.IsSubStep(3) ) {
				// 静的クラス
				foreach( string name in LOADING_COMPONENT_2 ) {
					// Finds the component by the same name, then invokes its public IsComplete
					// method with a null target, so that method must be static and return bool.
					Component component = gameObject.GetComponent(name);
					System.Type type = component.GetType();
					System.Reflection.MethodInfo method = type.GetMethod("IsComplete");
					if( (bool)method.Invoke( null , null ) ) {
						nowStartupProgress_ ++;
					}
				}
				// MonoBehaviourPjBase
				foreach( MonoBehaviourPjBase temp in listDataManager_ ) {
					if( temp.isComplete ) {
						nowStartupProgress_ ++;
					}
				}

				// Requires every one of the 8 + 12 = 20 components to report complete in the same
				// frame before moving to INIT2.
				if( nowStartupProgress_ >= (LOADING_COMPONENT_2.Count + listDataManager_.Count) ) {
					numStartupProgress_ += nowStartupProgress_;
					nowStartupProgress_ = 0;
					step_.step = (int)STEP.INIT2;
				}	
			}
		}

		
		/// <summary>
		/// Substeps 0 to 2 all run in one frame, because each block raises subStep before the next
		/// check.
		/// </summary>
		private void UpdateInit2() {
			if( step_.IsSubStep(0) ) {
				//----------
				// InitGame
				InitGame();
				step_.subStep ++;
			}
			
			if( step_.IsSubStep(1) ) {
				step_.subStep ++;
			}
			
			if( step_.IsSubStep(2) ) {
				//------------
				// InitGame2
				InitGame2();
				
				numStartupProgress_ ++;
				
				step_.step = (int)STEP.USERDATA;
			}
		}
		

		private void UpdateUserData() {
			if( step_.IsSubStep(0) ) {
				// OnGetAllCB moves subStep from 1 to 2 when the response is not an error.
				NetworkManager.Request_GetAll( OnGetAllCB );
				step_.subStep ++;
			}
			
			if( step_.IsSubStep(1) ) {
				// 何もしない
			}

			if( step_.IsSubStep(2) ) {
				numStartupProgress_ ++;
				
				step_.step = (int)STEP.RUN;
			}
		}
		
		
		/// <summary>
		/// An error result returns without advancing, so USERDATA stays in substep 1.
		/// </summary>
		private void OnGetAllCB( BaseReceiver _result ) {
			if( _result.isError ) {
				return;
			}
			step_.subStep ++;
		}
		

		/// <summary>
		/// Called every frame once startup is finished.
		/// </summary>
		private void UpdateRun() {
			GameRootManager.Update();
		}
//-------------------------------------
		#endregion
	}
}
