/*
 * A scene wrapper that starts loading the Menu level asynchronously when it is constructed and
 * hands its lifecycle to MenuSubSceneManager. On an end request it blocks input and closes the
 * menu once, and it reports finished after the manager's close callback sets isSceneEnd.
 */
using UnityEngine;

namespace Sollanex
{
  public class MenuScene : SceneBase
  {
    public MenuScene():base()
    {
      ApplicationLoadLevelAsync(SceneName.Menu,false);
    }

    public override void Destroy ()
    {
      MenuSubSceneManager.Destroy();
    }

    public override void Init ()
    {
      MenuSubSceneManager.Create();
    }
    public override bool Update ()
    {
      if(isReqEnd_)
      {
        MenuSubSceneManager.eInvalidPanel.EventBlock(UIDepth.PANEL.UI+1);
        MenuSubSceneManager.Close();
        isReqEnd_ = false;
      }

      if(MenuSubSceneManager.isSceneEnd)
      {
        isEnd_ = true;
      }
      MenuSubSceneManager.Update();
      return isEnd;
    }

  }
}
