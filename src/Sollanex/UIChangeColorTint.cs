/*
 * Recolors every NGUI UISprite and UILabel under a root object with one tint, and can restore
 * their original colors. UpdateUIWidgetDictionary records each widget with its color at the time
 * it is found, and Start runs it once. The setters only raise a dirty flag when a value actually
 * changes. Update acts only on that flag: turning the tint on restores the recorded colors,
 * rebuilds the record and paints the tint, while turning it off restores the recorded colors.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
  [System.Serializable]
  public class UIChangeColorTint : MonoBehaviourPjBase
  {
    [SerializeField]
    private GameObject goRoot_ = null;

    [SerializeField]
    private bool isChange_ = false;

    [SerializeField]
    private bool isDirty_ = false;

    [SerializeField]
    private bool isChildren_ = true;

    [SerializeField]
    private Color colTint_ = Color.gray;

    /// <summary>
    /// Maps each found widget to the color it had when first recorded; restoring writes these
    /// values back.
    /// </summary>
    private Dictionary<UIWidget, Color> dicUIWidget_ = new Dictionary<UIWidget, Color>();


    private void Start()
    {
      UpdateUIWidgetDictionary();
    }


    public GameObject goRoot
    {
      set
      {
        // Only a real change marks the component dirty, so assigning the same value causes no work
        // in Update.
        isDirty_ |= ( goRoot_ != value );
        goRoot_ = value;
      }
    }

    public bool isChildren
    {
      set
      {
        isDirty_ |= ( isChildren_ != value );
        isChildren_ = value;
      }
    }

    public Color colTint
    {
      set
      {
        isDirty_ |= ( colTint_ != value );
        colTint_ = value;
      }
    }


    public bool isChange
    {
      get
      {
        return isChange_;
      }
      set
      {
        isDirty_ |= ( isChange_ != value );
        isChange_ = value;
      }
    }

    protected override void Update()
    {
      if( isDirty_ == false )
      {
        return;
      }

      // 色の切り替え処理
      if( isChange == true )
      {
        // Restoring before clearing matters: the rebuild below reads each widget's current color,
        // so a widget still tinted from the last pass would otherwise be recorded with the tint as
        // its original.
        ResetColorTint();
        dicUIWidget_.Clear();
        UpdateUIWidgetDictionary();
        SetColorTint( colTint_ );
      }
      else
      {
        ResetColorTint();
      }

      // ダーティフラグクリア
      isDirty_ = false;
    }

    // 色替え対象のUIWidget更新
    public void UpdateUIWidgetDictionary()
    {
      // A null root falls back to this component's own object.
      GameObject goSearch = ( null != goRoot_ ) ? goRoot_ : gameObject;

      // 配下の検出
      UISprite[] us = goSearch.GetComponents<UISprite>();
      foreach( UISprite uw in us )
      {
        // A widget that is already recorded keeps its first recorded color.
        if( dicUIWidget_.ContainsKey( uw ) == true )
        {
          continue;
        }

        dicUIWidget_[ uw ] = uw.color;
      }

      UILabel[] ul = goSearch.GetComponents<UILabel>();
      foreach( UILabel uw in ul )
      {
        if( dicUIWidget_.ContainsKey( uw ) == true )
        {
          continue;
        }

        dicUIWidget_[ uw ] = uw.color;
      }

      if( true == isChildren_ )
      {
        // GetComponentsInChildren also returns components on goSearch itself, which the
        // ContainsKey checks skip as already recorded; inactive children are not searched by
        // default.
        UISprite[] us2 = goSearch.GetComponentsInChildren<UISprite>();
        foreach( UISprite uw in us2 )
        {
          if( true == dicUIWidget_.ContainsKey( uw ) )
          {
            continue;
          }

          dicUIWidget_[ uw ] = uw.color;
        }

        UILabel[] ul2 = goSearch.GetComponentsInChildren<UILabel>();
        foreach( UILabel uw in ul2 )
        {
          if( dicUIWidget_.ContainsKey( uw ) == true )
          {
            continue;
          }

          dicUIWidget_[ uw ] = uw.color;
        }
      }
    }

    // 画像の色替え
    private void SetColorTint( Color _col )
    {
      foreach( KeyValuePair<UIWidget, Color> kvp in dicUIWidget_ )
      {
        kvp.Key.color = _col;
      }
    }

    // 画像の色戻し
    private void ResetColorTint()
    {
      foreach( KeyValuePair<UIWidget, Color> kvp in dicUIWidget_ )
      {
        kvp.Key.color = kvp.Value;
      }
    }
  }
}
