/*
 * Keyboard test for ScrollViewUtility. Awake creates the ScrollView prefab under the object named
 * Camera and sizes it to the configured screen width and height. Update fetches the utility
 * component on each use and maps keys A to F onto add, remove the first cell, scroll either way,
 * move to the mouse and change direction.
 */
using UnityEngine;

public class ScrollViewCheck2Main_ver2 : MonoBehaviour {

    private GameObject scrollView;    // -汎用

    public GameObject spr;

    // -初期位置
    private void Awake() {
        scrollView = NGUITools.AddChild(
            // -くっつける親オブジェクト
            GameObject.Find("Camera"),
            // -くっつけるViewのオブジェクトのパス
            Resources.Load<GameObject>("Prefab/SampleSV/ScrollView")
            );
        scrollView.GetComponent<ScrollViewUtility>().SetSize(Sollanex.GameConfig.SCREEN_WIDTH_MAX, Sollanex.GameConfig.SCREEN_HEIGHT);
    }
	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
        // -spr  画像(Image)
	    if ( Input.GetKeyDown(KeyCode.A) ) {
            // -表示する画像を作ったら
            GameObject work = Instantiate(spr)as GameObject;
            // -名前の設定
            work.name = "TestImage";
            // -追加
            scrollView.GetComponent<ScrollViewUtility>().AddContent(work);
        }
        // -先頭の入れ物を外す
        if ( Input.GetKeyDown(KeyCode.B) ) {
            scrollView.GetComponent<ScrollViewUtility>().RemoveContent(0);
        }
        // -スクロール制御
        if (Input.GetKey(KeyCode.C)) {
            // C and D change the vertical bar value by 0.01 on each held frame, in opposite
            // directions.
            scrollView.GetComponent<ScrollViewUtility>().ManualScroll(ScrollViewUtility.SCROLL.VERTICAL,0.01f);
        }
        if (Input.GetKey(KeyCode.D)) {
            scrollView.GetComponent<ScrollViewUtility>().ManualScroll(ScrollViewUtility.SCROLL.VERTICAL,-0.01f);
        }
        // -マウス位置にエリアの配置
        if ( Input.GetKey(KeyCode.E) ) {
            // -オブジェクトのスクリーン位置をワールド位置にして
            // -パネルからの相対位置にして、座標を登録
            Camera camera = GameObject.Find("Camera").GetComponent<Camera>();
            GameObject panel = GameObject.Find("UI Root");
            Vector3 worldPos = camera.ScreenToWorldPoint(Input.mousePosition);
            // The mouse point is turned into world space and then into the local space of UI Root
            // before being set as the view's local position.
            Vector3 rePos = panel.transform.InverseTransformPoint(worldPos);

            scrollView.GetComponent<ScrollViewUtility>().SetPosition(rePos);
        }
        // -スクロール方向の設定
        if ( Input.GetKeyDown(KeyCode.F) ) {
            // Unrestricted movement with both bars shown and at most 10 items per grid line.
            scrollView.GetComponent<ScrollViewUtility>().SetScrollDirection(ScrollViewUtility.SCROLL.UNRESTRICTED_V, 10);
        }

	}
}
