/*
 * Builds the credits scene's widgets in code: a clipped black panel on the scene root that holds a
 * background image, seven credit labels and a back button. InitializeWidget creates and names each
 * widget, wires the hierarchy and applies shared label styling. It then lays the widgets out for
 * the requested orientation and fills in their text. SetWidgetLayout sets the design size and each
 * widget's rectangle for portrait or landscape, and stores the orientation in a field declared in
 * the other part of the class.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;

namespace CAUI
{
	partial class CreditsUIS
	{
		private Panel _pnlBackground;
		private ImageBox _imgBackground;
		private Label _lbl1;
		private Label _lbl2;
		private Label _lbl3;
		private Label _lbl4;
		private Label _lbl5;
		private Label _lbl6;
		private Label _lbl7;
		private Button _btnBack;
		
		/// <summary>
		/// Parameterless form used by the constructor; it always starts in the horizontal layout.
		/// </summary>
		private void InitializeWidget()
		{
			InitializeWidget(LayoutOrientation.Horizontal);
		}
		
		private void InitializeWidget(LayoutOrientation orientation)
		{
			_pnlBackground = new Panel();
			_pnlBackground.Name = "_pnlBackground";
			_imgBackground = new ImageBox();
			_imgBackground.Name = "_imgBackground";
			_lbl1 = new Label();
			_lbl1.Name = "_lbl1";
			_lbl2 = new Label();
			_lbl2.Name = "_lbl2";
			_lbl3 = new Label();
			_lbl3.Name = "_lbl3";
			_lbl4 = new Label();
			_lbl4.Name = "_lbl4";
			_lbl5 = new Label();
			_lbl5.Name = "_lbl5";
			_lbl6 = new Label();
			_lbl6.Name = "_lbl6";
			_lbl7 = new Label();
			_lbl7.Name = "_lbl7";
			_btnBack = new Button();
			_btnBack.Name = "_btnBack";
			
			// Scene
			this.RootWidget.AddChildLast(_pnlBackground);
			// Transition the UI system plays when switching to or from this scene.
			this.Transition = new CrossFadeTransition();
			
			// Background panel
			_pnlBackground.BackgroundColor = new UIColor(0f, 0f, 0f, 1f);
			// Clip hides anything a child draws outside the panel's rectangle.
			_pnlBackground.Clip = true;
			// Children draw in the order added, so the image goes first and the labels and button
			// render on top of it.
			_pnlBackground.AddChildLast(_imgBackground);
			_pnlBackground.AddChildLast(_lbl1);
			_pnlBackground.AddChildLast(_lbl2);
			_pnlBackground.AddChildLast(_lbl3);
			_pnlBackground.AddChildLast(_lbl4);
			_pnlBackground.AddChildLast(_lbl5);
			_pnlBackground.AddChildLast(_lbl6);
			_pnlBackground.AddChildLast(_lbl7);
			_pnlBackground.AddChildLast(_btnBack);
			
			// Background image
			_imgBackground.Image = new ImageAsset("/Application/assets/menu.png");
			
			// Credit labels
			Label[] labels = { _lbl1, _lbl2, _lbl3, _lbl4, _lbl5, _lbl6, _lbl7 };
			// Shared styling for all seven labels: white, centred text with a half-transparent
			// black shadow offset 2 pixels right and down. The constructor later replaces the font
			// set here.
			foreach (Label label in labels)
			{
				label.TextColor = new UIColor(1f, 1f, 1f, 1f);
				label.Font = new UIFont(FontAlias.System, 30, FontStyle.Regular);
				// Character line breaking lets text wrap between any two characters, not only at
				// word boundaries.
				label.LineBreak = LineBreak.Character;
				label.HorizontalAlignment = HorizontalAlignment.Center;
				label.TextShadow = new TextShadowSettings()
				{
					Color = new UIColor(0f, 0f, 0f, 0.49803922f),
					HorizontalOffset = 2f,
					VerticalOffset = 2f,
				};
			}
			
			// Back button
			_btnBack.TextColor = new UIColor(1f, 1f, 1f, 1f);
			_btnBack.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			
			// Layout runs only after every widget exists, because it positions each field; the
			// text is filled last.
			SetWidgetLayout(orientation);
			
			UpdateLanguage();
		}
		
		/// <summary>
		/// Clearing the anchors keeps the widget at its absolute rectangle instead of following its
		/// parent's resizing.
		/// </summary>
		private static void PlaceWidget(Widget widget, float x, float y, float width, float height)
		{
			widget.SetPosition(x, y);
			widget.SetSize(width, height);
			widget.Anchors = Anchors.None;
			widget.Visible = true;
		}
		
		/// <summary>
		/// Vertical selects a 544x960 portrait design, and any other value falls through to the
		/// 960x544 landscape design. In landscape the labels span the full width and stack at
		/// roughly 80-pixel steps from y=20 down to y=488. The back button sits at the bottom-left,
		/// on the same row as the last label.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch (orientation)
			{
				case LayoutOrientation.Vertical:
					this.DesignWidth = 544;
					this.DesignHeight = 960;
					
					PlaceWidget(_pnlBackground, 642, 482, 100, 100);
					PlaceWidget(_imgBackground, 391, 103, 200, 200);
					PlaceWidget(_lbl1, 40, 85, 214, 36);
					PlaceWidget(_lbl2, 40, 53, 214, 36);
					PlaceWidget(_lbl3, 40, 53, 214, 36);
					PlaceWidget(_lbl4, 40, 53, 214, 36);
					PlaceWidget(_lbl5, 40, 53, 214, 36);
					PlaceWidget(_lbl6, 40, 53, 214, 36);
					PlaceWidget(_lbl7, 40, 53, 214, 36);
					PlaceWidget(_btnBack, 317, 472, 214, 56);
					break;
					
				default:
					this.DesignWidth = 960;
					this.DesignHeight = 544;
					
					PlaceWidget(_pnlBackground, 0, 0, 960, 544);
					PlaceWidget(_imgBackground, 0, 0, 960, 544);
					PlaceWidget(_lbl1, 0, 20, 960, 40);
					PlaceWidget(_lbl2, 0, 100, 960, 40);
					PlaceWidget(_lbl3, 0, 177, 960, 40);
					PlaceWidget(_lbl4, 0, 260, 960, 40);
					PlaceWidget(_lbl5, 0, 340, 960, 40);
					PlaceWidget(_lbl6, 0, 417, 960, 40);
					PlaceWidget(_lbl7, 0, 488, 960, 40);
					PlaceWidget(_btnBack, 0, 488, 100, 56);
					break;
			}
			// Stores the applied orientation in the field declared in CreditsUIS.cs.
			_currentLayoutOrientation = orientation;
		}
		
		/// <summary>
		/// Assigns fixed English strings, so calling it again only reassigns the same text.
		/// OnUpdate changes the label colours each frame but never this text.
		/// </summary>
		public void UpdateLanguage()
		{
			_lbl1.Text = "Game Designer: Alex Carter";
			_lbl2.Text = "Main Programming: Sam Porter";
			_lbl3.Text = "Support Programming: Alex Carter";
			_lbl4.Text = "Level Design: Sam Porter";
			_lbl5.Text = "Visual Design: Alex Carter, Chris Dalton";
			_lbl6.Text = "Sound Design: Robin Hale, Morgan Reed";
			_lbl7.Text = "Pixel Engine©  Copyright Example Studio Ltd. ";
			
			_btnBack.Text = "Back";
		}
		
		private void onShowing(object sender, EventArgs e)
		{
		}
		
		private void onShown(object sender, EventArgs e)
		{
		}
	}
}
