/*
 * Builds the settings scene's widget tree. A white full-scene panel sits at the back, and above it
 * a black clipping panel holds a background image, music and sound icons, four arrow buttons, two
 * rows of ten numbered segment images and three captioned buttons. InitializeWidget creates and
 * names every widget, attaches them, and assigns images, button skins and fonts. It then calls
 * SetWidgetLayout to place them for an orientation and UpdateLanguage to set captions.
 * SetWidgetLayout records the orientation it applied in _currentLayoutOrientation, which onShowing
 * and onShown switch on. The constructor in SettingsUIS.cs calls InitializeWidget first and then
 * changes visibility, enabled state and fonts of these same widgets.
 */
using System;
using Sce.PlayStation.HighLevel.UI;

namespace CAUI
{
	public partial class SettingsUIS : Sce.PlayStation.HighLevel.UI.Scene
	{
		/// <summary>
		/// Backdrop panel anchored to all four edges so it follows the scene's size; painted opaque
		/// white in InitializeWidget.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Panel sceneBackgroundPanel;
		/// <summary>
		/// Opaque black panel with Clip set; every other widget is its child, so their coordinates
		/// are relative to it and anything outside its rectangle is cut off.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Panel _backgroundPanel;
		/// <summary>
		/// Full-panel picture attached as the first child, so every widget attached after it is
		/// drawn over it.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageBackground;
		/// <summary>
		/// Music and sound icons only label their rows; no touch handler is attached to them.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageMusic;
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageSound;
		/// <summary>
		/// Arrow buttons: Down lowers and Up raises the matching volume by 0.1 in SettingsUIS.cs,
		/// and each is disabled at its end of the range, which switches it to its disabled skin.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Button _buttonMusicDown;
		private Sce.PlayStation.HighLevel.UI.Button _buttonSoundDown;
		private Sce.PlayStation.HighLevel.UI.Button _buttonMusicUp;
		private Sce.PlayStation.HighLevel.UI.Button _buttonSoundUp;
		/// <summary>
		/// Music segments: SettingsUIS.cs places _imageM1 through _imageM10 into _musicArray at
		/// indices 0 to 9, so the order of these declarations does not decide which segment lights
		/// for a given level.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageM1;
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageM2;
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageM10;
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageM9;
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageM8;
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageM7;
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageM6;
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageM5;
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageM4;
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageM3;
		/// <summary>
		/// Sound segments, gathered into _soundArray as _imageS1 through _imageS10 at indices 0 to
		/// 9.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageS1;
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageS2;
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageS3;
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageS4;
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageS5;
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageS6;
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageS7;
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageS8;
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageS9;
		private Sce.PlayStation.HighLevel.UI.ImageBox _imageS10;
		/// <summary>
		/// Captioned buttons. Their text comes from UpdateLanguage, and their font is replaced in
		/// the SettingsUIS constructor.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Button _buttonDone;
		/// <summary>
		/// Hidden and disabled by the constructor when it is passed displayButtons false.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Button _buttonLevelSelect;
		private Sce.PlayStation.HighLevel.UI.Button _btnCredits;
		/// <summary>
		/// Orientation last passed to SetWidgetLayout, stored exactly as given; onShowing and
		/// onShown branch on it.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.LayoutOrientation _currentLayoutOrientation;
		
		/// <summary>
		/// Entry used by the constructor; it always builds the horizontal layout.
		/// </summary>
		private void InitializeWidget()
		{
			this.InitializeWidget(Sce.PlayStation.HighLevel.UI.LayoutOrientation.Horizontal);
		}

		/// <summary>
		/// Work runs in a fixed order: every widget is created and named, then the tree is
		/// assembled, then content is assigned. Only then does SetWidgetLayout run, because it sets
		/// position, size and visibility on widgets that must already exist and be attached.
		/// </summary>
		private void InitializeWidget(Sce.PlayStation.HighLevel.UI.LayoutOrientation orientation)
		{
			this.sceneBackgroundPanel = new Sce.PlayStation.HighLevel.UI.Panel();
			this.sceneBackgroundPanel.Name = "sceneBackgroundPanel";
			this._backgroundPanel = new Sce.PlayStation.HighLevel.UI.Panel();
			this._backgroundPanel.Name = "_backgroundPanel";
			this._imageBackground = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageBackground.Name = "_imageBackground";
			this._imageMusic = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageMusic.Name = "_imageMusic";
			this._imageSound = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageSound.Name = "_imageSound";
			this._buttonMusicDown = new Sce.PlayStation.HighLevel.UI.Button();
			this._buttonMusicDown.Name = "_buttonMusicDown";
			this._buttonSoundDown = new Sce.PlayStation.HighLevel.UI.Button();
			this._buttonSoundDown.Name = "_buttonSoundDown";
			this._buttonMusicUp = new Sce.PlayStation.HighLevel.UI.Button();
			this._buttonMusicUp.Name = "_buttonMusicUp";
			this._buttonSoundUp = new Sce.PlayStation.HighLevel.UI.Button();
			this._buttonSoundUp.Name = "_buttonSoundUp";
			this._imageM1 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageM1.Name = "_imageM1";
			this._imageM2 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageM2.Name = "_imageM2";
			this._imageM10 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageM10.Name = "_imageM10";
			this._imageM9 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageM9.Name = "_imageM9";
			this._imageM8 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageM8.Name = "_imageM8";
			this._imageM7 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageM7.Name = "_imageM7";
			this._imageM6 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageM6.Name = "_imageM6";
			this._imageM5 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageM5.Name = "_imageM5";
			this._imageM4 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageM4.Name = "_imageM4";
			this._imageM3 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageM3.Name = "_imageM3";
			this._imageS1 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageS1.Name = "_imageS1";
			this._imageS2 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageS2.Name = "_imageS2";
			this._imageS3 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageS3.Name = "_imageS3";
			this._imageS4 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageS4.Name = "_imageS4";
			this._imageS5 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageS5.Name = "_imageS5";
			this._imageS6 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageS6.Name = "_imageS6";
			this._imageS7 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageS7.Name = "_imageS7";
			this._imageS8 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageS8.Name = "_imageS8";
			this._imageS9 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageS9.Name = "_imageS9";
			this._imageS10 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this._imageS10.Name = "_imageS10";
			this._buttonDone = new Sce.PlayStation.HighLevel.UI.Button();
			this._buttonDone.Name = "_buttonDone";
			this._buttonLevelSelect = new Sce.PlayStation.HighLevel.UI.Button();
			this._buttonLevelSelect.Name = "_buttonLevelSelect";
			this._btnCredits = new Sce.PlayStation.HighLevel.UI.Button();
			this._btnCredits.Name = "_btnCredits";
			// Opaque white (RGBA 1,1,1,1). In the horizontal layout _backgroundPanel covers the
			// same 960x544 area in opaque black, so this white does not show there.
			this.sceneBackgroundPanel.BackgroundColor = new Sce.PlayStation.HighLevel.UI.UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			// Both panels are direct children of RootWidget; _backgroundPanel is added second, so
			// it is drawn over the white backdrop.
			this.RootWidget.AddChildLast(this.sceneBackgroundPanel);
			this.RootWidget.AddChildLast(this._backgroundPanel);
			// Cross-fade is the transition played when this scene is pushed onto or popped from
			// UISystem.
			this.Transition = new Sce.PlayStation.HighLevel.UI.CrossFadeTransition();
			this._backgroundPanel.BackgroundColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			// Clip keeps all children inside the panel's rectangle. This decides what shows in the
			// vertical layout, where the panel is only 100x100.
			this._backgroundPanel.Clip = true;
			// Attach order is drawing order: background first, then icons, arrows, segments and
			// text buttons on top.
			this._backgroundPanel.AddChildLast(this._imageBackground);
			this._backgroundPanel.AddChildLast(this._imageMusic);
			this._backgroundPanel.AddChildLast(this._imageSound);
			this._backgroundPanel.AddChildLast(this._buttonMusicDown);
			this._backgroundPanel.AddChildLast(this._buttonSoundDown);
			this._backgroundPanel.AddChildLast(this._buttonMusicUp);
			this._backgroundPanel.AddChildLast(this._buttonSoundUp);
			// Music segments are attached as 1, 2, then 10 down to 3. In the horizontal layout
			// they sit side by side, so this order only matters where they overlap, as in the
			// vertical layout.
			this._backgroundPanel.AddChildLast(this._imageM1);
			this._backgroundPanel.AddChildLast(this._imageM2);
			this._backgroundPanel.AddChildLast(this._imageM10);
			this._backgroundPanel.AddChildLast(this._imageM9);
			this._backgroundPanel.AddChildLast(this._imageM8);
			this._backgroundPanel.AddChildLast(this._imageM7);
			this._backgroundPanel.AddChildLast(this._imageM6);
			this._backgroundPanel.AddChildLast(this._imageM5);
			this._backgroundPanel.AddChildLast(this._imageM4);
			this._backgroundPanel.AddChildLast(this._imageM3);
			this._backgroundPanel.AddChildLast(this._imageS1);
			this._backgroundPanel.AddChildLast(this._imageS2);
			this._backgroundPanel.AddChildLast(this._imageS3);
			this._backgroundPanel.AddChildLast(this._imageS4);
			this._backgroundPanel.AddChildLast(this._imageS5);
			this._backgroundPanel.AddChildLast(this._imageS6);
			this._backgroundPanel.AddChildLast(this._imageS7);
			this._backgroundPanel.AddChildLast(this._imageS8);
			this._backgroundPanel.AddChildLast(this._imageS9);
			this._backgroundPanel.AddChildLast(this._imageS10);
			this._backgroundPanel.AddChildLast(this._buttonDone);
			this._backgroundPanel.AddChildLast(this._buttonLevelSelect);
			this._backgroundPanel.AddChildLast(this._btnCredits);
			// Every widget gets its own new ImageAsset, even where two widgets show the same file.
			this._imageBackground.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/menu.png");
			this._imageMusic.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/music.png");
			this._imageMusic.ImageScaleType = Sce.PlayStation.HighLevel.UI.ImageScaleType.Normal;
			this._imageSound.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/sound.png");
			this._imageSound.ImageScaleType = Sce.PlayStation.HighLevel.UI.ImageScaleType.Normal;
			// With no icon and Custom style, the button draws only the backgrounds from
			// CustomImage instead of the default button skin.
			this._buttonMusicDown.IconImage = null;
			this._buttonMusicDown.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			// Normal shows at rest, pressed while touched, and disabled once SettingsUIS sets
			// Enabled to false at zero volume. A zero nine-patch margin keeps no fixed border, so
			// the whole image scales to the button's size (65x65 in the horizontal layout).
			this._buttonMusicDown.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings()
			{
				BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/left.png"),
				BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/lefthighlight.png"),
				BackgroundDisabledImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/leftdisabled.png"),
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
			this._buttonSoundDown.IconImage = null;
			this._buttonSoundDown.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			// Same left-arrow skin as the music Down button; the two differ only in position and
			// in which volume their handler changes.
			this._buttonSoundDown.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings()
			{
				BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/left.png"),
				BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/lefthighlight.png"),
				BackgroundDisabledImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/leftdisabled.png"),
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
			this._buttonMusicUp.IconImage = null;
			this._buttonMusicUp.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			// Up buttons use the right-arrow set; their disabled image appears once the matching
			// volume reaches 1.
			this._buttonMusicUp.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings()
			{
				BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/right.png"),
				BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/righthighlight.png"),
				BackgroundDisabledImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/rightdisabled.png"),
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
			this._buttonSoundUp.IconImage = null;
			this._buttonSoundUp.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			this._buttonSoundUp.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings()
			{
				BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/right.png"),
				BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/righthighlight.png"),
				BackgroundDisabledImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/rightdisabled.png"),
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
			// Segment k shows file 0k.png, or 10.png for the tenth. The music row is assigned in
			// the same shuffled order it was attached in, but each widget still gets the file
			// matching its number.
			this._imageM1.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/01.png");
			this._imageM2.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/02.png");
			this._imageM10.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/10.png");
			this._imageM9.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/09.png");
			this._imageM8.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/08.png");
			this._imageM7.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/07.png");
			this._imageM6.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/06.png");
			this._imageM5.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/05.png");
			this._imageM4.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/04.png");
			this._imageM3.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/03.png");
			// Sound segments reuse the same ten files as the music row, in numeric order.
			this._imageS1.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/01.png");
			this._imageS2.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/02.png");
			this._imageS3.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/03.png");
			this._imageS4.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/04.png");
			this._imageS5.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/05.png");
			this._imageS6.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/06.png");
			this._imageS7.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/07.png");
			this._imageS8.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/08.png");
			this._imageS9.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/09.png");
			this._imageS10.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/10.png");
			// White text at a 25-point system font; the constructor later swaps the font for a
			// 24-point font loaded from assets/fonts.
			this._buttonDone.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			this._buttonDone.TextFont = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System,25,Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this._buttonLevelSelect.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			this._buttonLevelSelect.TextFont = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System,25,Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this._btnCredits.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			this._btnCredits.TextFont = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System,25,Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			// Layout comes after content assignment. UpdateLanguage runs last, so captions are set
			// only on fully built and placed buttons.
			SetWidgetLayout(orientation);
			this.UpdateLanguage();
		}
		
		/// <summary>
		/// Sets design size, position, size, anchors and visibility for every widget. Only Vertical
		/// has its own case; Horizontal and any other value take the default landscape branch.
		/// Every widget is made visible, so calling this after construction shows the segments
		/// AdjustSound hid and the level-select button the constructor hid, until those are
		/// reapplied.
		/// </summary>
		public void SetWidgetLayout(Sce.PlayStation.HighLevel.UI.LayoutOrientation orientation)
		{
			switch (orientation)
			{
			case Sce.PlayStation.HighLevel.UI.LayoutOrientation.Vertical:
			{
				// Portrait design area of 544 by 960, the landscape dimensions swapped.
				this.DesignWidth = 544.0f;
				this.DesignHeight = 960.0f;
				this.sceneBackgroundPanel.SetPosition(0.0f, 0.0f);
				this.sceneBackgroundPanel.SetSize(544.0f, 960.0f);
				// The backdrop is the only widget anchored to all edges; every other widget uses
				// Anchors.None and keeps its design coordinates.
				this.sceneBackgroundPanel.Anchors = Anchors.Left | Anchors.Right | Anchors.Top | Anchors.Bottom;
				this.sceneBackgroundPanel.Visible = true;
				// Here the clipping panel is a 100x100 square at (156,115), so any part of a child
				// outside that square is not drawn.
				this._backgroundPanel.SetPosition(156.0f, 115.0f);
				this._backgroundPanel.SetSize(100.0f, 100.0f);
				this._backgroundPanel.Anchors = Anchors.None;
				this._backgroundPanel.Visible = true;
				this._imageBackground.SetPosition(301.0f, 142.0f);
				this._imageBackground.SetSize(200.0f, 200.0f);
				this._imageBackground.Anchors = Anchors.None;
				this._imageBackground.Visible = true;
				this._imageMusic.SetPosition(88.0f, 35.0f);
				this._imageMusic.SetSize(200.0f, 200.0f);
				this._imageMusic.Anchors = Anchors.None;
				this._imageMusic.Visible = true;
				this._imageSound.SetPosition(88.0f, 35.0f);
				this._imageSound.SetSize(200.0f, 200.0f);
				this._imageSound.Anchors = Anchors.None;
				this._imageSound.Visible = true;
				// The four arrow buttons share one 214x56 rectangle at (59,211) in this layout, so
				// they overlap.
				this._buttonMusicDown.SetPosition(59.0f, 211.0f);
				this._buttonMusicDown.SetSize(214.0f, 56.0f);
				this._buttonMusicDown.Anchors = Anchors.None;
				this._buttonMusicDown.Visible = true;
				this._buttonSoundDown.SetPosition(59.0f, 211.0f);
				this._buttonSoundDown.SetSize(214.0f, 56.0f);
				this._buttonSoundDown.Anchors = Anchors.None;
				this._buttonSoundDown.Visible = true;
				this._buttonMusicUp.SetPosition(59.0f, 211.0f);
				this._buttonMusicUp.SetSize(214.0f, 56.0f);
				this._buttonMusicUp.Anchors = Anchors.None;
				this._buttonMusicUp.Visible = true;
				this._buttonSoundUp.SetPosition(59.0f, 211.0f);
				this._buttonSoundUp.SetSize(214.0f, 56.0f);
				this._buttonSoundUp.Anchors = Anchors.None;
				this._buttonSoundUp.Visible = true;
				// All twenty segments share one 200x200 box at (216,33) here. With all of them
				// visible, the last one attached, _imageS10, is drawn on top.
				this._imageM1.SetPosition(216.0f, 33.0f);
				this._imageM1.SetSize(200.0f, 200.0f);
				this._imageM1.Anchors = Anchors.None;
				this._imageM1.Visible = true;
				this._imageM2.SetPosition(216.0f, 33.0f);
				this._imageM2.SetSize(200.0f, 200.0f);
				this._imageM2.Anchors = Anchors.None;
				this._imageM2.Visible = true;
				this._imageM10.SetPosition(216.0f, 33.0f);
				this._imageM10.SetSize(200.0f, 200.0f);
				this._imageM10.Anchors = Anchors.None;
				this._imageM10.Visible = true;
				this._imageM9.SetPosition(216.0f, 33.0f);
				this._imageM9.SetSize(200.0f, 200.0f);
				this._imageM9.Anchors = Anchors.None;
				this._imageM9.Visible = true;
				this._imageM8.SetPosition(216.0f, 33.0f);
				this._imageM8.SetSize(200.0f, 200.0f);
				this._imageM8.Anchors = Anchors.None;
				this._imageM8.Visible = true;
				this._imageM7.SetPosition(216.0f, 33.0f);
				this._imageM7.SetSize(200.0f, 200.0f);
				this._imageM7.Anchors = Anchors.None;
				this._imageM7.Visible = true;
				this._imageM6.SetPosition(216.0f, 33.0f);
				this._imageM6.SetSize(200.0f, 200.0f);
				this._imageM6.Anchors = Anchors.None;
				this._imageM6.Visible = true;
				this._imageM5.SetPosition(216.0f, 33.0f);
				this._imageM5.SetSize(200.0f, 200.0f);
				this._imageM5.Anchors = Anchors.None;
				this._imageM5.Visible = true;
				this._imageM4.SetPosition(216.0f, 33.0f);
				this._imageM4.SetSize(200.0f, 200.0f);
				this._imageM4.Anchors = Anchors.None;
				this._imageM4.Visible = true;
				this._imageM3.SetPosition(216.0f, 33.0f);
				this._imageM3.SetSize(200.0f, 200.0f);
				this._imageM3.Anchors = Anchors.None;
				this._imageM3.Visible = true;
				this._imageS1.SetPosition(216.0f, 33.0f);
				this._imageS1.SetSize(200.0f, 200.0f);
				this._imageS1.Anchors = Anchors.None;
				this._imageS1.Visible = true;
				this._imageS2.SetPosition(216.0f, 33.0f);
				this._imageS2.SetSize(200.0f, 200.0f);
				this._imageS2.Anchors = Anchors.None;
				this._imageS2.Visible = true;
				this._imageS3.SetPosition(216.0f, 33.0f);
				this._imageS3.SetSize(200.0f, 200.0f);
				this._imageS3.Anchors = Anchors.None;
				this._imageS3.Visible = true;
				this._imageS4.SetPosition(216.0f, 33.0f);
				this._imageS4.SetSize(200.0f, 200.0f);
				this._imageS4.Anchors = Anchors.None;
				this._imageS4.Visible = true;
				this._imageS5.SetPosition(216.0f, 33.0f);
				this._imageS5.SetSize(200.0f, 200.0f);
				this._imageS5.Anchors = Anchors.None;
				this._imageS5.Visible = true;
				this._imageS6.SetPosition(216.0f, 33.0f);
				this._imageS6.SetSize(200.0f, 200.0f);
				this._imageS6.Anchors = Anchors.None;
				this._imageS6.Visible = true;
				this._imageS7.SetPosition(216.0f, 33.0f);
				this._imageS7.SetSize(200.0f, 200.0f);
				this._imageS7.Anchors = Anchors.None;
				this._imageS7.Visible = true;
				this._imageS8.SetPosition(216.0f, 33.0f);
				this._imageS8.SetSize(200.0f, 200.0f);
				this._imageS8.Anchors = Anchors.None;
				this._imageS8.Visible = true;
				this._imageS9.SetPosition(216.0f, 33.0f);
				this._imageS9.SetSize(200.0f, 200.0f);
				this._imageS9.Anchors = Anchors.None;
				this._imageS9.Visible = true;
				this._imageS10.SetPosition(216.0f, 33.0f);
				this._imageS10.SetSize(200.0f, 200.0f);
				this._imageS10.Anchors = Anchors.None;
				this._imageS10.Visible = true;
				this._buttonDone.SetPosition(394.0f, 448.0f);
				this._buttonDone.SetSize(214.0f, 56.0f);
				this._buttonDone.Anchors = Anchors.None;
				this._buttonDone.Visible = true;
				// Level Select and Credits share (93,363) and the same 214x56 size in this layout.
				this._buttonLevelSelect.SetPosition(93.0f, 363.0f);
				this._buttonLevelSelect.SetSize(214.0f, 56.0f);
				this._buttonLevelSelect.Anchors = Anchors.None;
				this._buttonLevelSelect.Visible = true;
				this._btnCredits.SetPosition(93.0f, 363.0f);
				this._btnCredits.SetSize(214.0f, 56.0f);
				this._btnCredits.Anchors = Anchors.None;
				this._btnCredits.Visible = true;
			}
			break;
			default:
			{
				// Landscape design area of 960x544. The backdrop, the clipping panel and the
				// background image each fill it exactly from (0,0).
				this.DesignWidth = 960.0f;
				this.DesignHeight = 544.0f;
				this.sceneBackgroundPanel.SetPosition(0.0f, 0.0f);
				this.sceneBackgroundPanel.SetSize(960.0f, 544.0f);
				this.sceneBackgroundPanel.Anchors = Anchors.Left | Anchors.Right | Anchors.Top | Anchors.Bottom;
				this.sceneBackgroundPanel.Visible = true;
				this._backgroundPanel.SetPosition(0.0f, 0.0f);
				this._backgroundPanel.SetSize(960.0f, 544.0f);
				this._backgroundPanel.Anchors = Anchors.None;
				this._backgroundPanel.Visible = true;
				this._imageBackground.SetPosition(0.0f, 0.0f);
				this._imageBackground.SetSize(960.0f, 544.0f);
				this._imageBackground.Anchors = Anchors.None;
				this._imageBackground.Visible = true;
				// Each row reads left to right as Down arrow at x 169, icon at 281, segments, then
				// Up arrow at 654. The music row sits at y 87 and the sound row at y 259, with
				// icons and arrows 65 high.
				this._imageMusic.SetPosition(281.0f, 87.0f);
				this._imageMusic.SetSize(65.0f, 65.0f);
				this._imageMusic.Anchors = Anchors.None;
				this._imageMusic.Visible = true;
				this._imageSound.SetPosition(281.0f, 259.0f);
				this._imageSound.SetSize(65.0f, 65.0f);
				this._imageSound.Anchors = Anchors.None;
				this._imageSound.Visible = true;
				this._buttonMusicDown.SetPosition(169.0f, 87.0f);
				this._buttonMusicDown.SetSize(65.0f, 65.0f);
				this._buttonMusicDown.Anchors = Anchors.None;
				this._buttonMusicDown.Visible = true;
				this._buttonSoundDown.SetPosition(169.0f, 259.0f);
				this._buttonSoundDown.SetSize(65.0f, 65.0f);
				this._buttonSoundDown.Anchors = Anchors.None;
				this._buttonSoundDown.Visible = true;
				this._buttonMusicUp.SetPosition(654.0f, 87.0f);
				this._buttonMusicUp.SetSize(65.0f, 65.0f);
				this._buttonMusicUp.Anchors = Anchors.None;
				this._buttonMusicUp.Visible = true;
				this._buttonSoundUp.SetPosition(654.0f, 259.0f);
				this._buttonSoundUp.SetSize(65.0f, 65.0f);
				this._buttonSoundUp.Anchors = Anchors.None;
				this._buttonSoundUp.Visible = true;
				// Music segments are 21x64 on a pitch of 21 or 22: 378, 400, 421, 442, 464, 485,
				// 506, 528, 549, 570. _imageM10 therefore ends at 591, leaving 63 pixels before
				// the Up arrow at 654.
				this._imageM1.SetPosition(378.0f, 88.0f);
				this._imageM1.SetSize(21.0f, 64.0f);
				this._imageM1.Anchors = Anchors.None;
				this._imageM1.Visible = true;
				this._imageM2.SetPosition(400.0f, 88.0f);
				this._imageM2.SetSize(21.0f, 64.0f);
				this._imageM2.Anchors = Anchors.None;
				this._imageM2.Visible = true;
				this._imageM10.SetPosition(570.0f, 88.0f);
				this._imageM10.SetSize(21.0f, 64.0f);
				this._imageM10.Anchors = Anchors.None;
				this._imageM10.Visible = true;
				this._imageM9.SetPosition(549.0f, 88.0f);
				this._imageM9.SetSize(21.0f, 64.0f);
				this._imageM9.Anchors = Anchors.None;
				this._imageM9.Visible = true;
				this._imageM8.SetPosition(528.0f, 88.0f);
				this._imageM8.SetSize(21.0f, 64.0f);
				this._imageM8.Anchors = Anchors.None;
				this._imageM8.Visible = true;
				this._imageM7.SetPosition(506.0f, 88.0f);
				this._imageM7.SetSize(21.0f, 64.0f);
				this._imageM7.Anchors = Anchors.None;
				this._imageM7.Visible = true;
				this._imageM6.SetPosition(485.0f, 88.0f);
				this._imageM6.SetSize(21.0f, 64.0f);
				this._imageM6.Anchors = Anchors.None;
				this._imageM6.Visible = true;
				this._imageM5.SetPosition(464.0f, 88.0f);
				this._imageM5.SetSize(21.0f, 64.0f);
				this._imageM5.Anchors = Anchors.None;
				this._imageM5.Visible = true;
				this._imageM4.SetPosition(442.0f, 88.0f);
				this._imageM4.SetSize(21.0f, 64.0f);
				this._imageM4.Anchors = Anchors.None;
				this._imageM4.Visible = true;
				this._imageM3.SetPosition(421.0f, 88.0f);
				this._imageM3.SetSize(21.0f, 64.0f);
				this._imageM3.Anchors = Anchors.None;
				this._imageM3.Visible = true;
				// Sound segments are 20x64 on a pitch of 20 or 21, from 391 to 572, so _imageS10
				// ends at 592. This row starts 13 pixels further right than the music row.
				this._imageS1.SetPosition(391.0f, 259.0f);
				this._imageS1.SetSize(20.0f, 64.0f);
				this._imageS1.Anchors = Anchors.None;
				this._imageS1.Visible = true;
				this._imageS2.SetPosition(411.0f, 259.0f);
				this._imageS2.SetSize(20.0f, 64.0f);
				this._imageS2.Anchors = Anchors.None;
				this._imageS2.Visible = true;
				this._imageS3.SetPosition(431.0f, 259.0f);
				this._imageS3.SetSize(20.0f, 64.0f);
				this._imageS3.Anchors = Anchors.None;
				this._imageS3.Visible = true;
				this._imageS4.SetPosition(451.0f, 259.0f);
				this._imageS4.SetSize(20.0f, 64.0f);
				this._imageS4.Anchors = Anchors.None;
				this._imageS4.Visible = true;
				this._imageS5.SetPosition(471.0f, 259.0f);
				this._imageS5.SetSize(20.0f, 64.0f);
				this._imageS5.Anchors = Anchors.None;
				this._imageS5.Visible = true;
				this._imageS6.SetPosition(492.0f, 259.0f);
				this._imageS6.SetSize(20.0f, 64.0f);
				this._imageS6.Anchors = Anchors.None;
				this._imageS6.Visible = true;
				this._imageS7.SetPosition(512.0f, 259.0f);
				this._imageS7.SetSize(20.0f, 64.0f);
				this._imageS7.Anchors = Anchors.None;
				this._imageS7.Visible = true;
				this._imageS8.SetPosition(532.0f, 259.0f);
				this._imageS8.SetSize(20.0f, 64.0f);
				this._imageS8.Anchors = Anchors.None;
				this._imageS8.Visible = true;
				this._imageS9.SetPosition(552.0f, 259.0f);
				this._imageS9.SetSize(20.0f, 64.0f);
				this._imageS9.Anchors = Anchors.None;
				this._imageS9.Visible = true;
				this._imageS10.SetPosition(572.0f, 259.0f);
				this._imageS10.SetSize(20.0f, 64.0f);
				this._imageS10.Anchors = Anchors.None;
				this._imageS10.Visible = true;
				// Done spans x 414 to 546, centred on x 480, half of the 960 width.
				this._buttonDone.SetPosition(414.0f, 458.0f);
				this._buttonDone.SetSize(132.0f, 54.0f);
				this._buttonDone.Anchors = Anchors.None;
				this._buttonDone.Visible = true;
				// Level Select spans x 354 to 609 just above Done, centred on 481.5.
				this._buttonLevelSelect.SetPosition(354.0f, 376.0f);
				this._buttonLevelSelect.SetSize(255.0f, 54.0f);
				this._buttonLevelSelect.Anchors = Anchors.None;
				this._buttonLevelSelect.Visible = true;
				// Credits spans x 796 to 959 and y 490 to 544, so it rests on the bottom edge in
				// the lower right corner.
				this._btnCredits.SetPosition(796.0f, 490.0f);
				this._btnCredits.SetSize(163.0f, 54.0f);
				this._btnCredits.Anchors = Anchors.None;
				this._btnCredits.Visible = true;
			}
			break;
			}
			// Stored after the switch, as passed, so it names the argument rather than the branch;
			// any non-Vertical value is kept even though it got the landscape layout.
			this._currentLayoutOrientation = orientation;
		}
		
		/// <summary>
		/// Captions are fixed English strings; InitializeWidget calls this after layout.
		/// </summary>
		public void UpdateLanguage()
		{
			this._buttonDone.Text = "Done";
			this._buttonLevelSelect.Text = "Level Select";
			this._btnCredits.Text = "Credits";
		}
		
		/// <summary>
		/// Branches on the stored orientation; neither branch takes any action.
		/// </summary>
		private void onShowing(object sender, EventArgs e)
		{
			switch(this._currentLayoutOrientation)
			{
			case LayoutOrientation.Vertical:
				break;
			default:
				break;
			}
		}
		
		private void onShown(object sender, EventArgs e)
		{
			switch (this._currentLayoutOrientation) {
			case LayoutOrientation.Vertical:
				break;
			default:
				break;
			}
		}
	}
}
