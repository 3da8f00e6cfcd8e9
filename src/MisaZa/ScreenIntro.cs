/*
 * Shows the screen before a level starts, using the current level's text file. For the file named
 * "Intro" it lays out positioned, colored story lines over an optional background image. For any
 * other level it shows the platform name and level name centered, with a bar above them. Enter
 * first builds the "Touch Screen to Start" prompt, then loads the file. Update cycles the prompt's
 * and platform label's colors and requests the game screen on any button press. Exit removes
 * everything and starts the game.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace MisaZa
{
	public class ScreenIntro : ScreenBase
	{
		public SpriteTile LineSprite { get; set; }
		public SpriteTile IntroScreenSprite { get; set; }
		public Node TextNode { get; set; }

		/// <summary>
		/// The starting x and the distance of the first line from the top for intro text, plus the
		/// vertical step between lines.
		/// </summary>
		public const int TEXT_START_X = 50;
		public const int TEXT_START_Y = 100;
		public const int TEXT_LINE_SPACE = 100;

		/// <summary>
		/// The labels created by the last load, kept so ClearScreen can detach them before the next
		/// load.
		/// </summary>
		public List<Label> mTextLabel;
		public List<Label> mTextShadowLabel;

		public string mLastLevelPath;
		
		public Label mTouchScreenToStartText;
		public Label mTouchScreenToStartShadowText;
		
		static public string INTRO_FILE_NAME = "Intro";
		bool mShowingIntro;

		/// <summary>
		/// Shared font and 512-sized FontMap used by every intro-text label and its shadow.
		/// </summary>
		static public Font Font {get; set;}
		static public FontMap FontMap {get; set;}

		public ScreenIntro ()
		{
			LineSprite = Support.Menu_TextureLibrary.SpriteFromFile("/Application/assets/white.png");
			LineSprite.Scale = new Vector2 (1.0f, 1.0f);
			LineSprite.Position = new Vector2(0, 0);

			Font = new Font("/Application/assets/fonts/aircruiserlight.ttf", 32, FontStyle.Regular);
			FontMap = new FontMap(Font, 512);
			TextNode = new Node ();
		}

		/// <summary>
		/// Rebuilds the prompt on every Enter. The old labels are detached first so that repeated
		/// entries do not stack duplicates.
		/// </summary>
		private void SetupTouchScreenText()
		{
			var str = "Touch Screen to Start";

			TextNode.RemoveChild (mTouchScreenToStartShadowText, true);
			TextNode.RemoveChild (mTouchScreenToStartText, true);
			
			mTouchScreenToStartText = new Label();
			mTouchScreenToStartText.Text = string.Format(str);
			mTouchScreenToStartText.Position = Constants.SCENE_VIEWPORT * 0.5f;

			Font temp_font = new Font("/Application/assets/fonts/aircruiserlight.ttf", 32, FontStyle.Regular);
			int textLength = temp_font.GetTextWidth(mTouchScreenToStartText.Text);
			// Centers the text horizontally using its pixel width and puts it 3 units above the
			// bottom edge.
			mTouchScreenToStartText.Position = new Vector2(mTouchScreenToStartText.Position.X - textLength * 0.5f, 3);
			
			mTouchScreenToStartText.FontMap = new FontMap(temp_font, 512);
			mTouchScreenToStartText.Color = new Vector4(1, 1, 1, 1);
			
			mTouchScreenToStartShadowText = new Label();
			mTouchScreenToStartShadowText.Text = mTouchScreenToStartText.Text;
			// The dark shadow is offset 3 right and 3 down. It is added to TextNode before the
			// main label so that it draws underneath.
			mTouchScreenToStartShadowText.Position = mTouchScreenToStartText.Position + new Vector2(3, -3);
			mTouchScreenToStartShadowText.FontMap = new FontMap(new Font("/Application/assets/fonts/aircruiserlight.ttf", 32, FontStyle.Regular), 512);
			mTouchScreenToStartShadowText.Color = new Vector4(0.1f, 0.1f, 0.1f, 1.0f);
			
			TextNode.AddChild(mTouchScreenToStartShadowText);
			TextNode.AddChild(mTouchScreenToStartText);
		}
		
		public override void Enter()
		{
			// Stored as mLastLevelPath after setup.
			string level_path = Game.GetCurrentLevelPath();

			Game.Instance.StarParticleEffects.ResetParticles();

			SetupTouchScreenText();

			SetupScreenFromFile(Game.GetCurrentLevelName());

			mLastLevelPath = level_path;

			Game.UI.AddChild (this);
			this.AddChild (TextNode);
		}

		public override void Update(float dt)
		{

			// Any of these requests the game screen. UI.Tick then stops calling this Update while
			// the transition runs.
			if ( Constants.SKIP_START_SCREEN || 
			    PlayerInput.AnyButton() || 
			    Constants.CHEAT_AUTO_LEVEL_SKIP_ENABLE) 
			{
				Game.UI.GotoGameScreen ();
			}

			if (_colors == null) {
				_colors = Colors.ColorDefinitionDict.Values.ToArray ();
			}

			// Same stepping as the game screen: the index advances 0.2 per update and wraps at the
			// end of the palette.
			Vector4 newColor = _colors [(int)_colorIndex];

			_colorIndex += 0.2f;
			if (_colorIndex >= _colors.Length) {
				_colorIndex = 0;
			}

			if (_platformLabel != null) {
				_platformLabel.Color = newColor;
			}
			mTouchScreenToStartText.Color = newColor;
		}
		
		public override void Exit()
		{	
			TextNode.RemoveChild(mTouchScreenToStartShadowText, true);
			TextNode.RemoveChild(mTouchScreenToStartText, true);
			
			Game.UI.RemoveChild (this, true);
			this.RemoveChild(TextNode, true);

			ClearScreen();
			
			// Starts the game as the screen is left, after its nodes have been detached.
			Game.Instance.StartGame(false);
		}

		/// <summary>
		/// Safe to call before any load: both lists are checked for null, and clearing them keeps
		/// later loads from detaching stale labels.
		/// </summary>
		public void ClearScreen()
		{
			this.RemoveChild (IntroScreenSprite, true);

			if (mTextLabel != null) {
				foreach (var label in mTextLabel) {
					TextNode.RemoveChild(label, true);
				}
				mTextLabel.Clear ();
			}
			
			if (mTextShadowLabel != null) {
				foreach (var shadowLabel in mTextShadowLabel) {
					TextNode.RemoveChild(shadowLabel, true);
				}
				mTextShadowLabel.Clear ();
			}
		}

		/// <summary>
		/// Every line of the file is upper-cased as it is read, so all displayed text is in
		/// capitals. A missing file gives an empty list: the intro layout then shows only its
		/// background, and the level layout shows nothing.
		/// </summary>
		public void SetupScreenFromFile(string filename)
		{
			ClearScreen ();

			if (filename == INTRO_FILE_NAME) {
				mShowingIntro = true;
			} else {
				mShowingIntro = false;
			}

			string filepath = Constants.LEVELS_PATH + filename + ".txt";
			List<string> textLines = new List<string> ();
			
			mTextLabel = new List<Label> ();
			mTextShadowLabel = new List<Label> ();
			
			if (File.Exists (filepath)) {
				using (StreamReader stream = new StreamReader (filepath)) {
					string s;
					while ((s = stream.ReadLine ()) != null) {
						textLines.Add (s.ToUpper ());
					}
				}
			}

			// The divider bar is detached here and re-added only by SetupLevelScreen, so it never
			// appears on the intro layout.
			RemoveChild (LineSprite, true);
			
			if (mShowingIntro) {
				SetupIntroScreen(textLines);
			} else {
				SetupLevelScreen (textLines);
			}
		}

		public void SetupIntroScreen(List<string> textLines)
		{
			IntroScreenSprite = null;

			// setup intro screen text

			// check and add background screen
			var levelpath = Game.GetCurrentLevelPath();
			// The background image sits in the level's folder as Intro.png. Without it, only the
			// text is shown.
			var introScreenPath = Constants.LEVELS_PATH + levelpath + "/Intro.png";
			if (File.Exists (introScreenPath)) {
				IntroScreenSprite = Support.Game_TextureLibrary.SpriteFromFile(introScreenPath);
				IntroScreenSprite.Scale = new Vector2(1, 1);
				IntroScreenSprite.Position = Vector2.Zero;
				this.AddChild (IntroScreenSprite);
				
			}
			
			int x = TEXT_START_X;
			int y = (int)Constants.SCENE_VIEWPORT.Y - TEXT_START_Y;
			
			foreach (var line in textLines) {
				// Only lines with exactly seven comma-separated fields are used: x, y measured
				// from the top, red, green, blue and alpha in 0-255, and the text. A comma inside
				// the text changes the count, and the line is skipped.
				string[] cols = line.Split (",".ToCharArray ());
				if (cols.Length == 7) {				
					x = Int32.Parse (cols [0]);
					y = Int32.Parse (cols [1]);
					var r = float.Parse (cols [2]);
					var g = float.Parse (cols [3]);
					var b = float.Parse (cols [4]);
					var a = float.Parse (cols [5]);
					
					// actual text
					
					var label = new Label ();
					// Flips y, because the scene's origin is at the bottom. For example,
					// "100,50,255,255,255,255,HELLO" puts opaque white "HELLO" at x 100, 50 units
					// below the top.
					label.Position = new Vector2 (x, (int)Constants.SCENE_VIEWPORT.Y - y);
					label.Text = cols [6];
					label.FontMap = FontMap;
					label.Color = new Vector4 (r / 255.0f, g / 255.0f, b / 255.0f, a / 255.0f);
					this.mTextLabel.Add (label);
					
					// drop shadow
					
					var shadowLabel = new Label ();
					shadowLabel.Text = cols [6];
					shadowLabel.Position = label.Position + new Vector2 (2, -2);
					shadowLabel.FontMap = FontMap;
					shadowLabel.Color = new Vector4 (127 / 255.0f, 127 / 255.0f, 127 / 255.0f, 1.0f);
					this.mTextShadowLabel.Add (shadowLabel);
					
					this.TextNode.AddChild (shadowLabel);
					this.TextNode.AddChild (label);
					
					// next line
					
					y -= TEXT_LINE_SPACE;
				}
			}		
		}

		Label _platformLabel;
		Vector4[] _colors;
		float _colorIndex = 0;

		public void SetupLevelScreen(List<string> textLines)
		{
			// setup platform 

			if (textLines.Count > 1) {

				const int lineSpace = 32; // font size + gap

				Font temp_font = new Font("/Application/assets/fonts/aircruiser3d.ttf", 60, FontStyle.Regular);

				var platformLabel = new Label ();
				platformLabel.Text = string.Format (textLines[0]);
				platformLabel.Position = Constants.SCENE_VIEWPORT * 0.5f;
				
				int textLength = temp_font.GetTextWidth(textLines[0]);
				// Centered horizontally and raised 32 above the middle. The level name below is
				// lowered by the same amount.
				platformLabel.Position = new Vector2(platformLabel.Position.X - textLength * 0.5f, platformLabel.Position.Y + lineSpace);
                    
				platformLabel.FontMap = new FontMap(temp_font, 512);
				platformLabel.Color = new Vector4(1.0f, 181.0f / 255.0f, 0.0f, 1.0f);
				// Kept so that Update can cycle its color and the divider bar can align to its x.
				_platformLabel = platformLabel;
				mTextLabel.Add (platformLabel);
				
				this.TextNode.AddChild (platformLabel);
				
				// level name
				
				var levelNameLabel = new Label ();
				levelNameLabel.Text = string.Format (textLines[1]);
				levelNameLabel.Position = Constants.SCENE_VIEWPORT * 0.5f;

				temp_font = new Font("/Application/assets/fonts/aircruiserlight.ttf", 48, FontStyle.Regular);
				
				int textLength2 = temp_font.GetTextWidth(textLines[1]);
				levelNameLabel.Position = new Vector2 (levelNameLabel.Position.X - textLength2 * 0.5f, levelNameLabel.Position.Y - lineSpace);
				
				levelNameLabel.FontMap = new FontMap (temp_font, 512);
				mTextLabel.Add (levelNameLabel);
				
				this.TextNode.AddChild (levelNameLabel);

				// The bar spans the wider of the two names plus 20. For example, widths 300 and
				// 240 give a 320-by-6 bar starting at the platform label's x.
				int width = textLength > textLength2 ? textLength : textLength2;
				width += 20;
				LineSprite.Scale = new Vector2(width, 6);
				LineSprite.Position = Constants.SCENE_VIEWPORT * 0.5f;
				LineSprite.Position = new Vector2 (_platformLabel.Position.X, LineSprite.Position.Y + lineSpace);
				this.AddChild(LineSprite);
			}
		}
	}
}
