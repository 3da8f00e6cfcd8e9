// Stand-in for the PSM host (Sce.PlayStation.Core.Audio): players keep their settings and make no sound.
using System;

namespace Sce.PlayStation.Core.Audio
{
	public enum BgmStatus { Stopped, Playing }
	public enum SoundStatus { Stopped, Playing }

	public class Bgm : IDisposable
	{
		/// <summary>
		/// The file name is ignored and nothing is loaded, unlike the PSM Bgm, which opens the
		/// given music file.
		/// </summary>
		public Bgm(string filename) { }

		public BgmPlayer CreatePlayer() { return new BgmPlayer(); }
		public void Dispose() { }
	}

	public class BgmPlayer : IDisposable
	{
		public float Volume { get; set; }
		public bool Loop { get; set; }
		public BgmStatus Status { get; private set; }

		public void Play() { Status = BgmStatus.Playing; }
		public void Dispose() { Status = BgmStatus.Stopped; }
	}

	public class Sound : IDisposable
	{
		public Sound(string filename) { }

		public SoundPlayer CreatePlayer() { return new SoundPlayer(); }
		public void Dispose() { }
	}

	public class SoundPlayer : IDisposable
	{
		public float Volume { get; set; }
		public float Pan { get; set; }
		public bool Loop { get; set; }
		public SoundStatus Status { get; private set; }

		public void Play() { Status = SoundStatus.Playing; }
		public void Dispose() { Status = SoundStatus.Stopped; }
	}
}
