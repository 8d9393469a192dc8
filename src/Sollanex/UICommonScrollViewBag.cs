/*
 * Adds owned-card items to the shared scroll view and marks them against a deck being edited.
 * CreateUI also finds the card template, and CreateUIItem copies it for each entry of listCard_.
 * It wires each copy's tap and press events to the view's callback and adds it to listBagCard_.
 * UpdateStatus then relabels every created card: cost and cost-over warnings for cards not in the
 * deck, leader or slot number for cards in it, and an "E" mark for equipped cards.
 */
using System.Xml.Serialization;
using System.Xml.Schema;
using UnityEngine;
using SolviVik;



namespace Sollanex
{
	// ===========================================================================================
	// UIクラス（所持カードのScrollView）
	// ===========================================================================================
	public class UICommonScrollViewBag : UICommonScrollView
	{
		#region メンバ変数
		GameObject                           goUICommonBagCard_          = null;
		#endregion



		#region メソッド
		protected override void  CreateUI()
		{
			base.CreateUI();
			goUICommonBagCard_        = GameObject.Find( "ResourceGameObject" ).transform.SafeFindChildren( "UICommonBagCard" ).SafeGetGameObject();
		}



		/// <summary>
		/// ステータス更新
		/// </summary>
		public void  UpdateStatus( DeckWork _dw )
		{
			// Without a deck nothing is relabelled and the cards keep their last state.
			if( _dw == null )
			{
				return;
			}

			bool  isFullPlayer = _dw.IsPlayerFull();			// プレイヤー枠が圧迫されている場合
			// Remaining cost budget. For example, with limitCost 30 and totalCost 25 it is 5, so a
			// card of cost 6 not in the deck is shown in red with the cost-over text.
			int   limitCost    = _dw.limitCost - _dw.totalCost;	// コスト使用量判定

			for( int i = 0; i < listBagCard_.Count; i++ )
			{
				UICommonBagCard  bdci       = listBagCard_[i];

				// A negative index means the card is not in the edited deck.
				int              idxDeck    = _dw.Find( bdci.cw.innerID );
				bool             isEquip    = bdci.cw.isEquip();

				// フェイズとレベルいれる
				string           strPL      = ItemManager.GetPhantomLvText( bdci.cw );					// タイトル：フェイズとレベル
				// コスト
				string           strCost    = bdci.cw.cost.ToString();
				// コスト使用量判定
				string           strCostU   = string.Empty;
				// 装備中判定
				string           strLink    = isEquip ? "E" : string.Empty;

				if( 0 > idxDeck )
				{	// 編集中のデッキにない
					bool    isNoCost   = ( bdci.cw.cost > limitCost );	// コスト使用量判定

					if( isNoCost )
					{	// コスト超過の場合は赤
						strCost    = MsgManager.AddColor( strCost, SysColor.TYPE.RED );
					}

					strCostU    = isNoCost ? MsgManager.AddColor( MsgManager.GetText( "MSG_ID_SYS_CARD_EDIT_COST_OVER", MsgType.ID.MSG_TYPE_SYSTEM ), SysColor.TYPE.RED ) : string.Empty;

					bdci.isEnableTextLabelL		= false;
					bdci.isEnableTextLabelS		= false;

					bdci.isEnableBtnClick       = true;
					// Cards outside the deck get EffectDarken with isFullPlayer, so their look
					// depends on whether the player slots are full.
					bdci.cardSp.EffectDarken( isFullPlayer );
				}
				else
				{	// 編集中のデッキにある
					bool    isLeader   = ( idxDeck == _dw.idxLeader );

					string  strLabelL  = isLeader ? MsgManager.GetText( "MSG_ID_SYS_CARD_EDIT_SET_LEADER", MsgType.ID.MSG_TYPE_SYSTEM ) : string.Empty;
					// The leader gets the leader label; every other deck card shows its number
					// from GetNormalNumber.
					string  strLabelS  = (false == isLeader) ? _dw.GetNormalNumber( idxDeck ).ToString() : string.Empty;

					bdci.strTextLabelL    = strLabelL;
					bdci.strTextLabelS    = strLabelS;

					bdci.isEnableTextLabelL		= isLeader;
					bdci.isEnableTextLabelS		= (false == isLeader );

					bdci.isEnableBtnClick       = true;
					bdci.cardSp.EffectReset();
				}

				bdci.strTextStatusMain    = strPL;			// タイトル：フェイズとレベル
				bdci.strTextStatusSub     = strCost;		// サブ：コスト
				bdci.strTextStatus1       = strCostU;		// ステータス1（コスト使用量判定）
				bdci.strTextStatus2       = strLink;		// ステータス2（装備中判定）

			}
		}

		protected override void  CreateUIItem( ref GameObject _goLI, int _idx )
		{
			// Each item is wrapped in an "L_card" object on the UI layer, scaled by
			// DEFAULT_ITEM_LOC_SCALE on X and Y.
			GameObject  goCard		= new GameObject( "L_card");
			goCard.layer			= LayerName.UI;
			_goLI.transform.SafeAddChild(	goCard );
			goCard.transform.SetLocalScaleX( DEFAULT_ITEM_LOC_SCALE );
			goCard.transform.SetLocalScaleY( DEFAULT_ITEM_LOC_SCALE );
			
			GameObject  goCommonBagCard   = GameObjectUtil.SafeInstantiate( goUICommonBagCard_ );
			// If the template copy is null, the item stays an empty wrapper and is not added to
			// listBagCard_.
			if( null != goCommonBagCard )
			{
				goCommonBagCard.SetActive( true );
				goCard.transform.SafeAddChild(	goCommonBagCard );
				UICommonBagCard  ubc	= goCommonBagCard.AddComponent <UICommonBagCard>();
				ubc.Init( listCard_[_idx] );
				ubc.isEnableStatus		= true;
				ubc.isEnableTextStausMain = true;

				ubc.isEnableBtn			= true;
				ubc.isEnableEventLink	= true;
				// Event link target is goDSView_, set up by the base scroll view.
				ubc.goEventLinkTgt		= goDSView_;
				// A tap sends "BTN_BAG_CARD" and a press sends "BTN_BAG_CARD_PRESS", both to the
				// same callback; neither is added without a callback.
				if( eventCB_ != null )
				{
					EventBase		eb	= new EventBase( "BTN_BAG_CARD", eventCB_ );
					ubc.AddEvent( eb );
				}
				if( eventCB_ != null )
				{
					EventBase		eb	= new EventBase( "BTN_BAG_CARD_PRESS", eventCB_ );
					ubc.AddEventPressedClick( eb );
				}

				// Only cards added here are covered by UpdateStatus.
				listBagCard_.Add( ubc );
			}
		}
		#endregion
	}

}
