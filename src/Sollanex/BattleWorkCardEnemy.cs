/*
 * Enemy side of a battle card: Set loads stats from an EnemyParamData instead of a card ID, and
 * DropItem hands out the rewards when the enemy is beaten. DropItem adds core and experience
 * rewards worked out from level and rarity, rolls the enemy's drop table, plays a drop effect when
 * anything dropped and logs the defeat. Flee logs an escape instead. Both set isDropResult, so
 * whichever runs first makes any later DropItem return at once.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex{
[System.Serializable]
public class BattleWorkCardEnemy : BattleWorkCardBase
{
	//====================================================================================================
	/*
	変数
	*/
	//====================================================================================================
	private EnemyParamData epd_;

	//====================================================================================================
	/*
	初期化・破棄
	*/
	//====================================================================================================
	public BattleWorkCardEnemy()
	{
		isEnemy_ = true;
	}

	//----------------------------------------------------------------------------------------------------
	public override void Init()
	{
		base.Init();
	}

	//----------------------------------------------------------------------------------------------------
	public override void DropItem()
	{
		// 報酬はすでに生成済み
		if ( isDropResult )
		{
			return;
		}

		isDropResult = true;
		
		//----------------------------------------
		// コア
		//----------------------------------------
		int core			= GetRewardCore();
		ItemData item		= new ItemData( ItemCategoryType.ID.CATE_CORE, "ITEM_ID_100002_00", core, 0 );
		Work.quest.execData.AddStepReward( item );

		//----------------------------------------
		// 経験値
		//----------------------------------------
		int exp				= GetRewardExp();
		item				= new ItemData( ItemCategoryType.ID.CATE_CARD_EXP, "ITEM_ID_100006_00", exp, 0 );
		Work.quest.execData.AddStepReward( item );

		//----------------------------------------
		// ドロップ処理
		//----------------------------------------
		string dropIDCard	= epd.dropIDCard;
		// The drop table is rolled even when nothing drops, and the roll values are still passed
		// to the log below.
		DropItem dropObject	= DropItemManager.CreateDropItem( dropIDCard, DropItemManager.TIMING_TYPE.TYPE_BATTLE );

		// The drop effect is tied to the UI card at originalIdx, the slot the enemy was placed in,
		// which stays the same if idx is changed later.
		if ( dropObject.resultList_.Count > 0 )
		{
			BatEff_CardDrop cd = new BatEff_CardDrop( CardBattle.GetUIEnemyCard( originalIdx ), dropObject );
			cd.Regist();
		}

		// ログへ
		Work.quest.execData.logConverter.UpdateEnemy( Work.quest.execData.execStep, epd.id, dropObject.listRandVal, EnemyDataConverter.Status.BEATED );
	}

	//----------------------------------------------------------------------------------------------------
	public override void Flee()
	{
		// Marking the result as settled makes any later DropItem call return at once, so an enemy
		// that fled yields no rewards.
		isDropResult = true;
		
		// ログへ
		Work.quest.execData.logConverter.UpdateEnemy( Work.quest.execData.execStep, epd.id, -1, EnemyDataConverter.Status.ESCAPED );
	}

	//====================================================================================================
	/*
	セット
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	public void Set( EnemyParamData _epd, CARD_TYPE _type, GUARD_TYPE _guardType, int _idx )
	{
		// Init supplies a fresh CardWork, which is then filled from the enemy data rather than by
		// card ID. Unlike the base Set, this method does not initialise the gauges.
		Init();

		idx				= _idx;
		originalIdx		= idx;
		epd_			= _epd;

		cw_.SetByEnemyData( _epd );
		// Cloned before HP is filled, because hpMax reads nowCw_.
		nowCw_ = cw_.Clone();

		type_ = _type;
		guardType_ = _guardType;

		hp_ = hpMax;
		dispHp_ = hp_;

		ResetParam();
	}

	//====================================================================================================
	/*
	プロパティ
	*/
	//====================================================================================================
	//----------------------------------------------------------------------------------------------------
	public EnemyParamData epd {
		get { return epd_; }
	}
};
}
