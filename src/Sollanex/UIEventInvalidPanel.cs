/*
 * Wraps UIEventInvalidObj in its own UIPanel so a blocker can be stacked by panel depth. Start
 * adds the panel and a child named blockObj carrying the blocker. Each call then sets the panel
 * depth while keeping the child's widget depth at 0. Both properties are null until Start has run,
 * so no member may be used before that.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
  [System.Serializable]
  public class UIEventInvalidPanel : MonoBehaviourPjBase
  {
    public UIPanel uiPanel { get; private set; }
    public UIEventInvalidObj blockObj { get; private set; }

    public void Start()
    {
      uiPanel = gameObject.AddComponent<UIPanel>();
      GameObject goObj = NGUITools.AddChild( gameObject );
      goObj.name = "blockObj";
      blockObj = goObj.AddComponent<UIEventInvalidObj>();
    }

    public void EventEnable( int _depth )
    {
      uiPanel.depth = _depth;
      blockObj.EventEnable( 0 );
    }

    public void EventEnable( int _depth, float _startAlpha, float _endAlpha, int _frame )
    {
      uiPanel.depth = _depth;
      blockObj.EventEnable( 0, _startAlpha, _endAlpha, _frame );
    }

    public void EventBlock( int _depth )
    {
      uiPanel.depth = _depth;
      blockObj.EventBlock( 0);
    }

    public void EventBlock( int _depth, float _startAlpha, float _endAlpha )
    {
      // The default fade length is 15 steps.
      EventBlock( _depth, _startAlpha, _endAlpha, 15 );
    }

    public void EventBlock( int _depth, float _startAlpha, float _endAlpha, int _frame )
    {
      uiPanel.depth = _depth;
      blockObj.EventBlock( 0, _startAlpha, _endAlpha, _frame );
    }

    public List<EventDelegate> onFadeFinished
    {
      get
      {
        return blockObj.onFadeFinished;
      }
    }
  }
}
