/*
 * Fades a black overlay in and out around a screen change over 0.5 seconds. The caller runs
 * UpdateTransition each frame, calls ChangeScreen when changeScreen comes back true at the
 * midpoint, and stops once the method returns true. Draw sets the overlay's alpha from mFadeTime
 * and keeps it over the camera view. The constructor attaches the node to Game.UI and registers
 * Draw at once.
 */
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace MisaZa
{
  public class ScreenTransition : Sce.PlayStation.HighLevel.GameEngine2D.Node
  {
    public const float SCREEN_TRANSITION_TIME = 0.5f;
    public float mFadeTime;
    bool mFadeUp;

    public ScreenBase mNextScreen;

    public SpriteTile FadeBlackSprite { get; set; }

    public ScreenTransition()
    {
      mNextScreen = null;

      // SetupSprites and UI
      FadeBlackSprite = Support.Menu_TextureLibrary.SpriteFromFile("/Application/assets/black.png");
      FadeBlackSprite.Scale = Constants.SCENE_VIEWPORT;
      FadeBlackSprite.Position = new Vector2(0, 0);
      FadeBlackSprite.Color = new Vector4(1, 1, 1, 0);

      mFadeTime = 0f;
      mFadeUp = true;
      this.AddChild(FadeBlackSprite);
      Game.UI.AddChild(this);

      AdHocDraw += Draw;
    }

    public bool UpdateTransition(float dt, out bool changeScreen)
    {
      changeScreen = false;

      // With no screen showing, the swap happens at once and the transition ends without fading.
      if (Game.UI.mCurrentScreen == null)
      {
        changeScreen = true;
        return true;
      }

      mFadeTime += dt;
      if (mFadeUp)
      {
        // The midpoint, 0.25 seconds in, switches to fading out and asks for the screen swap once.
        if (mFadeTime >= SCREEN_TRANSITION_TIME / 2)
        {
          mFadeUp = false;
          changeScreen = true;
        }
      }
      else
      {
        // After the full 0.5 seconds the overlay is reset to transparent and detached, and Draw is
        // unregistered.
        if (mFadeTime >= SCREEN_TRANSITION_TIME)
        {
          //remove child so that it doesn't flicker on screen
          RemoveChild(FadeBlackSprite, true);
          Game.UI.RemoveChild(this, true);
          FadeBlackSprite.Color = new Vector4(1, 1, 1, 0);
          AdHocDraw -= Draw;
          return true;
        }
      }

      return false;
    }

    public void Draw()
    {
      float lerp = 0.0f;
      if (mFadeUp == true)
      {
        // At 0.125 s the alpha is 0.5 rising; in the fade-out, 0.375 s gives 1 - 0.125 / 0.25 =
        // 0.5 falling.
        lerp = FMath.Clamp(mFadeTime / (SCREEN_TRANSITION_TIME / 2), 0f, 1f);
      }
      else
      {
        lerp = 1.0f - FMath.Clamp((mFadeTime - (SCREEN_TRANSITION_TIME / 2)) / (SCREEN_TRANSITION_TIME / 2), 0f, 1f);
      }

      FadeBlackSprite.Color = new Vector4(1, 1, 1, lerp);

      // make sure we start at the camera's origin
      Camera2D camera = (Camera2D)Director.Instance.CurrentScene.Camera;
      // Placed at the camera's lower-left corner so the overlay covers the view wherever the
      // camera is.
      FadeBlackSprite.Position = new Vector2(camera.Center.X - (Constants.SCENE_VIEWPORT.X * 0.5f),
                                             camera.Center.Y - (Constants.SCENE_VIEWPORT.Y * 0.5f));
    }

    public void ChangeScreen()
    {
      Game.UI.ChangeScreen(mNextScreen);
      ReaddScreen();
    }

    public void ReaddScreen()
    {
      // Re-adding moves this node after the screen ChangeScreen just attached to Game.UI, so the
      // overlay is drawn over it.
      Game.UI.RemoveChild(this, false);
      Game.UI.AddChild(this);
    }
  }
}
