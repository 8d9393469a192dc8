/*
 * Test driver for the UIBattleGauge object's GaugeManager: Start fills the gauge data with fixed
 * values, and Update forces an instant refresh while Enter is held and tracks when varyFlg turns
 * on and off.
 */
using System;

using UnityEngine;

[Serializable]
public class GAUGE_DATA
{
	//----[ HP ]------
	[RangeAttribute(0, 99999)]
	public int hp_max;
	[RangeAttribute(0, 99999)]
	public int hp_now;
	//----[ SP ]------
	[RangeAttribute(0, 99999)]
	public int sp_max;
	[RangeAttribute(0, 99999)]
	public int sp_now;

}

[Serializable]
public class GaugeCheckMain : MonoBehaviour
{
	//----[ HP_GAUGE_DATA ]------
	public GAUGE_DATA gData = new GAUGE_DATA();
	private bool flg;
	private float time;

	void Start()
	{
		this.gData.hp_max = 99999;
		this.gData.hp_now = 9999;
		this.gData.sp_max = 99999;
		this.gData.sp_now = 99999;

	}
	
	void Update()
	{
		if (Input.GetKey(KeyCode.Return))
		{
			GameObject.Find("UIBattleGauge").GetComponent<GaugeManager>().FlashGaugeUpdate();
		}

		// Records when a change begins; flg clears once varyFlg goes false.
		if (!flg && GameObject.Find("UIBattleGauge").GetComponent<GaugeManager>().varyFlg)
		{
			flg = true;
			time = Time.time;
		}

		if (flg && !GameObject.Find("UIBattleGauge").GetComponent<GaugeManager>().varyFlg)
		{
			flg = false;
		}
	}
}
