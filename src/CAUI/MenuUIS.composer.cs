/*
 * Builds the menu scene's widget tree and positions it for one of two design sizes.
 * InitializeWidget first creates and names every widget, then nests each under the root or a
 * panel, then sets colours and fonts. After that it calls SetWidgetLayout for the chosen
 * orientation and UpdateLanguage for the fixed strings, so the widgets must exist before either of
 * those runs. The root holds two top-level panels: a background panel and a confirmation panel.
 * The background panel carries the backdrop image, the menu buttons, two statistic labels and a
 * text panel of eight lines; the confirmation panel holds a prompt with yes and no buttons.
 */
namespace CAUI
{
    using Sce.PlayStation.Core;
    using Sce.PlayStation.Core.Input;
    using Sce.PlayStation.HighLevel.UI;
    
    public partial class MenuUIS : Scene
    {
        private Panel _pnlBackground;
        /// <summary>
        /// Shows the menu.png asset; in the horizontal layout it is sized to the whole 960 by 544
        /// design area, so it forms the backdrop behind every other menu widget.
        /// </summary>
        private ImageBox ImageBox_1;
        private Button _btnNew;
        private Button _btnContinue;
        private Panel _pnlText;
        private Label _lblLine1;
        private Label _lblLine2;
        private Label _lblLine3;
        private Label _lblLine4;
        private Label _lblLine5;
        private Label _lblLine6;
        private Label _lblLine7;
        private Label _lblLine8;
        private Button _btnSettings;
        private Button _btnBack;
        private Label _lblBodyCount;
        private Label _lblTime;
        private Button _btnScoreBoard;
        /// <summary>
        /// Overlay for the new-game prompt; MenuUIS shows and hides it together with its children
        /// and toggles the Enabled flags of its two buttons.
        /// </summary>
        private Panel _pnlConfirmation;
        private Panel _pnlConfirmInside;
        private Label _lblReset;
        private Button _btnNo;
        private Button _btnYes;
        /// <summary>
        /// Orientation last passed to SetWidgetLayout; written at the end of that method and read
        /// by onShowing and onShown.
        /// </summary>
        private LayoutOrientation _currentLayoutOrientation;
        /// <summary>
        /// Parameterless entry used by the constructor; it builds the scene for Horizontal, which
        /// SetWidgetLayout handles through its default branch.
        /// </summary>
        private void InitializeWidget()
        {
            InitializeWidget(LayoutOrientation.Horizontal); // this is the default orientation
        }
        /// <summary>
        /// Construction runs in a fixed order: create and name widgets, attach them to parents,
        /// style them, then lay them out and set their text. SetWidgetLayout and UpdateLanguage
        /// touch every widget field, so they must come after the creation block, or they would
        /// dereference null fields.
        /// </summary>
        private void InitializeWidget(LayoutOrientation orientation)
        {
            this._pnlBackground = new Panel();
            this._pnlBackground.Name = "_pnlBackground";
            this.ImageBox_1 = new ImageBox();
            this.ImageBox_1.Name = "ImageBox_1";
            this._btnNew = new Button();
            this._btnNew.Name = "_btnNew";
            this._btnContinue = new Button();
            this._btnContinue.Name = "_btnContinue";
            this._pnlText = new Panel();
            this._pnlText.Name = "_pnlText";
            this._lblLine1 = new Label();
            this._lblLine1.Name = "_lblLine1";
            this._lblLine2 = new Label();
            this._lblLine2.Name = "_lblLine2";
            this._lblLine3 = new Label();
            this._lblLine3.Name = "_lblLine3";
            this._lblLine4 = new Label();
            this._lblLine4.Name = "_lblLine4";
            this._lblLine5 = new Label();
            this._lblLine5.Name = "_lblLine5";
            this._lblLine6 = new Label();
            this._lblLine6.Name = "_lblLine6";
            this._lblLine7 = new Label();
            this._lblLine7.Name = "_lblLine7";
            this._lblLine8 = new Label();
            this._lblLine8.Name = "_lblLine8";
            this._btnSettings = new Button();
            this._btnSettings.Name = "_btnSettings";
            this._btnBack = new Button();
            this._btnBack.Name = "_btnBack";
            this._lblBodyCount = new Label();
            this._lblBodyCount.Name = "_lblBodyCount";
            this._lblTime = new Label();
            this._lblTime.Name = "_lblTime";
            this._btnScoreBoard = new Button();
            this._btnScoreBoard.Name = "_btnScoreBoard";
            this._pnlConfirmation = new Panel();
            this._pnlConfirmation.Name = "_pnlConfirmation";
            this._pnlConfirmInside = new Panel();
            this._pnlConfirmInside.Name = "_pnlConfirmInside";
            this._lblReset = new Label();
            this._lblReset.Name = "_lblReset";
            this._btnNo = new Button();
            this._btnNo.Name = "_btnNo";
            this._btnYes = new Button();
            this._btnYes.Name = "_btnYes";
            // The background panel is added before the confirmation panel, so the confirmation
            // panel comes later in the root's child order and is the one laid over the menu when
            // both are visible.
            this.RootWidget.AddChildLast(this._pnlBackground);
            this.RootWidget.AddChildLast(this._pnlConfirmation);
            // Cross-fade is the transition applied when this scene is swapped in through the UI
            // system.
            this.Transition = new CrossFadeTransition();
            // 
            // _pnlBackground
            // 
            this._pnlBackground.BackgroundColor = new UIColor(0.00000f, 0.00000f, 0.00000f, 0.00000f);
            // Alpha 0 makes the panel's own fill invisible, so only its children show. Clip
            // confines those children to the panel's rectangle, which the horizontal layout sets
            // to the full 960 by 544 area.
            this._pnlBackground.Clip = true;
            this._pnlBackground.AddChildLast(this.ImageBox_1);
            this._pnlBackground.AddChildLast(this._btnNew);
            this._pnlBackground.AddChildLast(this._btnContinue);
            this._pnlBackground.AddChildLast(this._pnlText);
            this._pnlBackground.AddChildLast(this._btnSettings);
            this._pnlBackground.AddChildLast(this._btnBack);
            this._pnlBackground.AddChildLast(this._lblBodyCount);
            this._pnlBackground.AddChildLast(this._lblTime);
            this._pnlBackground.AddChildLast(this._btnScoreBoard);
            // 
            // ImageBox_1
            // 
            this.ImageBox_1.Image = new ImageAsset("/Application/assets/menu.png");
            // 
            // _btnNew
            // 
            this._btnNew.TextColor = new UIColor(1.00000f, 1.00000f, 1.00000f, 1.00000f);
            // System font at size 25 is only the designer default; the MenuUIS constructor
            // replaces it with a custom font of size 20 or 24.
            this._btnNew.TextFont = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            // 
            // _btnContinue
            // 
            this._btnContinue.TextColor = new UIColor(1.00000f, 1.00000f, 1.00000f, 1.00000f);
            this._btnContinue.TextFont = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            // 
            // _pnlText
            // 
            this._pnlText.BackgroundColor = new UIColor(0.00000f, 0.00000f, 0.00000f, 0.00000f);
            // Transparent, clipping container for the eight instruction lines; the line positions
            // set in SetWidgetLayout are relative to this panel, not to the scene.
            this._pnlText.Clip = true;
            this._pnlText.AddChildLast(this._lblLine1);
            this._pnlText.AddChildLast(this._lblLine2);
            this._pnlText.AddChildLast(this._lblLine3);
            this._pnlText.AddChildLast(this._lblLine4);
            this._pnlText.AddChildLast(this._lblLine5);
            this._pnlText.AddChildLast(this._lblLine6);
            this._pnlText.AddChildLast(this._lblLine7);
            this._pnlText.AddChildLast(this._lblLine8);
            // 
            // _lblLine1
            // 
            this._lblLine1.TextColor = new UIColor(1.00000f, 1.00000f, 0.00000f, 1.00000f);
            this._lblLine1.Font = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            this._lblLine1.LineBreak = LineBreak.Word;
            // 
            // _lblLine2
            // 
            this._lblLine2.TextColor = new UIColor(1.00000f, 1.00000f, 0.00000f, 1.00000f);
            this._lblLine2.Font = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            this._lblLine2.LineBreak = LineBreak.Word;
            // 
            // _lblLine3
            // 
            this._lblLine3.TextColor = new UIColor(1.00000f, 1.00000f, 0.00000f, 1.00000f);
            this._lblLine3.Font = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            this._lblLine3.LineBreak = LineBreak.Word;
            // 
            // _lblLine4
            // 
            this._lblLine4.TextColor = new UIColor(1.00000f, 1.00000f, 0.00000f, 1.00000f);
            this._lblLine4.Font = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            this._lblLine4.LineBreak = LineBreak.Word;
            // 
            // _lblLine5
            // 
            this._lblLine5.TextColor = new UIColor(1.00000f, 1.00000f, 0.00000f, 1.00000f);
            this._lblLine5.Font = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            this._lblLine5.LineBreak = LineBreak.Word;
            // 
            // _lblLine6
            // 
            this._lblLine6.TextColor = new UIColor(1.00000f, 1.00000f, 0.00000f, 1.00000f);
            this._lblLine6.Font = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            this._lblLine6.LineBreak = LineBreak.Word;
            // 
            // _lblLine7
            // 
            this._lblLine7.TextColor = new UIColor(1.00000f, 1.00000f, 0.00000f, 1.00000f);
            this._lblLine7.Font = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            this._lblLine7.LineBreak = LineBreak.Word;
            // 
            // _lblLine8
            // 
            this._lblLine8.TextColor = new UIColor(1.00000f, 1.00000f, 0.00000f, 1.00000f);
            this._lblLine8.Font = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            this._lblLine8.LineBreak = LineBreak.Word;
            // 
            // _btnSettings
            // 
            this._btnSettings.IconImage = new ImageAsset("/Application/assets/tools.png");
            this._btnSettings.Style = ButtonStyle.Custom;
            this._btnSettings.CustomImage = new CustomButtonImageSettings()
            {
                BackgroundNormalImage = null,
                BackgroundPressedImage = null,
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(42,27,42,27),
            };
            // 
            // _btnBack
            // 
            this._btnBack.TextColor = new UIColor(1.00000f, 1.00000f, 1.00000f, 1.00000f);
            this._btnBack.TextFont = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            // 
            // _lblBodyCount
            // 
            this._lblBodyCount.TextColor = new UIColor(1.00000f, 0.00000f, 0.00000f, 1.00000f);
            // Red, centred and word-wrapped; the placeholder from UpdateLanguage is replaced by
            // the constructor with the saved total body count, and the label is hidden when no
            // level has been passed.
            this._lblBodyCount.Font = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            this._lblBodyCount.LineBreak = LineBreak.Word;
            this._lblBodyCount.HorizontalAlignment = HorizontalAlignment.Center;
            // 
            // _lblTime
            // 
            this._lblTime.TextColor = new UIColor(0.00000f, 1.00000f, 0.00000f, 1.00000f);
            // Green and centred like the body count; the constructor either writes a formatted
            // total time here or hides the label.
            this._lblTime.Font = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            this._lblTime.LineBreak = LineBreak.Word;
            this._lblTime.HorizontalAlignment = HorizontalAlignment.Center;
            // 
            // _btnScoreBoard
            // 
            this._btnScoreBoard.TextColor = new UIColor(1.00000f, 1.00000f, 1.00000f, 1.00000f);
            this._btnScoreBoard.TextFont = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            // 
            // _pnlConfirmation
            // 
            this._pnlConfirmation.BackgroundColor = new UIColor(1.00000f, 1.00000f, 1.00000f, 1.00000f);
            // The white panel holds a black inner panel inset by 5 pixels on each side: the outer
            // panel is 960 by 150 and the inner one is 950 by 140 at 5,5 in the horizontal layout.
            // This leaves a 5 pixel white border around the prompt.
            this._pnlConfirmation.Clip = true;
            this._pnlConfirmation.AddChildLast(this._pnlConfirmInside);
            // 
            // _pnlConfirmInside
            // 
            this._pnlConfirmInside.BackgroundColor = new UIColor(0.00000f, 0.00000f, 0.00000f, 1.00000f);
            this._pnlConfirmInside.Clip = true;
            // The prompt label and both buttons are children of the inner panel, so their layout
            // coordinates are relative to it and they are clipped to its 950 by 140 box.
            this._pnlConfirmInside.AddChildLast(this._lblReset);
            this._pnlConfirmInside.AddChildLast(this._btnNo);
            this._pnlConfirmInside.AddChildLast(this._btnYes);
            // 
            // _lblReset
            // 
            this._lblReset.TextColor = new UIColor(1.00000f, 1.00000f, 1.00000f, 1.00000f);
            this._lblReset.Font = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            // Character breaking lets the prompt wrap at any character rather than only between
            // words, unlike the other labels; it only takes effect if the text grows past the 950
            // pixel label width.
            this._lblReset.LineBreak = LineBreak.Character;
            this._lblReset.HorizontalAlignment = HorizontalAlignment.Center;
            // 
            // _btnNo
            // 
            this._btnNo.TextColor = new UIColor(0.53333336f, 1.00000f, 0.53333336f, 1.00000f);
            this._btnNo.TextFont = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            // 
            // _btnYes
            // 
            this._btnYes.TextColor = new UIColor(1.00000f, 0.53333336f, 0.53333336f, 1.00000f);
            this._btnYes.TextFont = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            
            // Layout runs after styling, so positions and sizes land on fully built widgets. It
            // also marks every widget visible, which the MenuUIS constructor then undoes for the
            // confirmation panel and, when no level has been passed, for Continue and the
            // statistics.
            SetWidgetLayout(orientation);
            
            // Call the update language function to set the language.
            UpdateLanguage();
        }
        /// <summary>
        /// Applies one of two fixed layouts: Vertical uses a 544 by 960 design size, and every
        /// other value falls to the 960 by 544 default. Each widget gets an absolute position and
        /// size, no anchors, and Visible set to true. Calling this after construction therefore
        /// shows the confirmation panel and any widget the constructor hid, and that hidden state
        /// is lost unless it is set again.
        /// </summary>
        public void SetWidgetLayout(LayoutOrientation orientation)
        {
            switch (orientation)
            {
                case LayoutOrientation.Vertical:
                {
                    // Portrait design size, with width and height swapped from the default branch.
                    this.DesignWidth = 544;
                    this.DesignHeight = 960;
                    
                    this._pnlBackground.SetPosition(353f,194f);
                    this._pnlBackground.SetSize(100f,100f);
                    // Anchors.None keeps each widget at these exact coordinates instead of
                    // following the parent's edges when the parent resizes.
                    this._pnlBackground.Anchors = Anchors.None;
                    this._pnlBackground.Visible = true;

                    this.ImageBox_1.SetPosition(391f,103f);
                    this.ImageBox_1.SetSize(200f,200f);
                    this.ImageBox_1.Anchors = Anchors.None;
                    this.ImageBox_1.Visible = true;

                    this._btnNew.SetPosition(21f,113f);
                    this._btnNew.SetSize(214f,56f);
                    this._btnNew.Anchors = Anchors.None;
                    this._btnNew.Visible = true;

                    this._btnContinue.SetPosition(68f,295f);
                    this._btnContinue.SetSize(214f,56f);
                    this._btnContinue.Anchors = Anchors.None;
                    this._btnContinue.Visible = true;

                    this._pnlText.SetPosition(522f,77f);
                    this._pnlText.SetSize(100f,100f);
                    this._pnlText.Anchors = Anchors.None;
                    this._pnlText.Visible = true;

                    this._lblLine1.SetPosition(523f,169f);
                    this._lblLine1.SetSize(214f,36f);
                    this._lblLine1.Anchors = Anchors.None;
                    this._lblLine1.Visible = true;

                    this._lblLine2.SetPosition(11f,68f);
                    this._lblLine2.SetSize(214f,36f);
                    this._lblLine2.Anchors = Anchors.None;
                    this._lblLine2.Visible = true;

                    this._lblLine3.SetPosition(11f,68f);
                    this._lblLine3.SetSize(214f,36f);
                    this._lblLine3.Anchors = Anchors.None;
                    this._lblLine3.Visible = true;

                    this._lblLine4.SetPosition(11f,68f);
                    this._lblLine4.SetSize(214f,36f);
                    this._lblLine4.Anchors = Anchors.None;
                    this._lblLine4.Visible = true;

                    this._lblLine5.SetPosition(11f,68f);
                    this._lblLine5.SetSize(214f,36f);
                    this._lblLine5.Anchors = Anchors.None;
                    this._lblLine5.Visible = true;

                    this._lblLine6.SetPosition(11f,68f);
                    this._lblLine6.SetSize(214f,36f);
                    this._lblLine6.Anchors = Anchors.None;
                    this._lblLine6.Visible = true;

                    this._lblLine7.SetPosition(11f,68f);
                    this._lblLine7.SetSize(214f,36f);
                    this._lblLine7.Anchors = Anchors.None;
                    this._lblLine7.Visible = true;

                    this._lblLine8.SetPosition(11f,68f);
                    this._lblLine8.SetSize(214f,36f);
                    this._lblLine8.Anchors = Anchors.None;
                    this._lblLine8.Visible = true;

                    this._btnSettings.SetPosition(702f,17f);
                    this._btnSettings.SetSize(214f,56f);
                    this._btnSettings.Anchors = Anchors.None;
                    this._btnSettings.Visible = true;

                    this._btnBack.SetPosition(317f,472f);
                    this._btnBack.SetSize(214f,56f);
                    this._btnBack.Anchors = Anchors.None;
                    this._btnBack.Visible = true;

                    this._lblBodyCount.SetPosition(523f,169f);
                    this._lblBodyCount.SetSize(214f,36f);
                    this._lblBodyCount.Anchors = Anchors.None;
                    this._lblBodyCount.Visible = true;

                    this._lblTime.SetPosition(871f,161f);
                    this._lblTime.SetSize(214f,36f);
                    this._lblTime.Anchors = Anchors.None;
                    this._lblTime.Visible = true;

                    this._btnScoreBoard.SetPosition(68f,295f);
                    this._btnScoreBoard.SetSize(214f,56f);
                    this._btnScoreBoard.Anchors = Anchors.None;
                    this._btnScoreBoard.Visible = true;

                    this._pnlConfirmation.SetPosition(447f,195f);
                    this._pnlConfirmation.SetSize(100f,100f);
                    this._pnlConfirmation.Anchors = Anchors.None;
                    this._pnlConfirmation.Visible = true;

                    this._pnlConfirmInside.SetPosition(423f,272f);
                    this._pnlConfirmInside.SetSize(100f,100f);
                    this._pnlConfirmInside.Anchors = Anchors.None;
                    this._pnlConfirmInside.Visible = true;

                    this._lblReset.SetPosition(352f,237f);
                    this._lblReset.SetSize(214f,36f);
                    this._lblReset.Anchors = Anchors.None;
                    this._lblReset.Visible = true;

                    this._btnNo.SetPosition(504f,267f);
                    this._btnNo.SetSize(214f,56f);
                    this._btnNo.Anchors = Anchors.None;
                    this._btnNo.Visible = true;

                    this._btnYes.SetPosition(273f,273f);
                    this._btnYes.SetSize(214f,56f);
                    this._btnYes.Anchors = Anchors.None;
                    this._btnYes.Visible = true;
                    break;
                }
                default:
                {
                    // Landscape layout, used both for Horizontal and for any orientation value
                    // other than Vertical.
                    this.DesignWidth = 960;
                    this.DesignHeight = 544;
                    
                    // The background panel and the image box both start at the origin and cover
                    // the full 960 by 544 design area.
                    this._pnlBackground.SetPosition(0f,0f);
                    this._pnlBackground.SetSize(960f,544f);
                    this._pnlBackground.Anchors = Anchors.None;
                    this._pnlBackground.Visible = true;

                    this.ImageBox_1.SetPosition(0f,0f);
                    this.ImageBox_1.SetSize(960f,544f);
                    this.ImageBox_1.Anchors = Anchors.None;
                    this.ImageBox_1.Visible = true;

                    // New Game, Continue and High Scores share x 95 and the 214 by 56 button size,
                    // stacked at y 121, 229 and 408 down the left side. The time and body count
                    // labels sit between Continue and High Scores, at y 285 and 316.
                    this._btnNew.SetPosition(95f,121f);
                    this._btnNew.SetSize(214f,56f);
                    this._btnNew.Anchors = Anchors.None;
                    this._btnNew.Visible = true;

                    this._btnContinue.SetPosition(95f,229f);
                    this._btnContinue.SetSize(214f,56f);
                    this._btnContinue.Anchors = Anchors.None;
                    this._btnContinue.Visible = true;

                    // The text panel spans x 352 to 937 and y 74 to 517; the line labels below are
                    // placed inside it in panel coordinates.
                    this._pnlText.SetPosition(352f,74f);
                    this._pnlText.SetSize(585f,443f);
                    this._pnlText.Anchors = Anchors.None;
                    this._pnlText.Visible = true;

                    this._lblLine1.SetPosition(0f,-11f);
                    this._lblLine1.SetSize(539f,68f);
                    this._lblLine1.Anchors = Anchors.None;
                    this._lblLine1.Visible = true;

                    this._lblLine2.SetPosition(0f,49f);
                    this._lblLine2.SetSize(539f,102f);
                    this._lblLine2.Anchors = Anchors.None;
                    this._lblLine2.Visible = true;

                    this._lblLine3.SetPosition(0f,148f);
                    this._lblLine3.SetSize(539f,40f);
                    this._lblLine3.Anchors = Anchors.None;
                    this._lblLine3.Visible = true;

                    this._lblLine4.SetPosition(0f,188f);
                    this._lblLine4.SetSize(539f,65f);
                    this._lblLine4.Anchors = Anchors.None;
                    this._lblLine4.Visible = true;

                    this._lblLine5.SetPosition(46f,253f);
                    this._lblLine5.SetSize(539f,54f);
                    this._lblLine5.Anchors = Anchors.None;
                    this._lblLine5.Visible = true;

                    this._lblLine6.SetPosition(46f,291f);
                    this._lblLine6.SetSize(539f,54f);
                    this._lblLine6.Anchors = Anchors.None;
                    this._lblLine6.Visible = true;

                    this._lblLine7.SetPosition(46f,333f);
                    this._lblLine7.SetSize(539f,54f);
                    this._lblLine7.Anchors = Anchors.None;
                    this._lblLine7.Visible = true;

                    this._lblLine8.SetPosition(46f,375f);
                    this._lblLine8.SetSize(539f,54f);
                    this._lblLine8.Anchors = Anchors.None;
                    this._lblLine8.Visible = true;

                    // A 79 by 86 box at x 881 puts the settings button flush with the top-right
                    // corner, since 881 + 79 = 960.
                    this._btnSettings.SetPosition(881f,0f);
                    this._btnSettings.SetSize(79f,86f);
                    this._btnSettings.Anchors = Anchors.None;
                    this._btnSettings.Visible = true;

                    // Back sits flush with the bottom-left corner, since 488 + 56 = 544.
                    this._btnBack.SetPosition(0f,488f);
                    this._btnBack.SetSize(100f,56f);
                    this._btnBack.Anchors = Anchors.None;
                    this._btnBack.Visible = true;

                    this._lblBodyCount.SetPosition(13f,316f);
                    this._lblBodyCount.SetSize(378f,42f);
                    this._lblBodyCount.Anchors = Anchors.None;
                    this._lblBodyCount.Visible = true;

                    this._lblTime.SetPosition(48f,285f);
                    this._lblTime.SetSize(304f,40f);
                    this._lblTime.Anchors = Anchors.None;
                    this._lblTime.Visible = true;

                    this._btnScoreBoard.SetPosition(95f,408f);
                    this._btnScoreBoard.SetSize(214f,56f);
                    this._btnScoreBoard.Anchors = Anchors.None;
                    this._btnScoreBoard.Visible = true;

                    // The 150 pixel tall confirmation strip spans the full width and is centred
                    // vertically: (544 - 150) / 2 = 197.
                    this._pnlConfirmation.SetPosition(0f,197f);
                    this._pnlConfirmation.SetSize(960f,150f);
                    this._pnlConfirmation.Anchors = Anchors.None;
                    this._pnlConfirmation.Visible = true;

                    this._pnlConfirmInside.SetPosition(5f,5f);
                    this._pnlConfirmInside.SetSize(950f,140f);
                    this._pnlConfirmInside.Anchors = Anchors.None;
                    this._pnlConfirmInside.Visible = true;

                    this._lblReset.SetPosition(0f,9f);
                    this._lblReset.SetSize(950f,45f);
                    this._lblReset.Anchors = Anchors.None;
                    this._lblReset.Visible = true;

                    // Yes spans x 202 to 416 and No spans x 533 to 747 inside the 950 pixel inner
                    // panel, mirrored about its centre near 475. Both sit at y 70, so their
                    // bottoms end at 126 of the panel's 140.
                    this._btnNo.SetPosition(533f,70f);
                    this._btnNo.SetSize(214f,56f);
                    this._btnNo.Anchors = Anchors.None;
                    this._btnNo.Visible = true;

                    this._btnYes.SetPosition(202f,70f);
                    this._btnYes.SetSize(214f,56f);
                    this._btnYes.Anchors = Anchors.None;
                    this._btnYes.Visible = true;
                    break;
                }
            }
            // Stored after the switch, so the field holds the value that was passed; a value other
            // than Vertical is stored as given even though it received the horizontal layout.
            _currentLayoutOrientation = orientation;
        }
        /// <summary>
        /// Assigns fixed English strings to each text-bearing widget; the settings button gets no
        /// text here. The BodyCount and Time strings are placeholders that the constructor
        /// overwrites with saved totals, so calling this again after construction would put the
        /// placeholders back.
        /// </summary>
        public void UpdateLanguage()
        {
            this._btnNew.Text = "New Game";
            this._btnContinue.Text = "Continue Game";
            this._lblLine1.Text = "you are the last hope of the human race.";
            this._lblLine2.Text = "invading aliens have selected you to compete in their tests of humanity's worthiness.";
            this._lblLine3.Text = "win, and humanity is safe.";
            this._lblLine4.Text = "lose, and the destruction of mankind is assured.";
            this._lblLine5.Text = "collect tesseracts to change color";
            this._lblLine6.Text = "collect all tesseracts to open exit";
            this._lblLine7.Text = "land on platforms of your color";
            this._lblLine8.Text = "avoid platforms of your complementary color";
            this._btnBack.Text = "Back";
            this._lblBodyCount.Text = "BodyCount: 0";
            this._lblTime.Text = "Time: 0";
            this._btnScoreBoard.Text = "High Scores";
            this._lblReset.Text = "Start New Game?";
            this._btnNo.Text = "No";
            this._btnYes.Text = "Yes";
        }
        private void onShowing(object sender, System.EventArgs e)
        {
            switch (_currentLayoutOrientation)
            {
                case LayoutOrientation.Vertical:
                    break;
                default:
                    break;
            }
        }
        
        private void onShown(object sender, System.EventArgs e)
        {
            switch (_currentLayoutOrientation)
            {
                case LayoutOrientation.Vertical:
                    break;
                default:
                    break;
            }
        }
    }
}
