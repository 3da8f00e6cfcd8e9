// Stand-in for the PSM host (Sce.PlayStation.Core.Input): the pad and the touch screen, fed by the input script.
using System;
using System.Collections.Generic;

namespace Sce.PlayStation.Core.Input
{
	[Flags]
	public enum GamePadButtons : uint
	{
		Left = 1, Up = 2, Right = 4, Down = 8, Square = 16, Triangle = 32, Circle = 64, Cross = 128,
		Start = 256, Select = 512, L = 1024, R = 2048
	}

	public struct GamePadData
	{
		public GamePadButtons Buttons;
		public float AnalogLeftX, AnalogLeftY, AnalogRightX, AnalogRightY;
	}

	public static class GamePad
	{
		public static GamePadData GetData(int deviceIndex)
		{
			return PsmHost.Frame.Pad;
		}
	}

	public enum TouchStatus { None, Down, Up, Move, Canceled }

	public struct TouchData
	{
		public int ID;
		public TouchStatus Status;
		// Normalised as on the device: -0.5 to 0.5 across the screen, top left negative.
		public float X, Y;
	}

	public static class Touch
	{
		public static List<TouchData> GetData(int deviceIndex)
		{
			return new List<TouchData>(PsmHost.Frame.Touches);
		}
	}
}
