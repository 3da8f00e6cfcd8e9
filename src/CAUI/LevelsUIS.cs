/*
 * Builds the level-select scene: a full-screen background, an eight-page pager of level panels,
 * and back and settings buttons. The constructor first builds the widget tree, then walks the
 * pages three times, reading ProgressionManager level records indexed as page * 8 + position. The
 * first pass enables buttons, the second fills body-count labels and the third fills best-time
 * labels. Each enabled button's touch handler recovers its level from its own caption, stores it
 * in Game.mCurrentLevel and moves to the intro screen. One past the last level index whose best
 * time was written is logged and handed to ScoreBoardUI, and the pager opens on the last page
 * holding an unlocked level.
 */
using System;
using System.Linq;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;
using MisaZa;

namespace CAUI
{
	public class LevelsUIS : Scene
	{
		/// <summary>
		/// InitializeWidget must run first, because every loop below reads _pagePanel and its
		/// pages.
		/// </summary>
		public LevelsUIS()
		{
			// Initialize widgets
			this.InitializeWidget();
			
			// Ends as the index of the last page with at least one unlocked button, or page 0 when
			// none are unlocked.
			int nextUncompleteLevel = 0;
			// Ends as one past the highest level index whose best time is written below, or 0 if
			// none is written.
			int numCompleteLevels = 0;
			
			// Setup Buttons	
			for ( int j = 0 ; j < 8 ; j++ )
			{
				// Pages 0 to 7 exist because InitializeWidget adds exactly eight LevelPanel pages.
				Panel p = _pagePanel.GetPage(j);
				
				int i = 0;
				
				// Buttons are matched to levels by their order among the page's children, so
				// position i on page j is level j * 8 + i; for example, the third button on page 1
				// is level index 10.
				foreach( Button button in p.Children.Where( x => x is Button ).Cast<Button>() )
				{					
					// Set button text
                    int levelIndex = j * 8 + i;
					
                    // Indexes past the end of Constants.LEVEL_FLOW stay disabled, and the mLevel
                    // lookup is never evaluated for them.
                    button.Enabled = levelIndex < Constants.LEVEL_FLOW.Length ?
                                     ProgressionManager.Instance.mLevel[levelIndex].mUnlocked :
                                     false;
					
					if ( button.Enabled )
					{
						nextUncompleteLevel = j;
					}
					
					// The caption doubles as the button's level identity, because the handler
					// below parses it back.
					button.Text = button.Enabled ? String.Format("Level {0}", levelIndex + 1) : "Locked";
					
					if ( button.Enabled )
					{
						button.TouchEventReceived += (object sender, TouchEventArgs e) =>
						{
							// Recovers the zero-based index from the caption: "Level 11" becomes
							// "11", then 10. Changing the "Level {0}" format without changing this
							// parse makes Convert.ToInt32 fail.
							string text = button.Text;
							text   = text.Replace("Level ", "");
							int levelNo = ((Convert.ToInt32(text))-1);
							Game.mCurrentLevel = levelNo ;
							Game.UI.GotoIntroScreen();
							UISystem.SetScene(null);
						};
					}

					i++;
				}
			}
			
			// Setup infos
			
			// Body Count
			for ( int j = 0 ; j < 8 ; j++ )
			{
				Panel p = _pagePanel.GetPage(j);
				
				int i = 0;
				
				// Only labels whose name starts with _lblInfo are taken, and they are matched to
				// levels by child order in the same way as the buttons.
				foreach( Label label in p.Children.Where( x => ( x is Label && x.Name.StartsWith("_lblInfo") ) ).Cast<Label>() )
				{					
                    int levelIndex = j * 8 + i;
					
                    // Uses the unlock flag, with the same bounds check as the button pass.
                    bool completed = levelIndex < Constants.LEVEL_FLOW.Length ?
                                     ProgressionManager.Instance.mLevel[levelIndex].mUnlocked :
                                     false;
					
					// Stops this page at the first level that is not unlocked, so later labels on
					// the page keep their existing text.
					if ( !completed )
						break;
					
					label.Text = String.Format("Body Count: {0}", ProgressionManager.Instance.mLevel[levelIndex].mBodyCount);

					i++;
				}
				
			}
			
			// Best Time
			for ( int j = 0 ; j < 8 ; j++ )
			{
				Panel p = _pagePanel.GetPage(j);
				
				int i = 0;

				foreach( Label label in p.Children.Where( x => ( x is Label && x.Name.StartsWith("_lblTime") ) ).Cast<Label>() )
				{					
                    int levelIndex = j * 8 + i;

                    bool completed = levelIndex < Constants.LEVEL_FLOW.Length ?
                                     ProgressionManager.Instance.mLevel[levelIndex].mUnlocked :
                                     false;

					if ( !completed )
						break;
					
					float bestTime = ProgressionManager.Instance.mLevel[levelIndex].mBestTime;
					
					// A value of -1 marks a level with no recorded time and stops filling this
					// page's time labels.
					if ( bestTime == -1.0f )
						break;
					
					// For example, 125 seconds gives "Best Time (02:05)", while 3725 seconds is 1
					// h 2 min 5 s and takes the hours form "Best Time (01:02:05)". Whole days are
					// not shown.
					var ts = TimeSpan.FromSeconds(bestTime) ;
					
					if ( ts.Hours > 0 )
					{
						label.Text = String.Format("Best Time ({0:D2}:{1:D2}:{2:D2})", ts.Hours, ts.Minutes, ts.Seconds);
					}
					else
					{
						label.Text = String.Format("Best Time ({0:D2}:{1:D2})", ts.Minutes, ts.Seconds);						
					}

					i++;
					
					// Overwritten for every label written, so after all pages it holds the last
					// written level index plus one.
					numCompleteLevels = ( levelIndex + 1 );
				}
				
			}
			
			Console.WriteLine("Highest completed level : {0}", numCompleteLevels);
			ScoreBoardUI.SetScore(numCompleteLevels.ToString());
			
			
			// Pushes settings on top of this scene instead of replacing it.
			_btnSettings.TouchEventReceived += (object sender, TouchEventArgs e) =>
			{
				UISystem.PushScene(new SettingsUIS(false));
			};
			
			
			// Opens the pager on the page found in the button pass.
			_pagePanel.CurrentPageIndex = nextUncompleteLevel;
			
			{
      			// Replaces the system font set in InitializeWidget, loading the font file again
      			// each time this scene is constructed.
      			UIFont buttonFont = new UIFont("/Application/assets/fonts/aircruiserlight.ttf", 24, FontStyle.Regular);
      			_btnBack.TextFont = buttonFont;
				
				_btnBack.TouchEventReceived += (object sender, TouchEventArgs e) =>
				{	
					// SetScene switches to a new menu scene rather than pushing one as the
					// settings button does.
					UISystem.SetScene(new MenuUIS());
				};
			}
		}

		#region Widget Declarations
		private ImageBox ImageBox_1;
		private Panel Panel_1;
		private PagePanel _pagePanel;
		private Button _btnBack;
		private Button _btnSettings;

		#endregion

		/// <summary>
		/// Holds the last orientation passed to SetWidgetLayout, and onShowing and onShown read it.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;

		#region Widget Initialization
		/// <summary>
		/// Always builds the horizontal layout.
		/// </summary>
		private void InitializeWidget()
		{
		    this.InitializeWidget(LayoutOrientation.Horizontal);
		}

		/// <summary>
		/// Creates the widgets and nests _pagePanel and both buttons inside the clipped, fully
		/// transparent Panel_1. The eight pages added here are the ones the constructor's loops
		/// index from 0 to 7.
		/// </summary>
		private void InitializeWidget(LayoutOrientation orientation)
		{
		    ImageBox_1 = new ImageBox();
		    ImageBox_1.Name = "ImageBox_1";
		    Panel_1 = new Panel();
		    Panel_1.Name = "Panel_1";
		    _pagePanel = new PagePanel();
		    _pagePanel.Name = "_pagePanel";
		    _btnBack = new Button();
		    _btnBack.Name = "_btnBack";
		    _btnSettings = new Button();
		    _btnSettings.Name = "_btnSettings";
		    this.RootWidget.AddChildLast(ImageBox_1);
		    this.RootWidget.AddChildLast(Panel_1);
		    this.Transition = new CrossFadeTransition();
		    // Setting widget properties
		    ImageBox_1.Image = new ImageAsset("/Application/assets/menu.png");
		    Panel_1.BackgroundColor = new UIColor(0.000000f, 0.000000f, 0.000000f, 0.000000f);
		    Panel_1.Clip = true;
		    Panel_1.AddChildLast(_pagePanel);
		    Panel_1.AddChildLast(_btnBack);
		    Panel_1.AddChildLast(_btnSettings);
		    _pagePanel.AddPage(new LevelPanel());
			_pagePanel.AddPage(new LevelPanel());
			_pagePanel.AddPage(new LevelPanel());
			_pagePanel.AddPage(new LevelPanel());
			_pagePanel.AddPage(new LevelPanel());
			_pagePanel.AddPage(new LevelPanel());
			_pagePanel.AddPage(new LevelPanel());
			_pagePanel.AddPage(new LevelPanel());
		    _btnBack.TextColor = new UIColor(1.000000f, 1.000000f, 1.000000f, 1.000000f);
		    _btnBack.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
		    _btnSettings.IconImage = new ImageAsset("/Application/assets/tools.png");
		    _btnSettings.Style = ButtonStyle.Custom;
		    CustomButtonImageSettings customImageSettings0 = new CustomButtonImageSettings();
		    customImageSettings0.BackgroundNormalImage = null;
		    customImageSettings0.BackgroundPressedImage = null;
		    customImageSettings0.BackgroundDisabledImage = null;
		    customImageSettings0.BackgroundNinePatchMargin = new NinePatchMargin(42, 27, 42, 27);
		    _btnSettings.CustomImage = customImageSettings0;

		    // Layout and text are applied only after every widget exists and is nested.
		    SetWidgetLayout(orientation);
		    UpdateLanguage();
		}

		#endregion

		#region Widget Layout
		/// <summary>
		/// Sets the design size plus each widget's position and size; any orientation other than
		/// Vertical gets the 960 x 544 layout, where the background, panel and pager all fill the
		/// screen.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
		    switch (orientation)
		    {
		        case LayoutOrientation.Vertical:
		            this.DesignWidth = 544.000000f;
		            this.DesignHeight = 960.000000f;
		            ImageBox_1.SetPosition(391.000000f, 103.000000f);
		            ImageBox_1.SetSize(200.000000f, 200.000000f);
		            ImageBox_1.Anchors = Anchors.None;
		            ImageBox_1.Visible = true;
		            Panel_1.SetPosition(452.000000f, 249.000000f);
		            Panel_1.SetSize(100.000000f, 100.000000f);
		            Panel_1.Anchors = Anchors.None;
		            Panel_1.Visible = true;
		            _pagePanel.SetPosition(416.000000f, 227.000000f);
		            _pagePanel.SetSize(100.000000f, 50.000000f);
		            _pagePanel.Anchors = Anchors.None;
		            _pagePanel.Visible = true;
		            _btnBack.SetPosition(730.000000f, 478.000000f);
		            _btnBack.SetSize(214.000000f, 56.000000f);
		            _btnBack.Anchors = Anchors.None;
		            _btnBack.Visible = true;
		            _btnSettings.SetPosition(702.000000f, 17.000000f);
		            _btnSettings.SetSize(214.000000f, 56.000000f);
		            _btnSettings.Anchors = Anchors.None;
		            _btnSettings.Visible = true;
		            break;
		        default:
		            this.DesignWidth = 960.000000f;
		            this.DesignHeight = 544.000000f;
		            ImageBox_1.SetPosition(0.000000f, 0.000000f);
		            ImageBox_1.SetSize(960.000000f, 544.000000f);
		            ImageBox_1.Anchors = Anchors.None;
		            ImageBox_1.Visible = true;
		            Panel_1.SetPosition(0.000000f, 0.000000f);
		            Panel_1.SetSize(960.000000f, 544.000000f);
		            Panel_1.Anchors = Anchors.None;
		            Panel_1.Visible = true;
		            _pagePanel.SetPosition(0.000000f, 0.000000f);
		            _pagePanel.SetSize(960.000000f, 544.000000f);
		            _pagePanel.Anchors = Anchors.None;
		            _pagePanel.Visible = true;
		            _btnBack.SetPosition(0.000000f, 488.000000f);
		            _btnBack.SetSize(100.000000f, 56.000000f);
		            _btnBack.Anchors = Anchors.None;
		            _btnBack.Visible = true;
		            _btnSettings.SetPosition(881.000000f, 0.000000f);
		            _btnSettings.SetSize(79.000000f, 86.000000f);
		            _btnSettings.Anchors = Anchors.None;
		            _btnSettings.Visible = true;
		            break;
		    }
		    
		    _currentLayoutOrientation = orientation;
		}
		#endregion

		#region Widget Localization
		/// <summary>
		/// Only the back button gets a caption here, because level captions are set in the
		/// constructor.
		/// </summary>
		public void UpdateLanguage()
		{
		    _btnBack.Text = "Back";
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Both branches are empty, so showing the scene runs no extra code in either orientation.
		/// </summary>
		private void onShowing (object sender, EventArgs e)
		{
		    switch (_currentLayoutOrientation)
		    {
		        case LayoutOrientation.Vertical:
		            break;
		        default:
		            break;
		    }
		}

		private void onShown (object sender, EventArgs e)
		{
		    switch (_currentLayoutOrientation)
		    {
		        case LayoutOrientation.Vertical:
		            break;
		        default:
		            break;
		    }
		}
		#endregion
	}
}
