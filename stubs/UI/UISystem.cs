// Stand-in for the PSM host's UI toolkit (Sce.PlayStation.HighLevel.UI): the scene stack, touch delivery,
// the per-frame update and the UI part of the host's text screen. Nothing is drawn.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace Sce.PlayStation.HighLevel.UI
{
	// Touches: a finger (TouchData.ID) going down (Status Down) goes to the topmost visible, enabled widget
	// under it in the top scene that takes touches: Button, PopupList, PagePanel. Later children lie over
	// earlier ones and over their parent. Labels, images, list panels and clear panels let touches through
	// (panels do not clip); a panel with a visible background swallows them, handing them to its nearest
	// touch-taking ancestor if any (a page hands them to its PagePanel). Disabled widgets are passed over.
	// TouchEventReceived is raised for the down, then for each move and for the lift of that finger, as
	// long as its widget is still shown (visible with its ancestors, enabled, in the top scene). A finger
	// missing from the list is a lift at its last place. Handlers may change the scene stack meanwhile.
	public static class UISystem
	{
		const float FrameTime = 1f / 60f;
		const float ScreenWidth = 960, ScreenHeight = 544, TurnDistance = 50;

		class Finger
		{
			public Widget Target;
			public PagePanel Pager;  // the PagePanel the finger went down in, watched for a sideways drag
			public float StartX, StartY;
			public bool Turned;
			public TouchData Last;
		}

		static readonly List<Scene> _stack = new List<Scene>();
		static readonly Dictionary<int, Finger> _fingers = new Dictionary<int, Finger>();
		static PopupList _openPopup;

		public static void Initialize(GraphicsContext graphics) { }

		public static Scene CurrentScene { get { return _stack.Count > 0 ? _stack[_stack.Count - 1] : null; } }

		public static void SetScene(Scene scene)
		{
			ClosePopup();
			_stack.Clear();
			if (scene != null)
				_stack.Add(scene);
		}

		public static void PushScene(Scene scene)
		{
			ClosePopup();
			if (scene != null)
				_stack.Add(scene);
		}

		public static void PopScene()
		{
			ClosePopup();
			if (_stack.Count > 0)
				_stack.RemoveAt(_stack.Count - 1);
		}

		public static void Render() { }

		public static void Update(List<TouchData> touches)
		{
			var seen = new HashSet<int>();
			foreach (TouchData t in touches == null ? new TouchData[0] : touches.ToArray())
			{
				seen.Add(t.ID);
				Finger f;
				_fingers.TryGetValue(t.ID, out f);
				if (t.Status == TouchStatus.Down)
				{
					if (f != null)
						Lift(t.ID, f, f.Last);
					Press(t);
				}
				else if (f != null && t.Status == TouchStatus.Move)
				{
					f.Last = t;
					Deliver(f, t);
					Drag(f, t);
				}
				else if (f != null && (t.Status == TouchStatus.Up || t.Status == TouchStatus.Canceled))
					Lift(t.ID, f, t);
			}
			foreach (KeyValuePair<int, Finger> pair in _fingers.ToArray())
				if (!seen.Contains(pair.Key))
					Lift(pair.Key, pair.Value, pair.Value.Last);

			Scene scene = CurrentScene;
			if (scene == null)
				return;
			var widgets = new List<Widget>();
			Collect(scene.RootWidget, widgets);
			scene.RunUpdate(FrameTime);
			if (CurrentScene != scene)
				return;
			foreach (Widget w in widgets)
				w.RunUpdate(FrameTime);
		}

		static void Collect(Widget parent, List<Widget> into)
		{
			foreach (Widget child in parent.ChildList)
			{
				into.Add(child);
				Collect(child, into);
			}
		}

		static float PixelX(TouchData t) { return (t.X + 0.5f) * ScreenWidth; }
		static float PixelY(TouchData t) { return (t.Y + 0.5f) * ScreenHeight; }

		static void Press(TouchData t)
		{
			var f = new Finger { StartX = PixelX(t), StartY = PixelY(t), Last = t };
			_fingers[t.ID] = f;
			Scene scene = CurrentScene;
			if (scene == null)
				return;
			PopupList open = _openPopup;
			ClosePopup();
			if (open != null && Live(open))
			{
				open.Choose(f.StartX, f.StartY);
				return;
			}
			Widget hit = Find(scene.RootWidget, f.StartX, f.StartY, 0, 0);
			while (hit != null && !(hit.TakesTouch && hit.Enabled))
				hit = hit.Parent;
			f.Target = hit;
			for (Widget w = hit; w != null && f.Pager == null; w = w.Parent)
				f.Pager = w as PagePanel;
			var popup = hit as PopupList;
			if (popup != null)
			{
				popup.IsOpen = true;
				_openPopup = popup;
			}
			if (hit != null)
				hit.Raise(TouchStatus.Down, t, f.StartX, f.StartY);
		}

		static void Lift(int id, Finger f, TouchData t)
		{
			_fingers.Remove(id);
			if (t.Status != TouchStatus.Canceled)
				t.Status = TouchStatus.Up;
			Deliver(f, t);
			Drag(f, t);
		}

		static void Deliver(Finger f, TouchData t)
		{
			if (f.Target != null && Live(f.Target))
				f.Target.Raise(t.Status, t, PixelX(t), PixelY(t));
		}

		// One page a finger: turned once it has moved far enough sideways, more than it moved up or down.
		static void Drag(Finger f, TouchData t)
		{
			if (f.Pager == null || f.Turned || !Live(f.Pager))
				return;
			float dx = PixelX(t) - f.StartX, dy = PixelY(t) - f.StartY;
			if (System.Math.Abs(dx) > TurnDistance && System.Math.Abs(dx) > System.Math.Abs(dy))
			{
				f.Turned = true;
				f.Pager.Turn(dx < 0 ? 1 : -1);
			}
		}

		static bool Live(Widget w)
		{
			Scene top = CurrentScene;
			return top != null && w.Enabled && w.Shown && w.Root == top.RootWidget;
		}

		// The topmost shown widget under the point that takes touches (and is enabled) or blocks them.
		static Widget Find(Widget w, float px, float py, float ox, float oy)
		{
			if (!w.Visible)
				return null;
			float x = ox + w.X, y = oy + w.Y;
			List<Widget> children = w.ChildList;
			for (int i = children.Count - 1; i >= 0; i--)
			{
				Widget hit = Find(children[i], px, py, x, y);
				if (hit != null)
					return hit;
			}
			bool inside = px >= x && px < x + w.Width && py >= y && py < y + w.Height;
			return inside && ((w.TakesTouch && w.Enabled) || w.BlocksTouch) ? w : null;
		}

		static void ClosePopup()
		{
			if (_openPopup != null)
				_openPopup.IsOpen = false;
			_openPopup = null;
		}

		// The UI part of the host's text screen, e.g.
		//   ui scenes: MenuUIS > SettingsUIS
		//     Panel _backgroundPanel [0,0 960x544]
		//       Button _buttonDone "Done" [700,470 214x56]
		//       Button _buttonMusicUp "" disabled [600,100 56x56]
		// Each visible widget of the top scene, depth first, indented two spaces a level: type, Name (- if
		// none), the quoted text of a Button, Label or PopupList (its selected item), " page N/M" for a
		// PagePanel (N counted from 1), " item N" for a ListPanelItem, " open" for an open PopupList (followed
		// by its rows: item "text" [rect], " selected" on the selected one), " disabled", then the screen
		// rectangle [x,y wxh].
		internal static void WriteScreen(TextWriter w)
		{
			if (_stack.Count == 0)
			{
				w.WriteLine("ui scenes: (none)");
				return;
			}
			w.WriteLine("ui scenes: " + string.Join(" > ", _stack.Select(s => s.GetType().Name)));
			foreach (Widget child in CurrentScene.RootWidget.ChildList)
				Write(w, child, 1, 0, 0);
		}

		static void Write(TextWriter w, Widget widget, int depth, float ox, float oy)
		{
			if (!widget.Visible)
				return;
			float x = ox + widget.X, y = oy + widget.Y;
			string indent = new string(' ', depth * 2);
			w.WriteLine("{0}{1} {2}{3}{4} {5}", indent, widget.GetType().Name,
				string.IsNullOrEmpty(widget.Name) ? "-" : widget.Name, widget.Describe(),
				widget.Enabled ? "" : " disabled", Widget.Rect(x, y, widget.Width, widget.Height));
			var popup = widget as PopupList;
			if (popup != null && popup.IsOpen)
				for (int i = 0; i < popup.ListItems.Count; i++)
					w.WriteLine("{0}  item{1}{2} {3}", indent, Widget.Quote(popup.ListItems[i]),
						i == popup.SelectedIndex ? " selected" : "",
						Widget.Rect(x, popup.RowsTop + i * PopupList.RowHeight, widget.Width, PopupList.RowHeight));
			foreach (Widget child in widget.ChildList)
				Write(w, child, depth + 1, x, y);
		}
	}
}
