/*
 * Keyboard test for an NGUI grid inside a scroll view. Start attaches the SVBundle prefab under
 * the object named UI Root. Update looks up the objects named Grid and Scroll View by name on
 * every use, so both must exist while keys are pressed. Enter instantiates prefab, adds it to the
 * grid, repositions and resets the scroll view; Backspace, only while the grid has children,
 * destroys the first entry in the grid's child list and decrements cnt; the arrow keys scroll
 * while held.
 */
using UnityEngine;

[UnityEngine.SerializeField]
public class SVCMain : MonoBehaviour
{
	// UIを作るためのRootオブジェクト名
	private const string UI_ROOT_NAME = "UI Root";
	// Gridオブジェクト名
	private const string GRID_NAME = "Grid";
	// ScrollViewオブジェクト名
	private const string SCROLL_VIEW_NAME = "Scroll View";
	// Utilオブジェクトのパス
	private const string SV_UTIL = "Prefab/SampleSV/ScrollUtil";
	// 所持物クラスのオブジェクトのパス
	private const string SV_BUNDLE = "Prefab/SampleSV/SVBundle";
	// ScrollBarのパス
	private const string SCROLL_BAR = "Prefab/SampleSV/ScrollBar";

	////////////////////////////////////////////////////////////////
	// 所持物Prefab　仮
	public GameObject prefab;

	// 操作用　仮
	private int cnt = 0;



	// Use this for initialization
	void Start()
	{
		////////////////////////////////////////////////////////
		// Bundleそのものをくっつける
		GameObject query = NGUITools.AddChild(
			GameObject.Find(UI_ROOT_NAME),	// くっつける親オブジェクト
			Resources.Load<GameObject>(SV_BUNDLE)			// くっつけるBundleのオブジェクトのパス
		);
	}

	// Update is called once per frame
	void Update()
	{
		// enterで増やす
		if (Input.GetKeyDown(KeyCode.Return))
		{
			// Gridコンポーネントを持ったGameOBjectを探す
			GameObject.Find(GRID_NAME).GetComponent<UIGrid>().Reposition();
			// 指定した入れ物を作る
			GameObject test = Instantiate(prefab) as GameObject;
			// Gridコンポーネントの子にくっつける
			GameObject.Find(GRID_NAME).GetComponent<UIGrid>().AddChild(test.transform);
			// 大きさを指定
			GameObject.Find(GRID_NAME).GetComponent<UIGrid>().GetChild(cnt).localScale = new Vector3(1f, 1f, 1f);
			// 再度、修正
			GameObject.Find(GRID_NAME).GetComponent<UIGrid>().Reposition();
			// Gridが入れ物のサイズより大きくなればScrollViewが動く
			GameObject.Find(SCROLL_VIEW_NAME).GetComponent<UIScrollView>().ResetPosition();
			// cnt is the index GetChild uses above; after two additions it is 2, so the third
			// added item is read at index 2.
			cnt++;
		}
		// BackSpaceで減っていく
		if (Input.GetKeyDown(KeyCode.Backspace) && GameObject.Find(GRID_NAME).transform.childCount > 0)
		{
			// Backspace does nothing while the grid has no children.
			cnt--;
			// Gridコンポーネントを持ったGameOBjectを探す
			GameObject.Find(GRID_NAME).GetComponent<UIGrid>().Reposition();
			// 子列を取得
			Transform destroyObject = GameObject.Find(GRID_NAME).GetComponent<UIGrid>().GetChildList()[0];
			// 子に紐ついているのを外して登録を消す
			GameObject.Find(GRID_NAME).GetComponent<UIGrid>().RemoveChild(destroyObject);
			// GameObjectを消す
			GameObject.Destroy(destroyObject.gameObject);
			// 再度、修正
			GameObject.Find(GRID_NAME).GetComponent<UIGrid>().Reposition();
			// ScrollViewを修正
			GameObject.Find(SCROLL_VIEW_NAME).GetComponent<UIScrollView>().ResetPosition();
		}
		// 指定キーを押すと、ScrollViewを動かす
		if (Input.GetKey(KeyCode.LeftArrow))
		{
			// Applied on every frame the key is held, so the total scroll grows with the number of
			// frames.
			GameObject.Find(SCROLL_VIEW_NAME).GetComponent<UIScrollView>().Scroll(-0.2f);
		}
		if (Input.GetKey(KeyCode.RightArrow))
		{
			GameObject.Find(SCROLL_VIEW_NAME).GetComponent<UIScrollView>().Scroll(0.2f);
		}
	}
}
