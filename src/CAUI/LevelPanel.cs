/*
 * Builds a panel holding eight image buttons, each paired with a red info label and a yellow time
 * label, over a translucent black, clipped background. The constructor calls InitializeWidget,
 * which creates and names all 24 widgets, adds them as children, styles them, and then calls
 * SetWidgetLayout and UpdateLanguage. The constructor then replaces the button and label fonts
 * with a TrueType font whose size depends on screen width. SetWidgetLayout can be called again
 * later to move, resize and show every widget for a portrait or landscape arrangement. It does not
 * recreate any widget.
 */
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.UI;
using Label = Sce.PlayStation.HighLevel.UI.Label;

namespace CAUI
{
	/// <summary>
	/// A UI Panel subclass that owns all of its child widgets as fields; every field is created in
	/// InitializeWidget, so any method that touches them must run after the constructor has called
	/// it.
	/// </summary>
	public class LevelPanel : Sce.PlayStation.HighLevel.UI.Panel
	{
		/// <summary>
		/// The eight buttons; in the landscape layout, 1 to 4 fill the top row from left to right
		/// and 5 to 8 fill the bottom row.
		/// </summary>
		private Button _btn1;
		private Button _btn2;
		private Button _btn3;
		private Button _btn4;
		private Button _btn5;
		private Button _btn6;
		private Button _btn7;
		private Button _btn8;
		
		/// <summary>
		/// Info labels, one per button; in the landscape layout each sits directly below the button
		/// with the same number.
		/// </summary>
		private Label _lblInfo1;
		private Label _lblInfo2;
		private Label _lblInfo3;
		private Label _lblInfo4;
		private Label _lblInfo5;
		private Label _lblInfo6;
		private Label _lblInfo7;
		private Label _lblInfo8;
		
		/// <summary>
		/// Time labels, one per button; in the landscape layout each sits directly above the button
		/// with the same number.
		/// </summary>
		private Label _lblTime1;
		private Label _lblTime2;
		private Label _lblTime3;
		private Label _lblTime4;
		private Label _lblTime5;
		private Label _lblTime6;
		private Label _lblTime7;
		private Label _lblTime8;
		
		/// <summary>
		/// Holds the orientation last passed to SetWidgetLayout; it is written only after every
		/// widget has been placed.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;
		
		private void InitializeWidget()
		{
			// The parameterless overload passes Horizontal, which SetWidgetLayout handles in its
			// default branch, so a newly constructed panel always starts in the 960x544 landscape
			// grid.
			InitializeWidget(LayoutOrientation.Horizontal);
		}

		/// <summary>
		/// The order of steps matters: widgets are created first because adding, styling,
		/// SetWidgetLayout and UpdateLanguage all dereference the fields, and a null field would
		/// throw at the first property set.
		/// </summary>
		private void InitializeWidget(LayoutOrientation orientation)
		{
			// 1. Instantiate Button's instance
			_btn1 = new Button();
			// Each Name string equals its field name, so a widget found by name in the child list
			// maps straight back to its field.
			_btn1.Name = "_btn1";
			_btn2 = new Button();
			_btn2.Name = "_btn2";
			_btn3 = new Button();
			_btn3.Name = "_btn3";
			_btn4 = new Button();
			_btn4.Name = "_btn4";
			_btn5 = new Button();
			_btn5.Name = "_btn5";
			_btn6 = new Button();
			_btn6.Name = "_btn6";
			_btn7 = new Button();
			_btn7.Name = "_btn7";
			_btn8 = new Button();
			_btn8.Name = "_btn8";
			
			_lblInfo1 = new Label();
			_lblInfo1.Name = "_lblInfo1";
			_lblInfo2 = new Label();
			_lblInfo2.Name = "_lblInfo2";
			_lblInfo3 = new Label();
			_lblInfo3.Name = "_lblInfo3";
			_lblInfo4 = new Label();
			_lblInfo4.Name = "_lblInfo4";
			_lblInfo5 = new Label();
			_lblInfo5.Name = "_lblInfo5";
			_lblInfo6 = new Label();
			_lblInfo6.Name = "_lblInfo6";
			_lblInfo7 = new Label();
			_lblInfo7.Name = "_lblInfo7";
			_lblInfo8 = new Label();
			_lblInfo8.Name = "_lblInfo8";
			
			_lblTime1 = new Label();
			_lblTime1.Name = "_lblTime1";
			_lblTime2 = new Label();
			_lblTime2.Name = "_lblTime2";
			_lblTime3 = new Label();
			_lblTime3.Name = "_lblTime3";
			_lblTime4 = new Label();
			_lblTime4.Name = "_lblTime4";
			_lblTime5 = new Label();
			_lblTime5.Name = "_lblTime5";
			_lblTime6 = new Label();
			_lblTime6.Name = "_lblTime6";
			_lblTime7 = new Label();
			_lblTime7.Name = "_lblTime7";
			_lblTime8 = new Label();
			_lblTime8.Name = "_lblTime8";
	
			// Add Child widgets
			BackgroundColor = new UIColor(0.0f, 0.0f, 0.0f, 0.2f);
			// Children drawn outside the panel's bounds are cut off; together with the 0.2 alpha
			// black background, this gives a dimmed, bounded area behind the tiles.
			Clip = true;
			
			// Buttons are added first, then the info labels, then the time labels, so the labels
			// come after the buttons in the child list.
			AddChildLast(_btn1);
			AddChildLast(_btn2);
			AddChildLast(_btn3);
			AddChildLast(_btn4);
			AddChildLast(_btn5);
			AddChildLast(_btn6);
			AddChildLast(_btn7);
			AddChildLast(_btn8);
			
			AddChildLast(_lblInfo1);
			AddChildLast(_lblInfo2);
			AddChildLast(_lblInfo3);
			AddChildLast(_lblInfo4);
			AddChildLast(_lblInfo5);
			AddChildLast(_lblInfo6);
			AddChildLast(_lblInfo7);
			AddChildLast(_lblInfo8);

			AddChildLast(_lblTime1);
			AddChildLast(_lblTime2);
			AddChildLast(_lblTime3);
			AddChildLast(_lblTime4);
			AddChildLast(_lblTime5);
			AddChildLast(_lblTime6);
			AddChildLast(_lblTime7);
			AddChildLast(_lblTime8);
	
			// Set default widget settings
			
			_btn1.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			// This 25-point system font is temporary: the constructor overwrites TextFont on every
			// button right after InitializeWidget returns.
			_btn1.TextFont = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			// Custom style makes the button draw the images from CustomImage instead of the
			// built-in skin, so the assignment below is what gives the button its look.
			_btn1.Style = ButtonStyle.Custom;
			// Each button loads its own ImageAsset from the same tile path. With the pressed and
			// disabled images null, only the normal image is supplied. Zero nine-patch margins
			// mean no border region is kept fixed, so the whole image stretches to the button's
			// size.
			_btn1.CustomImage = new CustomButtonImageSettings()
			{    
			    BackgroundNormalImage  = new ImageAsset("/Application/assets/TestLevelTile.PNG"),
			    BackgroundPressedImage = null,
			    BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			// Buttons 2 to 8 repeat exactly the settings of button 1, so a style change has to be
			// made in all eight blocks.
			_btn2.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			_btn2.TextFont = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_btn2.Style = ButtonStyle.Custom;
			_btn2.CustomImage = new CustomButtonImageSettings()
			{    
			    BackgroundNormalImage  = new ImageAsset("/Application/assets/TestLevelTile.PNG"),
			    BackgroundPressedImage = null,
			    BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			_btn3.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			_btn3.TextFont = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_btn3.Style = ButtonStyle.Custom;
			_btn3.CustomImage = new CustomButtonImageSettings()
			{    
			    BackgroundNormalImage  = new ImageAsset("/Application/assets/TestLevelTile.PNG"),
			    BackgroundPressedImage = null,
			    BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			_btn4.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			_btn4.TextFont = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_btn4.Style = ButtonStyle.Custom;
			_btn4.CustomImage = new CustomButtonImageSettings()
			{    
			    BackgroundNormalImage  = new ImageAsset("/Application/assets/TestLevelTile.PNG"),
			    BackgroundPressedImage = null,
			    BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			_btn5.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			_btn5.TextFont = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_btn5.Style = ButtonStyle.Custom;
			_btn5.CustomImage = new CustomButtonImageSettings()
			{    
			    BackgroundNormalImage  = new ImageAsset("/Application/assets/TestLevelTile.PNG"),
			    BackgroundPressedImage = null,
			    BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			_btn6.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			_btn6.TextFont = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_btn6.Style = ButtonStyle.Custom;
			_btn6.CustomImage = new CustomButtonImageSettings()
			{    
			    BackgroundNormalImage  = new ImageAsset("/Application/assets/TestLevelTile.PNG"),
			    BackgroundPressedImage = null,
			    BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			_btn7.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			_btn7.TextFont = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_btn7.Style = ButtonStyle.Custom;
			_btn7.CustomImage = new CustomButtonImageSettings()
			{    
			    BackgroundNormalImage  = new ImageAsset("/Application/assets/TestLevelTile.PNG"),
			    BackgroundPressedImage = null,
			    BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			_btn8.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			_btn8.TextFont = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_btn8.Style = ButtonStyle.Custom;
			_btn8.CustomImage = new CustomButtonImageSettings()
			{    
			    BackgroundNormalImage  = new ImageAsset("/Application/assets/TestLevelTile.PNG"),
			    BackgroundPressedImage = null,
			    BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			
			// Info labels use opaque red text, wrap at any character rather than only at word
			// breaks, and center each line; the font set here is replaced in the constructor.
			_lblInfo1.TextColor = new UIColor(1.0f, 0.0f, 0.0f, 1.0f);
			_lblInfo1.Font = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_lblInfo1.LineBreak = LineBreak.Character;
			_lblInfo1.HorizontalAlignment = HorizontalAlignment.Center;
			_lblInfo2.TextColor = new UIColor(1.0f, 0.0f, 0.0f, 1.0f);
			_lblInfo2.Font = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_lblInfo2.LineBreak = LineBreak.Character;
			_lblInfo2.HorizontalAlignment = HorizontalAlignment.Center;
			_lblInfo3.TextColor = new UIColor(1.0f, 0.0f, 0.0f, 1.0f);
			_lblInfo3.Font = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_lblInfo3.LineBreak = LineBreak.Character;
			_lblInfo3.HorizontalAlignment = HorizontalAlignment.Center;
			_lblInfo4.TextColor = new UIColor(1.0f, 0.0f, 0.0f, 1.0f);
			_lblInfo4.Font = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_lblInfo4.LineBreak = LineBreak.Character;
			_lblInfo4.HorizontalAlignment = HorizontalAlignment.Center;
			_lblInfo5.TextColor = new UIColor(1.0f, 0.0f, 0.0f, 1.0f);
			_lblInfo5.Font = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_lblInfo5.LineBreak = LineBreak.Character;
			_lblInfo5.HorizontalAlignment = HorizontalAlignment.Center;
			_lblInfo6.TextColor = new UIColor(1.0f, 0.0f, 0.0f, 1.0f);
			_lblInfo6.Font = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_lblInfo6.LineBreak = LineBreak.Character;
			_lblInfo6.HorizontalAlignment = HorizontalAlignment.Center;
			_lblInfo7.TextColor = new UIColor(1.0f, 0.0f, 0.0f, 1.0f);
			_lblInfo7.Font = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_lblInfo7.LineBreak = LineBreak.Character;
			_lblInfo7.HorizontalAlignment = HorizontalAlignment.Center;
			_lblInfo8.TextColor = new UIColor(1.0f, 0.0f, 0.0f, 1.0f);
			_lblInfo8.Font = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_lblInfo8.LineBreak = LineBreak.Character;
			_lblInfo8.HorizontalAlignment = HorizontalAlignment.Center;
			
			// Time labels share the info labels' settings except that the text is opaque yellow
			// (red 1, green 1, blue 0).
			_lblTime1.TextColor = new UIColor(1.0f, 1.0f, 0.0f, 1.0f);
			_lblTime1.Font = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_lblTime1.LineBreak = LineBreak.Character;
			_lblTime1.HorizontalAlignment = HorizontalAlignment.Center;
			_lblTime2.TextColor = new UIColor(1.0f, 1.0f, 0.0f, 1.0f);
			_lblTime2.Font = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_lblTime2.LineBreak = LineBreak.Character;
			_lblTime2.HorizontalAlignment = HorizontalAlignment.Center;
			_lblTime3.TextColor = new UIColor(1.0f, 1.0f, 0.0f, 1.0f);
			_lblTime3.Font = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_lblTime3.LineBreak = LineBreak.Character;
			_lblTime3.HorizontalAlignment = HorizontalAlignment.Center;
			_lblTime4.TextColor = new UIColor(1.0f, 1.0f, 0.0f, 1.0f);
			_lblTime4.Font = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_lblTime4.LineBreak = LineBreak.Character;
			_lblTime4.HorizontalAlignment = HorizontalAlignment.Center;
			_lblTime5.TextColor = new UIColor(1.0f, 1.0f, 0.0f, 1.0f);
			_lblTime5.Font = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_lblTime5.LineBreak = LineBreak.Character;
			_lblTime5.HorizontalAlignment = HorizontalAlignment.Center;
			_lblTime6.TextColor = new UIColor(1.0f, 1.0f, 0.0f, 1.0f);
			_lblTime6.Font = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_lblTime6.LineBreak = LineBreak.Character;
			_lblTime6.HorizontalAlignment = HorizontalAlignment.Center;
			_lblTime7.TextColor = new UIColor(1.0f, 1.0f, 0.0f, 1.0f);
			_lblTime7.Font = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_lblTime7.LineBreak = LineBreak.Character;
			_lblTime7.HorizontalAlignment = HorizontalAlignment.Center;
			_lblTime8.TextColor = new UIColor(1.0f, 1.0f, 0.0f, 1.0f);
			_lblTime8.Font = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			_lblTime8.LineBreak = LineBreak.Character;
			_lblTime8.HorizontalAlignment = HorizontalAlignment.Center;
			
			// Apply initial layout settings.
			
			SetWidgetLayout( orientation );
			
			// Apply control language.
			UpdateLanguage();
			
		}

		/// <summary>
		/// Public so the owner can switch arrangements after construction. Vertical selects the
		/// portrait case and every other value falls into the landscape default, so a new
		/// LayoutOrientation member would silently get the landscape grid.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch(orientation)
			{
			// Portrait swaps the panel dimensions to 544 wide by 960 tall, with button and label
			// sizes of 214x56 and 214x36.
			case LayoutOrientation.Vertical:

				// Set Widgets layout
				this.SetSize(544, 960);
				// With no anchors, the panel and its children keep the fixed sizes and positions
				// set here instead of stretching when the parent resizes.
				Anchors = Anchors.None;
				_btn1.SetPosition(60.0f, 66.0f);
				_btn1.SetSize(214.0f, 56.0f);
				_btn1.Anchors = Anchors.None;
				_btn1.Visible = true;
				_btn2.SetPosition(60.0f, 66.0f);
				_btn2.SetSize(214.0f, 56.0f);
				_btn2.Anchors = Anchors.None;
				_btn2.Visible = true;
				_btn3.SetPosition(60.0f, 66.0f);
				_btn3.SetSize(214.0f, 56.0f);
				_btn3.Anchors = Anchors.None;
				_btn3.Visible = true;
				_btn4.SetPosition(60.0f, 66.0f);
				_btn4.SetSize(214.0f, 56.0f);
				_btn4.Anchors = Anchors.None;
				_btn4.Visible = true;
				_btn5.SetPosition(60.0f, 66.0f);
				_btn5.SetSize(214.0f, 56.0f);
				_btn5.Anchors = Anchors.None;
				_btn5.Visible = true;
				_btn6.SetPosition(60.0f, 66.0f);
				_btn6.SetSize(214.0f, 56.0f);
				_btn6.Anchors = Anchors.None;
				_btn6.Visible = true;
				_btn7.SetPosition(60.0f, 66.0f);
				_btn7.SetSize(214.0f, 56.0f);
				_btn7.Anchors = Anchors.None;
				_btn7.Visible = true;
				_btn8.SetPosition(60.0f, 66.0f);
				_btn8.SetSize(214.0f, 56.0f);
				_btn8.Anchors = Anchors.None;
				_btn8.Visible = true;
				
				_lblInfo1.SetPosition(27.0f, 220.0f);
				_lblInfo1.SetSize(214, 36);
				_lblInfo1.Anchors = Anchors.None;
				_lblInfo1.Visible = true;
				_lblInfo2.SetPosition(27.0f, 220.0f);
				_lblInfo2.SetSize(214, 36);
				_lblInfo2.Anchors = Anchors.None;
				_lblInfo2.Visible = true;
				_lblInfo3.SetPosition(27.0f, 220.0f);
				_lblInfo3.SetSize(214, 36);
				_lblInfo3.Anchors = Anchors.None;
				_lblInfo3.Visible = true;
				_lblInfo4.SetPosition(27.0f, 220.0f);
				_lblInfo4.SetSize(214, 36);
				_lblInfo4.Anchors = Anchors.None;
				_lblInfo4.Visible = true;
				_lblInfo5.SetPosition(27.0f, 220.0f);
				_lblInfo5.SetSize(214, 36);
				_lblInfo5.Anchors = Anchors.None;
				_lblInfo5.Visible = true;
				_lblInfo6.SetPosition(27.0f, 220.0f);
				_lblInfo6.SetSize(214, 36);
				_lblInfo6.Anchors = Anchors.None;
				_lblInfo6.Visible = true;
				_lblInfo7.SetPosition(27.0f, 220.0f);
				_lblInfo7.SetSize(214, 36);
				_lblInfo7.Anchors = Anchors.None;
				_lblInfo7.Visible = true;
				_lblInfo8.SetPosition(27.0f, 220.0f);
				_lblInfo8.SetSize(214, 36);
				_lblInfo8.Anchors = Anchors.None;
				_lblInfo8.Visible = true;
				
				_lblTime1.SetPosition(27.0f, 220.0f);
				_lblTime1.SetSize(214, 36);
				_lblTime1.Anchors = Anchors.None;
				_lblTime1.Visible = true;
				_lblTime2.SetPosition(27.0f, 220.0f);
				_lblTime2.SetSize(214, 36);
				_lblTime2.Anchors = Anchors.None;
				_lblTime2.Visible = true;
				_lblTime3.SetPosition(27.0f, 220.0f);
				_lblTime3.SetSize(214, 36);
				_lblTime3.Anchors = Anchors.None;
				_lblTime3.Visible = true;
				_lblTime4.SetPosition(27.0f, 220.0f);
				_lblTime4.SetSize(214, 36);
				_lblTime4.Anchors = Anchors.None;
				_lblTime4.Visible = true;
				_lblTime5.SetPosition(27.0f, 220.0f);
				_lblTime5.SetSize(214, 36);
				_lblTime5.Anchors = Anchors.None;
				_lblTime5.Visible = true;
				_lblTime6.SetPosition(27.0f, 220.0f);
				_lblTime6.SetSize(214, 36);
				_lblTime6.Anchors = Anchors.None;
				_lblTime6.Visible = true;
				_lblTime7.SetPosition(27.0f, 220.0f);
				_lblTime7.SetSize(214, 36);
				_lblTime7.Anchors = Anchors.None;
				_lblTime7.Visible = true;
				_lblTime8.SetPosition(27.0f, 220.0f);
				_lblTime8.SetSize(214, 36);
				_lblTime8.Anchors = Anchors.None;
				_lblTime8.Visible = true;
				break;
			// The landscape grid has 4 columns and 2 rows. Column x positions are 27, 260, 493 and
			// 726, a step of 233 that is one 206-wide tile plus a 27-pixel gap. The last column
			// ends at 726+206=932, leaving 28 pixels to the panel's 960 width.
			default:

				// Set Widgets layout
				this.SetSize(960, 544);
				Anchors = Anchors.None;
				// Each button is 206x120. The top row spans y 100 to 220 and the bottom row spans
				// y 314 to 434, a row pitch of 214.
				_btn1.SetPosition(27.0f, 100.0f);
				_btn1.SetSize(206.0f, 120.0f);
				_btn1.Anchors = Anchors.None;
				_btn1.Visible = true;
				_btn2.SetPosition(260.0f, 100.0f);
				_btn2.SetSize(206.0f, 120.0f);
				_btn2.Anchors = Anchors.None;
				_btn2.Visible = true;
				_btn3.SetPosition(493.0f, 100.0f);
				_btn3.SetSize(206.0f, 120.0f);
				_btn3.Anchors = Anchors.None;
				_btn3.Visible = true;
				_btn4.SetPosition(726.0f, 100.0f);
				_btn4.SetSize(206.0f, 120.0f);
				_btn4.Anchors = Anchors.None;
				_btn4.Visible = true;
				_btn5.SetPosition(27.0f, 314.0f);
				_btn5.SetSize(206.0f, 120.0f);
				_btn5.Anchors = Anchors.None;
				_btn5.Visible = true;
				_btn6.SetPosition(260.0f, 314.0f);
				_btn6.SetSize(206.0f, 120.0f);
				_btn6.Anchors = Anchors.None;
				_btn6.Visible = true;
				_btn7.SetPosition(493.0f, 314.0f);
				_btn7.SetSize(206.0f, 120.0f);
				_btn7.Anchors = Anchors.None;
				_btn7.Visible = true;
				_btn8.SetPosition(726.0f, 314.0f);
				_btn8.SetSize(206.0f, 120.0f);
				_btn8.Anchors = Anchors.None;
				_btn8.Visible = true;
				
				// Each info label shares its button's x and starts at the button's bottom edge.
				// For example, button 1 covers y 100 to 220, so info label 1 occupies y 220 to
				// 250; on the bottom row it is 434 to 464, which stays inside the 544-tall panel.
				_lblInfo1.SetPosition(27.0f, 220.0f);
				_lblInfo1.SetSize(206, 30);
				_lblInfo1.Anchors = Anchors.None;
				_lblInfo1.Visible = true;
				_lblInfo2.SetPosition(260.0f, 220.0f);
				_lblInfo2.SetSize(206, 30);
				_lblInfo2.Anchors = Anchors.None;
				_lblInfo2.Visible = true;
				_lblInfo3.SetPosition(493.0f, 220.0f);
				_lblInfo3.SetSize(206, 30);
				_lblInfo3.Anchors = Anchors.None;
				_lblInfo3.Visible = true;
				_lblInfo4.SetPosition(726.0f, 220.0f);
				_lblInfo4.SetSize(206, 30);
				_lblInfo4.Anchors = Anchors.None;
				_lblInfo4.Visible = true;
				_lblInfo5.SetPosition(27.0f, 434.0f);
				_lblInfo5.SetSize(206, 30);
				_lblInfo5.Anchors = Anchors.None;
				_lblInfo5.Visible = true;
				_lblInfo6.SetPosition(260.0f, 434.0f);
				_lblInfo6.SetSize(206, 30);
				_lblInfo6.Anchors = Anchors.None;
				_lblInfo6.Visible = true;
				_lblInfo7.SetPosition(493.0f, 434.0f);
				_lblInfo7.SetSize(206, 30);
				_lblInfo7.Anchors = Anchors.None;
				_lblInfo7.Visible = true;
				_lblInfo8.SetPosition(726.0f, 434.0f);
				_lblInfo8.SetSize(206, 30);
				_lblInfo8.Anchors = Anchors.None;
				_lblInfo8.Visible = true;
				
				// Each time label ends where its button begins: 30 tall at y 70 it covers 70 to
				// 100 above button 1, and at y 284 it covers 284 to 314 above button 5.
				_lblTime1.SetPosition(27.0f, 70.0f);
				_lblTime1.SetSize(206, 30);
				_lblTime1.Anchors = Anchors.None;
				_lblTime1.Visible = true;
				_lblTime2.SetPosition(260.0f, 70.0f);
				_lblTime2.SetSize(206, 30);
				_lblTime2.Anchors = Anchors.None;
				_lblTime2.Visible = true;
				_lblTime3.SetPosition(493.0f, 70.0f);
				_lblTime3.SetSize(206, 30);
				_lblTime3.Anchors = Anchors.None;
				_lblTime3.Visible = true;
				_lblTime4.SetPosition(726.0f, 70.0f);
				_lblTime4.SetSize(206, 30);
				_lblTime4.Anchors = Anchors.None;
				_lblTime4.Visible = true;
				_lblTime5.SetPosition(27.0f, 284.0f);
				_lblTime5.SetSize(206, 30);
				_lblTime5.Anchors = Anchors.None;
				_lblTime5.Visible = true;
				_lblTime6.SetPosition(260.0f, 284.0f);
				_lblTime6.SetSize(206, 30);
				_lblTime6.Anchors = Anchors.None;
				_lblTime6.Visible = true;
				_lblTime7.SetPosition(493.0f, 284.0f);
				_lblTime7.SetSize(206, 30);
				_lblTime7.Anchors = Anchors.None;
				_lblTime7.Visible = true;
				_lblTime8.SetPosition(726.0f, 284.0f);
				_lblTime8.SetSize(206, 30);
				_lblTime8.Anchors = Anchors.None;
				_lblTime8.Visible = true;
				break;
			}
			// Recorded after both branches, so the field reflects the argument even when the
			// default branch handled an orientation other than Horizontal.
			_currentLayoutOrientation = orientation;		
		}
		
		/// <summary>
		/// Sets the same fixed caption on all eight buttons and leaves every label's text
		/// untouched. Because InitializeWidget calls it, any button text assigned before a later
		/// call is overwritten.
		/// </summary>
		public void UpdateLanguage()
		{
			_btn1.Text = "Button";
			_btn2.Text = "Button";
			_btn3.Text = "Button";
			_btn4.Text = "Button";
			_btn5.Text = "Button";
			_btn6.Text = "Button";
			_btn7.Text = "Button";
			_btn8.Text = "Button";
		}
		
		/// <summary>
		/// Has an empty body; calling it has no effect.
		/// </summary>
		public void InitializeDefaultEffect()
		{
		}
		
		/// <summary>
		/// Has an empty body; calling it has no effect.
		/// </summary>
		public void StartDefaultEffect()
		{
		}
		
		/// <summary>
		/// InitializeWidget must run first, because the font assignments below dereference every
		/// widget field and replace the system fonts it set.
		/// </summary>
		public LevelPanel() : base()
		{
			InitializeWidget();
			
			// Reads the screen size through Director.Instance, so the GameEngine2D director must
			// already be set up before this panel is constructed. A width of 960 or more gives 36;
			// for example, a width of 854 gives 32.
			int iFontSize = (Director.Instance.GL.Context.Screen.Width < 960) ? 32 : 36;
			// One UIFont instance is shared by all eight buttons, so every caption is rendered in
			// the same face and size.
			UIFont buttonFont = new UIFont("/Application/assets/fonts/aircruiserlight.ttf", iFontSize, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			
			_btn1.TextFont = buttonFont;
			_btn2.TextFont = buttonFont;
			_btn3.TextFont = buttonFont;
			_btn4.TextFont = buttonFont;
			_btn5.TextFont = buttonFont;
			_btn6.TextFont = buttonFont;
			_btn7.TextFont = buttonFont;
			_btn8.TextFont = buttonFont;
			
			// The variable is reused for the label size: 18 when the width is at least 960,
			// otherwise 16, roughly half the button size.
			iFontSize = (Director.Instance.GL.Context.Screen.Width < 960) ? 16 : 18;
			// A single font object serves all sixteen labels, both the info and the time labels.
			UIFont lblInfoFont = new UIFont("/Application/assets/fonts/aircruiserlight.ttf", iFontSize, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			
			_lblInfo1.Font = lblInfoFont;
			_lblInfo2.Font = lblInfoFont;
			_lblInfo3.Font = lblInfoFont;
			_lblInfo4.Font = lblInfoFont;
			_lblInfo5.Font = lblInfoFont;
			_lblInfo6.Font = lblInfoFont;
			_lblInfo7.Font = lblInfoFont;
			_lblInfo8.Font = lblInfoFont;
			
			// Time labels get the same font object as the info labels, so both rows of text change
			// together if this assignment is edited.
			_lblTime1.Font = lblInfoFont;
			_lblTime2.Font = lblInfoFont;
			_lblTime3.Font = lblInfoFont;
			_lblTime4.Font = lblInfoFont;
			_lblTime5.Font = lblInfoFont;
			_lblTime6.Font = lblInfoFont;
			_lblTime7.Font = lblInfoFont;
			_lblTime8.Font = lblInfoFont;
		}
	}
}
