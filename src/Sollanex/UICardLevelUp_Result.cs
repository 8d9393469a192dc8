/*
 * Shows the result of a card strengthening, driven each frame by a step machine. Awake takes the
 * shared level-up work and clones its base card for display, and CreateUI builds everything
 * hidden. Start then registers the title button and enters INIT. After a 4-second wait and OPEN,
 * STAY plays a strengthening effect; once that effect is destroyed, the result panel appears and
 * the gained experience counts up into the clone, refreshing labels, gauges and level-up effects.
 * OnClick skips the count, and the title button requests the select-card sub scene and closes
 * through a tween.
 */
using UnityEngine;
namespace Sollanex
{
	/// <summary>
	/// UI 強化結果.
	/// </summary>
	public class UICardLevelUp_Result : UIBase
	{
		/// <summary>
		/// Hidden from CreateUI until the strengthening effect in UpdateStay reports destroyed.
		/// </summary>
		private GameObject				goRoot_;									// ルート.
		private UICommonMenuTitle		uiMenuTitle_;								// メニュータイトル.
		private UICommonCardStatusS1	uiStatusS1_;								// ステータス.
		private GameObject				goCardSp_;									// カード.
		private CardSpriteM				cardSp_;									// カード.
		private UILabel					labelBonus_;								// ボーナス.
		private UILabel					labelCardExpMax_;
		private UILabel					labelCardExpMaxNum_;
		private UILabel					labelCardExp_;
		private UILabel					labelCardExpNum_;
		private UILabel					labelCardLv_;
		private UILabel					labelCardLvNum_;
		private UILabel					labelCardLvMax_;
		private UISlider				gaugeCardExpBefore_;
		private UISlider				gaugeCardExpAfter_;
		/// <summary>
		/// Created in STAY sub step 0 and polled in sub step 1, which sets it back to null once its
		/// isDestroy is true.
		/// </summary>
		private EffectUA_CardLvup		fxCardLvup_;								// 強化演出.
		private Animation				fxLvup_;									// レベルアップ演出.
		private Animation				fxLvupType_;								// 強化種別演出.
		private UIPlayTweenCtrlBase		uiTweenCtrl_;
		private bool					isEnableBtn_;
		private CardLevelUpWork			cardLvUp_;									// カード強化システム.
		/// <summary>
		/// Clone of the base card whose experience is raised during the count-up; the labels,
		/// gauges and status panel read it, so cardLvUp_.cwLvUp stays as the before value.
		/// </summary>
		private CardWork				cwFx_;										// 演出用カード.
		/// <summary>
		/// Experience counted per second; fxExp_ holds the running total added on top of the base
		/// card's exp.
		/// </summary>
		private float					fxExpPerTime_;
		private float					fxExp_;
		private UIWidget				uiWidget_;
		private BoxCollider				boxCol_;
		/// <summary>
		/// Set once by OnClick; on its next frame, sub step 2 jumps straight to the full gain.
		/// </summary>
		private bool					isFxSkip_;
		/// <summary>
		/// Level of cwFx_ before this frame's SetExp, compared after it to detect that a level was
		/// crossed.
		/// </summary>
		private int						fxLvPrev_		= 1;

		/// <summary>
		/// FX 経験値.
		/// </summary>
		static readonly float FX_EXP_PER_SEC = 30.0f;

		/// <summary>
		/// UpdateStay goes on past these with raw sub steps 1 to 4.
		/// </summary>
		private enum SUB_STEP { BEFORE = 0, EXEC = 1 }			// サブステップ(前処理, 実行).
		private enum TWEEN_GROUP { CLOSE = 1, LV_BEFORE = 2 }	// トゥイーングループ(閉じる, 初期).

		/// <summary>
		/// ボタン有効フラグ.
		/// </summary>
		public bool	isEnableBtn {get{return isEnableBtn_;}set{if( null != uiMenuTitle_ ){uiMenuTitle_.isEnableBtn=value;}if( null != boxCol_ ){boxCol_.enabled=value;}isEnableBtn_=value;}}
	
	
		/// <summary>
		/// [API] 閉じる.
		/// </summary>
		public void	Close()
		{
			Close_();
		}
	
		/// <summary>
		/// [API] 閉じる.
		/// </summary>
		protected override void	Close_()
		{
			// Acts only in STAY, so calls during INIT, OPEN or a running close are ignored.
			if( false == step_.IsStep( (int)STEP.STAY ) ){	return;	}
	
			// 準備.
			isOpened_			= false;

			// 停止.
			step_.step = (int)STEP.CLOSE;
	
			// Turns off the title button and the full-screen collider so no tap lands during the
			// close tween.
			isEnableBtn			= false;
		}

		/// <summary>
		/// 生成.
		/// </summary>
		protected override void	Awake()
		{
		// The same work object the select screen fills; it must hold a base card here, since Clone
		// is called on it.
		cardLvUp_	= Work.cardEdit.cardLvUp;

		// A copy, so that SetExp during the count-up leaves cwLvUp unchanged as the baseline for
		// labels and for the exp sum.
		cwFx_	= cardLvUp_.cwLvUp.Clone();
	
		// Runs after cardLvUp_ is set because CreateUI reads its base card, level-up type and
		// magnification.
		this.CreateUI();
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		protected override void	Start()
		{
		this.CreateUI_StartInit();

		step_.step = (int)STEP.INIT;
		}

		/// <summary>
		/// 毎フレーム更新.
		/// </summary>
		protected override void	Update()
		{
		switch( (STEP)step_.step )
		{
		case STEP.NOP:				break;
		case STEP.INIT:				UpdateInit();					break;
		case STEP.OPEN:				UpdateOpen();					break;
		case STEP.STAY:				UpdateStay();					break;
		case STEP.CLOSE:			UpdateClose();					break;
		case STEP.END:				break;
		}
		}
	
		private void UpdateInit()
		{
		if( false == GameRootManager.isRun ){	return;	}
	
		// The sub timer only advances while the game root is running; after 4.0 accumulated, the
		// screen opens.
		if( 4.0f <= step_.IncSubTime() ){	step_.step=(int)STEP.OPEN;	}
		}

		/// <summary>
		/// [STEP.OPEN] 開く.
		/// </summary>
		private void UpdateOpen()
		{
		// Both sub steps run in the same frame because subStep is raised before the EXEC check.
		if( step_.IsSubStep( (int)SUB_STEP.BEFORE ) )
		{
			isClosed_	= false;
			step_.subStep++;
		}

		if( step_.IsSubStep( (int)SUB_STEP.EXEC ) )
		{
			isOpened_	= true;
			isEnableBtn	= true;

			step_.step	= (int)STEP.STAY;
		}
		}
	
		/// <summary>
		/// [STEP.STAY] 待機.
		/// </summary>
		private void UpdateStay()
		{
		if( step_.IsSubStep( (int)SUB_STEP.BEFORE ) )
		{
			// The effect is placed under the object found by this name and is given the result
			// card, the material count and the level-up type.
			GameObject		goPanel20_UI	= GameObject.Find( "panel20_UI" );
			fxCardLvup_	= EffectManager.CreateEffect<EffectUA_CardLvup>( goPanel20_UI.transform, goPanel20_UI.transform );
			fxCardLvup_.InitCardLvup( cardLvUp_.cwLvUpResult, cardLvUp_.numMaterial, cardLvUp_.lvupType );

			step_.subStep++;
		}

		// Waits for the effect to finish before showing the result panel and starting the count
		// from zero.
		if( step_.IsSubStep( 1 ) && fxCardLvup_.isDestroy )
		{
			goRoot_.SetActive( true );

			fxCardLvup_	= null;
			fxExp_		= 0.0f;

			fxExpPerTime_ = FX_EXP_PER_SEC;
	
			this.UpdateLvUpDetail();
			// Gauge sound starts here and is stopped in sub step 3.
			GameSound.PlaySE(SoundID.ID.SE_CARD_GAUGE_UP);
			step_.subStep++;
		}
		else if( step_.IsSubStep( 2 ) )
		{
			// At 60 frames per second, deltaTime is about 0.0167, so about 0.5 experience is added
			// per frame.
			fxExp_ += fxExpPerTime_ * SolviVik.GlobalTimer.deltaTime;

			// Clamps to exactly lvupExp when the count passes it or on skip; this frame still
			// applies that final value below and moves on to sub step 3.
			if( ( cardLvUp_.lvupExp < fxExp_ ) || isFxSkip_ )
			{
				fxExp_ = (float)cardLvUp_.lvupExp;
				step_.subStep++;
			}

			fxLvPrev_ = cwFx_.lv;
			// Example: base exp 100 and fxExp_ 35.7 give SetExp(135), since the fraction is
			// truncated.
			cwFx_.SetExp( cardLvUp_.cwLvUp.exp + (int)fxExp_ );
			if( fxLvPrev_	< cwFx_.lv )
			{
				// Deactivating and then reactivating replays the level-up animation each time a
				// level is crossed.
				fxLvup_.gameObject.SetActive( false );
				fxLvup_.gameObject.SetActive( true );
				GameSound.PlaySE(SoundID.ID.SE_LEVEL_UP);
			}
	
			this.UpdateLvUpDetail();
		}

		// Because this is a separate if, it runs in the same frame that sub step 2 finishes.
		if( step_.IsSubStep( 3 ) )
		{
			bool		isLvUp	= ( cardLvUp_.cwLvUp.lv < cardLvUp_.cwLvUpResult.lv );
			// After a skip, plays the level-up effect and sound here when the result level is
			// above the starting level.
			if( isFxSkip_ && isLvUp )
			{
				fxLvup_.gameObject.SetActive( false );
				fxLvup_.gameObject.SetActive( true );
				GameSound.PlaySE(SoundID.ID.SE_LEVEL_UP);
			}

			// Shows the strengthening-type text chosen in CreateUI; sub step 4 then does nothing
			// until the title button closes the screen.
			fxLvupType_.gameObject.SetActive( true );
			GameSound.StopSE(SoundID.ID.SE_CARD_GAUGE_UP);
			step_.subStep++;
		}
		}
	
		/// <summary>
		/// [STEP.CLOSE] 閉じる.
		/// </summary>
		private void UpdateClose()
		{
		if( step_.IsSubStep( (int)SUB_STEP.BEFORE ) )
		{
			uiTweenCtrl_.SetTweenGroup( (int)TWEEN_GROUP.CLOSE );	// 閉じるアニメーションID
			uiTweenCtrl_.Play();
	
			isOpened_	= false;

			step_.subStep++;
		}

		// END and isClosed_ come only once the close tween has stopped.
		if( step_.IsSubStep( (int)SUB_STEP.EXEC ) && !( uiTweenCtrl_.isPlaying ) )
		{
			isClosed_	= true;
			step_.step	= (int)STEP.END;
		}
		}
	
		/// <summary>
		/// レベルアップ詳細更新.
		/// </summary>
		private void	UpdateLvUpDetail()
		{
		CardWork			cwSrc	= cardLvUp_.cwLvUp;
		CardWork			cwDst	= cwFx_;

		int			lvExp	= cwDst.exp;
		int			rmExp	= ( cwDst.lv < cwDst.maxLimitLv ) ? cwDst.GetRemainExp( cwDst.lv + 1, cwDst.exp ) : -1;

		labelCardExpMax_.text		= SolviVik.MsgManager.GetText( "MSG_ID_SYS_CARD_LVUP_TOTAL_EXP", MsgType.ID.MSG_TYPE_SYSTEM );
		labelCardExpMaxNum_.text	= cwDst.exp.ToString();
		labelCardExp_.text			= SolviVik.MsgManager.GetText( "MSG_ID_SYS_CARD_LVUP_EXP", MsgType.ID.MSG_TYPE_SYSTEM );
		// Experience gained so far is the display copy minus the base card's exp.
		labelCardExpNum_.text		= ( cwDst.exp - cwSrc.exp ).ToString();
		labelCardLv_.text			= SolviVik.MsgManager.GetText( "MSG_ID_SYS_CARD_LVUP_LV", MsgType.ID.MSG_TYPE_SYSTEM );
		// Example: "5 → 7" when the display copy has reached level 7 from a level-5 base.
		labelCardLvNum_.text		= cwSrc.lv.ToString() + " → " + cwDst.lv.ToString();
		labelCardLvMax_.text		= SolviVik.MsgManager.GetText( "MSG_ID_SYS_CARD_LVUP_MAX", MsgType.ID.MSG_TYPE_SYSTEM ) + cwSrc.maxLimitLv.ToString();

		// Once the display level passes the base level, the before gauge drops to 0, since the
		// base's fill no longer belongs to the current level bar.
		gaugeCardExpBefore_.value	= ( cwSrc.lv < cwDst.lv ) ? 0.0f : cardLvUp_.CalcExpRate( cwSrc );
		gaugeCardExpAfter_.value	= cardLvUp_.CalcExpRate( cwDst );
	
		// Refreshed on every call so the status panel follows the count-up.
		uiStatusS1_.Init( cwDst );
		}

		/// <summary>
		/// UI 生成.
		/// </summary>
		private void	CreateUI()
		{
		goRoot_			= transform.SafeFindChildren( "PH_card_levelupresult_root" ).SafeGetGameObject();
		goRoot_.SetActive( false );	// 演出が流れるまで非表示.
	
		uiMenuTitle_	= transform.SafeFindChildren( "PH_title" ).SafeGetGameObject().SafeAddComponent<UICommonMenuTitle>();
		uiStatusS1_		= transform.SafeFindChildren( "PH_card_detailS1" ).SafeGetGameObject().SafeAddComponent<UICommonCardStatusS1>();
	
		GameObject		goCard		= transform.SafeFindChildren( "L_card" ).SafeGetGameObject();
		// The card sprite shows the base card as it was before strengthening.
		cardSp_			= CardSpriteM.Create( goCard, cardLvUp_.cwLvUp );
		goCardSp_		= cardSp_.gameObject;

		Transform		tf			= transform.SafeFindChildren( "levelup_detail" );
		if( null != tf )
		{
			labelCardExpMax_	= tf.SafeGetComponentInChildren<UILabel>( "label_maxEXP" );
			labelCardExpMaxNum_	= tf.SafeGetComponentInChildren<UILabel>( "label_maxEXPnum" );
			labelCardExp_		= tf.SafeGetComponentInChildren<UILabel>( "label_EXP" );
			labelCardExpNum_	= tf.SafeGetComponentInChildren<UILabel>( "label_EXPnum" );
			labelCardLv_		= tf.SafeGetComponentInChildren<UILabel>( "label_Lv" );
			labelCardLvNum_		= tf.SafeGetComponentInChildren<UILabel>( "label_Lvnum" );
			labelCardLvMax_		= tf.SafeGetComponentInChildren<UILabel>( "labe_maxLv" );

			gaugeCardExpBefore_	= tf.SafeGetComponentInChildren<UISlider>( "levelup_slider_0" );
			gaugeCardExpAfter_	= tf.SafeGetComponentInChildren<UISlider>( "levelup_slider_1" );
		}
		
		fxLvup_				= transform.SafeGetComponentInChildren<Animation>( "levelup" );
		// Kept inactive so that activating it later starts its animation.
		if( null != fxLvup_ ){ fxLvup_.gameObject.SetActive( false ); }

		fxLvupType_			= transform.SafeGetComponentInChildren<Animation>( "text", 1 );
		if( null != fxLvupType_ )
		{
			GameObject	goGood		= fxLvupType_.transform.SafeFindChildren( "text_good" ).SafeGetGameObject();
			GameObject	goFine		= fxLvupType_.transform.SafeFindChildren( "text_fine" ).SafeGetGameObject();
			GameObject	goExcellent	= fxLvupType_.transform.SafeFindChildren( "text_excellent" ).SafeGetGameObject();

			// Only one of these texts is shown, for lvupType 2, 3 or 4; any other value shows
			// none.
			if( null != goGood		){ goGood.SetActive(		( 2 == cardLvUp_.lvupType ) ); }
			if( null != goFine		){ goFine.SetActive(	( 3 == cardLvUp_.lvupType ) ); }
			if( null != goExcellent	){ goExcellent.SetActive((4 == cardLvUp_.lvupType ) ); }

			labelBonus_			= fxLvupType_.transform.SafeGetComponentInChildren<UILabel>( "label_bonus" );
	
			if( null != labelBonus_ )
			{
				string		strText		= string.Empty;
	
				// Bonus text appears only above 1.0; for example, 1.5 is formatted as "1.5" and
				// put into the message by ReplaceName, and otherwise the label is empty.
				if( ( 1.0f < cardLvUp_.lvupMag ) )
				{
					string		strBonus	= string.Format( "{0:f1}", cardLvUp_.lvupMag );
					strText = SolviVik.MsgManager.GetText( "MSG_ID_SYS_CARD_LVUP_BONUS", MsgType.ID.MSG_TYPE_SYSTEM );
					strText = SolviVik.MsgManager.ReplaceName( strText, strBonus );
				}

				labelBonus_.text	= strText;
			}
		}
	
		uiTweenCtrl_	= PjGameObjectExtention.SafeAddComponent<UIPlayTweenCtrlBase>( gameObject );
		uiTweenCtrl_.SetTweenGroup( (int)TWEEN_GROUP.LV_BEFORE );
	
		// A full-screen widget at depth -100 with a trigger collider of the same size gives a
		// screen-wide tap area, disabled until OPEN.
		uiWidget_		= gameObject.AddComponent<UIWidget>();
		uiWidget_.autoResizeBoxCollider	= true;
		uiWidget_.width	= GameConfig.SCREEN_WIDTH_MAX;
		uiWidget_.height= GameConfig.SCREEN_HEIGHT;
		uiWidget_.depth	= -100;

		boxCol_			= gameObject.AddComponent<BoxCollider>();
		boxCol_.isTrigger	= true;
		boxCol_.size	= new Vector3( (float)uiWidget_.width, (float)uiWidget_.height, 0.0f );

		isFxSkip_		= false;
		isEnableBtn		= false;
		}

		/// <summary>
		/// UI 生成初期化.
		/// </summary>
		private void	CreateUI_StartInit()
		{
		if( null != uiMenuTitle_ )
		{
			string		strTitle	= SolviVik.MsgManager.GetText( "MSG_ID_SYS_CARD_LVUP_CONFIRM", MsgType.ID.MSG_TYPE_SYSTEM );
	
			// The title button's event is routed to OnClickCB under the name BTN_MENU_TITLE.
			SolviVik.EventBase	eb		= new SolviVik.EventBase("BTN_MENU_TITLE", OnClickCB );
			uiMenuTitle_.AddEvent( eb );
			uiMenuTitle_.SetTextTitle( strTitle );
		}

		if( null != uiStatusS1_ )
		{
			uiStatusS1_.Init( cwFx_ );
		}

		isEnableBtn		= false;
		}

		/// <summary>
		/// クリック.
		/// </summary>
		private void	OnClick()
		{
		// Only the first tap counts; later taps neither skip again nor play a sound.
		if( isFxSkip_ ){	return;	}
	
		isFxSkip_	= true;

		// No click sound while the sub step is 3.
		if( false == step_.IsSubStep( 3 ) ){	GameSound.PlaySE(SoundID.ID.SE_CLICK);	}
		}
	
		/// <summary>
		/// クリック.
		/// </summary>
		/// <param name="_e">_e.</param>
		private void	OnClickCB( SolviVik.EventBase _e )
		{
		switch( _e.name )
		{
		case "BTN_MENU_TITLE":
			// The sub-scene request is made before Close_, which itself returns early unless the
			// step is STAY.
			CardEditSubSceneManager.ReqNextSubScene( CardEditSubSceneManager.SUB_SCENE.LEVELUP_SELECT_CARD );	// 次のサブシーン
			this.Close_();
			break;
		}
		}
	}
}


// EOF
