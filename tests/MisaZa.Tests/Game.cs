using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MisaZa.Tests
{
	// Input-script steps and text-screen readings shared by the tests.
	public static class Game
	{
		// From the splash and the title to the main menu.
		public const string Menu = "wait 130;press Cross;wait 5";
		// New Game with no progress, straight to the level select.
		public const string NewGame = Menu + ";touch 202 149;wait 5";
		// Level 1 from the level select, through its intro, into play.
		public const string PlayLevel1 = NewGame + ";touch 130 160;wait 40;press Cross;wait 40";

		// Where the player stands, its tile and colour, from a text screen.
		public static (float X, float Y, string Color) Player(string screen)
		{
			Match m = Regex.Match(screen, @"sprite Player\.png at \(([-\d.]+),([-\d.]+)\) tile \d+ color \(([^)]*)\)");
			Assert.True(m.Success, "no player on:\n" + screen);
			return (float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), m.Groups[3].Value);
		}

		// A save file: the first levels completed in the given time and body count, the next one unlocked.
		public static void WriteSave(string path, int completed, float time = 65, int bodyCount = 1, int levels = 64)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (var w = new BinaryWriter(File.Create(path)))
			{
				for (int i = 0; i < levels; i++)
				{
					// Levels are unlocked up to and including index completed. With completed 2,
					// levels 0 and 1 carry the time and body count, level 2 is open, and the rest
					// stay locked with -1 and 0.
					w.Write(i <= completed);
					w.Write(i < completed ? time : -1f);
					w.Write(i < completed ? bodyCount : 0);
				}
			}
		}

		// One level's record in a save file: unlocked, best time, body count.
		public static (bool Unlocked, float BestTime, int BodyCount) Saved(string path, int level)
		{
			using (var r = new BinaryReader(File.OpenRead(path)))
			{
				// Each record is a bool, a float and an int, 1 + 4 + 4 = 9 bytes, so level 3
				// starts at byte 27.
				r.BaseStream.Position = level * 9;
				return (r.ReadBoolean(), r.ReadSingle(), r.ReadInt32());
			}
		}
	}
}
