/*
 * Serializable gauge values shown as inspector sliders; EnemyGaugeManager reads gData from the
 * object named EnemyWork1 and follows it as it changes.
 */
using System;

using UnityEngine;

[Serializable]
public class ENEMY_GAUGE_DATA
{
	//----[ TURN ]------
	[RangeAttribute(0, 9)]
	public int turn_max;
	[RangeAttribute(0, 9)]
	public int turn_count;
	//----[ HP ]------
	[RangeAttribute(0, 99999)]
	public int hp_max;
	[RangeAttribute(0, 99999)]
	public int hp_now;

}

[Serializable]
public class EnemyGaugeCheckMain : MonoBehaviour
{
	//----[ Enemy_Gauge ]------
	public ENEMY_GAUGE_DATA gData = new ENEMY_GAUGE_DATA();
	public ENEMY_GAUGE_DATA gData2 = new ENEMY_GAUGE_DATA();

	void Start()
	{
	}
	
	void Update()
	{
	}
}
