/*
 * Shows a full-screen image on a black panel for SPLASH_TIME seconds, then hands the UI over to a
 * new TitleUIS scene. The constructor builds the panel and image once in landscape layout, and
 * SetWidgetLayout sizes both to fill the design area of the chosen orientation. Update must be
 * called every frame with the elapsed seconds; it adds them up and compares the sum with the
 * limit.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;

namespace CAUI
{
	public class SplashUIS : Scene
	{
		/// <summary>
		/// Seconds the splash stays up; at 60 updates a second of 1/60 s each, the switch comes
		/// after about 120 calls.
		/// </summary>
		public const float SPLASH_TIME = 2.0f;

		Panel _pnlBackground;
		ImageBox ImageBox_1;
		LayoutOrientation _currentLayoutOrientation;
		float _time;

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
			this.RootWidget.AddChildLast (_pnlBackground);
			this.Transition = new CrossFadeTransition ();
			_pnlBackground.BackgroundColor = new UIColor (0.0f, 0.0f, 0.0f, 1f);
			_pnlBackground.Clip = true;
			_pnlBackground.AddChildLast (ImageBox_1);
			ImageBox_1.Image = new ImageAsset ("/Application/assets/menu.png");
			SetWidgetLayout (orientation);
		}

		public void SetWidgetLayout (LayoutOrientation orientation)
		{
			// Any orientation other than Vertical takes the 960 by 544 landscape layout.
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
				break;
			}
			_currentLayoutOrientation = orientation;
		}

		public SplashUIS ()
		{
			InitializeWidget ();
		}

		public void Update (float dt)
		{
			_time += dt;
			if (_time >= SPLASH_TIME) {
				UISystem.SetScene (new TitleUIS ());
			}
		}
	}
}
