using UnityEngine;

/// <summary>
/// Dragging moves the "Scroll View" panel only horizontally; pressing enables the HitArea collider
/// and releasing disables it.
/// </summary>
public class Move : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	// ポリゴン上をドラッグしたとき
	void OnDrag(Vector2 delta){
		// ScrollViewのpanelコンポーネントを持つGameObjectを探す
		UIPanel panel = GameObject.Find ("Scroll View").GetComponent<UIPanel> ();
		// 現在のpanelの座標を取得し、ドラッグ分の移動量を足す
		Vector2 pos = panel.transform.localPosition;
		// Drag delta is added unscaled, so this assumes a one-to-one pixel mapping.
		panel.transform.localPosition = new Vector2 (pos.x + delta.x, pos.y);

	}

	// ポリゴン上をプレス、リリースしたとき
	void OnPress(bool isDown){
		// HitAreaのBoxColliderコンポーネントを取得
		BoxCollider col = GameObject.Find ("HitArea").GetComponent<BoxCollider> ();
		// isDown(プレス)の時はtrue、そうではない(リリースの時)はfalse
		if (isDown) {
			// 当たり判定OFF の時
			if(!col.enabled){
				col.enabled = true;
			}
		} else {
			// 当たり判定ON の時
			if(col.enabled){
				col.enabled = false;
			}
		}
	}
}
