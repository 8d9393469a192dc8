/*
 * Holds the player's side of a battle as DeckWork.CARD_MAX card slots made once in the
 * constructor. SetCard resets every slot, then walks the deck in order, setting each slot's index
 * and calling Set on each non-empty card; empty deck entries leave their slot TYPE_NULL. The
 * DEBUG_ROM-only variants do the same from debug settings, or put a fixed card into slot 3. The
 * speed and attack totals and the speed average skip TYPE_NULL slots.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex{
[System.Serializable]
public class BattleWorkFieldPlayer : BattleWorkFieldBase
{
	//====================================================================================================
	/*
	初期化・破棄
	*/
	//====================================================================================================
	public BattleWorkFieldPlayer()
	{
		// Slots are created once and reused. Init and SetCard reset them in place, so the list
		// always holds CARD_MAX cards whatever the deck size.
		listCard = new List<BattleWorkCardBase>();
		for ( int i = 0; i < DeckWork.CARD_MAX; i++ )
		{
			listCard.Add( new BattleWorkCardBase() );
		}
	}

	//----------------------------------------------------------------------------------------------------
	public override void Init()
	{
		foreach ( BattleWorkCardBase bwcp in listCard )
		{
			bwcp.Init();
		}

		base.Init();
	}

	//====================================================================================================
	/*
	セット
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	public void SetCard( DeckWork _dw )
	{
		Init();
		// numCard_ follows the deck size while listCard stays at CARD_MAX, so the deck may hold at
		// most CARD_MAX cards.
		numCard_ = _dw.listCard.Count;

		for ( int i = 0; i < _dw.listCard.Count; i++ )
		{
			BattleWorkCardBase	bwc = listCard[i];
			CardWork			cw	= _dw.listCard[i];

			bwc.idx = i;
			bwc.originalIdx = i;

			// An empty deck card still gets its index, but it stays TYPE_NULL from Init and the
			// totals below skip it.
			if ( cw.IsNull() )
			{
				continue;
			}

			// GUARD_TYPE.NULL is passed for every card; the card works out its guardType from its
			// index anyway.
			bwc.Set( cw, BattleWorkCardBase.GUARD_TYPE.NULL, i );
		}

		InitAtkCount();
	}

	//----------------------------------------------------------------------------------------------------
	[System.Diagnostics.ConditionalAttribute ("DEBUG_ROM")]  
	public void DebugSetCard( DeckWork _dw )
	{
		// Calls to this method compile only when DEBUG_ROM is defined. It does the same reset and
		// fill as SetCard, driven by the scene's DebugBattleSetting.
		Init();

		// Needs a scene object named BattleSetting with a DebugBattleSetting among its children,
		// and one settings entry for each deck card.
		GameObject bsObj		= GameObject.Find( "BattleSetting" );
		DebugBattleSetting bs	= bsObj.transform.SafeGetComponentInChildren<DebugBattleSetting>();

		BattleWorkCardPlayerSettingParam bwcpsp = null;

		numCard_ = _dw.listCard.Count;

		for ( int i = 0; i < _dw.listCard.Count; i++ )
		{
			BattleWorkCardBase	bwc = listCard[i];
			CardWork			cw	= _dw.listCard[i];

			bwcpsp = bs.vecCardParam[i];

			// Overwrites the deck's own CardWork objects, so the DeckWork passed in changes too.
			// The leader skill and used skill are replaced only when their setting is not empty.
			cw.SetByCardID( bwcpsp.cardIDName_, -1, bwcpsp.lv_, 0 );
			cw.cardType = bwcpsp.cardType_;
			if ( bwcpsp.leaderSkill_ != string.Empty )
			{
				cw.GetCardParam().leadSkillID = bwcpsp.leaderSkill_;
			}
			if ( bwcpsp.useSkill_ != string.Empty )
			{
				cw.GetCardParam().skillID = bwcpsp.useSkill_;
			}

			bwc.idx = i;
			bwc.originalIdx = i;

			if ( cw.IsNull() )
			{
				continue;
			}

			// Here slots 0 to 2 are passed as FORWARD and the rest as BACK, the same split that
			// guardType derives from the index.
			bwc.Set( cw, ( i < 3 ) ? BattleWorkCardBase.GUARD_TYPE.FORWARD : BattleWorkCardBase.GUARD_TYPE.BACK, i );
		}

		InitAtkCount();
	}

	//----------------------------------------------------------------------------------------------------
	[System.Diagnostics.ConditionalAttribute ("DEBUG_ROM")]  
	public void SetTutorialCard( DeckWork _dw )
	{
		Init();

		numCard_ = _dw.listCard.Count;

		BattleWorkCardBase	bwc;
		CardWork			cw;

		for ( int i = 0; i < _dw.listCard.Count; i++ )
		{
			bwc = listCard[i];
			cw	= _dw.listCard[i];

			bwc.idx = i;
			bwc.originalIdx = i;

			if ( cw.IsNull() )
			{
				continue;
			}

			bwc.Set( cw, BattleWorkCardBase.GUARD_TYPE.NULL, i );
		}

		// After the normal fill, slot 3 is overwritten with a fixed card at level 15 whatever the
		// deck held there; this needs CARD_MAX to be above 3.
		int		townIndex	= 3;
		bwc	= listCard[townIndex];
		cw = new CardWork();
		
		cw.SetByCardID( "CARD_ID_10000072_2000", -1, 15, 0 );

		bwc.idx = townIndex;
		bwc.originalIdx = townIndex;

		bwc.Set( cw, BattleWorkCardBase.GUARD_TYPE.NULL, townIndex );

		InitAtkCount();
	}

	//====================================================================================================
	/*
	プロパティ
	*/
	//====================================================================================================
	private float GetTotalSpd()
	{
		float r = 0.0f;

		foreach ( BattleWorkCardBase card in listCard )
		{
			if ( card.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL )
			{
				continue;
			}

			// Reads speed from the working copy, so in-battle speed changes are counted.
			r += card.nowCardWork.spd;
		}

		return r;
	}

	//----------------------------------------------------------------------------------------------------
	private float GetTotalAtk()
	{
		float r = 0.0f;

		foreach ( BattleWorkCardBase card in listCard )
		{
			if ( card.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL )
			{
				continue;
			}

			r += card.nowCardWork.atk;
		}

		return r;
	}

	//----------------------------------------------------------------------------------------------------
	private float GetAveSpd()
	{
		float r = 0.0f;
		int cnt = 0;

		foreach ( BattleWorkCardBase card in listCard )
		{
			if ( card.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL )
			{
				continue;
			}

			r += card.nowCardWork.spd;
			cnt++;
		}

		// Example: speeds 10 and 20 with one empty slot give 30 over 2 cards, so 15.
		return r / cnt;
	}

	//====================================================================================================
	/*
	AC管理
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	private void InitAtkCount()
	{
	}

	//----------------------------------------------------------------------------------------------------
	public void IncAtkCount()
	{
	}

	//----------------------------------------------------------------------------------------------------
	/*!
	@brief	いい加減なデータ
	*/
	//----------------------------------------------------------------------------------------------------
	public bool IsCalcAtkCount( float _val )
	{
		// Returns true for any value; _val is not read.
		return true;
	}

	//----------------------------------------------------------------------------------------------------
	/*!
	@brief	いい加減なデータ
	@return	void
	*/
	//----------------------------------------------------------------------------------------------------
	public void CalcAtkCount( float _val )
	{
	}
}
}
