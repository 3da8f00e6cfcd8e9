// Stand-in for the PSM host's GameEngine2D input helper: follows GamePad.GetData(0) and Touch.GetData(0).
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;

namespace Sce.PlayStation.HighLevel.GameEngine2D.Base.Input
{
	public struct ButtonState
	{
		public bool Down;
	}

	public class PadState
	{
		ButtonState Button(GamePadButtons b)
		{
			return new ButtonState { Down = (GamePad.GetData(0).Buttons & b) != 0 };
		}

		public ButtonState Left { get { return Button(GamePadButtons.Left); } }
		public ButtonState Up { get { return Button(GamePadButtons.Up); } }
		public ButtonState Right { get { return Button(GamePadButtons.Right); } }
		public ButtonState Down { get { return Button(GamePadButtons.Down); } }
	}

	public class TouchState
	{
		public bool Down { get { return Touch.GetData(0).Count > 0; } }

		// Normalised -1..1 across the screen, y up.
		public Vector2 Pos
		{
			get
			{
				var touches = Touch.GetData(0);
				return touches.Count == 0 ? Vector2.Zero : new Vector2(touches[0].X * 2, -touches[0].Y * 2);
			}
		}
	}

	public static class Input2
	{
		public static readonly PadState GamePad0 = new PadState();
		public static readonly TouchState Touch00 = new TouchState();
	}
}
