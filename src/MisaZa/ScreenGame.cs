/*
 * Runs the in-level heads-up display. A black bar is pinned to the lower-left of the camera view
 * and shows the level name, a door-collectible icon with a counter, and a random taunt when the
 * player dies. Enter builds the UI scene and calls SetupScreenFromFile, which creates the labels
 * that Draw positions every frame, so Draw relies on Enter having run first. Update drives the
 * fail text and its color cycle. Exit removes the sprites, labels and UI scene, so a later Enter
 * starts fresh.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;
using System.Linq;
using Label = Sce.PlayStation.HighLevel.GameEngine2D.Label;

namespace MisaZa
{
	public class ScreenGame : ScreenBase
	{
		public SpriteTile InfoBarSprite { get; set; }

		public SpriteTile CollDoorSprite { get; set; }
		public SpriteTile CollSpecSprite { get; set; }

		public Node TextNode { get; set; }

		/// <summary>
		/// Layout values in scene units: the bar's height and the offsets of the icon and counter
		/// from the bar's left edge.
		/// </summary>
		public static float INFO_BAR_HEIGHT = 32;
		public static float BAR_EDGE_OFFSET_LEFT = 8;
		public static float BAR_EDGE_OFFSET_RIGHT = 16;
		public static float SPRITE_TEXT_GAP = 20;
		
		Label mLevelNameLabel;
		Label mNumDoorCollsLabel;

		/// <summary>
		/// Half the measured width of the level name, subtracted in Draw so the name sits centered
		/// on the bar.
		/// </summary>
		float mLevelNameTextOffset;
		
		Font mCalculationFont;

		public float mLevelTimer;
		private CAUI.GameUIS _gameUI;
		/// <summary>
		/// Palette taken from Colors.ColorDefinitionDict on first use. The float index steps
		/// through it by fractions, so each color is held for several updates.
		/// </summary>
		Vector4[] _colors;
		float _colorIndex = 0;

		static Random _rnd = new Random();

		private string[] _adjectives = new string[]
		{
			"puny", "inconsequential", "inferior", "fragile", "measly", "piddling", "trifling",
			"cowardly", "timorous", "tremulous", "quivering", "weak", "worthless", "undeveloped",
			"paltry", "meager", "pitiful", "miserable", "contemptible", "despicable", "ineffectual",
			"limited", "vile", "wretched", "deplorable", "hopeless", "pathetic", "woeful", "tragic",
			"pitiable", "noxious", "repugnant", "repulsive", "revolting", "debased", "degenerate", 
			"filthy", "foul", "ignoble", "impure", "iniquitous", "loathsome", "nauseating", "repellent",
			"sickening", "hateful", "blithering", "mewling", "pusillanimous"                        
		};

		private string[] _nouns = new string[]
		{
			"slug", "human", "animal", "biped", "hominid", "ape", "monkey", "maggot", "worm",
			"poltroon", "wretch", "buffoon", "cretin", "imbecile", "oaf", "simpleton", "halfwit", "dolt",
			"clod", "ignoramus", "moron", "loser", "addlepate", "stooge", "blockhead", "bonehead", "insect",
			"ant", "bacteria", "amoeba"
		};

		/// <summary>
		/// Picks one adjective and one noun independently. Random.Next() is never negative, so the
		/// modulo always gives a valid index. The result looks like "PUNY SLUG!".
		/// </summary>
		private string GetRandomInsult()
		{
			var adjIndex = _rnd.Next() % _adjectives.Length;
			var nounIndex = _rnd.Next() % _nouns.Length;

			var result = string.Format("{0} {1}!", _adjectives[adjIndex], _nouns[nounIndex]);

			return result.ToUpper();
		}

			public ScreenGame ()
		{
			InfoBarSprite = Support.Menu_TextureLibrary.SpriteFromFile("/Application/assets/black.png");

			// A 1x1 texture stretched to the full viewport width and INFO_BAR_HEIGHT tall.
			InfoBarSprite.Scale = new Vector2(Constants.SCENE_VIEWPORT.X, INFO_BAR_HEIGHT);
			InfoBarSprite.Position = new Vector2(0, 0);

			TextNode = new Node ();

			mCalculationFont = new Font("/Application/assets/fonts/hoog0553.ttf", 26, FontStyle.Regular);

			this.AddChild(InfoBarSprite);

			// Draw is hooked into the node's own draw pass, so the bar and labels are repositioned
			// on every rendered frame.
			this.AdHocDraw += new Node.DDraw(Draw);
		}

		public override void Enter()
		{
			mLevelTimer = 0.0f;

			this.AddChild (TextNode);


			_gameUI = new CAUI.GameUIS();
			UISystem.SetScene(_gameUI);
			
			Game.UI.AddChild (this);
			
			// Must run after TextNode is attached, because it adds the new labels under TextNode
			// and Draw dereferences them.
			SetupScreenFromFile ();
		}

		public override void Update(float dt)
		{
            
			mLevelTimer += dt;

			// The taunt is shown once per death. TextDisplayed stops a new insult from being
			// picked on every frame of the death sequence.
			if(Game.Instance.Player.InDeathSequence && _gameUI.TextDisplayed == false)
			{
				_gameUI.DisplayFailText(GetRandomInsult());
			}

			// The text is hidden only when the player is neither dying nor dead, so it stays up
			// through the whole death.
			if(Game.Instance.Player.InDeathSequence == false && Game.Instance.PlayerDead == false && _gameUI.TextDisplayed)
			{
				_gameUI.HideFailText();
			}
			if(_gameUI.FailTextLabel.Visible)
			{
			if (_colors == null) {
				_colors = Colors.ColorDefinitionDict.Values.ToArray ();
			}

				var newColor = _colors [(int)_colorIndex];
				
				// With a step of 0.2, index 0 covers about five updates, then index 1, and so on.
				// It wraps to 0 once it passes the last entry.
				_colorIndex += 0.2f;
				if (_colorIndex >= _colors.Length) {
					_colorIndex = 0;
				}
				_gameUI.FailTextLabel.TextColor = (UIColor)newColor;
			}
			
			WorldLayer.Instance.UpdateShaders();
            
		}
		
		public void Draw()
		{
			
			// Assumes the current scene's camera is a Camera2D; the cast yields null otherwise.
			Camera2D camera2d = Director.Instance.CurrentScene.Camera as Camera2D;
		
			// Camera center minus half the viewport gives the view's lower-left corner, so the bar
			// follows the camera as it scrolls.
			InfoBarSprite.Position = new Vector2	(camera2d.Center.X - Constants.SCENE_VIEWPORT.X * 0.5f, 
                                                             camera2d.Center.Y - Constants.SCENE_VIEWPORT.Y * 0.5f);

            
			mLevelNameLabel.Position = new Vector2 (InfoBarSprite.Position.X + Constants.SCENE_VIEWPORT.X * 0.5f - mLevelNameTextOffset, 
			                                        InfoBarSprite.Position.Y + 3);
			
			// The icon texture only exists once EntityCollectible has loaded it, so the sprite is
			// created lazily on the first frame it is available.
			if (CollDoorSprite == null && EntityCollectible.mDoorSprite != null) {
				CollDoorSprite = new SpriteTile(EntityCollectible.mDoorSprite.TextureInfo);
				CollDoorSprite.Scale = new Vector2(16, 16);
				
				this.AddChild (CollDoorSprite);
				
			}
			
			if (CollDoorSprite != null) {
				CollDoorSprite.Position = new Vector2 (InfoBarSprite.Position.X + BAR_EDGE_OFFSET_LEFT, InfoBarSprite.Position.Y + 9);
				
				// For example, with mMaxDoorCollectibles 5 and mNumDoorCollectibles 2, the counter
				// reads "2/4".
				mNumDoorCollsLabel.Text = string.Format("{0}/{1}", (EntityCollectible.mMaxDoorCollectibles - EntityCollectible.mNumDoorCollectibles - 1), 
				                                        (EntityCollectible.mMaxDoorCollectibles-1) );

				mNumDoorCollsLabel.Position = new Vector2 (CollDoorSprite.Position.X + SPRITE_TEXT_GAP, InfoBarSprite.Position.Y + 3);
			}

			
			if (CollSpecSprite == null && EntityCollectible.mSpecialSprite != null) {
				CollSpecSprite = new SpriteTile(EntityCollectible.mSpecialSprite.TextureInfo);
				CollSpecSprite.Scale = new Vector2(16, 16);
			}

			// The level name takes on the player's current color each frame, overriding the color
			// set in SetupScreenFromFile.
			mLevelNameLabel.Color = Colors.ColorDefinitionDict[Game.Instance.Player.PlayerColor];
			
		}

		public override void Exit()
		{
			RemoveChild(CollSpecSprite, true);
			RemoveChild(CollDoorSprite, true);

			// Nulled so that Draw recreates them from the collectible textures on the next entry.
			CollSpecSprite = null;
			CollDoorSprite = null;
			
			TextNode.RemoveChild(mLevelNameLabel, true);
			
			TextNode.RemoveChild(mNumDoorCollsLabel, true);

			UISystem.SetScene(null);
			this.RemoveChild(TextNode, true);

			Game.UI.RemoveChild (this, true);
		}

		/// <summary>
		/// Reads the current level's text file. Its first line is skipped, the second is the name,
		/// and an optional third line is appended after a space. A missing file leaves the name
		/// empty and the offset 0.
		/// </summary>
		public void SetupScreenFromFile()
		{
			string whole_level_name = "";
			
			var filepath = Constants.LEVELS_PATH + Game.GetCurrentLevelName() + ".txt";
			if (System.IO.File.Exists (filepath)) {					
				using (System.IO.StreamReader stream = new System.IO.StreamReader (filepath)) {
					string s;
					if ((s = stream.ReadLine ()) != null) {
						if ((s = stream.ReadLine ()) != null) {
							whole_level_name = s;
							
							if ((s = stream.ReadLine ()) != null) {
								whole_level_name = whole_level_name + " " + s;
							}
						}
					}
					
				}
			}
			
			// The width is measured with mCalculationFont, and half of it is used to center the
			// label.
			mLevelNameTextOffset = mCalculationFont.GetTextWidth(whole_level_name) * 0.5f;

			mLevelNameLabel = new Label();
			mLevelNameLabel.Text = string.Format(whole_level_name);
			mLevelNameLabel.Position = Vector2.Zero;
			mLevelNameLabel.FontMap = new FontMap(new Font("/Application/assets/fonts/aircruiserlight.ttf", 26, FontStyle.Regular), 512);
			mLevelNameLabel.Color = new Vector4(1.0f, 181.0f / 255.0f, 0.0f, 1.0f);
			TextNode.AddChild(mLevelNameLabel);

			mNumDoorCollsLabel = new Label();
			mNumDoorCollsLabel.Position = Vector2.Zero;
			mNumDoorCollsLabel.FontMap = new FontMap(new Font("/Application/assets/fonts/aircruiserlight.ttf", 26, FontStyle.Regular), 512);
			mNumDoorCollsLabel.Color = new Vector4(1.0f, 181.0f / 255.0f, 0.0f, 1.0f);
			TextNode.AddChild(mNumDoorCollsLabel);
		}
	}
}
