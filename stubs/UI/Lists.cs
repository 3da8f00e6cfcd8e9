// Stand-in for the PSM host's UI toolkit (Sce.PlayStation.HighLevel.UI): PagePanel, ListPanel and PopupList.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sce.PlayStation.HighLevel.UI
{
	// Pages fill the PagePanel; only the page CurrentPageIndex is visible (so only its buttons take touches
	// and only it is on the text screen). The PagePanel takes touches itself, so a finger that goes down on
	// a page outside its buttons lands on it; UISystem turns one page when a finger that went down inside it
	// (on it or on one of its buttons) moves more than 50 px sideways: leftwards to the next page,
	// rightwards to the previous one. A tap on a button of the page still reaches the button.
	public class PagePanel : Widget
	{
		readonly List<Panel> _pages = new List<Panel>();
		int _current;

		public void AddPage(Panel page)
		{
			AddChildLast(page);
			_pages.Add(page);
			Arrange();
		}

		public Panel GetPage(int index) { return _pages[index]; }

		public int CurrentPageIndex
		{
			get { return _current; }
			set { _current = value; Arrange(); }
		}

		internal void Turn(int step) { CurrentPageIndex = _current + step; }

		internal override void Resized() { Arrange(); }
		internal override bool TakesTouch { get { return true; } }
		internal override string Describe() { return string.Format(" page {0}/{1}", _current + 1, _pages.Count); }

		void Arrange()
		{
			_current = System.Math.Max(0, System.Math.Min(_current, _pages.Count - 1));
			for (int i = 0; i < _pages.Count; i++)
			{
				_pages[i].SetPosition(0, 0);
				_pages[i].SetSize(Width, Height);
				_pages[i].Visible = i == _current;
			}
		}
	}

	public delegate ListPanelItem ListItemCreator();
	public delegate void ListItemUpdater(ListPanelItem item);

	public class ListSection
	{
		public ListSection(string title, int itemCount) { Title = title; ItemCount = itemCount; }

		public string Title { get; set; }
		public int ItemCount { get; set; }
	}

	public class ListSectionCollection : Collection<ListSection> { }

	public class ListPanelItem : Panel
	{
		// The item's row in the list, counted over all sections from 0.
		public int Index { get; internal set; }

		internal override string Describe() { return " item " + Index; }
	}

	// UpdateItems makes one item per row of the sections through the creator, one below the other
	// (each as tall as the item's own size), then calls the updater on each. The list does not scroll:
	// rows past its height are still placed (and listed on the text screen) below it.
	public class ListPanel : Widget
	{
		ListItemCreator _creator;
		ListItemUpdater _updater;
		readonly List<ListPanelItem> _items = new List<ListPanelItem>();

		public ListPanel() { Sections = new ListSectionCollection(); }

		public ListSectionCollection Sections { get; set; }
		public bool ShowItemBorder { get; set; }
		public bool ShowSection { get; set; }
		public bool ShowEmptySection { get; set; }
		public ScrollBarVisibility ScrollBarVisibility { get; set; }

		public void SetListItemCreator(ListItemCreator creator) { _creator = creator; }
		public void SetListItemUpdater(ListItemUpdater updater) { _updater = updater; }

		public void UpdateItems()
		{
			foreach (ListPanelItem old in _items)
				RemoveChildInternal(old);
			_items.Clear();
			if (_creator == null || Sections == null)
				return;
			float y = 0;
			foreach (ListSection section in Sections)
			{
				for (int i = 0; i < section.ItemCount; i++)
				{
					ListPanelItem item = _creator();
					item.Index = _items.Count;
					item.SetPosition(0, y);
					y += item.Height;
					AddChildLast(item);
					_items.Add(item);
				}
			}
			if (_updater != null)
				foreach (ListPanelItem item in _items.ToArray())
					_updater(item);
		}
	}

	public class PopupSelectionChangedEventArgs : EventArgs
	{
		public int OldIndex { get; private set; }
		public int NewIndex { get; private set; }

		internal PopupSelectionChangedEventArgs(int oldIndex, int newIndex) { OldIndex = oldIndex; NewIndex = newIndex; }
	}

	// Shows its selected item. A finger going down on it opens it: its items are then shown over the
	// scene as rows as wide as the popup and 56 px tall, starting just below it (moved up as far as needed
	// to stay on the 544 px screen). While it is open the next finger going down anywhere goes to it: on a
	// row it sets SelectedIndex, raises SelectionChanged (even if the same item is chosen) and closes;
	// elsewhere it only closes. Setting SelectedIndex from code raises nothing.
	public class PopupList : Widget
	{
		internal const float RowHeight = 56;

		public PopupList() { ListItems = new List<string>(); }

		public List<string> ListItems { get; private set; }
		public int SelectedIndex { get; set; }
		public UIFont Font { get; set; }
		public UIColor TextColor { get; set; }
		public UIFont ListItemFont { get; set; }
		public UIColor ListItemTextColor { get; set; }
		public UIFont ListTitleFont { get; set; }
		public UIColor ListTitleTextColor { get; set; }

		public event EventHandler<PopupSelectionChangedEventArgs> SelectionChanged;

		internal bool IsOpen { get; set; }

		internal override bool TakesTouch { get { return true; } }

		internal override string Describe()
		{
			bool has = SelectedIndex >= 0 && SelectedIndex < ListItems.Count;
			return Quote(has ? ListItems[SelectedIndex] : "") + (IsOpen ? " open" : "");
		}

		// Top of the first row of the open list, on the screen.
		internal float RowsTop
		{
			get
			{
				float top = ScreenPosition.Y + Height;
				float over = top + ListItems.Count * RowHeight - 544;
				return over > 0 ? System.Math.Max(0, top - over) : top;
			}
		}

		// A finger went down while the list is open.
		internal void Choose(float px, float py)
		{
			IsOpen = false;
			float x = ScreenPosition.X;
			if (px < x || px >= x + Width || py < RowsTop)
				return;
			int row = (int)((py - RowsTop) / RowHeight);
			if (row >= ListItems.Count)
				return;
			int old = SelectedIndex;
			SelectedIndex = row;
			var h = SelectionChanged;
			if (h != null)
				h(this, new PopupSelectionChangedEventArgs(old, row));
		}
	}
}
