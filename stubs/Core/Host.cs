// Stand-in for the PSM host: reads the input script (PSM_INPUT, else standard input) frame by frame
// and prints the text screen. See the README.
using System;
using System.Collections.Generic;
using System.IO;
using Sce.PlayStation.Core.Input;

namespace Sce.PlayStation.Core
{
	internal static class PsmHost
	{
		public class FrameInput
		{
			public GamePadData Pad;
			public List<TouchData> Touches = new List<TouchData>();
		}

		public const float ScreenWidth = 960, ScreenHeight = 544;

		public static FrameInput Frame = new FrameInput();
		public static int FrameNumber;

		static TextReader _script;
		// Each entry is one frame's input and how many frames it lasts.
		static readonly Queue<KeyValuePair<FrameInput, int>> _pending = new Queue<KeyValuePair<FrameInput, int>>();
		static int _frames;

		// Called once a frame (SystemEvents.CheckEvents): takes the next frame's input from the script.
		public static void NextFrame()
		{
			if (_script == null)
			{
				string path = System.Environment.GetEnvironmentVariable("PSM_INPUT");
				_script = string.IsNullOrEmpty(path) ? Console.In : new StreamReader(path);
			}
			while (_frames == 0)
			{
				if (_pending.Count > 0)
				{
					var next = _pending.Dequeue();
					Frame = next.Key;
					_frames = next.Value;
					continue;
				}
				string line = _script.ReadLine();
				if (line == null)
					Quit(0);
				int hash = line.IndexOf('#');
				string[] words = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length > 0)
					Run(words, line);
			}
			_frames--;
			FrameNumber++;
		}

		static void Run(string[] w, string line)
		{
			try
			{
				switch (w[0])
				{
				case "wait" when w.Length == 2:
					Add(Int(w[1]), null);
					return;
				case "hold" when w.Length == 3:
					Add(Int(w[2]), f => f.Pad.Buttons = Buttons(w[1]));
					return;
				case "press" when w.Length == 2:
					Add(1, f => f.Pad.Buttons = Buttons(w[1]));
					Add(1, null);
					return;
				case "stick" when w.Length == 4:
					Add(Int(w[3]), f => { f.Pad.AnalogLeftX = Float(w[1]); f.Pad.AnalogLeftY = Float(w[2]); });
					return;
				case "touch" when w.Length == 3:
					Add(1, f => f.Touches.Add(Finger(TouchStatus.Down, Float(w[1]), Float(w[2]))));
					Add(1, null);
					return;
				case "drag" when w.Length == 6:
					float x1 = Float(w[1]), y1 = Float(w[2]), x2 = Float(w[3]), y2 = Float(w[4]);
					int n = Int(w[5]);
					Add(1, f => f.Touches.Add(Finger(TouchStatus.Down, x1, y1)));
					for (int i = 1; i <= n; i++)
					{
						float t = i / (float)n;
						Add(1, f => f.Touches.Add(Finger(TouchStatus.Move, x1 + (x2 - x1) * t, y1 + (y2 - y1) * t)));
					}
					Add(1, null);
					return;
				case "screen" when w.Length == 1:
					PrintScreen(Console.Out);
					return;
				case "quit" when w.Length == 1:
					Quit(0);
					return;
				}
			}
			catch (FormatException)
			{
			}
			Console.Error.WriteLine("input script: cannot read '{0}'", line.Trim());
			Quit(2);
		}

		static void Add(int frames, Action<FrameInput> fill)
		{
			var frame = new FrameInput();
			if (fill != null)
				fill(frame);
			if (frames > 0)
				_pending.Enqueue(new KeyValuePair<FrameInput, int>(frame, frames));
		}

		static int Int(string s) { return int.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }
		static float Float(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

		static GamePadButtons Buttons(string names)
		{
			GamePadButtons buttons = 0;
			foreach (string name in names.Split('+'))
			{
				GamePadButtons b;
				if (!Enum.TryParse(name, true, out b) || int.TryParse(name, out _))
					throw new FormatException();
				buttons |= b;
			}
			return buttons;
		}

		static TouchData Finger(TouchStatus status, float x, float y)
		{
			return new TouchData { ID = 0, Status = status, X = x / ScreenWidth - 0.5f, Y = y / ScreenHeight - 0.5f };
		}

		public static void PrintScreen(TextWriter w)
		{
			w.WriteLine("=== screen frame {0} ===", FrameNumber);
			Sce.PlayStation.HighLevel.UI.UISystem.WriteScreen(w);
			Sce.PlayStation.HighLevel.GameEngine2D.Director.WriteScreen(w);
			w.WriteLine("=== end ===");
			w.Flush();
		}

		static void Quit(int code)
		{
			Console.Out.Flush();
			System.Environment.Exit(code);
		}
	}
}
