/*
 * Builds one scoreboard row with three centered labels for rank, name and score, for use as a
 * ListPanel item. The constructor creates and lays out the labels, then swaps their fonts for a
 * bundled TrueType font. onUpdate stores the row's text and whether it is the user's row. The
 * per-frame OnUpdate then paints that row's text in cycling colors, or a fixed grey for other
 * rows.
 */
using System.Linq;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;
using Label = Sce.PlayStation.HighLevel.UI.Label;

namespace CAUI
{
    public class ScoreBoardItemUI : ListPanelItem
    {
        private Label rank;
        private Label name;
        private Label score;

		/// <summary>
		/// Recorded by SetWidgetLayout so the effect methods can switch on the layout in use.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;
		private bool _isUser;
		private Vector4[] _colors;
		/// <summary>
		/// Fractional position in _colors that advances 0.2 per frame; truncating it to int keeps
		/// each color on screen for about five frames.
		/// </summary>
		private float _colorIndex;
		
        private void InitializeWidget(LayoutOrientation orientation = LayoutOrientation.Horizontal)
        {
			this.rank = new Sce.PlayStation.HighLevel.UI.Label();
			this.rank.Name = "rank";
			this.name = new Sce.PlayStation.HighLevel.UI.Label();
			this.name.Name = "name";
			this.score = new Sce.PlayStation.HighLevel.UI.Label();
			this.score.Name = "score";
			// Alpha 0 makes the row background fully transparent, so only the label text is drawn.
			this.BackgroundColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(1f,1f,1f,0f);
			this.AddChildLast(this.rank);
			this.AddChildLast(this.name);
			this.AddChildLast(this.score);
			this.rank.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.7529412f,0.7529412f,0.7529412f,1f);
			this.rank.Font = new global::Sce.PlayStation.HighLevel.UI.UIFont(global::Sce.PlayStation.Core.Imaging.FontAlias.System,25,global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.rank.LineBreak = global::Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			this.rank.HorizontalAlignment = global::Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			this.name.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.7529412f,0.7529412f,0.7529412f,1f);
			this.name.Font = new global::Sce.PlayStation.HighLevel.UI.UIFont(global::Sce.PlayStation.Core.Imaging.FontAlias.System,25,global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.name.LineBreak = global::Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			this.name.HorizontalAlignment = global::Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			this.score.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.7529412f,0.7529412f,0.7529412f,1f);
			this.score.Font = new global::Sce.PlayStation.HighLevel.UI.UIFont(global::Sce.PlayStation.Core.Imaging.FontAlias.System,25,global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.score.LineBreak = global::Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			this.score.HorizontalAlignment = global::Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			// Layout must run after the labels exist and are added as children, since it positions
			// each of them.
			SetWidgetLayout(orientation);
			UpdateLanguage();
        }

		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			if (orientation == LayoutOrientation.Vertical)
			{
				// The vertical layout swaps width and height, giving a 50 by 917 item instead of
				// 917 by 50.
				this.SetSize(50f, 917f);
				this.Anchors = Anchors.None;
				this.rank.SetPosition(7f, 7f);
				this.rank.SetSize(214f, 36f);
				this.rank.Anchors = Anchors.None;
				this.rank.Visible = true;
				this.name.SetPosition(281f, 7f);
				this.name.SetSize(214f, 36f);
				this.name.Anchors = Anchors.None;
				this.name.Visible = true;
				this.score.SetPosition(620f, 7f);
				this.score.SetSize(214f, 36f);
				this.score.Anchors = Anchors.None;
				this.score.Visible = true;
			}
			else
			{
				this.SetSize(917f, 50f);
				this.Anchors = Anchors.None;
				this.rank.SetPosition(8f, 7f);
				this.rank.SetSize(300f, 36f);
				this.rank.Anchors = Anchors.None;
				this.rank.Visible = true;
				this.name.SetPosition(308f, 7f);
				this.name.SetSize(300f, 36f);
				this.name.Anchors = Anchors.None;
				this.name.Visible = true;
				this.score.SetPosition(608f, 8f);
				this.score.SetSize(300f, 34f);
				this.score.Anchors = Anchors.None;
				this.score.Visible = true;
			}
			_currentLayoutOrientation = orientation;
		}
		
		public void UpdateLanguage()
		{
		}

		public void InitializeDefaultEffect()
		{
			switch (_currentLayoutOrientation)
			{
			default:
				break;
			}
		}

		public void StartDefaultEffect()
		{
			switch (_currentLayoutOrientation)
			{
			default:
				break;
			}
		}
		
		public static ListPanelItem Creator()
		{
			return new ScoreBoardItemUI();
		}

		public ScoreBoardItemUI()
		{
			// InitializeWidget sets a size-25 system font, which the next lines replace with the
			// size-24 font file.
			InitializeWidget();
			UIFont font = new UIFont("/Application/assets/fonts/aircruiserlight.ttf", 24, FontStyle.Regular);
			rank.Font = font;
			name.Font = font;
			score.Font = font;
		}

		/// <summary>
		/// Only stores the data; the text colors change on the next OnUpdate frame, based on
		/// isUser.
		/// </summary>
		public void onUpdate(string rank, string name, string score, bool isUser)
		{
			this.rank.Text =rank;
			this.name.Text =name;
			this.score.Text =score;
			_isUser = isUser;
		}
		
		protected override void OnUpdate(float elapsedTime)
		{
			base.OnUpdate(elapsedTime);
			
			Vector4 color;
			
			if (_isUser)
			{
				if (_colors == null)
				{
					// The palette is read once, on the first frame the row is the user's, and
					// cached for later frames.
					_colors = MisaZa.Colors.ColorDefinitionDict.Values.ToArray();
				}

				color = _colors[(int)_colorIndex];
				_colorIndex += 0.2f;
				// Wraps the index back to the first color; with 3 colors, the index is reset once
				// it reaches 3.0.
				if (_colorIndex >= _colors.Length)
				{
					_colorIndex = 0f;
				}
				
				rank.TextColor = (UIColor)color;
				name.TextColor = (UIColor)color;
				score.TextColor = (UIColor)color;
			}
			else
			{
				// Non-user rows are repainted grey every frame, so an item that stops being the
				// user's row loses its cycling color at once.
				UIColor uicolor = new UIColor(0.8f, 0.8f, 0.8f, 1f);
				rank.TextColor = uicolor;
				name.TextColor = uicolor;
				score.TextColor = uicolor;
			}
		}
    }
}
