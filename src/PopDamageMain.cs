/*
 * OnInitialize adds resource, message and parameter manager components and starts a coroutine that
 * yields frame by frame until each manager reports complete; Init then resets the GUI fields and
 * sets up a CardWork by card ID. Each frame Update turns the dmg text into a number, and a right
 * mouse click spawns a damage label with it. OnGUI edits dmg and selRadio.
 */
using UnityEngine;
using System.Collections;

public class PopDamageMain : SolviVik.SingletonMonoBehaviour<PopDamageMain> {

	GameObject go;

	public int selRadio = 0;

	public string dmg = "Random Damage";

	// Use this for initialization
	public override void OnInitialize () {

		gameObject.AddComponent<SolviVik.ResourceManager>();
		gameObject.AddComponent<SolviVik.MsgManager>();

		// ﾊﾟﾗﾒｰﾀｰ管理クラス
		gameObject.AddComponent<Sollanex.CardDataManager>();
		gameObject.AddComponent<Sollanex.ItemDataManager>();
		gameObject.AddComponent<Sollanex.EnemyManager>();

		StartCoroutine(InitCoroutine());
	}

	private IEnumerator InitCoroutine()
	{
		// Waits until every manager is complete.
		while (!SolviVik.ParamDataManagerBase<SolviVik.MsgManager>.IsComplete()) { yield return 0; }
		
		while (!Sollanex.CardDataManager.IsComplete()) { yield return 0; }
		while (!Sollanex.ItemDataManager.IsComplete()) { yield return 0; }
		while (!Sollanex.EnemyManager.IsComplete()) { yield return 0; }
		
		Init();
	}

	private void Init()
	{
		selRadio = 0;
		dmg = "Random Damage";

		GameObject uiRoot = GameObject.Find("UI Root");

		Sollanex.CardWork work = new Sollanex.CardWork();
		work.SetByCardID("CARD_ID_10000051_3000", -1, 1, 0);
	}

	void Update () {	
	
		int val;
		System.Random rand = new System.Random();
		if (!int.TryParse(dmg, out val))
		{
			// Any text that is not an integer, including the default text, gives a random value
			// from 0 to 9998.
			val = rand.Next(9999);
		}

		if (Input.GetMouseButtonDown(1))
		{
			// selRadio is shifted by one before the index-to-name lookup; choosing the third
			// toggle gives selRadio 2 and index 3.
			DmgLb.Create(val, 10, Sollanex.AttrType.NAME_TO_ID(Sollanex.AttrType.IDX_TO_NAME(selRadio + 1)), new Vector3(0, 0, 0), new Vector3(2f, 2f, 2f));
		}
	}

	public void OnGUI()
	{
		GUILayout.BeginArea(new Rect(5, 5, 285,Screen.height));
		GUILayout.Box("■　ダメージ　■");
		dmg = GUILayout.TextArea(dmg);

		GUILayout.Box("■　属性選択　■");

		string[] str = new string[]{ "火属性","水属性","木属性","光属性","闇属性" };
		selRadio = GUILayout.SelectionGrid(selRadio, str, 3, "Toggle");
		GUILayout.EndArea();
	}
}
