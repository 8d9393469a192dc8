/*
 * Lets the player choose a base card to strengthen and the material cards, building on the shared
 * select-card base. StartProc takes card and item lists from the bag, sorted by obtain order, and
 * takes the shared level-up work, which the result screen later reads. CreateUI adds a
 * material-info panel before the base builds its lists. Card taps go through an ordered chain in
 * OnClickCB_Card: set the base, clear the base, remove a material, refuse when full, in a deck or
 * locked, or add a material. The decide button checks the selection and requests the confirm sub
 * scene.
 */
using UnityEngine;
namespace Sollanex
{
	/// <summary>
	/// UI カード強化対象を選択.
	/// </summary>
	public class UICardLevelUp_SelectCard : UICardEdit_SelectCardBase
	{
		private int						uiInnerID_		= -1;						// UI Inner ID.
		/// <summary>
		/// Gets the button state through SetEnableBtn and is set up again with Init whenever the
		/// base card changes.
		/// </summary>
		private UICardLevelUp_SelectMaterialInfo
										uiSelMatInfo_	= null;						// UI 素材情報.
	
		private BagWork					bag_			= null;						// 所持カード.
		private CardLevelUpWork			cardLvUp_		= null;						// カード強化システム.

	
		/// <summary>
		/// ボタン有効フラグ.
		/// </summary>
		/// <param name="_isEnable">If set to <c>true</c> is enable.</param>
		protected override void	SetEnableBtn( bool _isEnable )
		{
		// The base state is applied first, then passed on to the material panel.
		base.SetEnableBtn( _isEnable );
	
		// 下位UIにも配布.
		if( null != uiSelMatInfo_ )		{ uiSelMatInfo_.isEnableBtn		= _isEnable; }
		}

		/// <summary>
		/// 一覧を更新.
		/// </summary>
		protected override void	UpdateList()
		{
		uiCardCount_.countNow	= bag_.bagCount;
		uiCardCount_.countMax	= bag_.bagCountLimit;
		
		// Only the visible list is refreshed; the casts rely on CreateUI_SafeAddComponentSV having
		// created the lists as UICommonScrollViewLvUp.
		if( goLocBagCard_.activeSelf ){	(uiBagCard_ as UICommonScrollViewLvUp).UpdateStatusPhantom();	}
		if( goLocBagItem_.activeSelf ){	(uiBagItem_ as UICommonScrollViewLvUp).UpdateStatusItem();		}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void	StartProc()
		{
		FromBag();
		}
	
		/// <summary>
		/// 所持カードから情報読み込み（表示はこの時点であり得る.
		/// </summary>
		private void	FromBag()
		{
		bag_				= Work.bag;
		listBagCard_		= Work.bag.GetAllCard();
		listBagItem_		= Work.bag.GetAllItem();
	
		// 取得基準に変えた.
		listBagCard_.Sort(		CardSort.Obtain );
		listBagItem_.Sort(		CardSort.Obtain );
	
		cardLvUp_			= Work.cardEdit.cardLvUp;
		}
	
		/// <summary>
		/// 待機中更新
		/// </summary>
		protected override void	UpdateStay()
		{
		}
		
		/// <summary>
		/// UI生成
		/// </summary>
		protected override void	CreateUI()
		{
		GameObject		goUICardEdit_LevelUpSelect	= transform.SafeFindChildren( "PH_card_window_levelup" ).SafeGetGameObject();
		if( null != goUICardEdit_LevelUpSelect )
		{
			// The panel is added and activated only when this child exists, so uiSelMatInfo_ may
			// stay null.
			uiSelMatInfo_	= goUICardEdit_LevelUpSelect.AddComponent<UICardLevelUp_SelectMaterialInfo>();
			goUICardEdit_LevelUpSelect.SetActive( true );	// 起動時は true したい.
		}
		
		// バッグ内カード一覧.
		base.CreateUI();
		
		// 表示の切り替え.
		EnableListPhantom();	// phantom.
		}
		
		/// <summary>
		/// スクロールView安全追加.
		/// </summary>
		/// <returns>The safe add component S v.</returns>
		/// <param name="_go">Go.</param>
		protected override UICommonScrollView	CreateUI_SafeAddComponentSV( GameObject _go )
		{
		if( null == _go ){	return( null );	}
		
		// This override makes the base class build the LvUp scroll view type that UpdateList casts
		// to.
		return( _go.AddComponent<UICommonScrollViewLvUp>() );	// Lv.UP最適化クラス.
		}
	
		/// <summary>
		/// UI 生成初期化.
		/// </summary>
		protected override void	CreateUI_StartInit()
		{
		base.CreateUI_StartInit();

		// 素材情報初期化.
		if( null != uiSelMatInfo_ )
		{
			uiSelMatInfo_.Init( cardLvUp_, OnClickCB );
			// The panel's buttons are enabled only once a base card is chosen.
			uiSelMatInfo_.isEnableBtn = ( null != cardLvUp_.cwLvUp );
		}
		}
	
		/// <summary>
		/// 強化ボタン文字列.
		/// </summary>
		/// <value>The string button text title.</value>
		protected override string	strBtnTextTitle { get {
			return( SolviVik.MsgManager.GetText( "MSG_ID_SYS_CARD_LVUP_TITLE", MsgType.ID.MSG_TYPE_SYSTEM ) );
		}}
	
		/// <summary>
		/// クリック.
		/// </summary>
		/// <param name="_e">_e.</param>
		protected override void	OnClickCB( SolviVik.EventBase _e )
		{
		// The base handles its own events first; then these three names are handled here.
		base.OnClickCB( _e );

		switch( _e.name )
		{
		case "BTN_CLEAR_SEL_MAT":	OnClick_ClearSelectMaterial(_e);	break;
		case "BTN_DECIDE_LEVELUP":	OnClick_DecideLevelUp(_e);			break;
		case "BTN_UI_FADE":			OnClickCB_DetailFade(_e);			break;
		}
		}

		/// <summary>
		/// クリック.
		/// </summary>
		/// <param name="_e">_e.</param>
		protected override void	OnClickCB_Card( SolviVik.EventBase _e )
		{
		// Taps count only in STAY.
		if( false == step_.IsStep( (int)STEP.STAY ) ){ return;	}
	
		UICommonBagCard		bc	= _e.target as UICommonBagCard;
		if( null == bc ){	return;	}

		CardWork_Base		cwb	= bc.cwb;
		if( cwb == null ){	return;	}
	
		CardWork			cw	= bc.cw;
		// True when the tapped entry has the same innerID as the current base; false when there is
		// no base.
		bool				isSelect	= ( null != cardLvUp_.cwLvUp ) ? cardLvUp_.cwLvUp.innerID == cwb.innerID : false;
		bool				isMaterial	= cardLvUp_.IsExistMaterial( cwb );

		// ベースとして選択.
		if( ( null == cardLvUp_.cwLvUp ) && !( isMaterial ) && cwb.cate.Equals( ItemCategoryType.ID.CATE_CARD ) && true )
		{
			// With no base yet, a card-category entry that is not a material becomes the base,
			// unless it is at its level limit, which opens an error window instead.
			if( cw.isLimitLv )
			{
				string		strTitle	= SolviVik.MsgManager.GetText( "MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM );
				strTitle				= SolviVik.MsgManager.AddColor( strTitle, SolviVik.SysColor.TYPE.RED );
				string		strText		= SolviVik.MsgManager.GetText( "MSG_ID_SYS_CARD_WARNING_LV_MAX", MsgType.ID.MSG_TYPE_SYSTEM );
				UIMessageWindow.Open( UIMessageWindow.BTN_MODE.NONE, strTitle, strText, string.Empty, string.Empty, true, true );

				GameSound.PlaySE(SoundID.ID.SE_SELECT_CARD);
				return;
			}
			cardLvUp_.cwLvUp	= cw;
			uiSelMatInfo_.Init( cardLvUp_, OnClickCB );
			
			UpdateList();
	
			GameSound.PlaySE(SoundID.ID.SE_SELECT_CARD);
			return;
		}
		// ベースの解除.
		else if( isSelect )
		{
			// Tapping the base again clears it; the chosen materials are not touched here.
			cardLvUp_.cwLvUp	= null;
			uiSelMatInfo_.Init( cardLvUp_, OnClickCB );

			UpdateList();
	
			GameSound.PlaySE(SoundID.ID.SE_SELECT_CARD);
			return;
		}
		// 素材の解除.
		else if( isMaterial )
		{
			// Tapping a chosen material removes it.
			cardLvUp_.RemoveMaterial( cwb );

			UpdateList();
	
			GameSound.PlaySE(SoundID.ID.SE_SELECT_CARD);
		}
		// 選択限界に達していたら警告ダイアログ.
		else if( Work.cardEdit.cardLvUp.IsFull() )
		{
			// Checked before the deck and lock checks, so a full selection shows this warning for
			// any other tap; with no base, a non-card entry also reaches here and can become a
			// material.
			string		strTitle	= SolviVik.MsgManager.GetText( "MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM );
			strTitle				= SolviVik.MsgManager.AddColor( strTitle, SolviVik.SysColor.TYPE.RED );
			string		strText		= SolviVik.MsgManager.GetText( "MSG_ID_SYS_CARD_WARNING_CANT_SELECT", MsgType.ID.MSG_TYPE_SYSTEM );
			UIMessageWindow.Open( UIMessageWindow.BTN_MODE.NONE, strTitle, strText, string.Empty, string.Empty, true, true );

			GameSound.PlaySE(SoundID.ID.SE_SELECT_CARD);
			return;
		}
		// デッキ内のカードは選択不可.
		else if( ( null != cw	) && Work.bag.IsExistAnyDeck( cw.innerID ) )
		{
			string		strTitle	= SolviVik.MsgManager.GetText( "MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM );
			strTitle				= SolviVik.MsgManager.AddColor( strTitle, SolviVik.SysColor.TYPE.RED );
			string		strText		= SolviVik.MsgManager.GetText( "MSG_ID_SYS_CARD_WARNING_INDECK", MsgType.ID.MSG_TYPE_SYSTEM );
			UIMessageWindow.Open( UIMessageWindow.BTN_MODE.NONE, strTitle, strText, string.Empty, string.Empty, true, true );

			GameSound.PlaySE(SoundID.ID.SE_SELECT_CARD);
			return;
		}
		// ロック中のカード選択.
		else if( bc.cwb.isLock )
		{
			string		strTitle	= SolviVik.MsgManager.GetText( "MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM );
			strTitle				= SolviVik.MsgManager.AddColor( strTitle, SolviVik.SysColor.TYPE.RED );
			string		strText		= SolviVik.MsgManager.GetText( "MSG_ID_SYS_CARD_WARNING_LOCKED", MsgType.ID.MSG_TYPE_SYSTEM );
			UIMessageWindow.Open( UIMessageWindow.BTN_MODE.NONE, strTitle, strText, string.Empty, string.Empty, true, true );

			GameSound.PlaySE(SoundID.ID.SE_SELECT_CARD);
			return;
		}
		// 素材を選択.
		else if( cardLvUp_.IsAddMaterial( cwb ) )
		{
			cardLvUp_.AddMaterial( cwb );

			UpdateList();

			GameSound.PlaySE(SoundID.ID.SE_SELECT_CARD);
		}
		}

		/// <summary>
		/// クリック.
		/// </summary>
		/// <param name="_e">_e.</param>
		protected override void	OnPressedClickCB_Card( SolviVik.EventBase _e )
		{
		UICommonBagCard		bc		= _e.target as UICommonBagCard;
		if( null == bc ){	return;	}
		
		bool				isPressed	= (bool)_e.GetParam( "isPressed" );
		// Only the press opens the status window, in BAG mode, with its events routed to
		// OnClickCB; the release does nothing.
		if( isPressed )
		{
			UICardStatusWindowEX.Open( bc.cwb, 0.0f, 0.0f, UICardStatusWindowEX.MODE.BAG, OnClickCB );
			GameSound.PlaySE(SoundID.ID.SE_CLICK);
		}
		}

		/// <summary>
		/// クリック.
		/// </summary>
		/// <param name="_e">_e.</param>
		private void	OnClick_ClearSelectMaterial( SolviVik.EventBase _e )
		{
		// Resets the shared level-up work through Init, then refreshes the counts and list states.
		cardLvUp_.Init();

		UpdateList();
		}

		/// <summary>
		/// クリック.
		/// </summary>
		/// <param name="_e">_e.</param>
		private void	OnClick_DecideLevelUp( SolviVik.EventBase _e )
		{
		// The no-base and no-material checks run only when IsExec is false; when it is true, the
		// screen goes straight to the confirm sub scene.
		if( false == cardLvUp_.IsExec() )
		{
			if( null == cardLvUp_.cwLvUp )
			{
				string		strTitle	= SolviVik.MsgManager.GetText( "MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM );
				strTitle				= SolviVik.MsgManager.AddColor( strTitle, SolviVik.SysColor.TYPE.RED );
				string		strText		= SolviVik.MsgManager.GetText( "MSG_ID_SYS_CARD_WARNING_NO_BASE", MsgType.ID.MSG_TYPE_SYSTEM );
				UIMessageWindow.Open( UIMessageWindow.BTN_MODE.NONE, strTitle, strText, string.Empty, string.Empty, true, true );

				return;
			}
			else if( 0 >= cardLvUp_.numMaterial )
			{
				string		strTitle	= SolviVik.MsgManager.GetText( "MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM );
				strTitle				= SolviVik.MsgManager.AddColor( strTitle, SolviVik.SysColor.TYPE.RED );
				string		strText		= SolviVik.MsgManager.GetText( "MSG_ID_SYS_CARD_WARNING_NO_MATERIAL", MsgType.ID.MSG_TYPE_SYSTEM );
				UIMessageWindow.Open( UIMessageWindow.BTN_MODE.NONE, strTitle, strText, string.Empty, string.Empty, true, true );

				return;
			}
		}
		
		// Buttons are turned off before the sub-scene request so that no further taps are handled.
		isEnableBtn	= false;
		CardEditSubSceneManager.ReqNextSubScene( CardEditSubSceneManager.SUB_SCENE.LEVELUP_CONFIRM_CARD );	// 次のサブシーン
		}

		/// <summary>
		/// クリック.
		/// </summary>
		/// <param name="_e">_e.</param>
		private void	OnClickCB_DetailFade( SolviVik.EventBase _e )
		{
		CardWork_Base		cardWork	= _e.GetParam("cardWork") as CardWork_Base;
		// Handles BTN_UI_FADE from the status window: a card that is locked and found among the
		// materials (Find at 0 or more) is removed, and the list is refreshed in every case.
		if( null != cardWork && cardWork.isLock && ( 0 <= cardLvUp_.Find( cardWork ) ) )
		{
			cardLvUp_.RemoveMaterial( cardWork );	// 素材からの削除.
		}

		// 一覧を更新.
		this.UpdateList();
		}
	}
}


// EOF
