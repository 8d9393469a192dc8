/*
 * Lets the player page through their decks, auto-fill the shown deck, or go to the card editor or
 * the top screen. Awake clones every deck from Work.bag into listDeck_, so edits touch only the
 * copies until closing, when ToDeck writes them back and sends them to the server. A step machine
 * drives the screen. Start sets INIT, and UpdateInit waits for GameRootManager.isRun and for
 * IncSubTime to reach 4. OPEN plays the open tween and enables the buttons when it ends, and STAY
 * idles. Close_, accepted only in STAY, moves to CLOSE, which saves, plays the close tween and
 * ends in END. UpdateDeck redraws the deck view, scroll arrows, deck number markers and leader
 * skill from selectDeckSet_.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Generic;
using UnityEngine;
using SolviVik;



namespace Sollanex
{
	// ===========================================================================================
	// UIクラス（デッキ選択）
	// ===========================================================================================
	public class UICardEditDeck_SelectDeck : UIBase
	{
		#region メンバ変数

		GameObject                           goRoot_               = null;
		/// <summary>
		/// Clones of the bag's decks, filled by FromDeck; changes reach Work.bag only in ToDeck.
		/// </summary>
		List<DeckWork>						 listDeck_			   = new List<DeckWork>();// デッキリスト
		/// <summary>
		/// Index into listDeck_; stays -1 until FromDeck copies Work.bag.selectDeckSet. UpdateDeck
		/// and AutoDeck need it to be a valid index.
		/// </summary>
		int					                 selectDeckSet_        =  -1;					// 選択中デッキ値

		UICommonMenuTitle                    uiMenuTitle_          = null;

		UICommonDeck                         uiDeck_               = null;
		UICommonDeckScroll                   uiDeckScrlL_          = null;
		UICommonDeckScroll                   uiDeckScrlR_          = null;
		/// <summary>
		/// One page marker per deck, created in CreateUI.
		/// </summary>
		List<UICommonDeckNum>                listUIDeckNum_        = new List<UICommonDeckNum>();

		UICommonSkillLeader                  uiLeader_             = null;

		UIBtnBase                            btnL_                 = null;
		UIBtnBase                            btnR_                 = null;

		UIPlayTweenCtrlBase                  uiTweenCtrl_          = null;

		bool                                 isEnableBtn_          = false;

		#endregion



		#region イベントファンク
		/// <summary>
		/// アタッチ以降、１度だけ呼ばれる.
		/// スクリプトインスタンスが有効化時にコールされる
		/// </summary>
		protected override void Awake()
		{
			CreateUI();
		}



		/// <summary>
		/// アクティブインスタンスとなった始めてのFrame Updateの呼ばれる直前に呼ばれる
		/// </summary>
		protected override void Start()
		{
			CreateUI_StartInit();

			step_.step  = (int)STEP.INIT;
		}
		#endregion



		#region public
		public bool           isEnableBtn
		{
			// Passes the value to the title, deck view, both scroll arrows and both buttons,
			// skipping any not yet assigned, and then stores it.
			set
			{
				if( null != uiMenuTitle_ )
				{
					uiMenuTitle_.isEnableBtn = value;
				}
				if( null != uiDeck_ )
				{
					uiDeck_.isEnableBtn = value;
				}
				if( null != uiDeckScrlL_ )
				{
					uiDeckScrlL_.isEnableBtn = value;
				}
				if( null != uiDeckScrlR_ )
				{
					uiDeckScrlR_.isEnableBtn = value;
				}
				if( null != btnL_ )
				{
					btnL_.isEnableBtn = value;
				}
				if( null != btnR_ )
				{
					btnR_.isEnableBtn = value;
				}

				isEnableBtn_ = value;
			}
			get
			{
				return isEnableBtn_;
			}
		}
		public UICommonDeck   uiCommonDeck
		{
			get
			{
				return uiDeck_;
			}
		}
		/// <summary>
		/// False while there is no deck view; otherwise the deck view's own completion.
		/// </summary>
		public override bool  isComplete
		{
			get
			{
				if( null == uiDeck_ )
				{
					return false;
				}
				return uiDeck_.isComplete;
			}
		}
		#endregion


		#region メソッド
		/// <summary>
		/// Runs Start again, which redoes the labels and deck view and resets the step to INIT, so
		/// the whole open sequence plays again.
		/// </summary>
		public void  Open()
		{
			this.Start();
		}

		public void  Close()
		{
			Close_();
		}
		protected override void  Close_()
		{
			// Close requests are ignored outside STAY, so a second request during opening or
			// closing has no effect.
			if( false == step_.IsStep( (int)STEP.STAY ) )
			{
				return;
			}

			isOpened_ = false;
			step_.step = (int)STEP.CLOSE;

			// Buttons are disabled at once, before the close tween starts.
			isEnableBtn = false;
		}



		protected override void  Update()
		{
			switch( (STEP)step_.step )
			{
			case STEP.NOP:								break;
			case STEP.INIT:		UpdateInit();			break;
			case STEP.OPEN:		UpdateOpen();			break;
			case STEP.STAY:		UpdateStay();			break;
			case STEP.CLOSE:	UpdateClose();			break;
			case STEP.END:								break;
			}
		}
		private void  UpdateInit()
		{
			if( false == GameRootManager.isRun )
			{
				return;
			}

			// Waits until the value returned by IncSubTime reaches 4 before opening.
			if( 4f > step_.IncSubTime() )
			{
				return;
			}

			step_.step = (int)STEP.OPEN;
		}

		private void  UpdateOpen()
		{
			// Tweenで一つ目のタブを開く
			if( step_.IsSubStep( 0 ) )
			{	/* open */
				// The root was hidden in CreateUI and is shown only when the open tween starts.
				goRoot_.SetActive( true );
				uiTweenCtrl_.SetTweenGroup( (int)Sollanex.CardEditSubScene_Deck_SelectDeck.TWEEN_TYPE.OPEN );
				uiTweenCtrl_.Play();

				isClosed_ = false;

				step_.subStep ++;
			}
			else
			if( step_.IsSubStep( 1 ) )
			{
				// Buttons become usable only after the open tween finishes.
				if( false == uiTweenCtrl_.isPlaying )
				{
					isOpened_ = true;
					isEnableBtn = true;
					step_.step = (int)STEP.STAY;
				}
			}
		}
		private void  UpdateStay()
		{
		}

		private void  UpdateClose()
		{
			// Saving happens before the close tween, so the decks are written back even though the
			// screen is still animating.
			if( step_.IsSubStep( 0 ) )
			{
				ToDeck();

				uiTweenCtrl_.SetTweenGroup( (int)Sollanex.CardEditSubScene_Deck_SelectDeck.TWEEN_TYPE.CLOSE );
				uiTweenCtrl_.Play();

				isOpened_ = false;

				step_.subStep ++;
			}
			
			// Not an else branch: after subStep is raised, the tween check runs in the same frame.
			if( step_.IsSubStep( 1 ) )
			{
				if( false == uiTweenCtrl_.isPlaying )
				{
					isClosed_ = true;
					step_.step = (int)STEP.END;
				}
			}
		}

		/// <summary>
		/// Fills the selected clone in place and redraws only the deck view.
		/// </summary>
		public void  AutoDeck()
		{
			Work.cardEdit.editDeck.AutoDeck( listDeck_[selectDeckSet_] );
			uiDeck_.SetDeck( listDeck_[selectDeckSet_] );
		}


		/// <summary>
		/// サブシーンから入る場合
		/// </summary>
		private void FromDeck()
		{
			// Each deck is cloned by index, so listDeck_[i] matches bag deck i.
			listDeck_.Clear();
			for( int i = 0; i < Work.bag.deckSetCount; i++ )
			{
				listDeck_.Add( Work.bag.GetCloneDeck( i ) );
			}
			selectDeckSet_ = Work.bag.selectDeckSet;
		}



		/// <summary>
		/// サブシーンから出る場合
		/// </summary>
		private void ToDeck()
		{
			// Writes every clone back at its own index, collects each deck's converter form, and
			// stores the selected index. It then sends all decks and the selection in one update
			// request with no callback.
			List<DeckInfoConverter> infoList = new List<DeckInfoConverter>();

			for( int i = 0; i < listDeck_.Count; i++ )
			{
				Work.bag.SetDeck( listDeck_[i], i );
				infoList.Add(  Work.bag.ToDeckInfoConverter( i ) );
			}

			Work.bag.selectDeckSet = selectDeckSet_;
			
			NetworkManager.Request_UpdateDeck( selectDeckSet_, infoList, null );
		}
		#endregion



		#region プライベートメソッド
		void  CreateUI()
		{
			// Must run first: the number of page markers below comes from listDeck_.Count.
			FromDeck();

			goRoot_               =           transform.SafeFindChildren( "PH_card_deckselect_root" ).SafeGetGameObject();
			goRoot_.SetActive( false );

			uiMenuTitle_          = transform.SafeFindChildren( "PH_title"            ).SafeGetGameObject().SafeAddComponent <UICommonMenuTitle>();
			uiDeck_               = transform.SafeFindChildren( "PH_deck"             ).SafeGetGameObject().SafeAddComponent <UICommonDeck>();
			
			GameObject  goDeckScrlL = transform.SafeFindChildren( "PH_deck_scrollL"    ).SafeGetGameObject();
			uiDeckScrlL_                = goDeckScrlL.SafeAddComponent <UICommonDeckScroll>();
			GameObject  goDeckScrlR = transform.SafeFindChildren( "PH_deck_scrollR"    ).SafeGetGameObject();
			uiDeckScrlR_                = goDeckScrlR.SafeAddComponent <UICommonDeckScroll>();

			GameObject  goUIDeckNum = GameObject.Find( "ResourceGameObject" ).transform.SafeFindChildren( "UICommonDeckNum" ).SafeGetGameObject();
			int         numDeck     = listDeck_.Count;
			UIGrid      uiGridNum   = transform.SafeGetComponentInChildren<UIGrid>( "L_PH_deck_num", 1 );
			listUIDeckNum_.Clear();
			// One marker per deck is copied from the template, added to the grid with its local
			// transform reset, and laid out when repositionNow is set.
			for( int i = 0; i < numDeck; i++ )
			{
				GameObject go = GameObjectUtil.SafeInstantiate( goUIDeckNum );
				go.SetActive( true );
				UICommonDeckNum  uiDeckNum = go.SafeAddComponent <UICommonDeckNum>();
				listUIDeckNum_.Add( uiDeckNum );
				uiGridNum.AddChild( go.transform, false );
				go.transform.IdentityLocalSRT();
			}
			uiGridNum.repositionNow = true;

			uiLeader_ = transform.SafeFindChildren( "PH_skill_leader"      ).SafeGetGameObject().SafeAddComponent <UICommonSkillLeader>();
			
			btnL_     = transform.SafeFindChildren( "L_PH_btn_common_0" ).SafeFindChildren( "btn_common" ).SafeGetGameObject().SafeAddComponent <UIBtnBase>();
			btnR_     = transform.SafeFindChildren( "L_PH_btn_common_1" ).SafeFindChildren( "btn_common" ).SafeGetGameObject().SafeAddComponent <UIBtnBase>();
			uiTweenCtrl_  = gameObject.SafeAddComponent<UIPlayTweenCtrlBase>();
			// The OPEN group is selected here; UpdateOpen and UpdateClose set the group again
			// before each play.
			uiTweenCtrl_.SetTweenGroup( (int)CardEditSubScene_Deck_SelectDeck.TWEEN_TYPE.OPEN );

			// isEnableBtn_ is still false here, so every control starts disabled until the open
			// tween ends.
			isEnableBtn = isEnableBtn_;
		}

		void  CreateUI_StartInit()
		{
			// タイトル
			if( null != uiMenuTitle_ )
			{
				string       strTitle  = MsgManager.GetText( "MSG_ID_SYS_CARD_DECK_TITLE" , MsgType.ID.MSG_TYPE_SYSTEM );
				EventBase    ev        = new EventBase( "BTN_MENU_TITLE", new EventBase.EventCB( this.OnClickCB ) );
				uiMenuTitle_.AddEvent( ev );
				uiMenuTitle_.SetTextTitle( strTitle );
			}


			if( null != uiDeckScrlL_ )
			{
				// The first argument tells the arrow which side it is (false left, true right);
				// both send their clicks to OnClickCB.
				uiDeckScrlL_.Init( false, new EventBase.EventCB( this.OnClickCB ) );
			}
			if( null != uiDeckScrlR_ )
			{
				uiDeckScrlR_.Init( true , new EventBase.EventCB( this.OnClickCB ) );
			}

			// 左ボタン
			if( null != btnL_ )
			{
				string       strBtnL   = MsgManager.GetText( "MSG_ID_SYS_CARD_DECK_BTN_AUTO_SET" , MsgType.ID.MSG_TYPE_SYSTEM );
				EventBase    evL       = new EventBase( "BTN_DECK_AUTO", new EventBase.EventCB( this.OnClickCB ) );
				btnL_.AddEvent( evL );
				btnL_.SetText( strBtnL );
			}

			// 右ボタン
			if( null != btnR_ )
			{
				string       strBtnR   = MsgManager.GetText( "MSG_ID_SYS_CARD_DECK_BTN_EDIT" , MsgType.ID.MSG_TYPE_SYSTEM );
				EventBase    evR       = new EventBase( "BTN_DECK_EDIT", new EventBase.EventCB( this.OnClickCB ) );
				btnR_.AddEvent( evR );
				btnR_.SetText( strBtnR );
			}

			// Draws the selected deck as the last step, after every control is set up.
			UpdateDeck();
		}



		/// <summary>
		/// デッキ設定
		/// </summary>
		private void  UpdateDeck()
		{
			// listDeck_[selectDeckSet_] fails if the index is outside the list, so a valid
			// selection is a precondition.
			int          numDeck       = listDeck_.Count;
			DeckWork     dw            = listDeck_[selectDeckSet_];
			CardWork     cwLeader      = dw.listCard[dw.idxLeader];
			
			if( null != uiDeck_ )
			{
				uiDeck_.Init( dw, true );
			}

			if( null != uiDeckScrlL_ )
			{
				// With one deck or none, the arrow is inert. Otherwise it is lit only if it can
				// move: with 3 decks and selectDeckSet_ 0, left is ENABLE_OFF and right ENABLE_ON.
				// With selectDeckSet_ 2 it is the other way round.
				if( 1 >= numDeck )
				{	// カウント０または１の場合は無効
					uiDeckScrlL_.mode = UICommonDeckScroll.MODE.NOP;
				}
				else
				{
					uiDeckScrlL_.mode = (0 < selectDeckSet_) ? UICommonDeckScroll.MODE.ENABLE_ON : UICommonDeckScroll.MODE.ENABLE_OFF;
				}
			}
			if( null != uiDeckScrlR_ )
			{
				if( 1 >= numDeck )
				{	// カウント０または１の場合は無効
					uiDeckScrlR_.mode = UICommonDeckScroll.MODE.NOP;
				}
				else
				{
					uiDeckScrlR_.mode = ((selectDeckSet_ + 1) < numDeck) ? UICommonDeckScroll.MODE.ENABLE_ON : UICommonDeckScroll.MODE.ENABLE_OFF;
				}
			}
			
			for( int i = 0; i < listUIDeckNum_.Count; i++ )
			{
				UICommonDeckNum  uiDeckNum = listUIDeckNum_[i];
				// Only the selected deck's marker is lit; markers past the deck count are set to
				// NOP.
				if( i < numDeck )
				{	// デッキ枚数内
					uiDeckNum.mode = ( i == selectDeckSet_ ) ? UICommonDeckNum.MODE.ENABLE_ON : UICommonDeckNum.MODE.ENABLE_OFF;
				}
				else
				{	// デッキ枚数外
					uiDeckNum.mode = UICommonDeckNum.MODE.NOP;
				}
			}

			if( null != uiLeader_ )
			{
				uiLeader_.Init( cwLeader );
			}
		}

		/// <summary>
		/// コールバック
		/// </summary>
		private void  OnClickCB( EventBase _e )
		{
			// Maps each control's event name to its action; unknown names are ignored.
			switch( _e.name )
			{
			// タイトル:トップへ
			case "BTN_MENU_TITLE":
				OnClickCB_ChgSubScene( CardEditSubSceneManager.SUB_SCENE.TOP );
				break;

			case "BTN_DECK_AUTO":	// デッキオート
				OnClickCB_AutoDeck();
				break;

			case "BTN_DECK_EDIT":	// デッキ編集
				OnClickCB_ChgSubScene( CardEditSubSceneManager.SUB_SCENE.DECK_SELECT_CARD );
				break;

			case "BTN_DECK_SCROLL_L":	// デッキスクロール
				OnClickCB_DeckScroll( false );
				break;

			case "BTN_DECK_SCROLL_R":	// デッキスクロール
				OnClickCB_DeckScroll( true );
				break;
			}
		}

		#region
		/// <summary>
		/// サブシーン切り替え
		/// </summary>
		private void  OnClickCB_ChgSubScene( CardEditSubSceneManager.SUB_SCENE _sub )
		{
			// Requests the next sub-scene, then starts closing. Because Close_ acts only in STAY,
			// a click while opening requests the scene but does not close or save.
			CardEditSubSceneManager.ReqNextSubScene( _sub );
			Close_();
		}
		#endregion

		/// <summary>
		/// 自動でデッキ配置
		/// </summary>
		private void  OnClickCB_AutoDeck()
		{
			AutoDeck();
		}

		/// <summary>
		/// デッキスクロール
		/// </summary>
		private void  OnClickCB_DeckScroll( bool _isRight )
		{
			// The index only moves within 0 to Count-1. For example, left at index 0 or right at
			// the last deck changes nothing and skips the redraw.
			if( false == _isRight )
			{
				if( 0 < selectDeckSet_ )
				{
					selectDeckSet_ --;
					UpdateDeck();
				}
				return;
			}

			if( (selectDeckSet_ + 1) < listDeck_.Count )
			{
				selectDeckSet_ ++;
				UpdateDeck();
			}
		}

		#endregion
	}
}
