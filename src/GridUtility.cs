using UnityEngine;

/// <summary>
/// Wraps each added object in a "Cell" prefab under the UIGrid. gridComp is set in Awake or
/// ForceInit, and every call uses it.
/// </summary>
public class GridUtility : MonoBehaviour
{
	// 所持物を並べるUIGrid
	private UIGrid gridComp = null;

	/// <summary>
	/// GridにGameObjectを追加する
	/// </summary>
	/// <param name="_obj">追加したいGameObject</param>
	public void AddContent(GameObject _obj)
	{
		// GridのUIGridが入れ物の大きさ以上になったら
		// 止まってしまうのでRepositionを書いておく
		gridComp.Reposition();

		// 入れるのは入れ物用GameObject
		GameObject prefab = Resources.Load<GameObject>("Prefab/SampleSV/Cell");
		// UIGrid（親）に入れ物（子）をくっつける
		GameObject cell = NGUITools.AddChild(
				gameObject, // くっつける親オブジェクト
				prefab		// くっつける子オブジェクト
			);
		// Each added cell is named "Cell", so names can't tell cells apart.
		cell.name = "Cell";

		// 入れ物のwidthとheightを
		// 追加するGameObjectと同じものにする
		UIWidget widget = _obj.GetComponent<UIWidget>();
		// Without a UIWidget on the object, the cell keeps its prefab size.
		if (widget != null)
		{
			cell.GetComponent<UIWidget>().SetDimensions(
				widget.width, widget.height);
		}

		// 入れ物に追加したいGameObjectをくっつける
		_obj.transform.parent = cell.transform;
		// 位置を設定
		_obj.transform.localPosition = new Vector3(0f, 0f, 0f);
		// 大きさを入れ物通りに設定
		_obj.transform.localScale = new Vector3(1f, 1f, 1f);

		// 再度修正
		gridComp.Reposition();
	}

	/// <summary>
	/// 現在GridにあるGameObjectの数
	/// </summary>
	/// <returns></returns>
	public int ContentCount()
	{
		// Counts the cells, not the original objects; GetContent also returns cells.
		return gridComp.GetChildList().Count;
	}

	/// <summary>
	/// 入れ物から最後のGameObjectを取得する
	/// </summary>
	/// <returns></returns>
	public GameObject GetContent()
	{
		GameObject ret = null;
		// サイズを取得し、
		// 0以上だったら
		int size = gridComp.GetChildList().Count - 1;
		// size is -1 on an empty grid, so null is returned.
		if (size >= 0)
		{
			// 最後の子を取得
			ret = gridComp.GetChildList()[size].gameObject;
		}
		// まだGridに何もなかったらnullが返る
		return ret;
	}

	/// <summary>
	/// 数字を指定して入れ物からGameObjectを取得する
	/// </summary>
	/// <param name="_index">0から何番目か</param>
	/// <returns></returns>
	public GameObject GetContent(int _index)
	{
		GameObject ret = null;
		// サイズの範囲内だったら
		if ((0 <= _index) && (_index < gridComp.GetChildList().Count))
		{
			// 指定した数から取得
			ret = gridComp.GetChildList()[_index].gameObject;
		}
		// 指定数が範囲外だったらnullが返る
		return ret;
	}

	/// <summary>
	/// Gridの最後尾にある子を外し、その子を破壊する
	/// </summary>
	public void RemoveContent()
	{
		// 最後から数えて0番目が親の最後の子
		int size = gridComp.GetChildList().Count - 1;
		// サイズが0以上だったら子がまだ存在する
		if (size >= 0)
		{
			// GridのUIGridが入れ物の大きさ以上になったら
			// 止まってしまうのでRepositionを書いておく
			gridComp.Reposition();
			// 子を取得
			Transform destroyChild = gridComp.GetChildList()[size];
			// 親で取得した子を外し、
			gridComp.RemoveChild(destroyChild);
			// 子を消す
			GameObject.Destroy(destroyChild.gameObject);
			// 奥へ詰める
			gridComp.repositionNow = true;
		}

	}

	/// <summary>
	/// 数字を指定してGridから子を外し、その子を破壊する
	/// </summary>
	/// <param name="_index">0から何番目か</param>
	public void RemoveContent(int _index)
	{
		// サイズの範囲内だったら
		if ((0 <= _index) && (_index < gridComp.GetChildList().Count))
		{
			// GridのUIGridが入れ物の大きさ以上になったら
			// 止まってしまうのでRepositionを書いておく
			gridComp.Reposition();
			// 指定した場所の子を取得
			Transform destroyChild = gridComp.GetChildList()[_index];
			// 親で取得した子を外し、
			gridComp.RemoveChild(destroyChild);
			// 子を消す
			GameObject.Destroy(destroyChild.gameObject);
			// 奥へ詰める
			gridComp.repositionNow = true;
		}
	}

	/// <summary>
	/// Gridの方向を指定する
	/// </summary>
	/// <param name="_arg">並ぶ方向</param>
	/// <param name="_maxLine">Gridの大きさによって
	/// 並ぶ数が固定数を越えそうになったら並びが変わる</param>
	public void SetDirection(UIGrid.Arrangement _arg, int _maxLine)
	{
		// 縦方向だったら
		if (_arg == UIGrid.Arrangement.Vertical)
		{
			// GridのUIGridを縦に並んでいくようにする
			gridComp.arrangement = UIGrid.Arrangement.Horizontal;
		}
		// 横方向だったら
		if (_arg == UIGrid.Arrangement.Horizontal)
		{
			// The arrangement is swapped here as well: Horizontal maps to Vertical. maxPerLine
			// then wraps along that axis.
			gridComp.arrangement = UIGrid.Arrangement.Vertical;
		}
		// 数字を指定されていたら、
		if (_maxLine > 0)
		{
			// 指定された数値になるまでに固定する
			gridComp.maxPerLine = _maxLine;
		}
		else
		{
			// 制限しない
			gridComp.maxPerLine = 0;
		}
		// 修正
		gridComp.Reposition();
	}

	/// <summary>
	/// 入れ物の大きさを変更
	/// </summary>
	/// <param name="_width">横幅</param>
	/// <param name="_height">縦方向</param>
	public void SetCellSize(int _width, int _height)
	{
		// Takes effect only at the next Reposition.
		gridComp.cellWidth = _width;
		gridComp.cellHeight = _height;
	}

	/// <summary>
	///  GridのGameObject（MouseEventWatcher）に登録する
	/// </summary>
	///  <param name="_message">登録するメッセージ</param>
	///  <param name="_obj">登録する対象物</param>
	public void SetMouseEvent(string _message, GameObject _obj)
	{
		// 子が持っているマウス監視のコンポーネントを持つオブジェクトに登録
		foreach (Transform child in gridComp.GetChildList())
		{
			// Only children without a watcher get one, so a second call does not retarget the
			// existing ones. Call RemoveMouseEvent first to change the target.
			if (child.gameObject.GetComponent<MouseEventWatcher>() == null)
			{
				MouseEventWatcher watcher = child.gameObject.AddComponent<MouseEventWatcher>();
				watcher.SetTarget(_message, _obj);
			}
		}
	}

	/// <summary>
	/// 監視オブジェクトを破壊する
	/// </summary>
	public void RemoveMouseEvent()
	{
		// 子が持っているマウス監視のコンポーネントを持つオブジェクトから登録を外す
		foreach (Transform child in gridComp.GetChildList())
		{
			MouseEventWatcher watcher = child.gameObject.GetComponent<MouseEventWatcher>();
			if (watcher != null)
			{
				// Remove destroys the watcher at the end of the frame, so GetComponent can still
				// find it this frame.
				watcher.Remove();
			}
		}
	}

	/// <summary>
	/// Gameobjectの再登録
	/// </summary>
	public void ForceInit()
	{
		// Lets an owner's Awake use the grid before this object's own Awake has run.
		if (gridComp == null)
		{
			gridComp = gameObject.GetComponent<UIGrid>();
		}
	}

	/// <summary>
	/// 左寄せ
	/// </summary>
	public void AlignLeft() {
		// The pivot is used on the next Reposition.
		gridComp.pivot = UIWidget.Pivot.Left;
	}

	/// <summary>
	/// 右寄せ
	/// </summary>
	public void AlignRight()
	{
		gridComp.pivot = UIWidget.Pivot.Right;
	}

	/// <summary>
	/// 上寄せ
	/// </summary>
	public void AlignTop()
	{
		gridComp.pivot = UIWidget.Pivot.Top;
	}

	/// <summary>
	/// 下寄せ
	/// </summary>
	public void AlignBottom()
	{
		gridComp.pivot = UIWidget.Pivot.Bottom;
	}

	/// <summary>
	/// 中央寄せ
	/// </summary>
	public void AlignCenter() {
		gridComp.pivot = UIWidget.Pivot.Center;
	}

	// Use this for initialization
	void Awake() {
		if (gridComp == null)
		{
			gridComp = gameObject.GetComponent<UIGrid>();
		}
	}

}
