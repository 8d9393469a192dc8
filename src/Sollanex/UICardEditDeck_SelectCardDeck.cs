/*
 * Shows the cards of one deck in fixed slot positions, with a clear button and a decide button
 * whose presses go to a callback the caller supplies. Awake finds the two buttons and the card
 * template, and Start labels the buttons and wires them to OnClickCB. Init takes the deck and the
 * callback, builds the slot cards the first time only, and then redraws them. UpdateUIDeck uses
 * the deck's leader, guild and limit indexes to pick each slot's background and labels, and greys
 * the buttons from the deck's state.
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
	// UIクラス（カード→デッキ選択）
	// ===========================================================================================
	public class UICardEditDeck_SelectCardDeck :
		UIBase
	{
		#region メンバ変数

		/// <summary>
		/// One entry per slot placeholder that was found; UpdateUIDeck reads entry i as deck slot
		/// i.
		/// </summary>
		List<UICommonBagCard> listDeckCard_ = new List<UICommonBagCard>();				// デッキカード

		UIBtnBase uiBtnDeckClear_        = null;		// 左ボタン（クリア）
		UIBtnBase uiBtnDeckDecide_       = null;		// 右ボタン（決定）

		/// <summary>
		/// Kept even while the buttons do not exist yet, so CreateUI_StartInit can apply the value
		/// later.
		/// </summary>
		bool             isEnableBtn_    = false;		// ボタンイベント有効／無効設定フラグ
		GameObject       goUICommonBagCard_        = null;
		/// <summary>
		/// Lets Init build the slot cards only once; later Init calls only redraw them.
		/// </summary>
		bool             isCreateUIDeck_ = false;		// デッキ生成済みフラグ

		DeckWork             dw_         = null;
		EventBase.EventCB    eventCB_    = null;

		#endregion

		public UICardEditDeck_SelectCardDeck()
		{
		}



		#region イベント関数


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
		}



		protected override void Update()
		{
		}

		#endregion



		#region public

		public bool           isEnableBtn
		{
			get
			{
				return isEnableBtn_;
			}
			// Sets the flag first, then passes it to each button that is already assigned, so a
			// value set before Awake is still stored.
			set
			{
				isEnableBtn_ = value;
				if( null != uiBtnDeckClear_ )
				{
					uiBtnDeckClear_.isEnableBtn = value;
				}
				if( null != uiBtnDeckDecide_ )
				{
					uiBtnDeckDecide_.isEnableBtn = value;
				}
			}
		}



		/// <summary>
		/// デッキ作成用カードリスト生成の初期化
		/// </summary>
		public void Init( DeckWork _dw, EventBase.EventCB _eventCB )
		{
			dw_        = _dw;
			eventCB_   = _eventCB;

			// Slot cards are built on the first Init only; if the template was missing the flag
			// stays false and the next Init tries again.
			if( false == isCreateUIDeck_ )
			{
				CreateUI_Deck();
			}
			UpdateUIDeck();
		}

		#endregion



		#region private
		private void UpdateUIDeck()
		{
			// Nothing to draw without a deck, or before any slot card exists.
			if( dw_ == null )
			{
				return;
			}
			if( 0 >= listDeckCard_.Count )
			{
				return;
			}

			int  idxLeader   = dw_.idxLeader;
			int  idxGuild    = dw_.idxGuild;
			// With no guild, whatever FindR returns for a TYPE_NULL card is treated as the guild
			// slot. For example, if idxGuild is -1 and FindR returns 4, slot 4 gets the friend
			// background.
			if( 0 > idxGuild )
			{	// ギルドがいない場合はとりあえずNULLを指定しておく
				idxGuild = dw_.FindR( CardWork.CARD_TYPE.TYPE_NULL );
			}

			for( int i = 0; i < DeckWork.CARD_MAX; i++ )
			{
				UICommonBagCard  uiBagCard = listDeckCard_[i];
				uiBagCard.Init( dw_.listCard[i] );
				uiBagCard.isEnableCardBg  = true;
				uiBagCard.isEnableStatus  = true;
				// Leader is tested before guild, so if both indexes point at the same slot it is
				// drawn as leader.
				if( i == idxLeader )
				{	// リーダー
					uiBagCard.cardBgType       = CardWork.CARD_TYPE.TYPE_LEADER;
					uiBagCard.strTextLabelL    = MsgManager.GetText( "MSG_ID_SYS_CARD_EDIT_SET_LEADER", MsgType.ID.MSG_TYPE_SYSTEM );
					uiBagCard.isEnableTextLabelL = true;
				}
				else
				if( i == idxGuild )
				{	// ギルド
					uiBagCard.cardBgType = CardWork.CARD_TYPE.TYPE_FRIEND;
				}
				else
				{	// リミテッドかノーマル
					// A slot is limited if it matches either limit index. It hides the number
					// label and shows a lock whose text depends on whether it is the first limit
					// slot.
					bool  isLimited = false;
					isLimited |= ( i == dw_.idxLimit1 );
					isLimited |= ( i == dw_.idxLimit2 );

					uiBagCard.cardBgType = CardWork.CARD_TYPE.TYPE_NORMAL;
					uiBagCard.strTextLabelS = dw_.GetNormalNumber( i ).ToString();
					uiBagCard.isEnableTextLabelS = isLimited ? false : true;
					uiBagCard.isEnableDeckLock    = isLimited;
					uiBagCard.strDeckLock         = isLimited ? DeckWork.GetTextDeckLimit( ( i == dw_.idxLimit1 ) ) : string.Empty;
				}
			}
			if( null != uiBtnDeckClear_ )
			{	// プレイヤーが未装備ならクリア不可
				// Clear is greyed when numPlayer is zero or less.
				uiBtnDeckClear_.isGrayBtn = ( 0 >= dw_.numPlayer );
			}
			if( null != uiBtnDeckDecide_ )
			{	// デッキにカードがなかったら決定は無効
				uiBtnDeckDecide_.isGrayBtn = (false == dw_.isValidDeck);
			}

			return;
		}

		private void  CreateUI()
		{
			uiBtnDeckClear_        = transform.SafeFindChildren( "btn_common_1" ).SafeGetGameObject().SafeAddComponent <UIBtnBase>();				// 「左ボタン」
			uiBtnDeckDecide_       = transform.SafeFindChildren( "btn_common"   ).SafeGetGameObject().SafeAddComponent <UIBtnBase>();				// 「右ボタン」
			// The card template is found under the scene object "ResourceGameObject" and copied
			// for each slot in CreateUI_Deck.
			goUICommonBagCard_        = GameObject.Find( "ResourceGameObject" ).transform.SafeFindChildren( "UICommonBagCard" ).SafeGetGameObject();
		}

		void CreateUI_StartInit()
		{
			// 左ボタン（完全消去）
			if( null != uiBtnDeckClear_ )
			{
				string       strBtnL   = MsgManager.GetText( "MSG_ID_SYS_CARD_DECK_BTN_CLEAR" , MsgType.ID.MSG_TYPE_SYSTEM );
				EventBase    evL       = new EventBase( "BTN_DECK_CLEAR", new EventBase.EventCB( this.OnClickCB ) );
				uiBtnDeckClear_.AddEvent( evL );
				uiBtnDeckClear_.SetText( strBtnL );
			}

			// 右ボタン（決定）
			if( null != uiBtnDeckDecide_ )
			{
				string       strBtnR   = MsgManager.GetText( "MSG_ID_SYS_BUTTON_OK" , MsgType.ID.MSG_TYPE_SYSTEM );
				EventBase    evR       = new EventBase( "BTN_DECK_DECIDE", new EventBase.EventCB( this.OnClickCB ) );
				uiBtnDeckDecide_.AddEvent( evR );
				uiBtnDeckDecide_.SetText( strBtnR );
			}

			// Re-runs the setter so a value set before the buttons were wired reaches both of
			// them.
			isEnableBtn = isEnableBtn_;

			// isInit_ comes from UIBase and marks that Start's setup has run.
			isInit_ = true;
		}

		/// <summary>
		/// デッキ作成用カードリスト生成
		/// </summary>
		void CreateUI_Deck()
		{
			if( null == goUICommonBagCard_ )
			{
				// Without a template no slot is built and isCreateUIDeck_ stays false.
				return;
			}
			listDeckCard_.Clear();
			for( int i = 0; i < DeckWork.CARD_MAX; i++ )
			{
				// Placeholders are named "L_PH_cardbg_0", "L_PH_cardbg_1" and so on; a missing one
				// is skipped.
				GameObject  goCardBase = transform.SafeFindChildren( "L_PH_cardbg_" + i ).SafeGetGameObject();
				if( null == goCardBase )
				{
					continue;
				}
				GameObject  goCard = GameObjectUtil.SafeInstantiate( goUICommonBagCard_ );
				goCardBase.transform.SafeAddChild( goCard );
				goCard.SetActive( true );
				UICommonBagCard  uiBagCard = goCard.AddComponent<UICommonBagCard>();
				// The card starts empty and gets its deck card in UpdateUIDeck.
				uiBagCard.Init( null );
				listDeckCard_.Add( uiBagCard );
			}
			
			isCreateUIDeck_ = true;
		}

		void OnClickCB( EventBase _e )
		{
			// Both buttons pass the same event to the caller's callback, which tells them apart by
			// _e.name; other names are ignored.
			switch( _e.name )
			{
			case "BTN_DECK_CLEAR":	// 左ボタン:デッキクリア
				if( eventCB_ != null )
				{
					eventCB_( _e );
				}
				break;

			case "BTN_DECK_DECIDE":	// 右ボタン:選択
				if( eventCB_ != null )
				{
					eventCB_( _e );
				}
				break;
			}
		}
		#endregion
	}
}
