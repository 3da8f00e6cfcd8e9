/*
 * Drives the menu UI scenes: Enter shows the splash scene the first time and the level select
 * after any Exit, and Update passes the frame time on to the splash or title scene while one of
 * them is current.
 */
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using CAUI;
namespace MisaZa
{
  public class ScreenMenu : ScreenBase
  {
    public bool StartFromLevelSelect
    {
      get;
      set;
    }

    public ScreenMenu()
    {
      // Registers Update with the MenuFirst scheduling order.
      ScheduleUpdate(ScheduleOrder.MenuFirst);
    }

    public override void Enter()
    {
      if (StartFromLevelSelect) {
        UISystem.SetScene(new CAUI.LevelsUIS());
      } else {
        UISystem.SetScene(new CAUI.SplashUIS());
      }
      base.Enter();
    }

    public override void Exit()
    {
      // From now on Enter opens the level select instead of the splash.
      StartFromLevelSelect = true;
      base.Exit();
    }

    public override void Update(float dt)
    {
      Sce.PlayStation.HighLevel.UI.Scene currentScene = UISystem.CurrentScene;
      if (currentScene is CAUI.SplashUIS)
      {
        (currentScene as CAUI.SplashUIS).Update(dt);
      }
      if (currentScene is CAUI.TitleUIS)
      {
        (currentScene as CAUI.TitleUIS).Update(dt);
      }
      base.Update(dt);
    }
  }
}
