/*
 * Runs a three-part battle tutorial as a per-frame state machine. The constructor maps each
 * tutorial user flag to Update1, Update2 or Update3, and Update calls whichever handler matches
 * currentFlg_. Each handler moves step_ through numbered stages. A stage waits on battle flags,
 * message-window pages, battle effects or card state, then shows messages, highlights cards,
 * spawns finger prompts and sets the local flags that block or allow attacks, skills and
 * targeting. Time.timeScale is set to 0 while a message holds the battle and back to 1 when play
 * resumes. A finished handler calls GoToNextStep, which marks its flag and re-reads currentFlg_
 * from aryFlg_.
 */
namespace Sollanex {
	/// <summary>
	/// チュートリアルバトル通常
	/// </summary>
	public class ScenarioBattleNormal : ScenarioBase {

		/// <summary>
		/// FADE_RATE has two uses: it is the fader's darkness target (0 up to 0.7 and back), and it
		/// is the fraction of the first player card's skill gauge that Update1 pre-fills.
		/// </summary>
		private const float		FADE_RATE			= 0.7f;
		private const float		FADE_TIME			= 0.3f;

		/// <summary>
		/// Original card indices used with GetCardByOriginIdx. Update1's drag lesson moves the card
		/// with original index 4 into the slot of original index 1. Step 56 also reads
		/// CARD_IDX_CHANGE as a list position to detect that swap.
		/// </summary>
		private const int		CARD_IDX_CHANGE		= 1;
		private const int		CARD_IDX_GUEST		= 4;

		/// <summary>
		/// Enemy original indices: index 0 is the card the player must target in Update2, and index
		/// 1 is the card whose death Update3 waits for.
		/// </summary>
		private const int		CARD_IDX_TARGET_ENEMY	= 0;
		private const int		CARD_IDX_BOSS			= 1;

		/// <summary>
		/// Tutorial message window. In Update1 it is fetched only after UIManager reports
		/// winInnerID_ loaded; Update2 and Update3 fetch it right after Open. Later steps read
		/// currentMsgIdx, isMaxMsgIdx, isClosed and isDestroy from it.
		/// </summary>
		private UIMessageWindowBatTutor	uiMsgWin_			= null;

		/// <summary>
		/// animFinger_ animates the swipe prompt created in Update1 step 52, which is destroyed
		/// when step 56 sees the swap. goFinger_ holds the click prompt, which is created several
		/// times, each time after the previous one was destroyed.
		/// </summary>
		private UnityEngine.Animator			animFinger_			= null;
		private UnityEngine.GameObject			goFinger_			= null;

		/// <summary>
		/// Animator state names passed to AnimUtil: the card shine plays on a card's image, and the
		/// HP shine and HP normal states play on its HP gauge root.
		/// </summary>
		private string			ANIM_STATE_CARD_SHINE	= "card_effect_shine_01";
		private string			ANIM_STATE_HP_SHINE		= "PH_battle_player_card_hp_shine_01";
		private string			ANIM_STATE_HP_NORMAL	= "PH_battle_player_card_hp_normal";
		private string			ANIM_STATE_FINGER		= "PH_window_swipe_00";

		/// <summary>
		/// Resource paths loaded in Update1 step 0. CreateUI reads them back through
		/// ResourceManager.GetResData, so they must be loaded before any prompt is created,
		/// including the prompts in Update2.
		/// </summary>
		private string			URL_PH_FINGER_SWIPE		= "Prefab/ui/battle/PH_window_swipe";
		private string			URL_PH_FINGER_CLICK		= "Prefab/ui/battle/PH_window_click";

		/// <summary>
		/// Tutorial progress flags in part order. GetCurrentFlg picks currentFlg_ from this array,
		/// and dicFunc_ uses the same flags as keys.
		/// </summary>
		private UserFlagID.ID[] aryFlg_					= new UserFlagID.ID[]
		{
			UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_1,
			UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_2,
			UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_3
		};

		/// <summary>
		/// UI id returned by the latest UIMessageWindowBatTutor.Open, or -1 before the first
		/// window. Each Open overwrites it, so IsLoaded, GetUI and IsExist checks always refer to
		/// the most recent window.
		/// </summary>
		private int								winInnerID_ = -1;

		// コンストラクタ
		public ScenarioBattleNormal() {
			// currentFlg_ is chosen here and, within this class, reassigned only in GoToNextStep.
			// dicFunc_ binds each of the three flags to its handler.
			this.step_ = new SolviVik.Step();
			this.currentFlg_ = GetCurrentFlg( aryFlg_ );
			this.dicFunc_ = new System.Collections.Generic.Dictionary<UserFlagID.ID, Func>()
			{
				{ UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_1, Update1 },
				{ UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_2, Update2 },
				{ UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_3, Update3 },
			};
		}

		//--------------------------------------------------
		// 破棄
		//--------------------------------------------------
		public override void Destroy() {
		}

		//--------------------------------------------------
		// 残り時間とかを初期化
		//--------------------------------------------------
		private void InitTutorBattle() {
			// Sets the current action and skill counters to 0 for every living card on both sides,
			// so the tutorial starts from empty gauges. Dead cards are skipped.
			BattleCardBase bc;

			for( int i = 0; i < CardBattle.cardMng.playerMng.listCard.Count; i++ ) {
				bc = CardBattle.cardMng.playerMng.listCard[ i ];
				if( !bc.bwCard.isDead ) {
					bc.bwCard.countAction.cntNow = 0;
					bc.bwCard.countSkill.cntNow = 0;
				}
			}
			
			for( int i = 0; i < CardBattle.cardMng.enemyMng.listCard.Count; i++ ) {
				bc = CardBattle.cardMng.enemyMng.listCard[ i ];
				if( !bc.bwCard.isDead ) {
					bc.bwCard.countAction.cntNow = 0;
					bc.bwCard.countSkill.cntNow = 0;
				}
			}			
		}

		//--------------------------------------------------
		// 毎フレーム更新
		//--------------------------------------------------
		public override void Update() {
			// base.Update always runs first. If currentFlg_ has no entry in dicFunc_, no tutorial
			// handler runs that frame.
			base.Update();
			if ( dicFunc_.ContainsKey( currentFlg_ ) ) {
				dicFunc_[ currentFlg_ ]();
			}
		}

		/// <summary>
		/// Part 1 waits for the prompt prefabs and the step-1 battle flag, then pauses time and
		/// explains the player cards and their HP and speed gauges. It then lets the player attack
		/// until one kill, shows the attribute manual, makes enemy cards attack in turn, and
		/// teaches dragging card 4 into slot 1. It ends by waiting for the win and a closing
		/// message. The checks are plain sequential ifs, so a step that advances lets the next step
		/// run in the same frame; the return statements end the frame there instead.
		/// </summary>
		private void Update1() {
			BattleCardBase bc = null;
			string msg = string.Empty;
			string[] aryMsg = null;

			UnityEngine.GameObject ui = null;
			UIDragDropItemPj_BattleCard d = null;

			// One-time setup: enemy attacks stay allowed, while enemy skills, player attacks and
			// skills, enemy targeting, skill use by either side and player criticals are all
			// blocked.
			if( step_.IsStep( 0 ) ) {
				SolviVik.ResourceManager.Load( URL_PH_FINGER_SWIPE );
				SolviVik.ResourceManager.Load( URL_PH_FINGER_CLICK );

				Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_ENEMY_ATK, false );
				Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_ENEMY_SKILL, true );
				Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_PLAYER_ATK, true );
				Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_PLAYER_SKILL, true );
				Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_NO_TARGET_ENEMY, true );
				Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_NO_USE_ENEMY_SKILL, true );
				Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_NO_USE_PLAYER_SKILL, true );
				Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_PLAYER_NO_CRITICAL, true );
				
				Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_2, false );
				Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_3, false );

				// ログ＆フラグ
				SolviVik.TutorialBattleDetail	detail = new SolviVik.TutorialBattleDetail();
				// execStep is zero-based, hence the +1. For example, execStep 0 with three step
				// IDs gives "Step_1/3_START".
				detail.battleStep = "Step_" + (Work.quest.execData.execStep + 1) + "/" + Work.battle.qp.stepIDList.Count + "_START";
				SolviVik.NetworkManager.Request_Log( LogActionCode.ID.TUTORIAL_BATTLE, detail );
				
				step_.step = 5;
			}
			// Stays here until both prompt prefabs exist, because CreateUI later instantiates them
			// through ResourceManager.
			if( step_.IsStep( 5 ) ) {
				if(  SolviVik.ResourceManager.IsExist( URL_PH_FINGER_SWIPE ) && 
					 SolviVik.ResourceManager.IsExist( URL_PH_FINGER_CLICK )
				) {
						step_.step = 6;
				}
			}
			// LOCAL_FLAG_BATTLE_STEP_1 is set back to false here, so this block runs once per
			// raise. First, dragging is disabled and AI skill use is blocked on every player card;
			// then the gauges are reset.
			if( step_.IsStep( 6 ) ) {
				if( Work.flag.GetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STEP_1 ) ) {
					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STEP_1, false );

					for( int i = 0; i < CardBattle.cardMng.playerMng.listCard.Count; i++ ) {
						bc = CardBattle.cardMng.playerMng.listCard[ i ];

						d = bc.uiCard.gameObject.GetComponent<UIDragDropItemPj_BattleCard>();
						d.isCanDrog	= false;
						d.enabled	= false;

						if( bc.ai != null ) {
							bc.ai.canSkill = false;
						}
					}

					InitTutorBattle();

					bc = CardBattle.cardMng.playerMng.listCard[0];
					// Pre-fills the first player card's skill gauge to FADE_RATE of its maximum.
					// For example, cntMax 10 gives cntNow 7. UpdateState is called after cntNow is
					// written directly.
					bc.bwCard.countSkill.cntNow = bc.bwCard.countSkill.cntMax * FADE_RATE;
					bc.bwCard.countSkill.UpdateState();
				
					// timeScale 0 freezes time-scaled battle progress while the explanation is
					// shown.
					UnityEngine.Time.timeScale = 0;
					step_.step = 20;
				}
			}
			// Waits until the card sprites of player cards 0, 1 and 2 are created, because the
			// highlighting below works on their cardSP.
			if( step_.IsStep( 20 ) ) {
				if(
					CardBattle.cardMng.playerMng.GetCard( 0 ).uiCard.cardSP.isCreated &&
					CardBattle.cardMng.playerMng.GetCard( 1 ).uiCard.cardSP.isCreated &&
					CardBattle.cardMng.playerMng.GetCard( 2 ).uiCard.cardSP.isCreated
				) {
					// メッセージ表示
					aryMsg =
					new string[]
					{
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_1-1-1", MsgType.ID.MSG_TYPE_SCENARIO ),
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_1-1-2", MsgType.ID.MSG_TYPE_SCENARIO ),
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_1-1-2-2", MsgType.ID.MSG_TYPE_SCENARIO ),
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_1-1-3", MsgType.ID.MSG_TYPE_SCENARIO ),
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_1-1-3", MsgType.ID.MSG_TYPE_SCENARIO, 1 ),
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_1-1-3", MsgType.ID.MSG_TYPE_SCENARIO, 2 )
					};
				
					// Later steps key off pages of this six-entry array: currentMsgIdx 1, 3, 4 and
					// 5, then isClosed. The window object is fetched only after it loads, in step
					// 25.
					winInnerID_ = UIMessageWindowBatTutor.Open( -1, true, aryMsg );
				
					// 2.グローバルに座標変換
					CardBattle.cardMng.GlobalToLocalAll();

					// 3.フェード（暗く）
					CardBattle.uiBtl.uiFader.SetFade( true, 0.0f, FADE_RATE, 0.16f, UIGameFader.TYPE.NORMARL );

					// 4.カードをハイライト
					// 発光しているカードはアニメーションを止める
					SolviVik.AnimUtil.StopAnimatorChildren( CardBattle.uiBtl.goFieldP.gameObject );
					SolviVik.AnimUtil.StopAnimatorChildren( CardBattle.uiBtl.goFieldE.gameObject );

					bc = CardBattle.cardMng.playerMng.GetCard( 0 );
					bc.uiCard.LocalToGlobal();
					// Each of player cards 0 to 2 is moved to global space, given the add-colour
					// effect and started on the card shine. This happens after the glow animators
					// on both fields are stopped.
					bc.uiCard.cardSP.EffectAddColor();
					SolviVik.AnimUtil.PlayAnimator( bc.uiCard.cardSP.cardImage.gameObject, ANIM_STATE_CARD_SHINE );

					bc = CardBattle.cardMng.playerMng.GetCard( 1 );
					bc.uiCard.LocalToGlobal();
					bc.uiCard.cardSP.EffectAddColor();
					SolviVik.AnimUtil.PlayAnimator( bc.uiCard.cardSP.cardImage.gameObject, ANIM_STATE_CARD_SHINE );

					bc = CardBattle.cardMng.playerMng.GetCard( 2 );
					bc.uiCard.LocalToGlobal();
					bc.uiCard.cardSP.EffectAddColor();
					SolviVik.AnimUtil.PlayAnimator( bc.uiCard.cardSP.cardImage.gameObject, ANIM_STATE_CARD_SHINE );

					step_.step = 25;
				}
			}
			if( step_.IsStep( 25 ) ) {
				// uiMsgWin_ is assigned here, and steps 26 to 36 read it, so they cannot run
				// before this step.
				if( UIManager.IsLoaded( winInnerID_ ) ) {
					uiMsgWin_ = UIManager.GetUI( winInnerID_ ) as UIMessageWindowBatTutor;

					step_.step = 26;
				}
			}
			if( step_.IsStep( 26 ) ) {
				// At page 1, player cards return to local space, and only the guest card (original
				// index 4) is lifted, tinted and made to shine.
				if( uiMsgWin_.currentMsgIdx >= 1 ) {
					CardBattle.cardMng.playerMng.GlobalToLocalAll();

					// 発光しているカードはアニメーションを止める
					SolviVik.AnimUtil.StopAnimatorChildren( CardBattle.uiBtl.goFieldP.gameObject );

					bc = CardBattle.cardMng.playerMng.GetCardByOriginIdx( CARD_IDX_GUEST );
					bc.uiCard.LocalToGlobal();
					bc.uiCard.cardSP.EffectAddColor();
					SolviVik.AnimUtil.PlayAnimator( bc.uiCard.cardSP.cardImage.gameObject, ANIM_STATE_CARD_SHINE );

					step_.step = 30;
				}
			}
			if( step_.IsStep( 30 ) ) {
				// At page 3, all player cards go to global space. For cards 0, 1, 2 and 4, the
				// tint is cleared and the HP gauge shines.
				if( uiMsgWin_.currentMsgIdx >= 3 ) {
					CardBattle.cardMng.playerMng.LocalToGlobalAll();

					// プレイヤー側のHP
					bc = CardBattle.cardMng.playerMng.GetCard( 0 );
					SolviVik.AnimUtil.PlayAnimator( bc.uiCard.goGaugeHpRoot, ANIM_STATE_HP_SHINE );
					bc.uiCard.cardSP.EffectNormalize();

					bc = CardBattle.cardMng.playerMng.GetCard( 1  );
					SolviVik.AnimUtil.PlayAnimator( bc.uiCard.goGaugeHpRoot, ANIM_STATE_HP_SHINE );
					bc.uiCard.cardSP.EffectNormalize();

					bc = CardBattle.cardMng.playerMng.GetCard( 2  );
					SolviVik.AnimUtil.PlayAnimator( bc.uiCard.goGaugeHpRoot, ANIM_STATE_HP_SHINE );
					bc.uiCard.cardSP.EffectNormalize();

					bc = CardBattle.cardMng.playerMng.GetCard( 4  );
					SolviVik.AnimUtil.PlayAnimator( bc.uiCard.goGaugeHpRoot, ANIM_STATE_HP_SHINE );
					bc.uiCard.cardSP.EffectNormalize();

					step_.step = 31;
				}
			}
			if( step_.IsStep( 31 ) ) {
				// At page 4, those HP gauges return to their normal state, and only card 0's speed
				// gauge child starts its shine.
				if( uiMsgWin_.currentMsgIdx >= 4 ) {
					bc = CardBattle.cardMng.playerMng.GetCard( 0 );
					SolviVik.AnimUtil.PlayAnimator( bc.uiCard.goGaugeHpRoot, ANIM_STATE_HP_NORMAL );
					SolviVik.AnimUtil.PlayAnimatorChild( bc.uiCard.gameObject, "sp_battle_gauge_spd_player", "PH_battle_player_card_sp_shine_01" );

					bc = CardBattle.cardMng.playerMng.GetCard( 1 );
					SolviVik.AnimUtil.PlayAnimator( bc.uiCard.goGaugeHpRoot, ANIM_STATE_HP_NORMAL );

					bc = CardBattle.cardMng.playerMng.GetCard( 2 );
					SolviVik.AnimUtil.PlayAnimator( bc.uiCard.goGaugeHpRoot, ANIM_STATE_HP_NORMAL );

					bc = CardBattle.cardMng.playerMng.GetCard( 4 );
					SolviVik.AnimUtil.PlayAnimator( bc.uiCard.goGaugeHpRoot, ANIM_STATE_HP_NORMAL );

					step_.step = 32;
				}
			}
			if( step_.IsStep( 32 ) ) {
				// At page 5, the last page, a click prompt is placed at the card whose original
				// index is 0.
				if( uiMsgWin_.currentMsgIdx >= 5 ) {
				
					bc = CardBattle.cardMng.playerMng.GetCardByOriginIdx( 0 );
					goFinger_ = CreateUI( URL_PH_FINGER_CLICK, "panel20_UI", bc.uiCard.transform.position );

					step_.step = 36;
				}
			}
			if( step_.IsStep( 36 ) ) {
				// When the window closes, cards return to local space and the fade runs from
				// FADE_RATE back to 0. The return puts step 40 on the next frame.
				if( uiMsgWin_.isClosed ) {

					// 2.カードをローカル化
					CardBattle.cardMng.GlobalToLocalAll();

					// 3.フェード（明るく）
					CardBattle.uiBtl.uiFader.SetFade( false, FADE_RATE, 0.0f, 0.16f, UIGameFader.TYPE.NORMARL );

					step_.step = 40;
					return;
				}
			}
			if( step_.IsStep( 40 ) ) {
				// Resumes time and stops the player field's glows. It plays the normal HP state on
				// every enemy card, then swaps the attack blocks: enemy attacks are blocked and
				// player attacks allowed.
				UnityEngine.Time.timeScale = 1;

				// 発光しているカードはアニメーションを止める
				SolviVik.AnimUtil.StopAnimatorChildren( CardBattle.uiBtl.goFieldP );

				for( int i = 0; i < CardBattle.cardMng.enemyMng.listCard.Count; i++ ) {
					bc = CardBattle.cardMng.enemyMng.listCard[ i ];
					SolviVik.AnimUtil.PlayAnimator( bc.uiCard.goGaugeHpRoot, ANIM_STATE_HP_NORMAL );
				}

				Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_ENEMY_ATK, true );
				Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_PLAYER_ATK, false );

				step_.step = 41;
				return;
			}
			if( step_.IsStep( 41 ) ) {
				// Waits for the player field's first kill (SET_KILL total of at least 1). It then
				// blocks player attacks again, opens the next messages and removes the click
				// prompt.
				if( Work.battle.fieldPlayer.GetTotalResult(BattleWorkCardBase.RESULT_TYPE.SET_KILL) >= 1 ) {
					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_PLAYER_ATK, true );

					aryMsg =
					new string[]
					{
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_1-2-1", MsgType.ID.MSG_TYPE_SCENARIO ),
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_1-2-1", MsgType.ID.MSG_TYPE_SCENARIO, 1 ),
					};
				
					winInnerID_ = UIMessageWindowBatTutor.Open( -1, true, aryMsg );
				
					UnityEngine.Object.Destroy( goFinger_ );

					step_.step = 42;
					return;
				}
			}
			if( step_.IsStep( 42 ) ) {
				if( UIManager.IsLoaded( winInnerID_ ) ) {
					uiMsgWin_ = UIManager.GetUI( winInnerID_ ) as UIMessageWindowBatTutor;

					step_.step = 43;
				}
			}
			if( step_.IsStep( 43 ) ) {
				// The attribute manual opens at page 1. Step 44 closes it once the message window
				// reports isDestroy.
				if( uiMsgWin_.currentMsgIdx >= 1 ) {
					UIBattleAttrManual.Open( 0.0f, 225.0f );

					step_.step = 44;
				}
			}
			if( step_.IsStep( 44 ) ) {
				if( uiMsgWin_.isDestroy ) {
					UIWindowBase.Close( UIName.ID.BATTLE_ATTR_MANUAL );
					step_.step = 45;
				}
			}
			// Steps 45 to 47 make enemy cards 0, 1 and 4 attack one at a time, each waiting for
			// all battle effects to end first. A dead card does not attack, but its step still
			// advances.
			if( step_.IsStep( 45 ) ) {
				if( BattleEffectManager.IsAllEnd() ) {
					bc = CardBattle.cardMng.enemyMng.GetCard( 0 );
					if( !bc.bwCard.isDead ) {
						bc.ai.Attack();
					}

					step_.step = 46;
					return;
				}
			}
			if( step_.IsStep( 46 ) ) {
				if( BattleEffectManager.IsAllEnd() ) {
					bc = CardBattle.cardMng.enemyMng.GetCard( 1 );
					if( !bc.bwCard.isDead ) {
						bc.ai.Attack();
					}

					step_.step = 47;
					return;
				}
			}
			if( step_.IsStep( 47 ) ) {
				if( BattleEffectManager.IsAllEnd() ) {
					bc = CardBattle.cardMng.enemyMng.GetCard( 4 );
					if( !bc.bwCard.isDead ) {
						bc.ai.Attack();
					}

					step_.step = 50;
					return;
				}
			}
			if( step_.IsStep( 50 ) ) {
				// After the last attack's effects have finished, two messages come before the swap
				// lesson.
				if( BattleEffectManager.IsAllEnd() ) {
					aryMsg =
					new string[]
					{
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_1-2-1-2", MsgType.ID.MSG_TYPE_SCENARIO ),
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_1-2-2", MsgType.ID.MSG_TYPE_SCENARIO )
					};
				
					winInnerID_ = UIMessageWindowBatTutor.Open( -1, true, aryMsg );

					step_.step = 51;
				}
			}
			if( step_.IsStep( 51 ) ) {
				if( UIManager.IsLoaded( winInnerID_ ) ) {
					uiMsgWin_ = UIManager.GetUI( winInnerID_ ) as UIMessageWindowBatTutor;

					step_.step = 52;
				}
			}
			if( step_.IsStep( 52 ) ) {
				// Once that window no longer exists, the cards at original indices 1 and 4 shine,
				// and a swipe prompt is placed on card 4. Dragging is enabled on both cards, but
				// isCanDrog is set only on card 4.
				if( !UIManager.IsExist( winInnerID_ ) ) {
					bc = CardBattle.cardMng.playerMng.GetCardByOriginIdx( CARD_IDX_CHANGE );
					bc.uiCard.cardSP.EffectAddColor();
					SolviVik.AnimUtil.PlayAnimator( bc.uiCard.cardSP.cardImage.gameObject, ANIM_STATE_CARD_SHINE );

					bc = CardBattle.cardMng.playerMng.GetCardByOriginIdx( CARD_IDX_GUEST );
					bc.uiCard.cardSP.EffectAddColor();
					SolviVik.AnimUtil.PlayAnimator( bc.uiCard.cardSP.cardImage.gameObject, ANIM_STATE_CARD_SHINE );

					ui = CreateUI( URL_PH_FINGER_SWIPE, "panel20_UI", bc.uiCard.transform.position );
					animFinger_ = ui.GetComponent<UnityEngine.Animator>();
					animFinger_.Play( ANIM_STATE_FINGER );

					bc = CardBattle.cardMng.playerMng.GetCardByOriginIdx( CARD_IDX_CHANGE );
					d = bc.uiCard.gameObject.GetComponent<UIDragDropItemPj_BattleCard>();
					d.enabled = true;

					bc = CardBattle.cardMng.playerMng.GetCardByOriginIdx( CARD_IDX_GUEST );
					d = bc.uiCard.gameObject.GetComponent<UIDragDropItemPj_BattleCard>();
					d.enabled	= true;
					d.isCanDrog	= true;

					// ログ
					SolviVik.TutorialBattleDetail	detail = new SolviVik.TutorialBattleDetail();
					detail.battleStep = Work.battle.GetStepInfoString() + "_WILL_MOVE_CARD";
					SolviVik.NetworkManager.Request_Log( LogActionCode.ID.TUTORIAL_BATTLE, detail );

					step_.step = 55;
				}
			}
			// Steps 55 and 56 form a loop. Step 55 waits until some battle effect is running. Step
			// 56 then checks whether the swap happened; if not, it returns to step 55.
			if( step_.IsStep( 55 ) ) {
				if( !BattleEffectManager.IsAllEnd() ) {
					step_.step = 56;
				}
			}
			if ( step_.IsStep( 56 ) ) {
				// Before the drag, listCard[1] has originalIdx 1. After card 4 is dropped there,
				// listCard[1].bwCard.originalIdx is 4, and the swap counts as done.
				if( CardBattle.cardMng.playerMng.listCard[ CARD_IDX_CHANGE ].bwCard.originalIdx == CARD_IDX_GUEST )
				{
					bc = CardBattle.cardMng.playerMng.GetCardByOriginIdx( CARD_IDX_CHANGE );
					bc.uiCard.cardSP.EffectNormalize();
				
					bc = CardBattle.cardMng.playerMng.GetCardByOriginIdx( CARD_IDX_GUEST );
					bc.uiCard.cardSP.EffectNormalize();

					// listCard[4] is taken by list position, unlike the GetCardByOriginIdx lookups
					// above. Afterwards player attacks and skills are allowed and enemy attacks
					// are blocked.
					bc = CardBattle.cardMng.enemyMng.listCard[ 4 ];
					if( !bc.bwCard.isDead ) {
						bc.ai.Attack();
					}
				
					NGUITools.Destroy( animFinger_.gameObject );

				
					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_PLAYER_ATK,	false );
					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_PLAYER_SKILL,	false );
					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_ENEMY_ATK,		true );

					step_.step = 58;
				}
				else {
					step_.step = 55;
				}
			}
			if( step_.IsStep( 58 ) ) {
				// Waits until no player card reports isMove. Then every card's drag component is
				// re-enabled with pressTime 0, and a click prompt goes on card 4.
				bool isMoving = false;

				for( int i = 0; i < CardBattle.cardMng.playerMng.listCard.Count; i++ ) {
					bc = CardBattle.cardMng.playerMng.listCard[ i ];

					d = bc.uiCard.gameObject.GetComponent<UIDragDropItemPj_BattleCard>();
					if( d.isMove ) {
						isMoving = true;
						break;
					}
				}
				
				if( !isMoving ) {
					for( int i = 0; i < CardBattle.cardMng.playerMng.listCard.Count; i++ ) {
						bc = CardBattle.cardMng.playerMng.listCard[ i ];

						d = bc.uiCard.gameObject.GetComponent<UIDragDropItemPj_BattleCard>();

						// 今移動終わったら、ハイライトがなくなるけど、まだアニメーション中で、誤反応するので、
						// 誤反応しないように、ドラック中にしとく
						d.isCanDrog	= true;
						d.enabled	= true;

						d.pressTime = 0;
					}
					bc = CardBattle.cardMng.playerMng.GetCardByOriginIdx( CARD_IDX_GUEST );
					goFinger_ = CreateUI( URL_PH_FINGER_CLICK, "panel20_UI", bc.uiCard.transform.position );

					step_.step = 60;
				}
			}
			if( step_.IsStep( 60 ) ) {
				// When the battle state is a win, the prompt is removed, time is paused and the
				// closing message opens. Step 65 resumes time and ends this part once that window
				// is gone.
				if( Work.battle.IsState( BattleWork.BATTLE_STATE.STATE_WIN ) ) {

					NGUITools.Destroy( goFinger_ );

					UnityEngine.Time.timeScale = 0;

					msg = SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_1-2-3", MsgType.ID.MSG_TYPE_SCENARIO );
					winInnerID_ = UIMessageWindowBatTutor.Open( -1, true, new string[] { msg } );

					step_.step = 65;
				}
			}
			if( step_.IsStep( 65 ) ) {
				if( !UIManager.IsExist( winInnerID_ ) ) {
					UnityEngine.Time.timeScale = 1;
					GoToNextStep();
				}
			}
			// IncTime runs at the end of every Update1 frame, whatever the current step.
			step_.IncTime();
		}

		/// <summary>
		/// Part 2 starts once the quest step index reaches 1 and LOCAL_FLAG_BATTLE_STEP_2 is
		/// raised. It teaches targeting enemy 0. After the enemy field's first kill, it fills the
		/// guest card's skill gauge and teaches skill use. Finally it lifts the enemy skill block.
		/// </summary>
		private void Update2() {
			BattleCardBase bc = null;
			string[] aryMsg = null;

			if( step_.IsStep( 0 ) ) {
				// STEP_2 is reset when this part begins, so step 5 waits for it to be raised
				// again.
				if( Work.quest.execData.execStep >= 1 ) {
					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_PLAYER_SKILL, false );
					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STEP_2, false );
					step_.step = 5;
				}
			}
			if( step_.IsStep( 5 ) ) {
				if( Work.flag.GetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STEP_2 ) ) {
					// ログ＆フラグ
					SolviVik.TutorialBattleDetail d = new SolviVik.TutorialBattleDetail();
					d.battleStep = "Step_" + ( Work.quest.execData.execStep + 1 ) + "/" + Work.battle.qp.stepIDList.Count + "_START";
					SolviVik.NetworkManager.Request_Log( LogActionCode.ID.TUTORIAL_BATTLE, d );

					UnityEngine.Time.timeScale = 0;

					for( int i = 0; i < CardBattle.cardMng.playerMng.listCard.Count; i++ ) {
						bc = CardBattle.cardMng.playerMng.listCard[ i ];

						if( bc.ai != null ) {
							bc.ai.canSkill = false;
						}
					}

					aryMsg =
					new string[]
					{
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_2-1-1", MsgType.ID.MSG_TYPE_SCENARIO ),
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_2-1-1", MsgType.ID.MSG_TYPE_SCENARIO, 1 ),
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_2-1-2", MsgType.ID.MSG_TYPE_SCENARIO ),
					};
				
					winInnerID_ = UIMessageWindowBatTutor.Open( -1, false, aryMsg );
				
					step_.step = 10;
				}
			}
			if( step_.IsStep( 10 ) ) {
				if( UIManager.IsLoaded( winInnerID_ ) ) {
					uiMsgWin_ = UIManager.GetUI( winInnerID_ ) as UIMessageWindowBatTutor;

					// The click prompt and enemy targeting become available only once the last
					// page is shown.
					if( uiMsgWin_.isMaxMsgIdx ) {
						// クリックできたらそのメッセージのクリックマーク非表示。
						bc = CardBattle.cardMng.enemyMng.GetCardByOriginIdx( CARD_IDX_TARGET_ENEMY );
						goFinger_ = CreateUI( URL_PH_FINGER_CLICK, "panel20_UI", bc.uiCard.transform.position );

						Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_NO_TARGET_ENEMY, false );

						uiMsgWin_.isDispClickAnim = false;
						step_.step = 15;
					}
				}
			}
			if( step_.IsStep( 15 ) ) {
				bc = CardBattle.cardMng.enemyMng.GetTargetCard();
				// GetTargetCard may return null, which the check allows for. The lesson ends only
				// when the chosen target is enemy original index 0; then targeting is blocked
				// again, the prompt and window close, and time resumes.
				if( bc != null && bc.bwCard.originalIdx == CARD_IDX_TARGET_ENEMY ) {
					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_NO_TARGET_ENEMY, true );

					UnityEngine.Object.Destroy( goFinger_ );
					uiMsgWin_.Close();
					
					UnityEngine.Time.timeScale = 1;

					step_.step = 16;
				}
			}
			if( step_.IsStep( 16 ) ) {
				step_.step = 17;
			}
			if( step_.IsStep( 17 ) ) {
				// Waits for the enemy field's GET_KILL total to reach 1, then blocks player
				// attacks.
				if( Work.battle.fieldEnemy.GetTotalResult( BattleWorkCardBase.RESULT_TYPE.GET_KILL ) >= 1 ) {
					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_PLAYER_ATK, true );
					step_.step = 18;
				}
			}
			if( step_.IsStep( 18 ) ) {
				if( BattleEffectManager.IsAllEnd() ) {
					// スキル発動可能状態に
					bc = CardBattle.cardMng.playerMng.GetCardByOriginIdx( CARD_IDX_GUEST );
					// Fills the guest card's skill count to its maximum, for example cntMax 8
					// gives cntNow 8, so the next step can see isCanUse.
					bc.bwCard.countSkill.cntNow = bc.bwCard.countSkill.cntMax;
					bc.bwCard.countSkill.UpdateState();
				
					step_.step = 20;
				}
			}
			// This step repeats every frame until the skill is usable, reapplying the tint and
			// shine each time. Then it pauses time and opens the skill messages.
			if( step_.IsStep( 20 ) ) {
				bc = CardBattle.cardMng.playerMng.GetCardByOriginIdx( CARD_IDX_GUEST );
				bc.uiCard.cardSP.EffectAddColor();
				SolviVik.AnimUtil.PlayAnimator( bc.uiCard.cardSP.cardImage.gameObject, ANIM_STATE_CARD_SHINE );

				if( bc.bwCard.countSkill.isCanUse ) {
					UnityEngine.Time.timeScale = 0;

					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_NO_TARGET_ENEMY, false );

					aryMsg =
					new string[]
					{
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_2-2-1", MsgType.ID.MSG_TYPE_SCENARIO ),
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_2-2-2", MsgType.ID.MSG_TYPE_SCENARIO ),
					};
				
					winInnerID_ = UIMessageWindowBatTutor.Open( -1, false, aryMsg );
					
					uiMsgWin_ = UIManager.GetUI( winInnerID_ ) as UIMessageWindowBatTutor;

					step_.step = 24;
				}
			}
			// On the last page, the click prompt goes on the guest card, player skill use is
			// unblocked and the guest card's AI may use skills.
			if( step_.IsStep( 24 ) ) {
				if( uiMsgWin_.isMaxMsgIdx ) {
					bc = CardBattle.cardMng.playerMng.GetCardByOriginIdx( CARD_IDX_GUEST );
					goFinger_ = CreateUI( URL_PH_FINGER_CLICK, "panel20_UI", bc.uiCard.transform.position );

					uiMsgWin_.isDispClickAnim = false;

					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_NO_USE_PLAYER_SKILL, false );
					bc = CardBattle.cardMng.playerMng.GetCardByOriginIdx( CARD_IDX_GUEST );
					bc.ai.canSkill = true;

					step_.step = 25;
				}
			}
			if( step_.IsStep( 25 ) ) {
				bc = CardBattle.cardMng.playerMng.GetCardByOriginIdx( CARD_IDX_GUEST );
				// Either condition on the guest card closes the window, removes the prompt, clears
				// the card's tint and resumes time.
				if( bc.bwCard.countSkill.IsAria() || bc.ai.step.step == 5 ) {
					uiMsgWin_.Close();
					UnityEngine.Object.Destroy( goFinger_ );

					bc.uiCard.cardSP.EffectNormalize();

					UnityEngine.Time.timeScale = 1;
					
					step_.step = 30;
				}
			}
			if( step_.IsStep( 30 ) ) {
				// Step 30 waits until some effect starts, and step 35 until every effect has
				// ended. This keeps step 35 from passing before the skill's effects begin.
				if( !BattleEffectManager.IsAllEnd() ) {
					step_.step = 35;
				}
			}
			if( step_.IsStep( 35 ) ) {
				if( BattleEffectManager.IsAllEnd() ) {
					UnityEngine.Time.timeScale = 0;	
				
					aryMsg =
					new string[]
					{
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_2-3-1", MsgType.ID.MSG_TYPE_SCENARIO ),
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_2-3-1", MsgType.ID.MSG_TYPE_SCENARIO, 1 ),
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_2-3-1", MsgType.ID.MSG_TYPE_SCENARIO, 2 ),
					};
				
					winInnerID_ = UIMessageWindowBatTutor.Open( -1, true, aryMsg );
					
					uiMsgWin_ = UIManager.GetUI( winInnerID_ ) as UIMessageWindowBatTutor;

					step_.step = 40;
				}
			}
			if( step_.IsStep( 40 ) ) {
				if( !UIManager.IsExist(winInnerID_ ) ) {
					UnityEngine.Time.timeScale = 1;
					
					step_.step = 999;
				}
			}
			// Step 999 runs in the same frame that step 40 sets it: it lifts the enemy skill block
			// and finishes the part.
			if( step_.IsStep( 999 ) ) {
				// 敵スキル起動OK
				Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_ENEMY_SKILL, false );
				GoToNextStep();
			}
		}

		/// <summary>
		/// Part 3 starts at quest step index 2 and the STEP_2 flag. It highlights the boss card
		/// (enemy original index 1) with a message, lets play run until the boss dies and effects
		/// finish, and after a final message clears every battle restriction flag.
		/// </summary>
		private void Update3() {
			BattleCardBase bc = null;
			string[] aryMsg = null;
			

			if( step_.IsStep( 0 ) ) {
				if( Work.quest.execData.execStep >= 2 ) {
					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STEP_2, false );
					
					// ログ＆フラグ
					SolviVik.TutorialBattleDetail d = new SolviVik.TutorialBattleDetail();
					d.battleStep = "Step_" + ( Work.quest.execData.execStep + 1 ) + "/" + Work.battle.qp.stepIDList.Count + "_START";
					SolviVik.NetworkManager.Request_Log( LogActionCode.ID.TUTORIAL_BATTLE, d );
					
					step_.step = 5;
				}
			}
			if( step_.IsStep( 5 ) ) {
				// Player AI skills are switched off while the boss message is shown and switched
				// back on in step 10 once the window is gone.
				if( Work.flag.GetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STEP_2 ) ) {
					UnityEngine.Time.timeScale = 0;

					aryMsg =
					new string[]
					{
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_3-1-1", MsgType.ID.MSG_TYPE_SCENARIO ),
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_3-1-1", MsgType.ID.MSG_TYPE_SCENARIO, 1 ),
					};
				
					winInnerID_ = UIMessageWindowBatTutor.Open( -1, true, aryMsg );

					uiMsgWin_ = UIManager.GetUI( winInnerID_ ) as UIMessageWindowBatTutor;
					
					bc = CardBattle.cardMng.enemyMng.GetCardByOriginIdx( CARD_IDX_BOSS );
					bc.uiCard.cardSP.EffectAddColor();
					SolviVik.AnimUtil.PlayAnimator( bc.uiCard.cardSP.cardImage.gameObject, ANIM_STATE_CARD_SHINE );

					for( int i = 0; i < CardBattle.cardMng.playerMng.listCard.Count; i++ ) {
						bc = CardBattle.cardMng.playerMng.listCard[ i ];

						if( bc.ai != null ) {
							bc.ai.canSkill = false;
						}
					}
					step_.step = 10;
				}
			}
			if( step_.IsStep( 10 ) ) {
				if( !UIManager.IsExist( winInnerID_ ) ) {
					bc = CardBattle.cardMng.enemyMng.GetCardByOriginIdx( CARD_IDX_BOSS );
					bc.uiCard.cardSP.EffectNormalize();

					UnityEngine.Time.timeScale = 1;

					for( int i = 0; i < CardBattle.cardMng.playerMng.listCard.Count; i++ ) {
						bc = CardBattle.cardMng.playerMng.listCard[ i ];

						if( bc.ai != null ) {
							bc.ai.canSkill = true;
						}
					}

					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_PLAYER_ATK, false );

					step_.step = 15;
				}
			}
			if( step_.IsStep( 15 ) ) {
				bc = CardBattle.cardMng.enemyMng.GetCardByOriginIdx( CARD_IDX_BOSS );

				// Both conditions must hold: the boss is dead and every effect has finished before
				// time is paused for the message.
				if( bc.bwCard.isDead &&
					BattleEffectManager.IsAllEnd()
				)
				{
					UnityEngine.Time.timeScale = 0;

					aryMsg =
					new string[]
					{
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_3-3-1", MsgType.ID.MSG_TYPE_SCENARIO ),
						SolviVik.MsgManager.GetText( "MSG_ID_SCENARIO_BATTLE_3-3-1", MsgType.ID.MSG_TYPE_SCENARIO, 1 ),
					};
				
					winInnerID_ = UIMessageWindowBatTutor.Open( -1, true, aryMsg );

					uiMsgWin_ = UIManager.GetUI( winInnerID_ ) as UIMessageWindowBatTutor;

					step_.step = 20;
				}
			}
			if( step_.IsStep( 20 ) ) {
				// Clears every restriction flag that Update1 step 0 set, returning the battle to
				// its normal rules.
				if( !UIManager.IsExist( winInnerID_ ) ) {
					UnityEngine.Time.timeScale = 1;

					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_ENEMY_ATK,			false );
					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_ENEMY_SKILL,		false );
					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_PLAYER_ATK,		false );
					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_STOP_PLAYER_SKILL,		false );
					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_NO_TARGET_ENEMY,		false );
					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_NO_USE_ENEMY_SKILL,		false );
					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_NO_USE_PLAYER_SKILL,	false );
					Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_PLAYER_NO_CRITICAL,		false );
				
					step_.step = 999;
				}
			}
			if( step_.IsStep( 999 ) ) {
				GoToNextStep();
			}
		}

		/// <summary>
		/// ゲームオブジェクト生成
		/// </summary>
		/// <param name="_url">生成元リソースのURL</param>
		/// <param name="_panelName">ゲームオブジェクトを生成するパネル名</param>
		/// <param name="_globalPos">ゲームオブジェクトを配置するグローバル座標</param>
		/// <returns>生成したゲームオブジェクト</returns>
		private UnityEngine.GameObject CreateUI( string _url, string _panelName, UnityEngine.Vector3 _globalPos ) {
			// Instantiates the loaded resource at the origin and parents it under the GameObject
			// named _panelName. It then moves it to the given world position and resets local
			// scale to 1, since reparenting through transform.parent keeps world scale. The
			// resource must already be loaded, and the panel must exist: GameObject.Find returns
			// null otherwise, and the parent assignment then throws.
			UnityEngine.GameObject ui = UnityEngine.Object.Instantiate( SolviVik.ResourceManager.GetResData( _url ).res, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity ) as UnityEngine.GameObject;

			UnityEngine.GameObject panel = UnityEngine.GameObject.Find( _panelName );
			
			ui.transform.parent		= panel.transform;
			ui.transform.position	= _globalPos;
			ui.transform.localScale = UnityEngine.Vector3.one;
			
			return ui;
		}


		/// <summary>
		/// The base step handling runs first. Then the finished part's user flag is set true, and
		/// currentFlg_ is re-read from aryFlg_, so the next Update dispatches through dicFunc_ with
		/// the new flag.
		/// </summary>
		protected override void GoToNextStep () {
			base.GoToNextStep ();
			Work.flag.SetFlag( currentFlg_, true );
			currentFlg_ = GetCurrentFlg( aryFlg_ );
		}
	}
}
