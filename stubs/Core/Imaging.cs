// Stand-in for the PSM host (Sce.PlayStation.Core.Imaging): PNG images decoded for real, fonts plain.
using System;
using System.IO;
using StbImageSharp;

namespace Sce.PlayStation.Core.Imaging
{
	public enum FontStyle { Regular, Bold, Italic }

	public enum FontAlias { System }

	public struct ImageSize
	{
		public int Width, Height;

		public ImageSize(int width, int height) { Width = width; Height = height; }
	}

	// Fonts are drawn by the device only; the file is not opened. Widths are a fixed estimate.
	public class Font : IDisposable
	{
		public int Size { get; private set; }

		public Font(string filename, int size, FontStyle style) { Size = size; }
		public Font(FontAlias alias, int size, FontStyle style) { Size = size; }

		public int GetTextWidth(string text)
		{
			return (text ?? "").Length * Size / 2;
		}

		public void Dispose() { }
	}

	public class Image : IDisposable
	{
		string _filename;
		ImageResult _decoded;

		public ImageSize Size { get; private set; }

		public Image(string filename)
		{
			_filename = filename;
			using (Stream stream = File.OpenRead(filename))
			{
				var info = ImageInfo.FromStream(stream);
				if (info == null)
					throw new IOException("not an image: " + filename);
				Size = new ImageSize(info.Value.Width, info.Value.Height);
			}
		}

		public void Decode()
		{
			_decoded = ImageResult.FromMemory(File.ReadAllBytes(_filename), ColorComponents.RedGreenBlueAlpha);
		}

		// RGBA bytes, one row after another from the top.
		public byte[] ToBuffer()
		{
			if (_decoded == null)
				Decode();
			return _decoded.Data;
		}

		public void Dispose() { _decoded = null; }
	}
}
