using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

namespace MisaZa.Tests
{
	// Runs the game through the launcher, stubs/psm, with an input script on standard input and
	// its own Documents folder, and gives back what it printed.
	public class Psm : IDisposable
	{
		public static readonly string Repo = FindRepo();

		/// <summary>
		/// A fresh folder per instance, so tests never share a save file; Dispose deletes it.
		/// </summary>
		public readonly string Documents = Path.Combine(Path.GetTempPath(), "misaza-" + Guid.NewGuid().ToString("N"));
		public string Output { get; private set; }
		public int ExitCode { get; private set; }

		Process _process;
		readonly StringBuilder _output = new StringBuilder();

		/// <summary>
		/// Walks up from the test binaries to the folder holding MisaZa.sln; with none, the root
		/// gives null and Path.Combine throws.
		/// </summary>
		static string FindRepo()
		{
			string dir = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "MisaZa.sln")))
				dir = Path.GetDirectoryName(dir);
			return dir;
		}

		public string SaveFile { get { return Path.Combine(Documents, "save.bin"); } }

		// Starts the game and feeds it the script's lines; more may follow with Send.
		public Psm Start(string script)
		{
			Directory.CreateDirectory(Documents);
			var info = new ProcessStartInfo(Path.Combine(Repo, "stubs", "psm"))
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				UseShellExecute = false,
			};
			info.Environment["PSM_DOCUMENTS"] = Documents;
			info.Environment.Remove("PSM_INPUT");
			_process = Process.Start(info);
			// Handlers run on other threads, hence the lock; null Data marks the end of the
			// stream.
			_process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (_output) _output.AppendLine(e.Data); };
			_process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (_output) _output.AppendLine(e.Data); };
			_process.BeginOutputReadLine();
			_process.BeginErrorReadLine();
			return Send(script);
		}

		public Psm Send(string script)
		{
			// Each ';' becomes a newline and one more ends the last command: "a;b" is sent as
			// "a\nb\n".
			_process.StandardInput.Write(script.Replace(";", "\n") + "\n");
			_process.StandardInput.Flush();
			return this;
		}

		// Waits until the game has printed the text.
		public Psm WaitFor(string text)
		{
			var watch = Stopwatch.StartNew();
			while (!Printed().Contains(text))
			{
				Assert.True(watch.Elapsed.TotalSeconds < 60, "the game never printed " + text + ":\n" + Printed());
				System.Threading.Thread.Sleep(20);
			}
			return this;
		}

		string Printed()
		{
			lock (_output) return _output.ToString();
		}

		// Ends the input and waits for the game to end.
		public Psm Finish()
		{
			_process.StandardInput.Close();
			Assert.True(_process.WaitForExit(120000), "the game did not end");
			// Only the overload without a timeout waits for the redirected output to drain, so
			// Output is complete.
			_process.WaitForExit();
			ExitCode = _process.ExitCode;
			Output = Printed();
			return this;
		}

		// The text screens printed, in order.
		public string[] Screens
		{
			get
			{
				var screens = new System.Collections.Generic.List<string>();
				int at = 0;
				// A screen runs from its start marker up to, not including, the next "=== end
				// ===".
				while ((at = Output.IndexOf("=== screen frame", at)) >= 0)
				{
					int end = Output.IndexOf("=== end ===", at);
					screens.Add(Output.Substring(at, end - at));
					at = end;
				}
				return screens.ToArray();
			}
		}

		public void Dispose()
		{
			if (Directory.Exists(Documents))
				Directory.Delete(Documents, true);
		}
	}
}
