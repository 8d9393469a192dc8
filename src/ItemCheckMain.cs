/*
 * Singleton scene controller that adds resource, message, card, item and enemy manager components,
 * then builds three ScrollViews: a horizontal display strip and side-by-side vertical card and
 * item lists. A coroutine waits until every manager reports complete before Init fills each list
 * with one labelled button per entry. Each frame, Update checks whether a list button is the
 * clicked one. If so, it builds a CardBundle for that entry, adds it to the strip, moves the
 * strip's bar to its end and clears the selection.
 */
using UnityEngine;
using System.Collections;
using Sollanex;

public class ItemCheckMain : SolviVik.SingletonMonoBehaviour<ItemCheckMain>
{
  ScrollView myScroll;
  ScrollView cardScroll;
  ScrollView itemScroll;

  public override void OnInitialize()
  {
    base.gameObject.AddComponent<SolviVik.ResourceManager>();

    base.gameObject.AddComponent<SolviVik.MsgManager>();
    base.gameObject.AddComponent<Sollanex.CardDataManager>();
    base.gameObject.AddComponent<Sollanex.ItemDataManager>();
    base.gameObject.AddComponent<Sollanex.EnemyManager>();

    myScroll = new ScrollView( UIGrid.Arrangement.Horizontal , UIScrollView.Movement.Horizontal );
    myScroll.SetPosition( 0 , -50 );
    myScroll.SetPanelSize( 800 , 450 );
    myScroll.SetScrollCellSpace(300 , 0);
    myScroll.SetScrollViewSize( 800 , 400 );
    myScroll.SetScrollBarSize( 790 , 40 );
    // Shifts the bar down from where the prefab places it, rather than setting an absolute
    // position.
    myScroll.VaryScrollBarPosition( 0 , - 180 );

    cardScroll = new ScrollView( UIGrid.Arrangement.Vertical, UIScrollView.Movement.Vertical );
    cardScroll.SetPosition( - 200 , 400 );
    cardScroll.SetPanelSize( 400 , 450 );
    cardScroll.SetScrollViewSize( 350 , 400 );
    cardScroll.SetScrollCellSpace(0 , 110);
    cardScroll.SetScrollBarSize( 40 , 390 );
    cardScroll.VaryScrollBarPosition( 180 , 0 );

    itemScroll = new ScrollView( UIGrid.Arrangement.Vertical, UIScrollView.Movement.Vertical );
    itemScroll.SetPosition( 200 , 400 );
    itemScroll.SetPanelSize( 400 , 450 );
    itemScroll.SetScrollViewSize( 350 , 400 );
    itemScroll.SetScrollCellSpace(0 , 110);
    itemScroll.SetScrollBarSize( 40 , 390 );
    itemScroll.VaryScrollBarPosition( 180 , 0 );

    StartCoroutine( InitCoroutine() );
  }

  private IEnumerator InitCoroutine()
  {
    while( !SolviVik.MsgManager.IsComplete() )
    {
      // Each yield waits one frame; the managers are polled in this order, and Init runs only
      // after all four are complete, since it reads their lists.
      yield return 0;
    }

    while( !Sollanex.CardDataManager.IsComplete() )
    {
      yield return 0;
    }
    
    while( !Sollanex.ItemDataManager.IsComplete() )
    {
      yield return 0;
    }
    
    while( !Sollanex.EnemyManager.IsComplete() )
    {
      yield return 0;
    }


    Init();
  }

  private void Init()
  {
    int i = 0;
    foreach( CardParamData prm in CardDataManager.GetCardParamList() )
    {
      CardWork work = new CardWork();
      work.SetByCardID( prm.cardID,-1,1,0 );
      
      GameObject g = (GameObject)Instantiate(Resources.Load<GameObject>("Prefab/SampleSV/OrangeButton"));
      g.GetComponent<UILabel>().text = work.card.cardName;
      g.GetComponent<UILabel>().depth = 1;
      
      // The running index i becomes the cell's id, and list position i matches it because entries
      // are appended in order.
      cardScroll.Add( i , g , ScrollView.OBJ_TYPE.BUTTON );
      // BaseObjectList holds the clone that Add made, because g itself was destroyed inside Add.
      cardScroll.BaseObjectList[i].transform.localPosition = new Vector3(0,0,-3);
      i++;
    }

    cardScroll.UpdateScrollView();

    i = 0;
    foreach( ItemParamData prm in ItemDataManager.ItemParamValues() )
    {
      ItemWork work = new ItemWork();
      work.Set( prm.itemID );
      
      GameObject g = (GameObject)Instantiate(Resources.Load<GameObject>("Prefab/SampleSV/OrangeButton"));
      g.GetComponent<UILabel>().text = work.item.itemName;
      g.GetComponent<UILabel>().depth = 1;
      
      itemScroll.Add( i ,g , ScrollView.OBJ_TYPE.BUTTON );
      itemScroll.BaseObjectList[i].transform.localPosition = new Vector3(0,0,-3);
      i++;
    }
    
    itemScroll.UpdateScrollView();
  }

  // Update is called once per frame
  void Update ()
  {
    // Before Init has run the lists are empty, so these loops do nothing.
    for( int i = 0 ; i < cardScroll.BaseObjectList.Count ; i ++ )
    {
      if( cardScroll.IsSelected( i ) )
      {
        int j = 0;

        // Walks the parameter list to its i-th entry, relying on it enumerating in the same order
        // as in Init.
        foreach( CardParamData prm in CardDataManager.GetCardParamList() )
        {
          if( j == i )
          {
            CardWork work = new CardWork();
            work.SetByCardID( prm.cardID,-1,1,0 );
            
            GameObject g = (GameObject)Instantiate(Resources.Load<GameObject>("Prefab/SampleCardSprite/CardBundle"));
            g.GetComponent<CardSprite>().CreateBundle( work );
            
            myScroll.Add( j , g , ScrollView.OBJ_TYPE.NGUI_SPRITE );
            // The new entry is last in the list, hence Count - 1.
            myScroll.BaseObjectList[myScroll.BaseObjectList.Count - 1].transform.localPosition = new Vector3(0,0,-3);

            break;
          }

          j ++ ;
        }
        myScroll.UpdateScrollView();
        // Moves the strip's scroll bar to its end after UpdateScrollView has reset the position.
        myScroll.barComponent.value = 1;

        // Clearing the shared selection stops the same click from adding another bundle next frame
        // and ends any further match in these loops.
        ScrollUtility.InitSelect();
      }
    }

    for( int i = 0 ; i < itemScroll.BaseObjectList.Count ; i ++ )
    {
      if( itemScroll.IsSelected( i ) )
      {
        int j = 0;

        foreach( ItemParamData prm in ItemDataManager.ItemParamValues() )
        {
          if( j == i )
          {
            ItemWork work = new ItemWork();
            work.Set( prm.itemID );
            
            GameObject g = (GameObject)Instantiate(Resources.Load<GameObject>("Prefab/SampleCardSprite/CardBundle"));
            g.GetComponent<CardSprite>().CreateBundle( work );
            
            // The item path passes i as the id where the card path passes j; the two are equal at
            // this point.
            myScroll.Add( i ,g , ScrollView.OBJ_TYPE.NGUI_SPRITE );
            myScroll.BaseObjectList[myScroll.BaseObjectList.Count - 1].transform.localPosition = new Vector3(0,0,-3);

            break;
          }

          j ++ ;
        }
        myScroll.UpdateScrollView();
        myScroll.barComponent.value = 1;

        ScrollUtility.InitSelect();
      }
    }
  }
}
