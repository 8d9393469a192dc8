/*
 * An empty class whose only member is a constructor that does nothing.
 */
using UnityEngine;
using Sollanex;

public class ScrollViewManager
{
  public ScrollViewManager()
  {
  }
}
