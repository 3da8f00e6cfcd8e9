/*
 * Drives the menu scene. The constructor builds the widgets, swaps in a custom font sized to the
 * screen, colours the instruction lines and hides widgets that need saved progress. It then wires
 * the button handlers and fills the statistic labels from ProgressionManager. New Game either
 * starts at once or, when levels have already been passed, opens the confirmation panel; its Yes
 * resets and saves progress before moving to the levels scene. Each update cycles the colour of
 * the first line.
 */
using System;
using System.Linq;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.Core;

namespace CAUI
{
	public partial class MenuUIS : Sce.PlayStation.HighLevel.UI.Scene
	{
        #region Const

        #endregion

        #region Public

		#endregion

		#region Protected

		#endregion

		#region Private

		/// <summary>
		/// Colour values cached on the first OnUpdate; _colorIndex grows by 0.2 per update and is
		/// truncated to pick an entry.
		/// </summary>
		Vector4[] _colors = null;
		float _colorIndex = 0;

		#endregion

		#region Static

		#endregion

		public MenuUIS()
		{
			// instantiate all widget
			InitializeWidget();

            // Screens narrower than 960 pixels get size 20 and others get 24, replacing the
            // designer's size 25 system font.
            int fontSize = (Director.Instance.GL.Context.Screen.Width < 960) ? 20 : 24;

            UIFont customFont = new UIFont("/Application/assets/fonts/aircruiserlight.ttf", fontSize, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            _btnNew.TextFont = customFont;
            _btnContinue.TextFont = customFont;
            _btnSettings.TextFont = customFont;
            _lblReset.Font = customFont;
            _btnNo.TextFont = customFont;
            _btnYes.TextFont = customFont;
            _btnBack.TextFont = customFont;
            _btnScoreBoard.TextFont = customFont;

            // Must follow InitializeWidget, because SetWidgetLayout made the confirmation panel
            // and its buttons visible.
            HideConfirmationPanel();

            UIFont lineFont = new UIFont("/Application/assets/fonts/aircruiserlight.ttf", fontSize, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            _lblLine1.Font = lineFont;
            _lblLine2.Font = lineFont;
            _lblLine3.Font = lineFont;
            _lblLine4.Font = lineFont;
            _lblLine5.Font = lineFont;
            _lblLine6.Font = lineFont;
            _lblLine7.Font = lineFont;
            _lblLine8.Font = lineFont;
            _lblBodyCount.Font = lineFont;
            _lblTime.Font = lineFont;


            _lblLine1.TextColor = MisaZa.Colors.ColorDefinitionDict[MisaZa.Color.Red];
            _lblLine2.TextColor = MisaZa.Colors.ColorDefinitionDict[MisaZa.Color.None];
            _lblLine3.TextColor = MisaZa.Colors.ColorDefinitionDict[MisaZa.Color.None];
            _lblLine4.TextColor = MisaZa.Colors.ColorDefinitionDict[MisaZa.Color.Yellow];
            _lblLine5.TextColor = MisaZa.Colors.ColorDefinitionDict[MisaZa.Color.Blue];
            _lblLine6.TextColor = MisaZa.Colors.ColorDefinitionDict[MisaZa.Color.Blue];
            _lblLine7.TextColor = MisaZa.Colors.ColorDefinitionDict[MisaZa.Color.Blue];
            _lblLine8.TextColor = MisaZa.Colors.ColorDefinitionDict[MisaZa.Color.Blue];

            // With no level passed, Continue is hidden and disabled, and both statistic labels are
            // hidden.
            if(MisaZa.ProgressionManager.Instance.GetTotalNumLevelsPassed() <= 0)
            {
                _btnContinue.Visible = false;
                _btnContinue.Enabled = false;
                _lblTime.Visible = false;
                _lblBodyCount.Visible = false;
            }

			_btnBack.TouchEventReceived += (sender, e) => {
				UISystem.SetScene (new TitleUIS());
			};

			_btnNew.TouchEventReceived += (sender, e) => {
                // With no progress yet, New Game resets and saves straight away; otherwise the
                // reset waits for Yes on the confirmation panel.
                if(MisaZa.ProgressionManager.Instance.GetTotalNumLevelsPassed() <= 0)
                {
                    MisaZa.ProgressionManager.Instance.Reset();
                    MisaZa.SaveManager.Instance.Save(ref MisaZa.ProgressionManager.Instance.mLevel);

				    UISystem.SetScene (new LevelsUIS());
                }
                else
                {
                    DisplayConfirmationPanel();
                }
			};

			_btnContinue.TouchEventReceived += (sender, e) => {
				UISystem.SetScene (new LevelsUIS());
			};

			_btnScoreBoard.TouchEventReceived += (sender, e) => {
				UISystem.SetScene (new ScoreBoardUI());
			};

			_btnSettings.TouchEventReceived += (sender, e) => {
				UISystem.PushScene (new SettingsUIS (false));
			};

            _btnYes.TouchEventReceived += (sender, e) =>
            {
                // Does nothing while the buttons are disabled by HideConfirmationPanel, so only a
                // displayed panel can reset progress.
                if (!_btnYes.Enabled) return;
                MisaZa.ProgressionManager.Instance.Reset();
                MisaZa.SaveManager.Instance.Save(ref MisaZa.ProgressionManager.Instance.mLevel);

                UISystem.SetScene(new LevelsUIS());
                HideConfirmationPanel();
            };

            _btnNo.TouchEventReceived += (sender, e) =>
            {
                if(!_btnNo.Enabled) return;
                HideConfirmationPanel();
            };

            _lblBodyCount.Text = string.Format("Total Body Count: {0}",MisaZa.ProgressionManager.Instance.GetTotalBodyCount());

            var seconds = MisaZa.ProgressionManager.Instance.GetTotalTimeInSeconds();

            // Example: 3725 seconds gives Total Time (01:02:05), while 125 seconds gives Total
            // Time (02:05), because the hours field is shown only when it is nonzero.
            if (seconds > 0f)
            {
                var ts = TimeSpan.FromSeconds(seconds);
                if (ts.Hours > 0)
                {
                    _lblTime.Text = string.Format("Total Time ({0:D2}:{1:D2}:{2:D2})", ts.Hours, ts.Minutes, ts.Seconds);
                }
                else
                {
                    _lblTime.Text = string.Format("Total Time ({0:D2}:{1:D2})", ts.Minutes, ts.Seconds);
                }
            }
            else
            {
                _lblTime.Visible = false;
            }
		}

        /// <summary>
        /// Shows the panel and its only child, the inner panel, and enables both buttons;
        /// HideConfirmationPanel is the exact reverse, and the Yes and No handlers check these
        /// Enabled flags.
        /// </summary>
        private void DisplayConfirmationPanel()
        {
            _pnlConfirmation.Visible = true;
            foreach (var child in _pnlConfirmation.Children)
            {
                child.Visible = true;
            }
            _btnYes.Enabled = true;
            _btnNo.Enabled = true;
        }

        private void HideConfirmationPanel()
        {
            _pnlConfirmation.Visible = false;
            foreach (var child in _pnlConfirmation.Children)
            {
                child.Visible = false;
            }
            _btnYes.Enabled = false;
            _btnNo.Enabled = false;
        }

        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);

            if(_colors == null)
            {
                _colors = MisaZa.Colors.ColorDefinitionDict.Values.ToArray();
            }

            // With four colours, for example, the index runs 0, 0.2, 0.4 and so on, so each colour
            // lasts about five updates until the index reaches 4 and wraps to 0; float rounding
            // can shift a step by one update.
            Vector4 currentColor = _colors[(int)_colorIndex];
            _colorIndex += (.2f);

            if(_colorIndex >= _colors.Length)
            {
                _colorIndex = 0;
            }

            _lblLine1.TextColor = currentColor;
        }
	}
}
