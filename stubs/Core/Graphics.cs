// Stand-in for the PSM host (Sce.PlayStation.Core.Graphics): a plain renderer that draws nothing.
// Textures read their PNG file for its real size, as the device does.
using System;
using Sce.PlayStation.Core.Imaging;

namespace Sce.PlayStation.Core.Graphics
{
	public enum PixelFormat { None, Rgba }
	public enum VertexFormat { Float2, Float3, Float4 }
	public enum DrawMode { Triangles, TriangleStrip, TriangleFan }
	public enum TextureFilterMode { Disabled, Linear }
	public enum TextureWrapMode { ClampToEdge, Repeat }

	public struct ImageRect
	{
		public int X, Y, Width, Height;

		public ImageRect(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
	}

	public class Texture2D : IDisposable
	{
		public string FileName { get; private set; }
		public int Width { get; private set; }
		public int Height { get; private set; }

		public Texture2D(string filename, bool mipmap)
		{
			FileName = filename;
			var image = new Image(filename);
			Width = image.Size.Width;
			Height = image.Size.Height;
		}

		public Texture2D(int width, int height, bool mipmap, PixelFormat format)
		{
			Width = width;
			Height = height;
		}

		/// <summary>
		/// SetPixels keeps nothing here, while the PSM texture uploads the given pixels to the GPU.
		/// </summary>
		public void SetPixels(int level, byte[] pixels) { }
		public void SetWrap(TextureWrapMode mode) { }
		public void SetFilter(TextureFilterMode mode) { }
		public void Dispose() { }
	}

	public class ShaderProgram : IDisposable
	{
		/// <summary>
		/// The file is never read, and FindUniform below answers 0 for every name, whereas the PSM
		/// ShaderProgram loads the compiled shader and looks uniforms up by name in it.
		/// </summary>
		public ShaderProgram(string filename) { }

		public int FindUniform(string name) { return 0; }
		public void SetUniformValue(int index, ref Matrix4 value) { }
		public void SetUniformValue(int index, float value) { }
		public void SetAttributeBinding(int index, string name) { }
		public void Dispose() { }
	}

	public class VertexBuffer : IDisposable
	{
		public VertexBuffer(int vertexCount, int indexCount, params VertexFormat[] formats) { }

		public void SetVertices(Array vertices, int to, int from, int count) { }
		public void SetIndices(ushort[] indices, int to, int from, int count) { }
		public void Dispose() { }
	}

	public class ColorBuffer : IDisposable
	{
		public ColorBuffer(int width, int height, PixelFormat format) { }
		public void Dispose() { }
	}

	public class FrameBuffer : IDisposable
	{
		public void SetColorTarget(ColorBuffer buffer) { }
		public void Dispose() { }
	}

	public class GraphicsContext : IDisposable
	{
		public ImageRect Screen { get; private set; }

		FrameBuffer _frameBuffer = new FrameBuffer();
		ImageRect _scissor, _viewport;

		public GraphicsContext()
		{
			Screen = new ImageRect(0, 0, (int)PsmHost.ScreenWidth, (int)PsmHost.ScreenHeight);
			_scissor = _viewport = Screen;
		}

		public void Clear() { }
		public void SwapBuffers() { }
		public void SetShaderProgram(ShaderProgram program) { }
		public void SetTexture(int index, Texture2D texture) { }
		public void SetVertexBuffer(int index, VertexBuffer buffer) { }
		public void DrawArrays(DrawMode mode, int first, int count) { }
		public FrameBuffer GetFrameBuffer() { return _frameBuffer; }
		public void SetFrameBuffer(FrameBuffer buffer) { _frameBuffer = buffer ?? new FrameBuffer(); }
		public ImageRect GetScissor() { return _scissor; }
		public void SetScissor(ImageRect rect) { _scissor = rect; }
		public void SetScissor(int x, int y, int w, int h) { _scissor = new ImageRect(x, y, w, h); }
		public ImageRect GetViewport() { return _viewport; }
		public void SetViewport(ImageRect rect) { _viewport = rect; }
		public void SetViewport(int x, int y, int w, int h) { _viewport = new ImageRect(x, y, w, h); }

		/// <summary>
		/// ReadPixels only zero-fills the buffer, while the PSM GraphicsContext copies the rendered
		/// frame's pixels into it.
		/// </summary>
		public void ReadPixels(byte[] pixels, PixelFormat format, int x, int y, int w, int h)
		{
			Array.Clear(pixels, 0, pixels.Length);
		}

		public void Dispose() { }
	}
}
