/*
 * Player side of a battle card; it only marks the card as not an enemy and otherwise keeps the
 * base card's behaviour.
 */
using UnityEngine;

namespace Sollanex{
[System.Serializable]
public class BattleWorkCardPlayer : BattleWorkCardBase
{
	//====================================================================================================
	/*
	初期化・破棄
	*/
	//====================================================================================================
	public BattleWorkCardPlayer()
	{
		isEnemy_ = false;
	}

	//----------------------------------------------------------------------------------------------------
	public override void Init()
	{
		base.Init();
	}
};
}
