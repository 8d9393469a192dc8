/*
 * Waits until GameRootManager.isRun is true, then once takes the DemoSetting from the first child
 * and passes it with this transform to UIPlayDemoAnimation.CreateDemo.
 */
#pragma warning disable 0109

using UnityEngine;

using SolviVik;
using Sollanex;

public class DemoMaker : MonoBehaviour
{
	private bool isCreated;
	private GameObject settingLocator;

	void Start ()
	{
	}
	
	void Update ()
	{
		if(GameRootManager.isRun && isCreated == false)
		{
			this.isCreated = true;

			this.settingLocator = this.transform.GetChild(0).gameObject;
			if(this.settingLocator != null)
			{
				DemoSetting setting = this.settingLocator.GetComponent<DemoSetting>();
				UIPlayDemoAnimation uiDemo = this.GetComponent<UIPlayDemoAnimation>();

				uiDemo.CreateDemo(setting, transform);
			}
		}
	}
}
