/*
 * Builds and drives an NGUI scroll view from its prefab instance. Awake finds the View child,
 * attaches a GridUtil prefab to it, caches the UIScrollView, UIPanel and background UISprite,
 * creates vertical and horizontal scroll bars, wires them into the scroll view and hides the bar
 * that does not match the default vertical movement. Later calls route content through gridUtility
 * and call ResetPosition after adds, removes and direction changes so the view refits. The bar
 * arrays are indexed by a SCROLL value cast to int, so they expect VERTICAL (0) or HORIZONTAL (1).
 */
using UnityEngine;

public class ScrollViewUtility : MonoBehaviour {

    // -プレハブフォルダから取り出すときに使うもの
    // -スクロールバー
    private const string BAR = "Bar";
    // -スクロールを見るところ
    private const string VIEW = "View";
    // -セットしたい入れ物を並べる予定
    private const string GRID = "Grid";
    // -ScrollViewという大元のObject用
    private const string SCROLL_VIEW = "ScrollView";
    // -スクロールバー横用
    private const string BAR_H = "ScrollBar_H";
    // -スクロールバー縦用
    private const string BAR_V = "ScrollBar_V";

    // -ScrollViewGameObject格納用
    private GameObject scrollView;
    // -ViewGameObject格納用
    private GameObject view;
    // -GridGameObject格納用
    private GameObject grid;
    // -ViewのGameObjectのUISrollView格納用
    private UIScrollView viewComponent;
    // -ScrollViewのGameObjectのUISprite格納用
    private UISprite spriteComponent;
    // -ViewのGameObjectのUIPanel格納用
    private UIPanel panelComponent;
    // -Bar格納用
    private GameObject[] bar = new GameObject[2];
    // -Barのコンポーネント格納用
    private UIScrollBar[] barComponent = new UIScrollBar[2];

    // -Gridの値の物
    // -MaxLine格納用
    private int maxLine = 1;
    // -Grid値格納用
    private UIGrid.Arrangement gridDirection = UIGrid.Arrangement.Vertical;
    // -縦スクロール用・入れ物の大きさ以上の時のスクロール方向
    private UIScrollView.Movement scrollMoveDirection = UIScrollView.Movement.Vertical;

    // -GridUtilityのGridで格納用
    public GridUtility gridUtility { get; private set; }
    // -プレハブから取り出したオブジェクトを細かく設定する
    private void Awake() {
        // Awake renames this object to ScrollView at its end, after the grid and bars are
        // attached.
        scrollView = gameObject;

        // -ScrollGameObjectから、View名のGameObjectを取り出す
        view = scrollView.transform.FindChild(VIEW).gameObject;

        // -ViewにGrid操作用のオブジェクトをくっつける
        grid = NGUITools.AddChild(
            // -くっつける親オブジェクト
            view,
            // -くっつけるGridオブジェクトのパス
            Resources.Load<GameObject>("Prefab/SampleGrid/GridUtil")
            );
        // -Grid制御用変数にセット
        gridUtility = grid.GetComponent<GridUtility>();

        // -Viewコンポーネント格納
        viewComponent = view.GetComponent<UIScrollView>();
        // -視野パネルコンポーネント格納
        panelComponent = view.GetComponent<UIPanel>();
        // -BGSpriteコンポーネント格納
        spriteComponent = scrollView.GetComponent<UISprite>();

        // -Gridオブジェクトの登録を確実に行うためにコールする
        gridUtility.ForceInit();
        // -Gridのスクロールを並べる場所を値で指定
        gridUtility.SetDirection(gridDirection, maxLine);

        // -スクロールの上下左右を縦の値で設定
        viewComponent.movement = scrollMoveDirection;
        // -Barをくっつける
        bar[0] = NGUITools.AddChild(
                // -くっつける親
                scrollView,
                // -くっつけるBarオブジェクトのパス
                Resources.Load<GameObject>("Prefab/SampleSV/ScrollBar_V")
            );
        // Index 0 holds the vertical bar and index 1 the horizontal one, matching the int values
        // of SCROLL.VERTICAL and SCROLL.HORIZONTAL.
        bar[1] = NGUITools.AddChild(
                // -くっつける親
                scrollView,
                // -くっつけるBarオブジェクトのパス
                Resources.Load<GameObject>("Prefab/SampleSV/ScrollBar_H")
            );
        // -スクロールバーのコンポーネント
        barComponent[0] = bar[0].GetComponent<UIScrollBar>();
        barComponent[1] = bar[1].GetComponent<UIScrollBar>();
        // -Viewのもっている縦横のスクロールバーにそれぞれのコンポーネントをぶち込む
        viewComponent.verticalScrollBar = barComponent[0];
        viewComponent.horizontalScrollBar = barComponent[1];


        // -向きでどっちのスクロールバーを有効にするか判定
        if ( scrollMoveDirection == UIScrollView.Movement.Vertical ) {
            // With the default Vertical movement the horizontal bar is hidden; the Horizontal
            // branch below runs only if the field's default changes.
            SetBarEnable(SCROLL.HORIZONTAL, false);
        }
        if ( scrollMoveDirection == UIScrollView.Movement.Horizontal ) {
            SetBarEnable(SCROLL.VERTICAL, false);
        }

        // -Barの名前のつけかた
        bar[0].name = BAR_V;
        // -前面と背景の深さ
        barComponent[0].backgroundWidget.depth = 1;
        // Depth 2 draws each bar's foreground widget above its depth 1 background widget.
        barComponent[0].foregroundWidget.depth = 2;
        bar[1].name = BAR_H;
        barComponent[1].backgroundWidget.depth = 1;
        barComponent[1].foregroundWidget.depth = 2;
        // -Gridの名前を大元の物につける
        grid.name = GRID;
        // -大きなものの名前
        scrollView.name = SCROLL_VIEW;
        // -スクロールビューをドラッグで動かす
        scrollView.GetComponent<UIDragScrollView>().scrollView = viewComponent;
    }
    // -Gridの物にメッセージを持たせる
    public void SetTarget(string _message,GameObject _obj) {
        // -Gridにマウスイベントを登録する
        gridUtility.SetMouseEvent(_message,_obj);
    }
    // -入れ物を追加する（GameObjectを入れる）
    public void AddContent(GameObject _obj) {
        // GridUtility wraps _obj in a new Cell and repositions; GetContent then returns the last
        // entry in the grid's child list, which gets a UIDragScrollView so dragging it scrolls the
        // view.
        gridUtility.AddContent(_obj);
        // -再度スクロールビューの中身を作り直す
        viewComponent.ResetPosition();
        // -マウスドラッグでスクロールする
        gridUtility.GetContent().AddComponent<UIDragScrollView>();

    }
    // -指定ナンバーの入れ物を取り出す
    public GameObject GetContent(int _index) {
        // Returns null when the index is outside the grid's child list.
        return gridUtility.GetContent(_index);
    }
    // -最後の入れ物を取り出す
    public GameObject GetContent() {
        // Returns null when the grid is empty.
        return gridUtility.GetContent();
    }
    // -指定ナンバーの入れ物を外す
    public void RemoveContent(int _index) {
        // An out-of-range index is ignored by GridUtility, but ResetPosition still runs.
        gridUtility.RemoveContent(_index);
        // -再度スクロールビューの中身を作り直す
        viewComponent.ResetPosition();
    }

    // -スクロールの方向の値
    public enum SCROLL {
        /// <summary>
        /// VERTICAL and HORIZONTAL double as bar array indexes; UNRESTRICTED_V and UNRESTRICTED_H,
        /// values 2 and 3, only select layouts in SetScrollDirection.
        /// </summary>
        VERTICAL,
        HORIZONTAL,
        UNRESTRICTED_V,
        UNRESTRICTED_H,
    }

    // -Gridの中の入れ物の並ぶ方向を決める
    public void SetScrollDirection(SCROLL _direction,int _maxLine) {
        // -縦指定
        if ( _direction == SCROLL.VERTICAL ) {
            // GridUtility.SetDirection maps a Vertical request to the UIGrid Horizontal
            // arrangement and the reverse, and sets maxPerLine to _maxLine, or 0 when it is not
            // positive.
            gridUtility.SetDirection(UIGrid.Arrangement.Vertical,_maxLine);
            viewComponent.movement = UIScrollView.Movement.Vertical;
            // -向きで、かけているスクロールバーは出さない
            SetBarEnable(SCROLL.VERTICAL,true);
            SetBarEnable(SCROLL.HORIZONTAL,false);
        }
        // -横指定
        if ( _direction == SCROLL.HORIZONTAL ) {
            gridUtility.SetDirection(UIGrid.Arrangement.Horizontal,_maxLine);
            viewComponent.movement = UIScrollView.Movement.Horizontal;
            // -向きで、かけているスクロールバーは出さない
            SetBarEnable(SCROLL.VERTICAL,false);
            SetBarEnable(SCROLL.HORIZONTAL,true);
        }
        // -Viewの大きさなら自動で出る
        if ( _direction == SCROLL.UNRESTRICTED_V ) {
            gridUtility.SetDirection(UIGrid.Arrangement.Vertical,_maxLine);
            // Unrestricted movement shows both bars; only the grid arrangement differs between the
            // two unrestricted cases.
            viewComponent.movement = UIScrollView.Movement.Unrestricted;
            SetBarEnable(SCROLL.VERTICAL,true);
            SetBarEnable(SCROLL.HORIZONTAL,true);
        }
        if ( _direction == SCROLL.UNRESTRICTED_H ) {
            gridUtility.SetDirection(UIGrid.Arrangement.Horizontal,_maxLine);
            viewComponent.movement = UIScrollView.Movement.Unrestricted;
            SetBarEnable(SCROLL.VERTICAL,true);
            SetBarEnable(SCROLL.HORIZONTAL,true);
        }

        viewComponent.ResetPosition();
    }
    // -キーボード操作とかでスクロールさせる用
    public void ManualScroll(SCROLL _dir,float _movement) {
        // -スクロールバーのそれぞれの動き
        barComponent[(int)_dir].value += _movement;
    }

    // -スクロールバーの可視をセット
    public void SetBarEnable(SCROLL _dir,bool _flg ) {
        // _dir must be VERTICAL or HORIZONTAL, since the array has two elements.
        bar[(int)_dir].SetActive(_flg);
    }
    // -スクロールバーの大きさをセット
    public void SetBarSize(SCROLL _dir,int _width,int _height) {
        bar[(int)_dir].GetComponent<UISprite>().SetDimensions(_width,_height);
    }
    // -スクロールバーの座標指定
    public void SetBarPosition(SCROLL _dir,Vector3 _pos) {
        bar[(int)_dir].transform.localPosition = _pos;
    }
    // -視野の範囲を指定
    public void SetClipSize(int _width,int _height) {
        // NGUI reads the Vector4 as centre x, centre y, width, height; SetClipSize(400, 300) gives
        // a 400 by 300 area with centre offset 0, 0.
        panelComponent.baseClipRegion = new Vector4(0.0f,0.0f,_width,_height);
    }
    // -視野の範囲の修正
    public void SetClipOffset(Vector2 _pos) {
        panelComponent.clipOffset = _pos;
    }
    // -スクロールビューの大きさを指定
    public void SetSize(int _width,int _height) {
        // Keeps the background sprite and the clipped view area the same size.
        scrollView.GetComponent<UISprite>().SetDimensions(_width,_height);
        panelComponent.baseClipRegion = new Vector4(0.0f,0.0f,_width,_height);
    }
    // -ScrollViewの位置変更
    public void SetPosition(Vector3 _pos) {
        scrollView.transform.localPosition = _pos;
    }

    /// <summary>
    /// Adds ListHider at most once, then deactivates child 0 of every cell in the grid; each cell
    /// needs at least one child for GetChild(0).
    /// </summary>
    public void SetHider() {
        if ( gameObject.GetComponent<ListHider>() == null ) {
            gameObject.AddComponent<ListHider>();
        }

        // -入れ物の数
        for ( int i = 0 ; i < gridUtility.ContentCount() ; i++ ) {
            gridUtility.GetContent(i).transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
