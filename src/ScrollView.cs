/*
 * Wraps an NGUI scroll view built from the SVBundle prefab under "UI Root". The constructor finds
 * its Scroll View and Grid children and attaches a vertical or horizontal scroll bar matching the
 * movement. Add wraps each object in a ScrollUtil cell under the grid. BaseObjectList holds the
 * content clones, while their parent cell carries the ScrollUtility id and is what selection
 * compares against. Index-based methods reach the cell through transform.parent, and several call
 * UpdateScrollView so the grid repositions. The sizing and positioning setters act on the bundle,
 * panel, grid or bar directly.
 */
using UnityEngine;
using System.Collections.Generic;
using Sollanex;

public class ScrollView
{
  private const string UI_ROOT_NAME = "UI Root";
  private const string GRID_NAME = "Grid";
  private const string SCROLL_VIEW_NAME = "Scroll View";
  private const string SV_UTIL = "Prefab/SampleSV/ScrollUtil";
  private const string SV_BUNDLE = "Prefab/SampleSV/SVBundle";
  private const string SCROLL_BAR = "Prefab/SampleSV/ScrollBar";

  public enum OBJ_TYPE
  {
     NGUI_SPRITE = 0
    ,SPRITE 
    ,BUTTON
  }


  private GameObject bundle{get; set;}
  private GameObject scrollBar{get; set;}
  private GameObject scrollView{get; set;}
  private GameObject scrollGrid{get ; set;}

  public UIGrid gridComponent{get; set;}
  private UIPanel panelComponent{get; set;}
  private UISprite spriteComponent{get; set;}

  public UIScrollBar barComponent{get ; set;}
  public UIScrollView viewComponent {get; set;}

  private List<GameObject> baseObjectList = new List<GameObject>();
  public List<GameObject> BaseObjectList{get{return baseObjectList;}private set{baseObjectList = value;}}

  public ScrollView(UIGrid.Arrangement _arg , UIScrollView.Movement _mov)
  {
    bundle = NGUITools.AddChild(GameObject.Find( UI_ROOT_NAME ) , Resources.Load<GameObject>(SV_BUNDLE)); 
    scrollView = bundle.transform.FindChild( SCROLL_VIEW_NAME ).gameObject ;
    scrollGrid = scrollView.transform.FindChild( GRID_NAME ).gameObject ;

    viewComponent = scrollView.GetComponent<UIScrollView>();
    panelComponent = scrollView.GetComponent<UIPanel>();
    
    gridComponent = scrollGrid.GetComponent<UIGrid>();

    spriteComponent = bundle.GetComponent<UISprite>();

    viewComponent.movement = _mov;
    gridComponent.arrangement = _arg;

    // Only Vertical and Horizontal movement create a bar, and the naming below needs one of them.
    if( _mov == UIScrollView.Movement.Vertical )
    {
      scrollBar = NGUITools.AddChild( bundle , Resources.Load<GameObject>("Prefab/SampleSV/ScrollBar_V"));
      barComponent =  scrollBar.GetComponent<UIScrollBar>();
      // The foreground gets a higher depth than the background, so the thumb draws over the track.
      barComponent.backgroundWidget.depth = 1;
      barComponent.foregroundWidget.depth = 2;
      viewComponent.verticalScrollBar = barComponent;
    }
    if( _mov == UIScrollView.Movement.Horizontal)
    {
      scrollBar = NGUITools.AddChild( bundle , Resources.Load<GameObject>("Prefab/SampleSV/ScrollBar_H"));
      barComponent =  scrollBar.GetComponent<UIScrollBar>();
      barComponent.backgroundWidget.depth = 1;
      barComponent.foregroundWidget.depth = 2;
      viewComponent.horizontalScrollBar = barComponent ;
    }

    bundle.name = "ScrollContainer";
    scrollBar.name = "Scroll Bar";
    bundle.GetComponent<UIDragScrollView>().scrollView = viewComponent;
  }

  public void Add(int _id ,GameObject _obj , OBJ_TYPE _type)
  {
    Vector2 vec;
    vec = new Vector2();

    // The content size picked by type becomes the cell's size; an NGUI_SPRITE without a card image
    // leaves it at zero.
    if( _type == OBJ_TYPE.NGUI_SPRITE )
    {
      UIWidget uiWidget = _obj.GetComponent<UIWidget>();

      uiWidget.autoResizeBoxCollider = true;
      uiWidget.ResizeCollider();
      
      CardSprite cSprite = _obj.GetComponent<CardSprite>();
      if( cSprite.cardImage != null )
      {
        UI2DSprite cImage = cSprite.cardImage.GetComponent<UI2DSprite>();
        vec = new Vector2(cImage.width , cImage.height);
      }
    }

    if( _type == OBJ_TYPE.SPRITE )
    {
      UI2DSprite uiSprite = _obj.GetComponent<UI2DSprite>();

      uiSprite.autoResizeBoxCollider = true;
      uiSprite.ResizeCollider();

      vec = new Vector2(uiSprite.width , uiSprite.height);
    }

    if( _type == OBJ_TYPE.BUTTON )
    {
      UILabel uiLabel = _obj.GetComponent<UILabel>();

      uiLabel.autoResizeBoxCollider = true;
      uiLabel.ResizeCollider();
      
      vec = new Vector2(uiLabel.width , uiLabel.height);
    }

    GameObject cell = NGUITools.AddChild( scrollGrid , Resources.Load<GameObject>(SV_UTIL));
    // NGUITools.AddChild instantiates a copy under the cell, so the passed object is destroyed and
    // callers must use BaseObjectList from here on.
    BaseObjectList.Add( NGUITools.AddChild( cell , _obj ) );
    
    Object.Destroy( _obj );

    // The new entry is last, so its index is Count - 1; the id lives on the cell's ScrollUtility.
    SetID( BaseObjectList.Count - 1 , _id );

    cell.GetComponent<UIWidget>().SetDimensions((int)vec.x , (int)vec.y);
    cell.name = "ScrollCell";
    // Strips the "(Clone)" suffix that instantiating adds to the name.
    BaseObjectList[BaseObjectList.Count -1].name = BaseObjectList[BaseObjectList.Count - 1].name.Replace("(Clone)" , string.Empty);
  }

  public void DeleteAt( int _index )
  {
    // Indexes at or beyond Count are ignored here and in the other index-based methods.
    if( BaseObjectList.Count > _index )
    {
      // Destroy takes effect only at the end of the frame, so the cell is deactivated first to
      // hide it at once.
      BaseObjectList[_index].transform.parent.gameObject.SetActive( false );
      Object.Destroy(BaseObjectList[_index].transform.parent.gameObject);
      BaseObjectList.RemoveAt( _index );
      UpdateScrollView();
    }
  }
  
  public void DeleteAll()
  {
    // Runs backwards so RemoveAt does not shift entries not yet visited.
    for( int i = BaseObjectList.Count - 1 ; i >= 0 ; i-- )
    {
      Object.Destroy(BaseObjectList[i].transform.parent.gameObject);
      BaseObjectList.RemoveAt( i );
    }
  }

  public void Delete()
  {
    // Destroys the whole bundle, which holds the panel, grid, cells and bar.
    Object.Destroy(bundle);
  }

  public void SleepAt( int _index )
  {
    if( BaseObjectList.Count > _index )
    {
      // Sleeping keeps the entry and its index and only hides the cell.
      BaseObjectList[_index].transform.parent.gameObject.SetActive( false );
      UpdateScrollView();
    }
  }

  public void WakeupAt( int _index )
  {
    if( BaseObjectList.Count > _index )
    {
      BaseObjectList[_index].transform.parent.gameObject.SetActive( true );
      UpdateScrollView();
    }
  }

  public void SetID( int _index , int _id )
  {
    if( BaseObjectList.Count > _index )
    {
      BaseObjectList[_index].transform.parent.gameObject.GetComponent<ScrollUtility>().id = _id;
    }
  }

  public int GetID(int _index)
  {
    // Out-of-range indexes return -1.
    int ret = -1;
    if( BaseObjectList.Count > _index )
    {
      ret = BaseObjectList[_index].transform.parent.gameObject.GetComponent<ScrollUtility>().id;
    }

    return ret;
  }

  public bool IsSelected(int _index)
  {
    bool ret = false;
    if( BaseObjectList.Count > _index )
    {
      // True only for the cell that ScrollUtility last recorded as clicked.
      if( BaseObjectList[_index].transform.parent.gameObject == ScrollUtility.selected )
      {
        ret = true;
      }
    }

    return ret;
  }

  public void SetCustomSort( System.Comparison<UnityEngine.Transform> _compareFunc)
  {
    gridComponent.sorting = UIGrid.Sorting.Custom;
    gridComponent.onCustomSort = _compareFunc;
  }

  /// <summary>
  /// Comparison for SetCustomSort: the grid passes cell transforms, and their ScrollUtility ids are
  /// compared to give ascending order.
  /// </summary>
  public int SortID_Asc( UnityEngine.Transform a , UnityEngine.Transform b )
  {
    if( a.gameObject.GetComponent<ScrollUtility>().id > b.gameObject.GetComponent<ScrollUtility>().id )
    {
      return 1;
    }

    return -1;
  }

  /// <summary>
  /// The same comparison reversed, for descending ids.
  /// </summary>
  public int SortID_Desc( UnityEngine.Transform a , UnityEngine.Transform b )
  {
    if( a.gameObject.GetComponent<ScrollUtility>().id < b.gameObject.GetComponent<ScrollUtility>().id )
    {
      return 1;
    }
    
    return -1;
  }

  public void UpdateScrollView()
  {
    // repositionNow makes the grid lay out its cells on its next update, and ResetPosition returns
    // the view to its start.
    gridComponent.repositionNow = true;
    viewComponent.ResetPosition();
  }

  public void ManualScrollHorizontal(float _value)
  {
    // Moves the panel and shifts its clip offset the opposite way, so the clip window stays in
    // place while the content slides; x going from 0 to 50 gives clipOffset.x of -50.
    Vector3 pos = scrollView.transform.localPosition;
    scrollView.transform.localPosition = new Vector3( pos.x + _value , pos.y , pos.z);
    pos = scrollView.transform.localPosition;
    scrollView.GetComponent<UIPanel>().clipOffset = new UnityEngine.Vector2(-pos.x, pos.y);
  }

  public void ManualScrollVertical(float _value)
  {
    Vector3 pos = scrollView.transform.localPosition;
    scrollView.transform.localPosition = new Vector3( pos.x , pos.y + _value , pos.z);
    pos = scrollView.transform.localPosition;
    // The same for the y axis: y going from 0 to 30 gives clipOffset.y of -30.
    scrollView.GetComponent<UIPanel>().clipOffset = new UnityEngine.Vector2(pos.x, -pos.y);
  }

  public void SetActive(bool _flg)
  {
    // Disabling the UIScrollView stops dragging and hiding the bar removes it, but the content
    // stays shown.
    viewComponent.enabled = _flg;
    scrollBar.SetActive(_flg);
  }

  public void SetPosition(float _x , float _y)
  {
    bundle.transform.localPosition = new Vector3( _x , _y , bundle.transform.localPosition.z );
  }

  public void SetGridPosition(float _x , float _y)
  {
    scrollGrid.transform.localPosition = new Vector3( _x , _y , scrollGrid.transform.localPosition.z );
  }

  public void SetPanelSize(int _width , int _height)
  {
    spriteComponent.width = _width;
    spriteComponent.height = _height;
  }

  public void SetScrollBarSize(int _width , int _height)
  {
    scrollBar.GetComponent<UISprite>().SetDimensions( _width , _height );
  }

  public void SetScrollViewSize(int _width , int _height)
  {
    // The clip region is centred on the panel's origin with the given width and height.
    panelComponent.baseClipRegion = new Vector4(0 , 0 , _width, _height);
  }

  public void SetScrollCellSpace(float _width , float _height)
  {
    gridComponent.cellWidth = _width;
    gridComponent.cellHeight = _height;
    // Repositions at once so the new spacing applies to existing cells.
    gridComponent.Reposition();
  }

  public void SetScrollBarPosition(float _x , float _y)
  {
    scrollBar.transform.localPosition = new Vector3( _x , _y , scrollBar.transform.localPosition.z );
  }

  public void VaryScrollBarPosition(float _addX , float _addY)
  {
    // Offsets the bar from its current spot, unlike SetScrollBarPosition, which sets it
    // absolutely.
    scrollBar.transform.localPosition = new Vector3( scrollBar.transform.localPosition.x + _addX , scrollBar.transform.localPosition.y + _addY , scrollBar.transform.localPosition.z );
  }
}
