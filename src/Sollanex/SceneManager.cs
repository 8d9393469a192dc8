/*
 * Singleton that owns the current top-level scene and switches scenes through a step machine.
 * CreateStartScene builds TITLE as the next scene and enters STEP_INIT, which loads the
 * loading-panel prefab. STEP_LOADING preloads the next scene's URLs, fades the panel in, swaps
 * scenes and opens the level; once the level is loaded, it runs InitBase and rebuilds the loading
 * UI. STEP_STAY fades the panel out and updates the scene until it reports its end. ReqNextScene
 * starts a switch only during STEP_STAY.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	public class SceneManager
	{
		/// <summary>
		/// An existing instance is kept; the constructor registers itself in instance_.
		/// </summary>
		public static SceneManager Create() { SceneManager obj = instance; if( obj == null ) { obj = new SceneManager(); } return( obj ); }
		/// <summary>
		/// Only the static reference is cleared here; afterwards, every static method does nothing.
		/// </summary>
		public static void Destroy() { SceneManager obj = instance; if( obj == null ) { return; }  instance_ = null; }
		private static SceneManager instance { get { return( instance_ ); } }
		private static SceneManager instance_ = null;

		private SceneManager()
		{
			instance_	= this;
			// Step 0 is STEP_NOP, so Update does nothing until CreateStartScene sets STEP_INIT.
			step_		= new Step( 0 );

			scene_		= null;
			sceneNext_	= null;

			nowID_		= SceneType.ID.NULL;
			nextID_		= SceneType.ID.NULL;
			prevID_		= SceneType.ID.NULL;
		}
		
		//-------------------------------------------------------------------------
		/*
		 * @brief   開始シーン作成
		 * @data    2012/02/22 19:02:10
		 */
		public static void CreateStartScene()
		{
			SceneManager obj = instance;
			if( obj == null ) { return; }

			obj.CreateStartScene_();
		}
		private void CreateStartScene_()
		{
			if( scene_ != null )
			{
				//シーン削除
				scene_.DestroyBase();
				scene_ = null;
			}

			//開始シーンをセット
            SceneType.ID startSceneID = SceneType.ID.NULL;
            startSceneID = SceneType.ID.TITLE;
			if( startSceneID.Equals( SceneType.ID.NULL ) == false )
			{
				// nowID_ is reset to NULL, so the first swap records NULL as the previous scene.
				nowID_ = SceneType.ID.NULL;							// 最初である事を記録
				nextID_ = startSceneID;								// 次の予約
				scene_ = null;

				// The next scene is constructed now. Some scene constructors start their level
				// load here (AchievementScene, CardEditScene), while others do it in OpenScene
				// (BattleScene).
				sceneNext_ = this.CreateScene( nextID_ );
				step_.step = (int)STEP.STEP_INIT;					// 次シーンの初期化へ
			}
		}

		#region シーン制御
		public static SceneType.ID prevSceneType { get { return( (instance != null) ? instance.prevID_ : SceneType.ID.NULL ); } }
		public static SceneType.ID nowSceneType  { get { return( (instance != null) ? instance.nowID_  : SceneType.ID.NULL ); } }
		public static SceneType.ID nextSceneType { get { return( (instance != null) ? instance.nextID_ : SceneType.ID.NULL ); } }
		
		public static bool IsPrevSceneType( SceneType.ID _id ) { return( _id.Equals( prevSceneType ) ); }
		public static bool IsNowSceneType ( SceneType.ID _id ) { return( _id.Equals( nowSceneType  ) ); }
		public static bool IsNextSceneType( SceneType.ID _id ) { return( _id.Equals( nextSceneType ) ); }
		//		
		public static SceneBase   nowScene { get { return( (instance != null) ? instance.scene_     : null ); } }
		public static SceneBase  nextScene { get { return( (instance != null) ? instance.sceneNext_ : null ); } }
		public static ScenarioBase scenario{ get { return( (instance != null) ? nowScene.scenario   : null ); } }
		//-------------------------------------------------------------------------
		/*
		 * @brief   次シーンの予約
		 * @data	２０１１／６／１６２１：１４：３４
		 */
		public static void ReqNextScene( SceneType.ID _id )
		{
			SceneManager obj = instance;
			if( obj == null ) { return; }

			// Requests during INIT or LOADING are dropped, so no second switch can be queued while
			// one is in progress.
			if( obj.step_.IsStep( (int)STEP.STEP_STAY ) == false ) { return; }		// ロード中は受け付けない

			if( obj.scene_ != null )
			{ 
				// The reqEnd flag only asks the scene to wind down; the switch itself happens when
				// its Update returns true.
				obj.scene_.reqEnd = true; 
				obj.nextID_ = _id;
				obj.scene_.StopBGM();

                // Outside battles, the current BGM is also stopped unless the next scene's table
                // BGM is already playing; from a battle, only the scene's own StopBGM runs.
                if( obj.nowID_.Equals( SceneType.ID.BATTLE_NORMAL ) == false )
                {
				    obj.StopBGM( _id );					// 現在のシーンがバトルでない場合はここでＢＧＭを止める
                }
			}
		}

		//
		// サーバーデータの再ロード
		//
		public static bool isReqMsgReload { get { return( (instance != null) ? instance.isReqMsgReload_ : false ); } set { if( instance != null ) { instance.isReqMsgReload_ = value; } } }

		//-------------------------------------------------------------------------
		/*
		 * @brief   アップデート
		 * @data	２０１１／６／１６２１：１４：３４
		 */
		public static void Update()
		{
			SceneManager obj = instance;
			if( obj == null ) { return; }

			obj.Update_();
		}
		void Update_()
		{
			// The three checks run in order in one call, so a step set by an earlier handler has
			// its own handler run in the same tick.
			if( step_.IsStep( (int)STEP.STEP_INIT    ) ) { UpdateInit   (); }
			if( step_.IsStep( (int)STEP.STEP_LOADING ) ) { UpdateLoading(); }
			if( step_.IsStep( (int)STEP.STEP_STAY    ) ) { UpdateStay   (); }
		}
		//-------------------------------------------------------------------------
		/*
		 * @brief   インイットアップデート
		 * @data	２０１１／６／１６２１：１４：３４
		 */
		void UpdateInit()
		{
			if( step_.IsSubStep( 0 ) )
			{
				// Loads the loading-panel prefab and waits at sub-step 1 until ResourceManager
				// reports it present; CreateLoadUI instantiates it later.
				ResourceManager.Load( SceneManager.PH_LOADING_URL );	// loadingの読み込み
				step_.subStep = 1;
			}
			if( step_.IsSubStep( 1 ) == true )
			{
				if( ResourceManager.IsExist( SceneManager.PH_LOADING_URL ) )
				{
					step_.step = (int)STEP.STEP_LOADING;
				}
			}
			
		}
		//-------------------------------------------------------------------------
		/*
		 * @brief   ローディングアップデート
		 * @data	２０１１／６／１６２１：１４：３４
		 */
		void UpdateLoading()
		{
			// The sub-steps are: 0 starts the preload, 10 fades the panel in, 11 waits for the
			// preload, 100 swaps scenes, and 105 waits for the level and inits the new scene.
			if( step_.IsSubStep( 0 ) == true )
			{
				// プリロードアーカイブの読み込み
				string[] preloadUrl = sceneNext_.GetPreloadUrl();

				// The preload list lives on its own GameObject, which is destroyed at sub-step
				// 100.
				GameObject goResList = new GameObject( "Sollanex.ResoucesReader" );
				compoResList_ =	goResList.AddComponent<ResourceList>();
			
				compoResList_.CreateList( preloadUrl );
				compoResList_.Load();

                // If everything is already loaded and the next scene lets the manager remove the
                // loading UI, the fade-in is skipped and the swap happens this tick. Otherwise,
                // the loader is parented under panel50_Game and the panel fades in first.
                if( ( compoResList_.IsLoaded() == false ) || ( sceneNext_.isAutoLoadingDestoryUI == false ) )
				{
	                GameObject parent = GameObject.Find( "panel50_Game" );
                    goResList.transform.parent = parent.transform;
                    isFadeIn_ = true;
        			step_.subStep = 10;
				}
				else
				{
					isFadeIn_ = false;
					step_.subStep = 100;		// 読み込み済みの場合は即シーン入れ替えへ
				}
			}
			if( step_.IsSubStep( 10 ) == true )
			{
				// On the first switch, CreateLoadUI has not run yet, so there is no panel and the
				// fade-in is skipped.
				if( widgetLoading_ == null )	// 何かのタイミングでローディング画面が中途切断されてたら次へ
				{
					step_.subStep = 11;
				}
				else
				{
					// The fade uses unscaled time, so it still runs when the time scale is 0. With
					// FADE_TIME 0.5, a 0.0167 s frame adds about 0.033 alpha, so 0 to 1 takes
					// about half a second.
					widgetLoading_.alpha += Time.unscaledDeltaTime / FADE_TIME;
					if( widgetLoading_.alpha >= 1.0f ) { step_.subStep = 11; }
				}
			}
			if( step_.IsSubStep( 11 ) == true )
			{
				if( compoResList_.isComplete == true )
				{
					step_.subStep = 100;
				}
			}
			// The old scene is destroyed only when it is a different object from the next one;
			// scene_ is null on the first switch.
			if( step_.IsSubStep( 100 ) == true )
			{
				//ローダー削除
				GameObject.Destroy(compoResList_.gameObject);

				//古いシーンを削除
				if( ( scene_ != null ) && ( scene_ != sceneNext_ ) ) { scene_.DestroyBase(); }

				//シーン入れ替え
				scene_		= sceneNext_;
				sceneNext_	= null;

				// The IDs shift: for example, going from HOME to QUEST leaves prev HOME, now QUEST
				// and next NULL.
				prevID_		= nowID_;
				nowID_		= nextID_;
				nextID_		= SceneType.ID.NULL;

				widgetLoading_ = null;

				//画面ロード
				scene_.OpenScene();
				
				//シーン読込待機へ
				step_.subStep = 105;

                // Transitions into battles are not logged here.
                if( nowID_.Equals( SceneType.ID.BATTLE_NORMAL ) == false )
                {
                    GameNet.Log_SceneTransition( prevID_, nowID_ );
                }

				// The scene's own BGM starts first; PlayBGM(nowID_) then starts the table BGM for
				// this scene type unless that track is already playing.
				scene_.PlayBGM();					// シーンの鳴らしたい曲をならす
				this.PlayBGM( nowID_ );				// 原則的に画面に設定されたＢＧＭを鳴らす
			}
			// InitBase waits for isSceneLoadEnd, so a scene's Init runs only after its level has
			// loaded.
			if( step_.IsSubStep( 105 ) == true )
			{
				//シーンの終了を待つ
				if( scene_.isSceneLoadEnd == true )
				{
					//ローダー削除
					GameObject.Destroy( goLoading_ );

					//初期化
					scene_.InitBase();

					// The old panel was destroyed above, and a new one is built for the new level
					// at alpha 1; STAY then fades it out or hides it.
					CreateLoadUI();

					widgetLoading_.alpha = 1.0f;
					step_.step = (int)STEP.STEP_STAY;
				}
			}
		}
		//-------------------------------------------------------------------------
		/*
		 * @brief   メインアップデート
		 * @data	２０１１／６／１６２１：１４：３４
		 */
		void UpdateStay()
		{
			if( scene_ == null ) { return; }

			// When the scene clears isAutoLoadingDestoryUI, the panel is left untouched here.
			if( step_.IsSubStep( 0 ) == true )
			{
				//ローディング画面フェードアウト
				if( scene_.isAutoLoadingDestoryUI == true )
				{
					// isFadeIn_ false means the panel was never faded in for this switch, so it is
					// hidden at once.
					if( isFadeIn_ == false ) 
					{
						widgetLoading_.alpha = 0.0f;
					}
					else
					{
						// The fade-out mirrors the fade-in: 0.5 s from 1 to 0, clamped at 0.
						widgetLoading_.alpha -= Time.unscaledDeltaTime / FADE_TIME;
						if( widgetLoading_.alpha <= 0.0f ) { widgetLoading_.alpha = 0.0f; }
					}
				}
				
				//実行中
				if( scene_.Update() == true )
				{
					//ロードへ
					sceneNext_ = this.CreateScene( nextID_ );
					step_.step = (int)STEP.STEP_LOADING;
				}
			}
		}
		
		/// <summary>
		/// 現在ステップのIDからシーンが持つBGM情報のIDを取得し鳴らす
		/// </summary>
		void PlayBGM( SceneType.ID _nowID )
		{
			// The chain runs scene ID, then table index, then BGM name, then sound ID.
			// SOUND_ID_NULL starts nothing, and a track that is already playing is not restarted.
			int idx						= SceneType.ID_TO_IDX( _nowID );
			string bgmID				= SceneType.IDX_TO_BGMID( idx );
			SoundID.ID bgmSoundID		= SoundID.NAME_TO_ID( bgmID );

			if( bgmSoundID != SoundID.ID.SOUND_ID_NULL )
			{
				if( ( GameSound.bgmID.Equals( bgmSoundID ) == false ) )
				{
					GameSound.PlayBGM( bgmSoundID, 1.0f );
				}
			}
		}
		
		/// <summary>
		/// 次のシーンのBGMと現在のBGMが異なる場合BGMを止める
		/// </summary>
		void StopBGM( SceneType.ID _nextID )
		{
			// There is no NULL check here: the current BGM stops whenever it differs from the next
			// scene's sound ID, including SOUND_ID_NULL.
			int idx							= SceneType.ID_TO_IDX( _nextID );
			string bgmID					= SceneType.IDX_TO_BGMID( idx );
			SoundID.ID bgmSoundID			= SoundID.NAME_TO_ID( bgmID );

			if( GameSound.bgmID.Equals( bgmSoundID ) == false )
			{
				GameSound.StopBGM( 1.0f );
			}
		}
		//-------------------------------------------------------------------------
		void CreateLoadUI()
		{
			// The loading panel goes under panel20_UI with a UIWidget at its root, so the fade
			// code drives a single alpha for the whole panel.
			GameObject parent = GameObject.Find( "panel20_UI" );

			// ロードパネル作成
			goLoading_ = GameObject.Instantiate( ResourceManager.GetResData( PH_LOADING_URL ).res ) as GameObject;

			// トップレベルのウィジットコンポーネントを追加
			widgetLoading_	= goLoading_.AddComponent<UIWidget>();		// loading
			
			parent.transform.SafeAddChild( goLoading_ );
			//
			Transform tfLoadingBg				= goLoading_.transform.SafeFindChildren( "loading_bg" );	// ロード背景のパス確定
			// A screen-sized BoxCollider on loading_bg makes touches land on the panel while it is
			// shown.
			BoxCollider colliderLoading			= NGUITools.AddMissingComponent<BoxCollider>( tfLoadingBg.gameObject );
			colliderLoading.size				= new Vector3( GameConfig.SCREEN_WIDTH_MAX, GameConfig.SCREEN_HEIGHT, 1 );
            // loading UI上のテキストを更新
            UILabel compUILabel = goLoading_.GetComponentInChildren<UILabel>();
            // The label text comes from the system message table.
            compUILabel.text = SolviVik.MsgManager.GetText( "MSG_ID_SYS_LOADING", MsgType.ID.MSG_TYPE_SYSTEM );
			
		}
		//-------------------------------------------------------------------------
		/*
		 * @brief   次シーン作成
		 * @data	２０１１／６／１６２１：１４：３４
		 */
		SceneBase CreateScene( SceneType.ID _id )
        {
            // Unlisted IDs, including NULL, return null.
            switch( _id )
            {
                case SceneType.ID.TITLE:                return new TitleScene();
				case SceneType.ID.HOME:		 			return new HomeScene();
                case SceneType.ID.CARD_EDIT:     		return new CardEditScene();
                case SceneType.ID.SUMMON:               return new SummonScene();
                case SceneType.ID.SHOP:                 return new ShopScene();
				case SceneType.ID.MENU:					return new MenuScene();
                case SceneType.ID.QUEST:                return new QuestScene();
                case SceneType.ID.BATTLE_NORMAL:		return new BattleScene();
                case SceneType.ID.QUEST_RESULT:         return new QuestResultScene();
				case SceneType.ID.ACHIEVEMENT:			return new AchievementScene();
                case SceneType.ID.MESSAGE:              return new MessageScene();
                case SceneType.ID.FRIEND:               return new FriendScene();
                case SceneType.ID.OPENING_DEMO:         return new OpeningDemoScene();
                case SceneType.ID.PROLOGUE_DEMO:        return new PrologueDemoScene();
                case SceneType.ID.DEBUG_MENU:           return new DebugMenuScene();
            }
            return null;
        }
		#endregion
		//-------------------------------------------------------------------------
		/*
		 * @brief   ロード用定義
		 * @data	２０１１／１２／０９１９：５８：２５
		 */
		private const string PH_LOADING_URL		= "Prefab/ui/common/PH_loading";

		private const float  FADE_TIME			= 0.5f;		// フェードにかける時間
		//-------------------------------------------------------------------------
		/*
		 * @brief   ステップ
		 * @data	２０１１／６／１２２０：４１：１６
		 */
		private enum STEP
		{
			/// <summary>
			/// STEP_NOP is 0, which the constructor's Step(0) selects.
			/// </summary>
			STEP_NOP,	// ループ禁止
			STEP_INIT,	// 初期化中
			STEP_LOADING,
			STEP_STAY,	// メインループ中
		}

		private Step						step_;					// ステップ
		
		private SceneBase					scene_;					// シーン
		private SceneBase					sceneNext_;				// 次シーン
		
		private SceneType.ID				nowID_;
		private SceneType.ID				nextID_;			// 次シーンID
		private SceneType.ID				prevID_;			// 前回ID

		private GameObject					goLoading_;
		private UIWidget					widgetLoading_;

		private ResourceList				compoResList_;

		private bool						isFadeIn_;

		//
		// サーバー情報の再ロードリクエスト
		//
		private bool						isReqMsgReload_;
		//-------------------------------------------------------------------------
		// シーンの飛ばして遷移。基本原則は使用しないこと・同じシーンに行くことは想定していません
		public static AsyncOperation ApplicationLoadLevel( string _sceneName, bool _isForceLoad ) { return( ApplicationLoadLevel( _sceneName, _isForceLoad, false ) ); }
		/// <summary>
		/// Loading is skipped when the named level is already loaded unless it is forced. The async
		/// path returns the operation, and the sync path returns null.
		/// </summary>
		public static AsyncOperation ApplicationLoadLevel( string _sceneName, bool _isForceLoad, bool _isAsync )
		{
			string nowScene = Application.loadedLevelName;
			if( ( nowScene == _sceneName ) && ( _isForceLoad == false ) ) { return( null ); }

			if( _isAsync == true )
			{
				return( Application.LoadLevelAsync( _sceneName ) );
			}
			
			Application.LoadLevel( _sceneName );
			return( null );
		}
	}
}
