/*
 * Click handler on each scroll cell that stores the clicked cell in one shared static selection.
 */
using UnityEngine;

public class ScrollUtility : MonoBehaviour
{
  public int id;

  public static GameObject selected{get; private set;}

  public void OnClick()
  {
    selected = gameObject;
  }

  public static void InitSelect()
  {
    selected = null;
  }

}
