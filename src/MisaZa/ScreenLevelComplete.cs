/*
 * Shows the results screen after a level ends and moves play on to the next level. Enter records
 * the finish time in ProgressionManager, clears the level, builds the labels with CreateScreen,
 * attaches the screen, switches the scene tick from TickGame to TickTitle and saves progress.
 * Update advances when a button or skip flag fires, going to the finish UI past the last level or
 * to the intro otherwise, and cycles the title and time colors through the color table. Exit
 * detaches everything, and the next Enter builds fresh labels.
 */
using System;
using System.Linq;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace MisaZa
{
  public class ScreenLevelComplete : ScreenBase
  {
    /// <summary>
    /// Read before OnLevelComplete stores the new best time, which would otherwise always make it
    /// true.
    /// </summary>
    private bool m_levelPreviouslyCompleted;
    private System.TimeSpan _time;
    private int _counter;
    private Vector4[] _colors;
    /// <summary>
    /// Fractional index stepped by 0.2 per frame, so each color stays for five frames.
    /// </summary>
    private float _colorIndex;
    /// <summary>
    /// Keeps the finish UI from being set more than once per visit to this screen.
    /// </summary>
    private bool _goneToFinishScreen;

    public SpriteTile LineSprite { get; set; }

    public SpriteTile PixelSprite { get; set; }

    public Label mLevelCompleteLabel { get; set; }

    public Label mMisaZaLabel { get; set; }

    public Label mPercentCompleteLabel { get; set; }

    public Label mLevelTimerLabel { get; set; }

    public Label mCompletedLabel { get; set; }

    public Label mBodyCountLabel { get; set; }

    public Node TextNode { get; set; }

    /// <summary>
    /// Used both as label text and to measure the underline; it goes through String.Format, so it
    /// must not contain unescaped braces.
    /// </summary>
    public string TEXT = "LEVEL COMPLETE";

    public ScreenLevelComplete()
    {

      // Plain sprite that CreateScreen stretches into the underline under the title.
      LineSprite = Support.Menu_TextureLibrary.SpriteFromFile("/Application/assets/white.png");
      LineSprite.Scale = new Vector2(1.0f);
      LineSprite.Position = new Vector2(0, 0);


      // Sheet cut into 21 by 2 tiles; CreateScreen shows tile 20.
      PixelSprite = Support.Menu_TextureLibrary.TiledSpriteFromFile("/Application/assets/Entities/Player.png", 21, 2);
      PixelSprite.Scale = new Vector2(1.0f);
      PixelSprite.Position = new Vector2(0, 0);

      TextNode = new Node();
    }

    /// <summary>
    /// Every label is centred by subtracting half its measured width from the viewport's horizontal
    /// centre, and placed vertically at a third of the viewport height plus an offset. It makes new
    /// labels, fonts and font maps on each call, and Enter calls it each time.
    /// </summary>
    public void CreateScreen()
    {
      float spacing = 32f;
      float bodyCountSpacing = 85f;

      mLevelCompleteLabel = new Label();

      mLevelCompleteLabel.Text = String.Format(TEXT);

      mLevelCompleteLabel.Position = Constants.SCENE_VIEWPORT * 0.5f;
      var font = new Font("/Application/assets/fonts/aircruiser3d.ttf", 60, FontStyle.Regular);
      var textWidth = font.GetTextWidth( TEXT);

      // The title sits 85 + 32 = 117 units above the viewport centre, starting half its width left
      // of centre.
      mLevelCompleteLabel.Position = new Vector2(mLevelCompleteLabel.Position.X - textWidth * 0.5f,
      mLevelCompleteLabel.Position.Y + bodyCountSpacing + spacing);

      mLevelCompleteLabel.FontMap = new FontMap(font, 512);
      mLevelCompleteLabel.Color = new Vector4(255 / 255.0f, 180 / 255.0f, 0/ 255.0f, 1.0f);


      // The line is 20 units wider than the title, 10 on each side, and 6 units tall.
      int lineScale = textWidth + 20;
      LineSprite.Scale = new Vector2(lineScale, 6f);

      LineSprite.Position = Constants.SCENE_VIEWPORT * 0.5f;
      // Same height as the title label, shifted 4 units right of its centred position.
      LineSprite.Position = new Vector2(LineSprite.Position.X - (lineScale) * 0.5f + 4,
                                        LineSprite.Position.Y + bodyCountSpacing + 32 );

      mMisaZaLabel = new Label();
      var chromaticSize = 48;
      var fontChromatic = new Font("/Application/assets/fonts/aircruiserlight.ttf", chromaticSize, FontStyle.Regular);
      mMisaZaLabel.Text = String.Format("MisaZa");
      float halfTextWidth = fontChromatic.GetTextWidth(mMisaZaLabel.Text) * 0.5f;
      mMisaZaLabel.FontMap = new FontMap(fontChromatic, 512);
      mMisaZaLabel.Position = new Vector2(
           Constants.SCENE_VIEWPORT.X * 0.5f - halfTextWidth,
           Constants.SCENE_VIEWPORT.Y * 0.333f + 130f);

      mPercentCompleteLabel = new Label();
      var percentCompleteSize = 96;
      var fontPercentComplete = new Font("/Application/assets/fonts/aircruiserlight.ttf", percentCompleteSize, FontStyle.Regular);
      // Counted after OnLevelComplete in Enter, so it includes this level; the cast truncates, so
      // 1 of 3 levels gives 33.33 and shows "33%".
      float completionRate = ProgressionManager.Instance.GetTotalNumLevelsPassed() / (float)Constants.LEVEL_FLOW.Length;
      int displayCompletion = (int)(completionRate * 100);
      mPercentCompleteLabel.Text = String.Format("{0}%", displayCompletion);

      halfTextWidth = fontPercentComplete.GetTextWidth(mPercentCompleteLabel.Text) * 0.5f;
      mPercentCompleteLabel.FontMap = new FontMap(fontPercentComplete, 512);
      mPercentCompleteLabel.Position = new Vector2(
           Constants.SCENE_VIEWPORT.X * 0.5f - halfTextWidth,
           Constants.SCENE_VIEWPORT.Y * 0.333f + 50f);
      mPercentCompleteLabel.Color = new Vector4(0.5f, 0.5f, 0.5f, 1.0f);

      mLevelTimerLabel = new Label();
      var levelTimerSize = 28;
      var fontLevelTimer = new Font("/Application/assets/fonts/aircruiserlight.ttf", levelTimerSize, FontStyle.Regular);
      // The timer is in seconds: 95 gives "TIME (01:35)", 3725 gives "TIME (01:02:05)"; hours
      // appear only from one hour up.
      _time = System.TimeSpan.FromSeconds(Game.UI.mGame.mLevelTimer);

      string timeMsg = "";
      if (_time.Hours > 0) {
        timeMsg = String.Format("TIME ({0:D2}:{1:D2}:{2:D2})", _time.Hours, _time.Minutes, _time.Seconds);
      }
      else {
        timeMsg = String.Format("TIME ({0:D2}:{1:D2})", _time.Minutes, _time.Seconds);
      }
      mLevelTimerLabel.Text = timeMsg;

      halfTextWidth = fontLevelTimer.GetTextWidth(mLevelTimerLabel.Text) * 0.5f;
      mLevelTimerLabel.FontMap = new FontMap(fontLevelTimer, 512);
      mLevelTimerLabel.Position = new Vector2(
           Constants.SCENE_VIEWPORT.X * 0.5f - halfTextWidth,
           Constants.SCENE_VIEWPORT.Y * 0.333f - 20f );

      mBodyCountLabel = new Label();
      var bodyCountSize = 28;
      var fontBodyCount= new Font("/Application/assets/fonts/aircruiserlight.ttf", bodyCountSize, FontStyle.Regular);
      // Uses the current level number, which Update only increments after this text is built.
      mBodyCountLabel.Text = String.Format("Body Count: {0}", ProgressionManager.Instance.GetBodyCount(Game.mCurrentLevel));

      halfTextWidth = fontBodyCount.GetTextWidth(mBodyCountLabel.Text) * 0.5f;
      mBodyCountLabel.FontMap = new FontMap(fontBodyCount, 512);
      mBodyCountLabel.Position = new Vector2(
           Constants.SCENE_VIEWPORT.X * 0.5f - halfTextWidth,
           Constants.SCENE_VIEWPORT.Y * 0.333f - 50f );
      mBodyCountLabel.Color = new Vector4(1.0f, 0f, 0.0f, 1.0f);

      mCompletedLabel = new Label();
      var completedSize = 32;
      var fontCompleted = new Font("/Application/assets/fonts/aircruiserlight.ttf", completedSize, FontStyle.Regular);
      mCompletedLabel.Text = String.Format("Completed");

      halfTextWidth = fontCompleted.GetTextWidth(mCompletedLabel.Text) * 0.5f;
      mCompletedLabel.FontMap = new FontMap(fontCompleted, 512);
      mCompletedLabel.Position = new Vector2(
           Constants.SCENE_VIEWPORT.X * 0.5f - halfTextWidth,
           Constants.SCENE_VIEWPORT.Y * 0.333f + 30f);
      mCompletedLabel.Color = new Vector4((0/255.0f),(204 / 255.0f),(255 / 255.0f),1.0f);


      PixelSprite.TileIndex1D = 20;
      PixelSprite.Position = new Vector2(Constants.SCENE_VIEWPORT.X * 0.5f - 16, Constants.SCENE_VIEWPORT.Y * 0.333f - 110f);
    }

    /// <summary>
    /// Order matters: the earlier-completion flag is read before OnLevelComplete, which must run
    /// before CreateScreen so the percentage counts this level and before Save so any new unlock is
    /// written.
    /// </summary>
    public override void Enter()
    {
      m_levelPreviouslyCompleted = ProgressionManager.Instance.GetLevelBestTime(Game.mCurrentLevel) != -1;

      ProgressionManager.Instance.OnLevelComplete(Game.mCurrentLevel, Game.UI.mGame.mLevelTimer);

      Game.Instance.ClearLevel();
      CreateScreen();

      Game.UI.AddChild(this);

      TextNode.AddChild(mLevelCompleteLabel);
      TextNode.AddChild(mMisaZaLabel);
      TextNode.AddChild(mPercentCompleteLabel);
      TextNode.AddChild(mLevelTimerLabel);
      TextNode.AddChild(mCompletedLabel);
      TextNode.AddChild(mBodyCountLabel);


      AddChild(TextNode);
      AddChild(LineSprite);
      AddChild(PixelSprite);

      // Stops the gameplay tick and runs TickTitle on the same scene with a zero interval instead.
      Scheduler.Instance.Unschedule(Game.Instance.Scene, new DSchedulerFunc(Game.Instance.TickGame));
      Scheduler.Instance.Schedule(Game.Instance.Scene, new DSchedulerFunc(Game.Instance.TickTitle), 0.0f, false, 0);
      SaveManager.Instance.Save(ref ProgressionManager.Instance.mLevel);

      // Cleared each entry so the finish UI can be shown once for this visit.
      _goneToFinishScreen = false;
    }

    public override void Update(float dt)
    {
      _counter++;

      // Any skip flag or button press advances the level counter on this frame.
      if (Constants.SKIP_START_SCREEN ||
          PlayerInput.AnyButton() ||
          Constants.CHEAT_AUTO_LEVEL_SKIP_ENABLE)
      {
        Game.mCurrentLevel++;
        // Past the last index the finish UI is set once; once the flag is set, later frames that
        // advance take the intro branch.
        if (Game.mCurrentLevel >= Constants.LEVEL_FLOW.Length &&
            _goneToFinishScreen == false)
        {
          Sce.PlayStation.HighLevel.UI.UISystem.SetScene(new CAUI.FinishUIS());
          _goneToFinishScreen = true;
        }
        else
        {
          Game.UI.GotoIntroScreen();
        }
      }

      //allow for blinking effects on title and level text
      if (_colors == null)
      {
        // Built on the first Update from the color dictionary's values, in its enumeration order.
        _colors = Colors.ColorDefinitionDict.Values.ToArray();
      }

      // With five colors the index runs 0, 0.2, … up to about 4.8, the cast picks entries 0 to 4,
      // and it wraps to 0 on reaching 5.
      Vector4 blinkColor = _colors[(int)_colorIndex];
      _colorIndex += 0.2f;
      if (_colorIndex >= _colors.Length)
      {
        _colorIndex = 0;
      }
      mLevelCompleteLabel.Color = blinkColor;
      mLevelTimerLabel.Color = blinkColor;
    }


    /// <summary>
    /// The sprites and TextNode are built once and reused, so the labels must be taken off TextNode
    /// here, or the next Enter would attach its new labels beside the old ones.
    /// </summary>
    public override void Exit()
    {
      Game.UI.RemoveChild(this, true);
      this.RemoveChild(TextNode, true);
      this.RemoveChild(PixelSprite, true);
      this.RemoveChild(LineSprite, true);
      TextNode.RemoveChild(mLevelCompleteLabel, true);
      TextNode.RemoveChild(mMisaZaLabel, true);
      TextNode.RemoveChild(mPercentCompleteLabel, true);
      TextNode.RemoveChild(mLevelTimerLabel, true);
      TextNode.RemoveChild(mCompletedLabel, true);
      TextNode.RemoveChild(mBodyCountLabel, true);
    }
  }
}
