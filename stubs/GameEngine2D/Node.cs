// Stand-in for the PSM host's GameEngine2D scene graph: nodes, scenes, the camera, sprites and labels.
using System;
using System.Collections.Generic;
using System.IO;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	public class Node
	{
		public delegate void DDraw();

		public Vector2 Position = Vector2.Zero;
		public Vector2 Scale = Vector2.One;
		public float Rotation;
		public bool Visible = true;
		public string Name;

		public event DDraw AdHocDraw;
		public event Action OnExitEvents;

		public List<Node> Children { get; private set; }
		public Node Parent { get; private set; }
		public bool IsRunning { get; private set; }

		internal int ScheduledCount;
		internal int ActionCount;

		public Node()
		{
			Children = new List<Node>();
		}

		public void AddChild(Node child)
		{
			if (child.Parent != null)
				child.Parent.RemoveChild(child, false);
			Children.Add(child);
			child.Parent = this;
			if (IsRunning)
				child.OnEnter();
		}

		public void RemoveChild(Node child, bool cleanup)
		{
			if (child == null || child.Parent != this)
				return;
			Children.Remove(child);
			child.Parent = null;
			if (child.IsRunning)
				child.OnExit();
			if (cleanup)
				child.Cleanup();
		}

		public void RemoveAllChildren(bool cleanup)
		{
			foreach (Node child in Children.ToArray())
				RemoveChild(child, cleanup);
		}

		public virtual void OnEnter()
		{
			IsRunning = true;
			foreach (Node child in Children.ToArray())
				child.OnEnter();
		}

		public virtual void OnExit()
		{
			foreach (Node child in Children.ToArray())
				child.OnExit();
			IsRunning = false;
			if (OnExitEvents != null)
				OnExitEvents();
		}

		// Unschedules the node and stops its actions, with its children's. Finalizers call it too:
		// a node with nothing scheduled and no action leaves the shared state alone.
		public void Cleanup()
		{
			if (ScheduledCount > 0)
				Scheduler.Instance.UnscheduleAll(this);
			if (ActionCount > 0)
				StopAllActions();
			foreach (Node child in Children.ToArray())
				child.Cleanup();
		}

		public void ScheduleUpdate(int priority = 0)
		{
			Scheduler.Instance.Schedule(this, Update, 0.0f, false, priority);
		}

		public virtual void Update(float dt)
		{
		}

		public void RunAction(ActionBase action)
		{
			ActionManager.Instance.Add(this, action);
		}

		public void StopAction(ActionBase action)
		{
			if (action.Target == this)
				action.Stop();
		}

		public void StopAllActions()
		{
			ActionManager.Instance.StopAll(this);
		}

		public Vector2 LocalToWorld(Vector2 local)
		{
			Vector2 p = (local * Scale).Rotate(Rotation) + Position;
			return Parent == null ? p : Parent.LocalToWorld(p);
		}

		public Matrix4 GetTransform()
		{
			// Position, Rotation and Scale are ignored here, unlike GameEngine2D, whose node
			// transform is built from them.
			return Matrix4.Identity;
		}

		public virtual void GetlContentLocalBounds(ref Bounds2 bounds)
		{
			bounds = Bounds2.Zero;
		}

		public virtual void Draw()
		{
		}

		internal void Render()
		{
			if (!Visible)
				return;
			Draw();
			if (AdHocDraw != null)
				AdHocDraw();
			foreach (Node child in Children.ToArray())
				child.Render();
		}
	}

	public class Layer : Node
	{
	}

	public class Camera2D
	{
		public Vector2 Center;
		public float Height = 544.0f;

		public void SetViewFromViewport()
		{
			// A fixed 544 px height centred at (480,272) is set here, whereas GameEngine2D derives
			// the view from the current viewport.
			SetViewFromHeightAndCenter(544.0f, new Vector2(480.0f, 272.0f));
		}

		public void SetViewFromHeightAndCenter(float height, Vector2 center)
		{
			Height = height;
			Center = center;
		}

		// From -1..1 across the screen (y up) to world coordinates.
		public Vector2 NormalizedToWorld(Vector2 normalized)
		{
			return Center + normalized * new Vector2(Height * 960.0f / 544.0f, Height) * 0.5f;
		}
	}

	public class Scene : Node
	{
		public Camera2D Camera { get; private set; }

		public Scene()
		{
			Camera = new Camera2D();
		}
	}

	public class TextureInfo
	{
		public Texture2D Texture { get; private set; }
		public Vector2i NumTiles { get; private set; }

		public TextureInfo(Texture2D texture) : this(texture, new Vector2i(1, 1))
		{
		}

		public TextureInfo(Texture2D texture, Vector2i numTiles)
		{
			Texture = texture;
			NumTiles = numTiles;
		}
	}

	public class SpriteTile : Node
	{
		public TextureInfo TextureInfo;
		public TRS Quad = new TRS(new Bounds2(Vector2.Zero, Vector2.One));
		public Vector4 Color = new Vector4(1, 1, 1, 1);
		public bool FlipU, FlipV;
		public Vector2i TileIndex2D;

		public SpriteTile()
		{
		}

		public SpriteTile(TextureInfo textureInfo)
		{
			TextureInfo = textureInfo;
		}

		public int TileIndex1D
		{
			get { return TileIndex2D.X + TileIndex2D.Y * TextureInfo.NumTiles.X; }
			set { TileIndex2D = new Vector2i(value % TextureInfo.NumTiles.X, value / TextureInfo.NumTiles.X); }
		}

		public override void GetlContentLocalBounds(ref Bounds2 bounds)
		{
			bounds = Quad.Bounds2();
		}

		public override void Draw()
		{
			// This stub draws nothing and only hands a text line to Director.Instance.Drawn, as
			// the tile list and label below also do, unlike GameEngine2D, which renders the
			// textured quad.
			Director.Instance.Drawn(string.Format("sprite {0} at {1} tile {2} color {3}",
				Path.GetFileName(TextureInfo.Texture.FileName), LocalToWorld(Quad.T), TileIndex1D, Color));
		}
	}

	public class SpriteList : Node
	{
		public TextureInfo TextureInfo;
		public Vector4 Color = new Vector4(1, 1, 1, 1);

		public SpriteList(TextureInfo textureInfo)
		{
			TextureInfo = textureInfo;
		}
	}

	public interface ISpriteShader
	{
		ShaderProgram GetShaderProgram();
	}

	public struct RawSpriteTile
	{
		public TRS Quad;
		public Vector2i TileIndex2D;
		public bool FlipU, FlipV;

		public RawSpriteTile(TRS quad, Vector2i tileIndex2D, bool flipU, bool flipV)
		{
			Quad = quad;
			TileIndex2D = tileIndex2D;
			FlipU = flipU;
			FlipV = flipV;
		}
	}

	public class RawSpriteTileList : Node
	{
		public TextureInfo TextureInfo;
		public List<RawSpriteTile> Sprites = new List<RawSpriteTile>();
		public Vector4 Color = new Vector4(1, 1, 1, 1);
		public ISpriteShader Shader;

		public RawSpriteTileList(TextureInfo textureInfo)
		{
			TextureInfo = textureInfo;
		}

		public override void Draw()
		{
			if (Sprites.Count > 0)
				Director.Instance.Drawn(string.Format("tiles {0} x{1} color {2}{3}", Path.GetFileName(TextureInfo.Texture.FileName),
					Sprites.Count, Color, Shader == null ? "" : " shader " + Shader.GetType().Name));
		}
	}

	public class FontMap
	{
		public Font Font { get; private set; }

		public FontMap(Font font, int charsetSize)
		{
			Font = font;
		}
	}

	public class Label : Node
	{
		public string Text = "";
		public FontMap FontMap;
		public Vector4 Color = new Vector4(1, 1, 1, 1);

		public override void Draw()
		{
			Director.Instance.Drawn(string.Format("label \"{0}\" at {1} color {2}", Text, LocalToWorld(Vector2.Zero), Color));
		}
	}
}
