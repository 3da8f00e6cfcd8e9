/*
 * Shows an end screen: a black, clipped background panel holding a full-screen image, with a
 * transparent text panel of three centered labels on top. The constructor builds the widgets in
 * the horizontal layout, swaps in a custom font and steps the shared button state using pad 0.
 * Each update then cycles the first and third labels through the game's color table. Once the
 * shared input reports any button, it returns to the menu screen.
 */
using System;
using System.Linq;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;

namespace CAUI
{
	public class FinishUIS : Scene
	{
		Panel _pnlBackground;
		ImageBox ImageBox_2;
		Panel _pnlText;
		Label _lblLine1;
		Label _lblLine2;
		Label _lblLine3;
		/// <summary>
		/// Set by SetWidgetLayout so the showing and shown handlers can branch on the active
		/// layout.
		/// </summary>
		LayoutOrientation _currentLayoutOrientation;
		
		private void InitializeWidget ()
		{
			// With no orientation given, the horizontal 960 by 544 layout is built.
			InitializeWidget (LayoutOrientation.Horizontal);
		}
		
		private void InitializeWidget (LayoutOrientation orientation)
		{
			_pnlBackground = new Panel ();
			_pnlBackground.Name = "_pnlBackground";
			ImageBox_2 = new ImageBox ();
			ImageBox_2.Name = "ImageBox_2";
			_pnlText = new Panel ();
			_pnlText.Name = "_pnlText";
			_lblLine1 = new Label ();
			_lblLine1.Name = "_lblLine1";
			_lblLine2 = new Label ();
			_lblLine2.Name = "_lblLine2";
			_lblLine3 = new Label ();
			_lblLine3.Name = "_lblLine3";
			this.RootWidget.AddChildLast (_pnlBackground);
			this.Transition = new CrossFadeTransition ();
			_pnlBackground.BackgroundColor = new UIColor (0.0f, 0.0f, 0.0f, 1f);
			_pnlBackground.Clip = true;
			// The image is added before the text panel, so the text panel follows it among the
			// background's children and is laid over it.
			_pnlBackground.AddChildLast (ImageBox_2);
			_pnlBackground.AddChildLast (_pnlText);
			ImageBox_2.Image = new ImageAsset ("/Application/assets/menu.png");
			_pnlText.BackgroundColor = new UIColor (0.0f, 0.0f, 0.0f, 0.0f);
			_pnlText.Clip = true;
			_pnlText.AddChildLast (_lblLine1);
			_pnlText.AddChildLast (_lblLine2);
			_pnlText.AddChildLast (_lblLine3);
			_lblLine1.TextColor = new UIColor (1f, 1f, 0.0f, 1f);
			_lblLine1.Font = new UIFont (FontAlias.System, 25, FontStyle.Regular);
			_lblLine1.LineBreak = LineBreak.Word;
			_lblLine1.HorizontalAlignment = HorizontalAlignment.Center;
			_lblLine2.TextColor = new UIColor (1f, 1f, 0.0f, 1f);
			_lblLine2.Font = new UIFont (FontAlias.System, 25, FontStyle.Regular);
			_lblLine2.LineBreak = LineBreak.Word;
			_lblLine2.HorizontalAlignment = HorizontalAlignment.Center;
			_lblLine3.TextColor = new UIColor (1f, 1f, 0.0f, 1f);
			_lblLine3.Font = new UIFont (FontAlias.System, 25, FontStyle.Regular);
			_lblLine3.LineBreak = LineBreak.Word;
			_lblLine3.HorizontalAlignment = HorizontalAlignment.Center;
			// Layout runs only after every widget exists, since it positions all of them;
			// UpdateLanguage then fills in the texts.
			SetWidgetLayout (orientation);
			UpdateLanguage ();
		}
		
		public void SetWidgetLayout (LayoutOrientation orientation)
		{
			switch (orientation) {
			case LayoutOrientation.Vertical:
				this.DesignWidth = 544f;
				this.DesignHeight = 960f;
				_pnlBackground.SetPosition (353f, 194f);
				_pnlBackground.SetSize (100f, 100f);
				_pnlBackground.Anchors = Anchors.None;
				_pnlBackground.Visible = true;
				ImageBox_2.SetPosition (391f, 103f);
				ImageBox_2.SetSize (200f, 200f);
				ImageBox_2.Anchors = Anchors.None;
				ImageBox_2.Visible = true;
				_pnlText.SetPosition (522f, 77f);
				_pnlText.SetSize (100f, 100f);
				_pnlText.Anchors = Anchors.None;
				_pnlText.Visible = true;
				_lblLine1.SetPosition (523f, 169f);
				_lblLine1.SetSize (214f, 36f);
				_lblLine1.Anchors = Anchors.None;
				_lblLine1.Visible = true;
				_lblLine2.SetPosition (11f, 68f);
				_lblLine2.SetSize (214f, 36f);
				_lblLine2.Anchors = Anchors.None;
				_lblLine2.Visible = true;
				_lblLine3.SetPosition (11f, 68f);
				_lblLine3.SetSize (214f, 36f);
				_lblLine3.Anchors = Anchors.None;
				_lblLine3.Visible = true;
				break;
			// Any orientation other than Vertical takes this layout. Label positions are relative
			// to _pnlText, so the first label starts on screen at (108+0, 50+62) = (108, 112).
			default:
				this.DesignWidth = 960f;
				this.DesignHeight = 544f;
				_pnlBackground.SetPosition (0f, 0f);
				_pnlBackground.SetSize (960f, 544f);
				_pnlBackground.Anchors = Anchors.None;
				_pnlBackground.Visible = true;
				ImageBox_2.SetPosition (0f, 0f);
				ImageBox_2.SetSize (960f, 544f);
				ImageBox_2.Anchors = Anchors.None;
				ImageBox_2.Visible = true;
				_pnlText.SetPosition (108f, 50f);
				_pnlText.SetSize (744f, 443f);
				_pnlText.Anchors = Anchors.None;
				_pnlText.Visible = true;
				_lblLine1.SetPosition (0f, 62f);
				_lblLine1.SetSize (744f, 68f);
				_lblLine1.Anchors = Anchors.None;
				_lblLine1.Visible = true;
				_lblLine2.SetPosition (0f, 158f);
				_lblLine2.SetSize (744f, 102f);
				_lblLine2.Anchors = Anchors.None;
				_lblLine2.Visible = true;
				_lblLine3.SetPosition (0f, 313f);
				_lblLine3.SetSize (744f, 54f);
				_lblLine3.Anchors = Anchors.None;
				_lblLine3.Visible = true;
				break;
			}
			_currentLayoutOrientation = orientation;
		}
		
		public void UpdateLanguage ()
		{
			// Fixed English text; the long second line wraps by word inside its taller 102-pixel
			// label.
			_lblLine1.Text = "Congratulations human!";
			_lblLine2.Text = "You have demonstrated mankinds' worthiness to continue as a species...";
			_lblLine3.Text = "For Now.";
		}
				
		private void onShowing (object sender, EventArgs e)
		{
			switch (_currentLayoutOrientation) {
			case LayoutOrientation.Vertical:
				break;
			default:
				break;
			}
		}
		
		private void onShown (object sender, EventArgs e)
		{
			switch (_currentLayoutOrientation) {
			case LayoutOrientation.Vertical:
				break;
			default:
				break;
			}
		}

		public FinishUIS ()
		{
			InitializeWidget ();

			// These replace the 25-point system fonts set in InitializeWidget, so they must come
			// after that call: 36 points for the first and third lines, 24 for the longer second
			// line.
			UIFont lblFont = new UIFont("/Application/assets/fonts/aircruiserlight.ttf", 36, FontStyle.Regular);
			UIFont lblFont2 = new UIFont("/Application/assets/fonts/aircruiserlight.ttf", 24, FontStyle.Regular);
			
			_lblLine1.Font = lblFont;
			_lblLine2.Font = lblFont2;
			_lblLine3.Font = lblFont;

			// Moves the shared button state one step before the scene's first update, reading the
			// current buttons directly from pad 0.
			MisaZa.PlayerInput.PreviousButtonsDown = MisaZa.PlayerInput.CurrentButtonsDown;
			MisaZa.PlayerInput.CurrentButtonsDown = GamePad.GetData(0).Buttons;
		}

		/// <summary>
		/// The color table's values, copied once on the first update; _colorIndex is a fractional
		/// position within them.
		/// </summary>
		Vector4[] _colors;
		float _colorIndex;
		
		protected override void OnUpdate(float elapsedTime)
		{
			base.OnUpdate(elapsedTime);
			
			if (_colors == null) {
				_colors = MisaZa.Colors.ColorDefinitionDict.Values.ToArray();
			}
			
			// The index grows by 0.2 per update and is truncated when read, so each color lasts
			// about five updates (0.0 through 0.8 all pick entry 0). Reaching the array length
			// wraps it back to 0.
			Vector4 C = _colors[(int)_colorIndex];
			_colorIndex += 0.2f;
			if(_colorIndex >= _colors.Length){
				_colorIndex = 0f;
			}
			
			// Only the first and third lines cycle colors; the second keeps the yellow it was
			// given in InitializeWidget.
			_lblLine1.TextColor = (UIColor)C;
			_lblLine3.TextColor = (UIColor)C;
			
			if(MisaZa.PlayerInput.AnyButton()){
				// The level-select start flag is cleared before switching, so the menu screen is
				// reached with it off.
				MisaZa.Game.UI.mMenu.StartFromLevelSelect = false;
				MisaZa.Game.UI.GotoMenuScreen();
			}
		}
	}
}
