/*
 * Tests both pad readers. ILXPAD_Vita reads its steps from the input-script file named in
 * PSM_INPUT, with SystemEvents.CheckEvents called before each update. ILXPAD_Net is tried first
 * with no server, then against a padserver process started with fixed sticks and buttons.
 */
using System;
using System.Diagnostics;
using System.IO;
using Sce.PlayStation.Core.Environment;
using Xunit;

namespace MisaZa.Tests
{
	public class PadTests
	{
		[Fact]
		public void VitaReaderDecodesTheInputScriptsButtonsAndSticks()
		{
			string script = Path.GetTempFileName();
			File.WriteAllText(script, "stick 0.5 -0.25 1\nhold Cross+L 1\nhold Cross+L 1\n");
			Environment.SetEnvironmentVariable("PSM_INPUT", script);
			var pad = new ILXPAD_Vita();

			SystemEvents.CheckEvents();
			// PSM_INPUT is process-wide, so it is cleared at once, yet the asserts below still
			// expect the script's later steps.
			Environment.SetEnvironmentVariable("PSM_INPUT", null);
			pad.update();
			Assert.Equal(0.5f, pad.LStick.X);
			Assert.Equal(-0.25f, pad.LStick.Y);
			Assert.False(pad.Cur.CROSS);

			SystemEvents.CheckEvents();
			pad.update();
			// On its first step the Cross+L hold reads as CROSS, L1 and ENTER, counts as new and
			// does not yet repeat.
			Assert.True(pad.Cur.CROSS && pad.New.CROSS && pad.Cur.L1 && pad.Cur.ENTER);
			Assert.False(pad.Cur.CIRCLE || pad.Cur.R1 || pad.Repeat.CROSS);

			SystemEvents.CheckEvents();
			pad.update();
			Assert.True(pad.Cur.CROSS && pad.Repeat.CROSS);
			Assert.False(pad.New.CROSS);
			File.Delete(script);
		}

		[Fact]
		public void NetReaderReadsThePadServerAndStaysIdleWithoutOne()
		{
			var idle = new ILXPAD_Net();
			idle.start();
			idle.update();
			idle.stop();
			Assert.False(idle.Cur.CROSS);

			var info = new ProcessStartInfo(Path.Combine(Psm.Repo, "stubs", "padserver"), "--lx 0.5 --ly -1 --ry 0.25 --buttons CROSS+START+DOWN")
			{
				RedirectStandardOutput = true,
				UseShellExecute = false,
			};
			using (Process server = Process.Start(info))
			{
				try
				{
					// The reader connects only after the server has printed that it is listening.
					Assert.Equal("listening", server.StandardOutput.ReadLine());
					var pad = new ILXPAD_Net();
					pad.start();
					pad.update();
					Assert.Equal(0.5f, pad.LStick.X);
					Assert.Equal(-1f, pad.LStick.Y);
					Assert.Equal(0.25f, pad.RStick.Y);
					Assert.True(pad.Cur.CROSS && pad.Cur.START && pad.Cur.DOWN && pad.New.CROSS && pad.Cur.ENTER);
					Assert.False(pad.Cur.CIRCLE || pad.Cur.UP);
					// A second update with the same buttons held turns them from new to repeating.
					pad.update();
					Assert.True(pad.Repeat.START);
					Assert.False(pad.New.START);
					pad.stop();
				}
				finally
				{
					// The kill is in a finally block so that a failing assert does not leave the
					// server running.
					server.Kill();
				}
			}
		}
	}
}
