using UnityEngine;

/// <summary>
/// Shows the sprites of whatever stays inside this trigger and hides them when it leaves. The
/// collider must have both a UISprite and a UI2DSprite.
/// </summary>
public class HitArea : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// 接触しているとき
	void OnTriggerStay(Collider collider)
	{
		// 触れているオブジェクトのUISpriteを有効
		collider.transform.gameObject.GetComponent<UISprite>().enabled = true;
		// GetComponent returns null if UI2DSprite is absent, so this line needs that component on
		// the object.
		collider.transform.gameObject.GetComponent<UI2DSprite>().enabled = true;
	}

	// 離した時
	void OnTriggerExit(Collider collider)
	{
		// 触れているオブジェクトのUISpriteを無効
		collider.transform.gameObject.GetComponent<UISprite>().enabled = false;
		collider.transform.gameObject.GetComponent<UI2DSprite>().enabled = false;
	}

}
