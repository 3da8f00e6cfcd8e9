// Stand-in for the PSM host's UI toolkit (Sce.PlayStation.HighLevel.UI): settings types, the widget tree, plain widgets.
// Written from the game's callers only; nothing is drawn and no font or image file is opened.
using System;
using System.Collections.Generic;
using System.Globalization;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;

namespace Sce.PlayStation.HighLevel.UI
{
	public enum LayoutOrientation { Horizontal, Vertical }
	[Flags] public enum Anchors { None = 0, Top = 1, Bottom = 2, Height = 4, Left = 8, Right = 16 }
	public enum ButtonStyle { Default, Custom }
	public enum LineBreak { Character, Word }
	public enum HorizontalAlignment { Left, Center, Right }
	public enum ImageScaleType { Normal }
	public enum ScrollBarVisibility { ScrollableVisible }

	public struct UIColor
	{
		public float R, G, B, A;

		public UIColor(float r, float g, float b, float a) { R = r; G = g; B = b; A = a; }

		// The game assigns its Vector4 colours (X,Y,Z,W = R,G,B,A) to text colours, with or without a cast.
		public static implicit operator UIColor(Vector4 v) { return new UIColor(v.X, v.Y, v.Z, v.W); }
	}

	// Fonts and images are only named: the device's drawing would open them, this host draws nothing.
	public class UIFont
	{
		public UIFont(string filename, int size, FontStyle style) { }
		public UIFont(FontAlias alias, int size, FontStyle style) { }
	}

	public class ImageAsset
	{
		public ImageAsset(string filename) { }
	}

	public struct NinePatchMargin
	{
		public int Left, Top, Right, Bottom;

		public NinePatchMargin(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
	}

	public class CustomButtonImageSettings
	{
		public ImageAsset BackgroundNormalImage { get; set; }
		public ImageAsset BackgroundPressedImage { get; set; }
		public ImageAsset BackgroundDisabledImage { get; set; }
		public NinePatchMargin BackgroundNinePatchMargin { get; set; }
	}

	public class TextShadowSettings
	{
		public UIColor Color { get; set; }
		public float HorizontalOffset { get; set; }
		public float VerticalOffset { get; set; }
	}

	public abstract class SceneTransition { }

	public class CrossFadeTransition : SceneTransition { }

	// Raised on the widget a finger went down on: for the down, each move and the lift.
	public class TouchEventArgs : EventArgs
	{
		public TouchStatus Status { get; private set; }  // Down, Move, Up (or Canceled)
		public TouchData Touch { get; private set; }      // as reported by the touch screen
		public Vector2 LocalPosition { get; private set; } // pixels from the widget's top left

		internal TouchEventArgs(TouchStatus status, TouchData touch, Vector2 local) { Status = status; Touch = touch; LocalPosition = local; }
	}

	public class Widget
	{
		readonly List<Widget> _children = new List<Widget>();
		float _width, _height;

		public string Name { get; set; }
		public bool Visible { get; set; }
		public bool Enabled { get; set; }
		public Anchors Anchors { get; set; }
		public float X { get; set; }
		public float Y { get; set; }
		public float Width { get { return _width; } set { _width = value; Resized(); } }
		public float Height { get { return _height; } set { _height = value; Resized(); } }
		public Widget Parent { get; private set; }
		// A copy, so that callers may change the tree while they walk it.
		public IEnumerable<Widget> Children { get { return _children.ToArray(); } }

		public event EventHandler<TouchEventArgs> TouchEventReceived;

		public Widget() { Name = ""; Visible = true; Enabled = true; }

		public void SetPosition(float x, float y) { X = x; Y = y; }
		public void SetSize(float width, float height) { _width = width; _height = height; Resized(); }

		public void AddChildLast(Widget child)
		{
			if (child.Parent != null)
				child.Parent.RemoveChildInternal(child);
			_children.Add(child);
			child.Parent = this;
		}

		internal void RemoveChildInternal(Widget child)
		{
			if (_children.Remove(child))
				child.Parent = null;
		}

		internal List<Widget> ChildList { get { return _children; } }

		protected virtual void OnUpdate(float elapsedTime) { }

		internal void RunUpdate(float elapsedTime) { OnUpdate(elapsedTime); }
		internal virtual void Resized() { }
		// Widgets that take touches (Button, PopupList, PagePanel); the rest let them through.
		internal virtual bool TakesTouch { get { return false; } }
		// Widgets that hide what lies under them from touches without taking them (opaque panels).
		internal virtual bool BlocksTouch { get { return false; } }
		// What follows type and name on the text screen (a quoted text, a page number...).
		internal virtual string Describe() { return ""; }

		internal void Raise(TouchStatus status, TouchData touch, float px, float py)
		{
			var h = TouchEventReceived;
			if (h != null)
			{
				Vector2 at = ScreenPosition;
				h(this, new TouchEventArgs(status, touch, new Vector2(px - at.X, py - at.Y)));
			}
		}

		internal Vector2 ScreenPosition
		{
			get
			{
				float x = 0, y = 0;
				for (Widget w = this; w != null; w = w.Parent) { x += w.X; y += w.Y; }
				return new Vector2(x, y);
			}
		}

		internal Widget Root
		{
			get { Widget w = this; while (w.Parent != null) w = w.Parent; return w; }
		}

		// Shown: it and all its ancestors are visible.
		internal bool Shown
		{
			get { for (Widget w = this; w != null; w = w.Parent) if (!w.Visible) return false; return true; }
		}

		internal static string Quote(string s)
		{
			return " \"" + (s ?? "").Replace("\n", "\\n") + "\"";
		}

		internal static string Rect(float x, float y, float w, float h)
		{
			return string.Format(CultureInfo.InvariantCulture, "[{0:0.##},{1:0.##} {2:0.##}x{3:0.##}]", x, y, w, h);
		}
	}

	public class Scene
	{
		public Scene()
		{
			var root = new Panel();
			root.SetSize(960, 544);
			RootWidget = root;
			DesignWidth = 960;
			DesignHeight = 544;
		}

		public Widget RootWidget { get; private set; }
		public SceneTransition Transition { get; set; }
		public float DesignWidth { get; set; }
		public float DesignHeight { get; set; }

		protected virtual void OnUpdate(float elapsedTime) { }

		internal void RunUpdate(float elapsedTime) { OnUpdate(elapsedTime); }
	}

	public class Panel : Widget
	{
		public UIColor BackgroundColor { get; set; }
		public bool Clip { get; set; }

		// A panel with a visible background swallows the touches that none of its children take
		// (they go to its nearest touch-taking ancestor, e.g. the PagePanel of a page); a clear one lets them through.
		internal override bool BlocksTouch { get { return BackgroundColor.A > 0; } }
	}

	public class Button : Widget
	{
		public string Text { get; set; }
		public UIColor TextColor { get; set; }
		public UIFont TextFont { get; set; }
		public ButtonStyle Style { get; set; }
		public ImageAsset IconImage { get; set; }
		public CustomButtonImageSettings CustomImage { get; set; }

		internal override bool TakesTouch { get { return true; } }
		internal override string Describe() { return Quote(Text); }
	}

	public class Label : Widget
	{
		public string Text { get; set; }
		public UIColor TextColor { get; set; }
		public UIFont Font { get; set; }
		public LineBreak LineBreak { get; set; }
		public HorizontalAlignment HorizontalAlignment { get; set; }
		public TextShadowSettings TextShadow { get; set; }

		internal override string Describe() { return Quote(Text); }
	}

	public class ImageBox : Widget
	{
		public ImageAsset Image { get; set; }
		public ImageScaleType ImageScaleType { get; set; }
	}
}
