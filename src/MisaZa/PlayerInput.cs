/*
 * A static helper for gamepad 0 and touch input. Update caches the pad's data, which the analog
 * axis reads use. The axis methods let the digital direction buttons take priority over the stick,
 * which goes through a deadzone filter. Each button method reports a press only on the frame its
 * bit is set in CurrentButtonsDown and clear in PreviousButtonsDown, so both properties must be
 * advanced once per frame.
 */
using System;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.GameEngine2D.Base.Input;

namespace MisaZa
{
	public class PlayerInput
	{
		public static GamePadButtons PreviousButtonsDown { get; set; }
		public static GamePadButtons CurrentButtonsDown { get; set; }
		
		private static GamePadData data;
		
		
		public static bool AnyButton()
		{
			// Triangle and the L shoulder are not counted here.
			return SquareButton() || CrossButton() || CircleButton() || StartButton() || TouchBegin();
		}
		
		public static void Start()
		{

		}
		
		public static void Update()
		{
			data = GamePad.GetData(0);
		}
		
		private static float FilterAnalogValue(float value, float deadzone)
		{
			// A value of exactly 0 takes sign -1, but then falls under the deadzone and returns 0.
			float sign = (value > 0.0F) ? 1.0F : -1.0F;
			
			// Positive and negative deadzone
			value *= sign;
			
			// Scale input between [0, 1] and scale
			//   so that deadzone must be crossed before input is registered
			if (value < deadzone)
			{
				return 0.0F;
			}
			else
			{
				// Rescales so output starts at 0 past the deadzone and reaches 1 at full tilt,
				// e.g. -0.5 with deadzone 0.08 gives -(0.42 / 0.92) ≈ -0.457.
				return sign * (value - deadzone) / (1.0F - deadzone);
			}
		}
		
		
		public static float LeftRightAxis()
		{
			// Left is checked first, so it wins when both Left and Right are held.
			if (Input2.GamePad0.Left.Down)
			{
				return -1.0f;
			}
			if (Input2.GamePad0.Right.Down)
			{
				return 1.0f;
			}
			
			return FilterAnalogValue(data.AnalogLeftX, 0.08f);
		}
		
		public static float UpDownAxis()
		{
			if (Input2.GamePad0.Up.Down)
			{
				return 1.0f;
			}
			if (Input2.GamePad0.Down.Down)
			{
				return -1.0f;
			}
			
			return FilterAnalogValue(data.AnalogLeftY, 0.08f);
		}
	
		
		public static bool GetTouchPosition(ref Vector2 pos)
		{	
			if(Input2.Touch00.Down)
			{
				// Converts the touch position from normalized screen coordinates to world
				// coordinates through the scene camera; pos is left unchanged when nothing is
				// touching.
				pos = Game.Instance.Scene.Camera.NormalizedToWorld(Input2.Touch00.Pos);
				return true;
			}
			else
			{
				return false;
			}
		}
		
		public static bool TouchBegin()
		{
			// True only on the first frame that has touches after a frame that had none.
			if(Global.TouchList.Count > 0 && Global.PreviousTouchList.Count <= 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		public static bool StartButton()
		{
			if ((CurrentButtonsDown & GamePadButtons.Start) != 0 && (PreviousButtonsDown & GamePadButtons.Start) == 0)
			{
				return true;
			}
			return false;
		}
		
		public static bool CrossButton()
		{
			if ((CurrentButtonsDown & GamePadButtons.Cross) != 0 && (PreviousButtonsDown & GamePadButtons.Cross) == 0)
			{
				return true;
			}
			return false;
		}
		
		public static bool SquareButton()
		{
			if ((CurrentButtonsDown & GamePadButtons.Square) != 0 && (PreviousButtonsDown & GamePadButtons.Square) == 0)
			{
				return true;
			}
			return false;
		}
		
		public static bool CircleButton()
		{
			if ((CurrentButtonsDown & GamePadButtons.Circle) != 0 && (PreviousButtonsDown & GamePadButtons.Circle) == 0)
			{
				return true;
			}
			return false;
		}
		
		public static bool TriangleButton()
		{
			if ((CurrentButtonsDown & GamePadButtons.Triangle) != 0 && (PreviousButtonsDown & GamePadButtons.Triangle) == 0)
			{
				return true;
			}
			return false;
		}
		
		public static bool LeftShoulderButton()
		{
			if ((CurrentButtonsDown & GamePadButtons.L) != 0 && (PreviousButtonsDown & GamePadButtons.L) == 0)
			{
				return true;
			}
			return false;
		}
	}
}
