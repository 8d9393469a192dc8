/*
 * Displays one card slot (card sprite, background, deck-lock badge and status labels) and turns
 * taps on it into events. Setters only store values and set a dirty flag; Update applies them
 * later. isDirtyCard_ drives the card sprite and isDirty_ drives everything else, and each flag is
 * cleared only once its update passes all its checks. Awake finds the child objects by name and
 * adds a 128x160 widget, a trigger collider sized to it and a disabled CollisionLinker. A press
 * held for 0.25 s fires the pressed-click list once, the release fires it again with isPressed
 * false, and short taps fire the click list.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Sollanex
{
	//=========================================================================
	// UICommonBagCard
	//=========================================================================
	public class UICommonBagCard : UIBase
	{
		#region Const

        /// <summary>
        /// Long-press threshold in seconds; it also decides whether OnClick still counts as a tap.
        /// </summary>
        protected static readonly float PRESS_CLICK_TIME = 0.25f;

		#endregion
		#region Private Member Variable
		
		protected GameObject goBgLeader_;
		protected GameObject goBgNormal_;
		protected GameObject goBgGuild_;
		protected GameObject goBgCard_;
		protected GameObject goCardL_;
		protected GameObject goCardSp_;
		protected CardSprite cardSp_;

		/// <summary>
		/// Card or item data; cw and iw are as-casts of it, so each gives null for the other kind.
		/// </summary>
		protected CardWork_Base cwb_;

		protected GameObject goDeckLock_;
		protected UILabel labelDeckLock_;

		protected GameObject goStatusL_;
		protected GameObject goTextLabelL_;
		protected UILabel labelTextLabelL_;
		protected GameObject goTextLabelS_;
		protected UILabel labelTextLabelS_;
		protected GameObject goTextStatus_;
		protected UILabel labelTextStatusMain_;
		protected UILabel labelTextStatusSub_;
		protected UILabel labelTextStatus1_;
		protected UILabel labelTextStatus2_;

		protected UIWidget uiWidget_;
		protected BoxCollider boxCol_;
		protected SolviVik.CollisionLinker eventLink_;
		protected GameObject goEventLinkTgt_;

		/// <summary>
		/// isPressed_ is true only from press until the long press fires, the button is released or
		/// a drag starts. timePress_ is reset on press but left as-is afterwards, so OnClick can
		/// tell how long the press lasted.
		/// </summary>
		protected bool isPressed_;
		protected float timePress_;

		/// <summary>
		/// Selects which of the four background objects is shown; TYPE_NULL selects the plain
		/// PH_cardbg one.
		/// </summary>
		protected CardWork.CARD_TYPE cardBgType_ = CardWork.CARD_TYPE.TYPE_NULL;
		protected bool isEnableCardBg_;

		protected string strDeckLock_ = string.Empty;
		protected bool isEnableDeckLock_;

		protected string strTextLabelL_ = string.Empty;
		protected bool isEnableTextLabelL_;
		protected string strTextLabelS_ = string.Empty;
		protected bool isEnableTextLabelS_;
		protected string strTextStatusMain_ = string.Empty;
		protected string strTextStatusSub_ = string.Empty;
		protected string strTextStatus1_ = string.Empty;
		protected string strTextStatus2_ = string.Empty;
		protected bool isEnableTextStatusMain_;

		protected bool isEnableStatus_;
		protected bool isEnableBtn_;
		protected bool isEnableBtnClick_ = true;
		protected bool isEnableBtnPress_ = true;
		protected bool isEnableEventLink_;

		/// <summary>
		/// Set when the card data changes and applied by UpdateCard; isDirty_ covers every other
		/// display setting.
		/// </summary>
		protected bool isDirtyCard_;

		protected bool isDirty_;

		protected List<SolviVik.EventBase> listEvent_ = new List<SolviVik.EventBase>();
		protected List<SolviVik.EventBase> listEventPClick_ = new List<SolviVik.EventBase>();

		#endregion
		
		#region Public Member Variable
		#endregion
		
		#region Accessor
		#endregion
		
		#region Private Method
		#endregion
		
		#region Public override: 各オーバーライド
		#endregion
		
		#region Public Method

		/// <summary>
		/// Sets both flags so the next Update pushes the new data to the sprite and reapplies all
		/// display settings.
		/// </summary>
		public void Init( CardWork_Base _cwb )
		{
			cwb_ = _cwb;
			isDirtyCard_ = true;
			isDirty_ = true;
		}

		public CardWork_Base cwb
		{
			get { return this.cwb_; }
		}
		public CardWork cw
		{
			get { return this.cwb_ as CardWork; }
		}
		public ItemWork iw
		{
			get { return this.cwb_ as ItemWork; }
		}

		public Sollanex.CardWork.CARD_TYPE cardBgType
		{
			get { return this.cardBgType_; }
			set { this.cardBgType_ = value; this.isDirty_ = true; }
		}

		public bool isEnableCardBg
		{
			get { return this.isEnableCardBg_; }
			set { this.isEnableCardBg_ = value; this.isDirty_ = true; }
		}
		
		public string strDeckLock
		{
			set { this.strDeckLock_ = value; this.isDirty_ = true; }
		}

		public bool isEnableDeckLock
		{
			get { return this.isEnableDeckLock_; }
			set { this.isEnableDeckLock_ = value; this.isDirty_ = true; }
		}

		/// <summary>
		/// Text and visibility both appear only on the next Update.
		/// </summary>
		public void SetDeckLock( string _str, bool _isEnable )
		{
			strDeckLock = _str;
			isEnableDeckLock = _isEnable;
		}

		public string strTextLabelL
		{
			set { this.strTextLabelL_ = value; this.isDirty_ = true; }
		}
		
		public bool isEnableTextLabelL
		{
			get { return this.isEnableTextLabelL_; }
			set { this.isEnableTextLabelL_ = value; this.isDirty_ = true; }
		}
		
		public string strTextLabelS
		{
			set { this.strTextLabelS_ = value; this.isDirty_ = true; }
		}
		
		public bool isEnableTextLabelS
		{
			get { return this.isEnableTextLabelS_; }
			set { this.isEnableTextLabelS_ = value; this.isDirty_ = true; }
		}
		
		public string strTextStatusMain
		{
			set { this.strTextStatusMain_ = value; this.isDirty_ = true; }
		}
		
		public bool isEnableTextStausMain
		{
			get { return this.isEnableTextStatusMain_; }
			set { this.isEnableTextStatusMain_ = value; this.isDirty_ = true; }
		}
		
		public string strTextStatusSub
		{
			set { this.strTextStatusSub_ = value; this.isDirty_ = true; }
		}

		public string strTextStatus1
		{
			set { this.strTextStatus1_ = value; this.isDirty_ = true; }
		}
		
		public string strTextStatus2
		{
			set { this.strTextStatus2_ = value; this.isDirty_ = true; }
		}

		public bool isEnableStatus
		{
			get { return this.isEnableStatus_; }
			set { this.isEnableStatus_ = value; this.isDirty_ = true; }
		}

		public bool isEnableBtn
		{
			get { return this.isEnableBtn_; }
			set { this.isEnableBtn_ = value; this.isDirty_ = true; }
		}
		public bool isEnableBtnClick
		{
			get { return this.isEnableBtnClick_; }
			set { this.isEnableBtnClick_ = value; this.isDirty_ = true; }
		}
		public bool isEnableBtnPress
		{
			get { return this.isEnableBtnPress_; }
			set { this.isEnableBtnPress_ = value; this.isDirty_ = true; }
		}

		public GameObject goEventLinkTgt
		{
			get { return this.goEventLinkTgt_; }
			set { this.goEventLinkTgt_ = value; this.isDirty_ = true; }
		}

		public bool isEnableEventLink
		{
			get { return this.isEnableEventLink_; }
			set { this.isEnableEventLink_ = value; this.isDirty_ = true; }
		}



		/// <summary>
		/// True while either part is still waiting to be applied, including after an update
		/// returned early on a missing object.
		/// </summary>
		public bool isDirty
		{
			get { return this.isDirtyCard_ || this.isDirty_; }
		}
		
		
		//>>Eventの登録・解除方法
		public void AddEvent( SolviVik.EventBase _e )
		{
			// Click events, run by OnClick with this card as the sender.
			SolviVik.EventManager.Add( listEvent_, _e );
		}
		
		public void RemoveEvent( SolviVik.EventBase _e )
		{
			SolviVik.EventManager.Remove( listEvent_, _e );
		}


		/// <summary>
		/// Events for the long press and its release; each event gets an isPressed parameter before
		/// it runs.
		/// </summary>
		public void AddEventPressedClick( SolviVik.EventBase _e )
		{
			SolviVik.EventManager.Add( listEventPClick_, _e );
		}

		public void RemoveEventPressedClick( SolviVik.EventBase _e )
		{
			SolviVik.EventManager.Remove( listEventPClick_, _e );
		}
		//<<Eventの登録・解除方法


		// 初期化
		protected override void Awake()
		{
			CreateUI();
		}
		
		// 更新
		protected override void Update()
		{
			if( isDirty ) {
				if( isDirtyCard_ ) {
					UpdateCard();
				}
				if( isDirty_ ) {
					UpdateCardParam();
				}
			}

			//長押し判定
			if(isPressed_)
			{
				// Accumulates press time each frame. At 0.25 the pressed-click events fire, and
				// OnPressedClickCB clears isPressed_ so they fire only once per hold.
				timePress_ += SolviVik.GlobalTimer.unscaledDeltaTime;
				
				if(PRESS_CLICK_TIME <= timePress_)
				{
					OnPressedClickCB(true);
				}
			}
		}

		private void UpdateCard()
		{
			// Without data or a sprite the flag stays set, so this retries on the next frame.
			if( null == cwb_ ) {
				return;
			}
			if( null == cardSp_ ) {
				return;
			}

			this.cardSp_.SetCardWork( this.cwb_ );

			isDirtyCard_ = false;
		}

		private void UpdateCardParam()
		{
			// *** 各種チェック *** //
			if( null == goBgLeader_ ) {
				return;
			}
			if( null == goBgNormal_ ) {
				return;
			}
			if( null == goBgGuild_) {
				return;
			}
			if( null == goStatusL_ ) {
				return;
			}
			if( null == boxCol_ ) {
				return;
			}
			if( null == eventLink_ ) {
				return;
			}
			// Every return here leaves isDirty_ set, so the whole update retries each frame until
			// the card sprite reports it has been created.
			if( !this.cardSp.isCreated ) {
				return;
			}

			UpdateCardBg();
			UpdateDeckLock();
			UpdateStatus();
			UpdateBtn();
			UpdateEventLink();

			isDirty_ = false;
		}

		private void UpdateCardBg()
		{
			if( null == goBgLeader_ ) {
				return;
			}
			if( null == goBgNormal_ ) {
				return;
			}
			if( null == goBgGuild_ ) {
				return;
			}
			if( null == goBgCard_ ) {
				return;
			}

			SetCardBg( goBgLeader_, CardWork.CARD_TYPE.TYPE_LEADER );
			SetCardBg( goBgNormal_, CardWork.CARD_TYPE.TYPE_NORMAL );
			SetCardBg( goBgGuild_, CardWork.CARD_TYPE.TYPE_FRIEND );
			SetCardBg( goBgCard_, CardWork.CARD_TYPE.TYPE_NULL );
		}

		private void SetCardBg( GameObject _goBg, CardWork.CARD_TYPE _cardBgType )
		{
			// Each background is active only when backgrounds are enabled and its type matches.
			// For example, TYPE_FRIEND shows only the guild background, and disabling backgrounds
			// hides all four.
			bool isActive = ((this.isEnableCardBg) && (this.cardBgType.Equals( _cardBgType )));
			SetGameObjectEnable( _goBg, isActive );
		}

		private void UpdateDeckLock()
		{
			if( null == goDeckLock_ ) {
				return;
			}

			SetGameObjectEnable( goDeckLock_, isEnableDeckLock_ );
			SetLabel( labelDeckLock_, strDeckLock_ );
		}


		private void UpdateStatus()
		{
			if( null == goStatusL_ ) {
				return;
			}

			// When status is off, only the container is hidden; the child labels keep their last
			// state.
			if( isEnableStatus ) {
				SetGameObjectEnable( goStatusL_, isEnableStatus );

				SetGameObjectEnable( goTextLabelL_, isEnableTextLabelL );
				SetLabel( labelTextLabelL_, strTextLabelL_);

				// The large label takes precedence: the small one shows only when the large one is
				// off.
				SetGameObjectEnable( goTextLabelS_, (!isEnableTextLabelL && isEnableTextLabelS) );
				SetLabel( labelTextLabelS_, strTextLabelS_ );

				SetGameObjectEnable( goTextStatus_, isEnableTextStausMain );
				SetLabel( labelTextStatusMain_, strTextStatusMain_ );
				SetLabel( labelTextStatusSub_, strTextStatusSub_ );
				SetLabel( labelTextStatus1_, strTextStatus1_ );
				SetLabel( labelTextStatus2_, strTextStatus2_ );
			}
			else {
				SetGameObjectEnable( goStatusL_, isEnableStatus );
			}

		}

		private void SetGameObjectEnable( GameObject _go, bool _isEnable )
		{
			if( null == _go ) {
				return;
			}
			// Calls SetActive only when the state actually changes.
			if( _go.activeSelf != _isEnable ) {
				_go.SetActive( _isEnable );
			}
		}

		private void SetLabel( UILabel _label, string _str )
		{
			if( null == _label ) {
				return;
			}
			_label.text = _str;
		}


		private void UpdateBtn()
		{
			if( null == boxCol_ ) {
				return;
			}
			if( boxCol_.enabled != isEnableBtn ) {
				boxCol_.enabled = isEnableBtn;
			}
		}

		private void UpdateEventLink()
		{
			if( null == eventLink_ ) {
				return;
			}

			// A target with a BoxCollider is linked by its collider; anything else, including
			// null, is linked by GameObject. Only one of the two link fields is set at a time.
			BoxCollider col = (null != goEventLinkTgt_) ? goEventLinkTgt_.collider as BoxCollider : null;

			if( null != col ) {
				eventLink_.target = null;
				eventLink_.targetCollider = col;
			}
			else {
				eventLink_.target = goEventLinkTgt_;
				eventLink_.targetCollider = null;
			}
			eventLink_.isEnable = isEnableEventLink;
		}

		private void CreateUI()
		{
			{
				goBgLeader_ = transform.SafeFindChildren( "PH_cardbg_leader" ).SafeGetGameObject();
				goBgNormal_ = transform.SafeFindChildren( "PH_cardbg_none" ).SafeGetGameObject();
				goBgGuild_ = transform.SafeFindChildren( "PH_cardbg_guild" ).SafeGetGameObject();
				goBgCard_ = transform.SafeFindChildren( "PH_cardbg" ).SafeGetGameObject();
			}
			{
				goCardL_ = transform.SafeFindChildren( "L_card" ).SafeGetGameObject();
				if( null != goCardL_ ) {
					// The card sprite and the deck lock exist only when an L_card child is found.
					cardSp_ = CardSprite.Create( goCardL_, null );

					goDeckLock_ = goCardL_.transform.SafeFindChildren( "PH_card_deck_lock" ).SafeGetGameObject();
					labelDeckLock_ = goDeckLock_.transform.SafeGetComponentInChildren<UILabel>( "label" );
					// Hidden until UpdateDeckLock applies isEnableDeckLock_.
					goDeckLock_.SetActive( false );
				}
			}
			{
				goStatusL_ = transform.SafeFindChildren( "L_status" ).SafeGetGameObject();
				goTextStatus_ = transform.SafeFindChildren( "PH_common_Lv" ).SafeGetGameObject();
				if( null != goTextStatus_ ) {
					goTextStatus_.SetActive( false );
					labelTextStatusMain_ = goTextStatus_.transform.SafeGetComponentInChildren<UILabel>( "label_deckedit_card_lv" );
					labelTextStatusSub_ = goTextStatus_.transform.SafeGetComponentInChildren<UILabel>( "label_deckedit_card" );
					labelTextStatus1_ = goTextStatus_.transform.SafeGetComponentInChildren<UILabel>( "label_deckedit_card_1" );
					labelTextStatus2_ = goTextStatus_.transform.SafeGetComponentInChildren<UILabel>( "label_deckedit_card_2" );
				}

				goTextLabelL_ = transform.SafeFindChildren( "PH_card_deckedit_numleader" ).SafeGetGameObject();
				if( null != goTextLabelL_ ) {
					goTextLabelL_.SetActive( false );
					labelTextLabelL_ = goTextLabelL_.transform.SafeGetComponentInChildren<UILabel>( "label_deckedit_numleader" );
				}

				goTextLabelS_ = transform.SafeFindChildren( "PH_card_deckedit_num" ).SafeGetGameObject();
				if( null != goTextLabelS_ ) {
					goTextLabelS_.SetActive( false );
					labelTextLabelS_ = goTextLabelS_.transform.SafeGetComponentInChildren<UILabel>( "label_card_deckedit_num" );
				}
			}

			uiWidget_ = NGUITools.AddMissingComponent<UIWidget>( this.gameObject );
			boxCol_ = NGUITools.AddMissingComponent<BoxCollider>( this.gameObject );
			eventLink_ = NGUITools.AddMissingComponent<SolviVik.CollisionLinker>( this.gameObject );
			// The 128x160 widget drives the collider size through autoResizeBoxCollider and
			// ResizeCollider, so the whole slot receives input.
			uiWidget_.SetDimensions( 128, 160 );
			uiWidget_.depth = 10;

			uiWidget_.autoResizeBoxCollider = true;
			boxCol_.isTrigger = true;
			uiWidget_.ResizeCollider();

			// Linking stays off until isEnableEventLink is set.
			eventLink_.isEnable = false;

			// Applies whatever is already set; before Init, cwb_ is null and UpdateCard returns
			// early.
			UpdateCard();
			UpdateCardParam();
			// Goes through the setter to set isDirty_, so the next Update reapplies all
			// parameters, including the collider state, even if UpdateCardParam returned early
			// above.
			isEnableBtn = isEnableBtn_;
		}


		/// <summary>
		/// NGUI press callback. Pressing restarts the timer; releasing fires the pressed-click
		/// events with isPressed false, even after a long press has already fired.
		/// </summary>
		private void OnPress( bool _isPressed )
		{
			isPressed_ = _isPressed;

			if(isPressed_)
			{
				timePress_ = 0;
			}
			else
			{
				OnPressedClickCB(false);
			}
		}

		private void OnPressedClickCB(bool _isPressed)
		{
			//CB処理はしめかた次第
			if(_isPressed)
			{
				// Clearing isPressed_ stops Update from firing again during the same hold.
				isPressed_ = false;
			}

			// This check comes after the clear, so a hold still ends even when press events are
			// disabled.
			if(!isEnableBtnPress)
			{
				return;
			}

			
			foreach( SolviVik.EventBase e in listEventPClick_ )
			{
				e.SetParam("isPressed", _isPressed);
			}
			SolviVik.EventManager.Exec( listEventPClick_, this );
		}

		private void OnClick()
		{
			// A press that lasted past the threshold counts as a long press, not a click.
			if(PRESS_CLICK_TIME <= timePress_)
			{
				return;
			}


			if(!isEnableBtnClick)
			{
				return;
			}

			SolviVik.EventManager.Exec( listEvent_, this );
		}

		private void OnDrag(Vector2 _v)
		{
			// Dragging stops the long-press timer, but only when press events are enabled.
			if( isEnableBtnPress ) {
				isPressed_ = false;
			}
		}
		#endregion
	
		#region Property

		public CardSprite cardSp
		{
			get { return this.cardSp_; }
		}

		/// <summary>
		/// Complete once the card sprite exists and reports it has been created.
		/// </summary>
		public override bool isComplete
		{
			get
			{
				if( null == cardSp_ ) {
					return false;
				}
				if( !cardSp_.isCreated ) {
					return false;
				}
				return true;
			}
		}
		#endregion
	}
}
