/*
 * Shows the title screen: a full-screen image with a large title and a smaller start prompt
 * centred over it. It moves to a MenuUIS scene once MisaZa.PlayerInput.AnyButton reports true. The
 * constructor builds the widgets in landscape layout, and SetWidgetLayout places and sizes them.
 * UpdateLanguage then fills in their text, and the constructor finally swaps both label fonts for
 * ones loaded from font files. Update must be called each frame for the check to run.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;

namespace CAUI
{
	public class TitleUIS : Scene
	{
		Panel _pnlBackground;
		ImageBox ImageBox_1;
		Label _lblTitle;
		Label _lblStart;
		LayoutOrientation _currentLayoutOrientation;

		private void InitializeWidget ()
		{
			InitializeWidget (LayoutOrientation.Horizontal);
		}

		private void InitializeWidget (LayoutOrientation orientation)
		{
			_pnlBackground = new Panel ();
			_pnlBackground.Name = "_pnlBackground";
			ImageBox_1 = new ImageBox ();
			ImageBox_1.Name = "ImageBox_1";
			_lblTitle = new Label ();
			_lblTitle.Name = "_lblTitle";
			_lblStart = new Label ();
			_lblStart.Name = "_lblStart";
			this.RootWidget.AddChildLast (_pnlBackground);
			this.Transition = new CrossFadeTransition ();
			_pnlBackground.BackgroundColor = new UIColor (0.0f, 0.0f, 0.0f, 1f);
			_pnlBackground.Clip = true;
			_pnlBackground.AddChildLast (ImageBox_1);
			_pnlBackground.AddChildLast (_lblTitle);
			_pnlBackground.AddChildLast (_lblStart);
			ImageBox_1.Image = new ImageAsset ("/Application/assets/menu.png");
			_lblTitle.TextColor = new UIColor (1f, 1f, 0.0f, 1f);
			// These system fonts last only until the constructor replaces them with the file
			// fonts, which also raise the prompt size from 25 to 32.
			_lblTitle.Font = new UIFont (FontAlias.System, 72, FontStyle.Regular);
			_lblTitle.HorizontalAlignment = HorizontalAlignment.Center;
			_lblStart.TextColor = new UIColor (1f, 1f, 1f, 1f);
			_lblStart.Font = new UIFont (FontAlias.System, 25, FontStyle.Regular);
			_lblStart.HorizontalAlignment = HorizontalAlignment.Center;
			SetWidgetLayout (orientation);
			// The text is set after layout; each label fills the full width and centres its text,
			// so longer text stays centred without a layout change.
			UpdateLanguage ();
		}

		public void SetWidgetLayout (LayoutOrientation orientation)
		{
			switch (orientation) {
			case LayoutOrientation.Vertical:
				this.DesignWidth = 544f;
				this.DesignHeight = 960f;
				_pnlBackground.SetPosition (0f, 0f);
				_pnlBackground.SetSize (544f, 960f);
				_pnlBackground.Anchors = Anchors.None;
				_pnlBackground.Visible = true;
				ImageBox_1.SetPosition (0f, 0f);
				ImageBox_1.SetSize (544f, 960f);
				ImageBox_1.Anchors = Anchors.None;
				ImageBox_1.Visible = true;
				// Portrait puts the title 300 and the prompt 700 down a 960-high design, while
				// landscape below moves them to 150 and 400 on a 544-high design.
				_lblTitle.SetPosition (0f, 300f);
				_lblTitle.SetSize (544f, 100f);
				_lblTitle.Anchors = Anchors.None;
				_lblTitle.Visible = true;
				_lblStart.SetPosition (0f, 700f);
				_lblStart.SetSize (544f, 50f);
				_lblStart.Anchors = Anchors.None;
				_lblStart.Visible = true;
				break;
			default:
				this.DesignWidth = 960f;
				this.DesignHeight = 544f;
				_pnlBackground.SetPosition (0f, 0f);
				_pnlBackground.SetSize (960f, 544f);
				_pnlBackground.Anchors = Anchors.None;
				_pnlBackground.Visible = true;
				ImageBox_1.SetPosition (0f, 0f);
				ImageBox_1.SetSize (960f, 544f);
				ImageBox_1.Anchors = Anchors.None;
				ImageBox_1.Visible = true;
				_lblTitle.SetPosition (0f, 150f);
				_lblTitle.SetSize (960f, 100f);
				_lblTitle.Anchors = Anchors.None;
				_lblTitle.Visible = true;
				_lblStart.SetPosition (0f, 400f);
				_lblStart.SetSize (960f, 50f);
				_lblStart.Anchors = Anchors.None;
				_lblStart.Visible = true;
				break;
			}
			_currentLayoutOrientation = orientation;
		}

		public void UpdateLanguage ()
		{
			_lblTitle.Text = "MisaZa";
			_lblStart.Text = "Touch Screen to Start";
		}

		public TitleUIS ()
		{
			InitializeWidget ();

			// These fonts override the ones InitializeWidget set, so a font change made there
			// alone has no visible effect once the scene is constructed.
			UIFont titleFont = new UIFont ("/Application/assets/fonts/aircruiser3d.ttf", 72, FontStyle.Regular);
			UIFont startFont = new UIFont ("/Application/assets/fonts/aircruiserlight.ttf", 32, FontStyle.Regular);
			_lblTitle.Font = titleFont;
			_lblStart.Font = startFont;
		}

		public void Update (float dt)
		{
			if (MisaZa.PlayerInput.AnyButton ()) {
				UISystem.SetScene (new MenuUIS ());
			}
		}
	}
}
