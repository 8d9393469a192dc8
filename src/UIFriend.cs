/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class UIFriend : MonoBehaviour
{
	void Start ()
	{
	
	}

	void Update ()
	{

	}
}
