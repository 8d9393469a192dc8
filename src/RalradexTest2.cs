/*
 * Starts the effect preview by calling GUITest2.Setup on Start.
 */
using UnityEngine;

using SolviVik;

public class RalradexTest2 : MonoBehaviour
{
	void Start()
	{

		GUITest2.Setup();
	}

	void Update()
	{
	}
}
