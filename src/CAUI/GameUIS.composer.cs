/*
 * Builds the scene's widget tree. It holds a black side panel with image-based settings and
 * restart buttons, and a half-transparent text panel with a centred label. InitializeWidget
 * creates every widget before SetWidgetLayout sizes and places them, and then UpdateLanguage gives
 * the label its starting text. SetWidgetLayout stores the orientation it applied, and the
 * onShowing and onShown handlers later switch on that value.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;

namespace CAUI
{
	public partial class GameUIS : Scene
	{
		private Panel Panel_1;
		private Button _btnSettings;
		private Button _btnRestart;
		private Panel _pnlText;
		private Label _failText;
		/// <summary>
		/// Last orientation passed to SetWidgetLayout; read by onShowing and onShown.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;

		private void InitializeWidget ()
		{
			// Parameterless form used by the constructor; it always asks for landscape, which
			// SetWidgetLayout handles in its default branch.
			this.InitializeWidget( LayoutOrientation.Horizontal );
		}

		private void InitializeWidget (LayoutOrientation orientation)
		{
			Panel_1 = new Panel();
				Panel_1.Name = "Panel_1";
			_btnSettings = new Button();
				_btnSettings.Name = "_btnSettings";
			_btnRestart = new Button();
				_btnRestart.Name = "_btnRestart";
			_pnlText = new Panel();
				_pnlText.Name = "_pnlText";
			_failText = new Label();
				_failText.Name = "_failText";
			// Panel_1 is added before _pnlText, so the text panel is the later child of the root
			// widget.
			this.RootWidget.AddChildLast( Panel_1 );
			this.RootWidget.AddChildLast( _pnlText );
			this.Transition = new CrossFadeTransition();

			Panel_1.BackgroundColor = new UIColor( 0f, 0f, 0f, 1f );
			Panel_1.Clip = true;
			// The buttons are children of Panel_1, so their positions in SetWidgetLayout are
			// relative to that panel, not to the scene.
			Panel_1.AddChildLast( _btnSettings );
			Panel_1.AddChildLast( _btnRestart );

			_btnSettings.IconImage = null;
			_btnSettings.Style = ButtonStyle.Custom;
			_btnSettings.CustomImage = new CustomButtonImageSettings
			{
				BackgroundNinePatchMargin = new NinePatchMargin( 0, 0, 0, 0 ),
				BackgroundNormalImage = new ImageAsset( "/Application/assets/tools.png" ),
				BackgroundPressedImage = new ImageAsset( "/Application/assets/toolshighlight.png" ),
				BackgroundDisabledImage = null
			};

			_btnRestart.IconImage = null;
			_btnRestart.Style = ButtonStyle.Custom;
			_btnRestart.CustomImage = new CustomButtonImageSettings
			{
				BackgroundNinePatchMargin = new NinePatchMargin( 0, 0, 0, 0 ),
				BackgroundNormalImage = new ImageAsset( "/Application/assets/RestartArrow.png" ),
				BackgroundPressedImage = new ImageAsset( "/Application/assets/RestartArrow.png" ),
				BackgroundDisabledImage = null
			};

			// An alpha of about 0.5 makes the text panel a half-transparent black band.
			_pnlText.BackgroundColor = new UIColor( 0f, 0f, 0f, 0.49803922f );
			_pnlText.Clip = true;
			_pnlText.AddChildLast( _failText );

			_failText.TextColor = new UIColor( 1f, 1f, 1f, 1f );
			_failText.Font = new UIFont( FontAlias.System, 34, FontStyle.Regular );
			_failText.LineBreak = LineBreak.Character;
			_failText.HorizontalAlignment = HorizontalAlignment.Center;
			// Layout must come after every widget above is constructed, since SetWidgetLayout
			// dereferences each field and would throw NullReferenceException on a missing one.
			this.SetWidgetLayout( orientation );
			this.UpdateLanguage();
		}

		public void SetWidgetLayout (LayoutOrientation orientation)
		{
			// Any orientation other than Vertical, Horizontal included, falls to the default
			// branch.
			switch (orientation)
			{
				case LayoutOrientation.Vertical:
					// Set the design rectangle to the vertical coordinate system.
					this.DesignWidth = 544;
					this.DesignHeight = 960;

					Panel_1.SetPosition( 751f, 190f );
					Panel_1.SetSize( 100f, 100f );
					Panel_1.Anchors = Anchors.None;
					Panel_1.Visible = true;
					_btnSettings.SetPosition( 806f, 25f );
					_btnSettings.SetSize( 214f, 56f );
					_btnSettings.Anchors = Anchors.None;
					_btnSettings.Visible = true;
					_btnRestart.SetPosition( 806f, 25f );
					_btnRestart.SetSize( 214f, 56f );
					_btnRestart.Anchors = Anchors.None;
					_btnRestart.Visible = true;
					_pnlText.SetPosition( 421f, 328f );
					_pnlText.SetSize( 100f, 100f );
					_pnlText.Anchors = Anchors.None;
					_pnlText.Visible = true;
					_failText.SetPosition( 288f, 233f );
					_failText.SetSize( 214f, 36f );
					_failText.Anchors = Anchors.None;
					_failText.Visible = true;
					break;
				default:
					// Set the design rectangle to the horizontal coordinate system.
					this.DesignWidth = 960;
					this.DesignHeight = 544;

					// In landscape Panel_1 is an 80-wide strip on the right edge. Its x of 880
					// plus width 80 reaches the design width of 960, and it spans the full 544
					// height.
					Panel_1.SetPosition( 880f, 0f );
					Panel_1.SetSize( 80f, 544f );
					Panel_1.Anchors = Anchors.None;
					Panel_1.Visible = true;
					_btnSettings.SetPosition( 14f, 8f );
					_btnSettings.SetSize( 51f, 51f );
					_btnSettings.Anchors = Anchors.None;
					_btnSettings.Visible = true;
					// Both 51-pixel buttons sit at x 14 inside the strip. Settings ends at y 59,
					// so restart at y 82 leaves a 23-pixel gap.
					_btnRestart.SetPosition( 14f, 82f );
					_btnRestart.SetSize( 51f, 51f );
					_btnRestart.Anchors = Anchors.None;
					_btnRestart.Visible = true;
					_pnlText.SetPosition( 0f, 222f );
					_pnlText.SetSize( 880f, 100f );
					_pnlText.Anchors = Anchors.None;
					// The text panel and label start hidden; DisplayFailText makes them visible.
					_pnlText.Visible = false;
					_failText.SetPosition( 0f, 0f );
					_failText.SetSize( 880f, 100f );
					_failText.Anchors = Anchors.None;
					_failText.Visible = false;
					break;
			}
			_currentLayoutOrientation = orientation;
		}

		public void UpdateLanguage ()
		{
			// Fixed starting text; DisplayFailText replaces it with its own argument.
			_failText.Text = "Puny Human!";
		}

		/// <summary>
		/// Branches on the orientation stored by SetWidgetLayout; neither case takes any action.
		/// </summary>
		private void onShowing (object sender, EventArgs e)
		{
			switch (_currentLayoutOrientation)
			{
				case LayoutOrientation.Vertical:
					break;
				case LayoutOrientation.Horizontal:
					break;
			}
		}

		private void onShown (object sender, EventArgs e)
		{
			switch (_currentLayoutOrientation)
			{
				case LayoutOrientation.Vertical:
					break;
				case LayoutOrientation.Horizontal:
					break;
			}
		}
	}
}
