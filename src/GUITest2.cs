/*
 * Previews effect prefabs with on-screen buttons: Setup creates one GUITest_Engine object and
 * loads every prefab under Prefab/SampleEffect, then OnGUI steps through them and spawns the
 * selected one.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SolviVik;

public class GUITest2 : MonoBehaviour
{
	static GameObject effect;

	private static GUITest2 instance = null;

	static public void Setup()
	{
		if (instance == null)
		{
			instance = new GameObject { name = @"GUITest_Engine" }.AddComponent<GUITest2>();
		}

		prefabList = new List<UnityEngine.Object> (Resources.LoadAll ("Prefab/SampleEffect"));
	}

	static public List<UnityEngine.Object> prefabList { get; private set; }
	static int selected = 0;

	public void OnGUI()
	{
		if (GUI.Button(new Rect(100, 0, 100, 20), "START"))
		{
			if (effect != null)
			{
				// Only one effect exists at a time; START replaces the previous one.
				Destroy(effect);
				effect = null;
			}


			effect = Instantiate(prefabList[selected], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;

			effect.GetComponent<MeshRenderer>().transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
		}

		if (GUI.Button(new Rect(0, 0, 100, 20), "◀◀"))
		{
			selected--;
			// Wraps around; with 4 prefabs, stepping back from 0 gives 3.
			if (selected < 0)
			{
				selected = prefabList.Count - 1;
			}
		}

		if (GUI.Button(new Rect(200, 0, 100, 20), "▶▶"))
		{
			selected++;
			if (selected > prefabList.Count - 1)
			{
				selected = 0;
			}
		}

		GUILayout.BeginArea(new Rect(0, 20, 300, 300));
		// Indexes the list, so it needs at least one loaded prefab.
		GUILayout.Box("◆　" + prefabList[selected].name + " ( " + (selected) + " / " + prefabList.Count + " )　◆");
		GUILayout.EndArea();
	}
}
