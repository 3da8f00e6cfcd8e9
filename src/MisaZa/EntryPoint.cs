/*
 * Runs the game: Initialize sets up graphics, the scene director and the UI once, loads saved
 * progress into the level, builds the first level's scene and starts it, and Main then loops
 * forever over system events, Update and Render.
 */
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.UI;

namespace MisaZa
{
	public class EntryPoint
	{
		public static bool mPaused = false;

		private static GraphicsContext mGraphics;

		public static void Main(string[] args)
		{
			Initialize();

			while (true)
			{
				SystemEvents.CheckEvents();
				Update();
				Render();
			}
		}

		public static void Initialize()
		{
			mGraphics = new GraphicsContext();
			Director.Initialize(mGraphics);
			UISystem.Initialize(mGraphics);

			SaveManager.Instance.Load(ref ProgressionManager.Instance.mLevel);

			// The first level is built behind the title screen
			TilemapManager.Instance.LoadTilemap();
			Game.Instance = new Game();
			Director.Instance.RunWithScene(Game.Instance.Scene);
		}

		public static void Update()
		{
			// The old button and touch states are kept before the new ones are read, so both
			// frames stay available side by side.
			PlayerInput.PreviousButtonsDown = PlayerInput.CurrentButtonsDown;
			PlayerInput.CurrentButtonsDown = GamePad.GetData(0).Buttons;
			Global.PreviousTouchList = Global.TouchList;
			Global.TouchList = Touch.GetData(0);
			PlayerInput.Update();

			// While paused, the director and game logic freeze, but UI and sound still update, so
			// menus keep answering touches.
			if (!mPaused)
			{
				Director.Instance.Update();
				Game.Instance.FrameUpdate();
			}

			UISystem.Update(Global.TouchList);
			Support.SoundSystem.Update();
		}

		public static void Render()
		{
			mGraphics.Clear();
			Director.Instance.Render();
			UISystem.Render();
			mGraphics.SwapBuffers();
			Director.Instance.PostSwap();
		}
	}
}
