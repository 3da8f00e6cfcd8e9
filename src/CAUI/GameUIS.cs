/*
 * Adds behaviour to the scene built by InitializeWidget: touch handlers for the two buttons, and
 * methods that show, reposition and hide the fail-text band, with TextDisplayed tracking whether
 * it is shown.
 */
#region Using Statements
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Imaging;
#endregion



namespace CAUI
{
    public partial class GameUIS : Scene
    {
        public bool TextDisplayed { get; set; }

        public GameUIS()
        {
            InitializeWidget();
            // Replaces the system font chosen in InitializeWidget with a font file at the same
            // size, 34, so it must follow that call.
            _failText.Font = new UIFont("/Application/assets/fonts/aircruiserlight.ttf", 34, FontStyle.Regular);

            this._btnRestart.TouchEventReceived += (sender, e) =>
            {
                // Only sets a flag on the game instance; the restart itself is left to whatever
                // reads ResetLevel.
                MisaZa.Game.Instance.ResetLevel = true;
            };

            this._btnSettings.TouchEventReceived += (sender, e) =>
            {
                //pop up the settings panel
                MisaZa.EntryPoint.mPaused = true;
                // The pause flag is set before the settings scene is pushed on top of this one.
                UISystem.PushScene(new SettingsUIS(true));
            };
        }

        public void DisplayFailText(Vector2 position, string text)
        {
            TextDisplayed = true;
            _pnlText.Visible = true;
            _failText.Visible = true;
            _failText.Text = text;
            // The label is a child of _pnlText, so the position is relative to that panel, not the
            // screen.
            _failText.SetPosition(position.X, position.Y);
        }

        /// <summary>
        /// Leaves the label wherever it was last placed.
        /// </summary>
        public void DisplayFailText(string text)
        {
            TextDisplayed = true;
            _pnlText.Visible = true;
            _failText.Visible = true;
            _failText.Text = text;
        }

        public Label FailTextLabel
        {
            get
            {
                return _failText;
            }
        }

        public void HideFailText()
        {
            // Only visibility and the flag change; the label keeps its last text and position.
            TextDisplayed = false;
            _pnlText.Visible = false;
            _failText.Visible = false;
        }
    }
}
