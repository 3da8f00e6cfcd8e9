// Stand-in for the PSM host's GameEngine2D director: a fixed 1/60 s update, a render walk that draws nothing
// but records what it would draw for the text screen, and plain drawing helpers.
using System;
using System.Collections.Generic;
using System.IO;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	public class MatrixStack
	{
		/// <summary>
		/// Push, Pop and SetIdentity keep no matrices here, unlike the GameEngine2D MatrixStack,
		/// which holds a stack of transforms.
		/// </summary>
		public void Push() { }
		public void Pop() { }
		public void SetIdentity() { }
	}

	public class GraphicsContextAlpha
	{
		public GraphicsContext Context { get; private set; }
		public MatrixStack ModelMatrix { get; private set; }

		public GraphicsContextAlpha(GraphicsContext context)
		{
			Context = context;
			ModelMatrix = new MatrixStack();
		}

		/// <summary>
		/// The identity comes back whatever was pushed, whereas GameEngine2D combines its
		/// projection, view and model matrices.
		/// </summary>
		public Matrix4 GetMVP() { return Matrix4.Identity; }
	}

	public class DrawHelpers
	{
		public void SetColor(Vector4 color) { }
		public void DrawCircle(Vector2 center, float radius, uint segments) { }
		public void DrawBounds2(Bounds2 bounds) { }
		public void DrawBounds2Fill(Bounds2 bounds) { }
	}

	public class ImmediateModeQuads<T> where T : struct
	{
		public uint MaxQuads { get; private set; }

		public ImmediateModeQuads(GraphicsContextAlpha gl, uint maxQuads, params VertexFormat[] formats)
		{
			MaxQuads = maxQuads;
		}

		public void ImmBeginQuads(uint count) { }
		public void ImmAddQuad(T v0, T v1, T v2, T v3) { }
		public void ImmEndQuads() { }
	}

	public class Director
	{
		public const float FrameTime = 1.0f / 60.0f;

		public static Director Instance { get; private set; }

		public GraphicsContextAlpha GL { get; private set; }
		public DrawHelpers DrawHelpers { get; private set; }
		public Scene CurrentScene { get; private set; }

		List<string> _drawing = new List<string>();
		List<string> _drawn = new List<string>();

		public static void Initialize(GraphicsContext context)
		{
			Instance = new Director { GL = new GraphicsContextAlpha(context), DrawHelpers = new DrawHelpers() };
		}

		public void RunWithScene(Scene scene)
		{
			if (CurrentScene != null)
				CurrentScene.OnExit();
			CurrentScene = scene;
			scene.OnEnter();
		}

		public void Update()
		{
			Scheduler.Instance.Update(FrameTime);
			ActionManager.Instance.Update(FrameTime);
		}

		public void Render()
		{
			_drawing.Clear();
			if (CurrentScene != null)
				CurrentScene.Render();
			var done = _drawn;
			_drawn = _drawing;
			_drawing = done;
		}

		public void PostSwap()
		{
		}

		internal void Drawn(string line)
		{
			_drawing.Add(line);
		}

		internal static void WriteScreen(TextWriter w)
		{
			if (Instance == null)
				return;
			w.WriteLine("engine:");
			foreach (string line in Instance._drawn)
				w.WriteLine("  " + line);
		}
	}
}
