/*
 * Builds and holds the enemy side of a battle from a quest step. SetCard looks up the step's enemy
 * bundle, reads its formation to get the forward and back counts, creates one empty enemy card per
 * slot, and then loads each enemy entry into the slot its index names. The first entry in the list
 * becomes the leader. The bundle is kept so that later calls can read enemy entries and ask
 * whether this is a boss fight. DebugSetCard instead fills three fixed slots without any bundle.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sollanex{
[System.Serializable]
public class BattleWorkFieldEnemy : BattleWorkFieldBase
{
	//====================================================================================================
	/*
	変数
	*/
	//====================================================================================================
	[SerializeField]
	private EnemyBundle enemyParam_;

	//====================================================================================================
	/*
	初期化・破棄
	*/
	//====================================================================================================
	public BattleWorkFieldEnemy()
	{
		// The list is created once and only cleared later, so references to it stay valid across
		// Init and SetCard.
		listCard = new List<BattleWorkCardBase>();
	}

	//----------------------------------------------------------------------------------------------------
	public override void Init()
	{
		listCard.Clear();

		base.Init();
	}

	//====================================================================================================
	/*
	セット
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	public void SetCard( QuestStepParamData _qsp )
	{
		enemyParam_ = EnemyManager.GetEnemyBundle( _qsp.paramID );

		listCard.Clear();

		//	配置ID割り出し
		EnemyFormationType.ID id = (EnemyFormationType.ID)enemyParam_.formation;

		// The slot count is forward plus back. For a formation of two forward and one back, slots
		// 0 and 1 are forward and slot 2 is back.
		numForward_ = EnemyFormationType.ID_TO_FORMATION_FORWARD( id );
		numBack_	= EnemyFormationType.ID_TO_FORMATION_BACK( id );
		numCard_	= numForward_ + numBack_;

		//	カードコンテナ作成
		for ( int i = 0; i < numCard; i++ )
		{
			// New cards do not get Init, so a slot that no enemy entry points at keeps the default
			// TYPE_NULL type.
			BattleWorkCardEnemy buec = new BattleWorkCardEnemy();
			buec.idx = i;

			listCard.Add( buec );
		}

		//	ENEMYデータ作成
		for ( int i = 0; i < enemyParam_.enemyList.Count; i++ )
		{
			// Leadership goes by position in enemyList, not by slot: entry 0 is the leader
			// wherever it stands.
			EnemyParamData epd = enemyParam_.enemyList[i];

			// index is 1-based, so an entry with index 3 goes to slot 2. Every index must lie
			// between 1 and the slot count, or the list lookup throws.
			int idx = epd.index - 1;	//	カウント合わせ

			BattleWorkCardEnemy buc = listCard[idx] as BattleWorkCardEnemy;

			buc.Set( 
				//	ENEMY情報
				epd,
				
				//	リーダーカード番判定
				( i==0 ) ? BattleWorkCardBase.CARD_TYPE.TYPE_LEADER : BattleWorkCardBase.CARD_TYPE.TYPE_NORMAL,

				//	前衛・後衛ポジションセット
				( numForward_ > idx ) ? BattleWorkCardBase.GUARD_TYPE.FORWARD : BattleWorkCardBase.GUARD_TYPE.BACK,

				//	Index
				idx
			);
		}
	}


	//====================================================================================================
	/*
	取得
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	public EnemyParamData GetEnemyParamData( int _idx )
	{
		// _idx is a position in the bundle's enemy list, not a card slot; the slot for that entry
		// is its index minus one.
		return enemyParam_.enemyList[_idx];
	}

	//====================================================================================================
	/*
	仮セット
	*/
	//====================================================================================================
	public void DebugSetCard( int _idx )
	{
		// Builds a fixed three-card field without an enemy bundle, so epd and enemyParam stay
		// unset. Any _idx other than 1 or 2 uses the first set.
		listCard.Clear();

		listCard.Add( new BattleWorkCardEnemy() );
		listCard.Add( new BattleWorkCardEnemy() );
		listCard.Add( new BattleWorkCardEnemy() );

		switch ( _idx )
		{
		case 0:
		default:
			// Slot 2 is the back-row leader and slots 0 and 1 are forward, which matches the
			// counts set at the end.
			listCard[2].SetByLv( "CARD_ID_10000015_2000", 10, BattleWorkCardBase.CARD_TYPE.TYPE_LEADER, BattleWorkCardBase.GUARD_TYPE.BACK );
			listCard[1].SetByLv( "CARD_ID_10000015_1000", 10, BattleWorkCardBase.CARD_TYPE.TYPE_NORMAL, BattleWorkCardBase.GUARD_TYPE.FORWARD );
			listCard[0].SetByLv( "CARD_ID_10000015_1000", 10, BattleWorkCardBase.CARD_TYPE.TYPE_NORMAL, BattleWorkCardBase.GUARD_TYPE.FORWARD );

			break;
		
		case 1:
			listCard[2].SetByLv( "CARD_ID_10000051_1000", 5, BattleWorkCardBase.CARD_TYPE.TYPE_LEADER, BattleWorkCardBase.GUARD_TYPE.BACK );
			listCard[1].SetByLv( "CARD_ID_10000052_1000", 5, BattleWorkCardBase.CARD_TYPE.TYPE_NORMAL, BattleWorkCardBase.GUARD_TYPE.FORWARD );
			listCard[0].SetByLv( "CARD_ID_10000053_1000", 5, BattleWorkCardBase.CARD_TYPE.TYPE_NORMAL, BattleWorkCardBase.GUARD_TYPE.FORWARD );

			break;

		case 2:
			listCard[2].SetByLv( "CARD_ID_10000051_2000", 1, BattleWorkCardBase.CARD_TYPE.TYPE_LEADER, BattleWorkCardBase.GUARD_TYPE.BACK );
			listCard[1].SetByLv( "CARD_ID_10000052_2000", 1, BattleWorkCardBase.CARD_TYPE.TYPE_NORMAL, BattleWorkCardBase.GUARD_TYPE.FORWARD );
			listCard[0].SetByLv( "CARD_ID_10000053_2000", 1, BattleWorkCardBase.CARD_TYPE.TYPE_NORMAL, BattleWorkCardBase.GUARD_TYPE.FORWARD );

			break;
		}

		// The gauges are set here directly because SetByLv does not touch them. The action gauge
		// waits 20 with a random start, and the skill gauge waits 10 and starts empty.
		listCard[0].countAction.Init( 20.0f, 0.08f, 0.0f, 1, true );
		listCard[1].countAction.Init( 20.0f, 0.08f, 0.0f, 1, true );
		listCard[2].countAction.Init( 20.0f, 0.08f, 0.0f, 1, true );

		listCard[0].countSkill.Init( 10.0f, 0.08f, 0.0f, 10, false );
		listCard[1].countSkill.Init( 10.0f, 0.08f, 0.0f, 10, false );
		listCard[2].countSkill.Init( 10.0f, 0.08f, 0.0f, 10, false );

		// The counts are set by hand, since this path reads no formation.
		numCard_	= 3;
		numForward_ = 2;
		numBack_	= 1;
	}

	//====================================================================================================
	/*
	フラグチェック
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	/*!
	@brief	対象クエストはボス戦？
	*/
	//----------------------------------------------------------------------------------------------------
	public bool IsBossBattle()
	{
		// Needs SetCard to have stored a bundle first.
		return enemyParam_.IsBoss();
	}

	//====================================================================================================
	/*
	プロパティ
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	public EnemyBundle enemyParam {
		get { return enemyParam_; }
	}
}
}
