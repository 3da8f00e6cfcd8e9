/*
 * Owns the four screens and decides which one is active. The Goto methods only queue a
 * ScreenTransition. Tick, scheduled every frame, advances that transition and calls its
 * ChangeScreen once it reports its midpoint, then drops it when it finishes. No screen's Update
 * runs while a transition is active.
 */
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;

namespace MisaZa
{
    public class UI : Node
    {
        public static Font m_FontR32 = new Font("/Application/assets/fonts/hoog0553.ttf", 32, FontStyle.Regular);
        public ScreenIntro mIntro;
        public ScreenGame mGame;
        public ScreenLevelComplete mLevelComplete;
        public ScreenMenu mMenu;

        ScreenTransition mCurrentTransition;

        /// <summary>
        /// The screen that receives Update calls. It is null until the first switch.
        /// </summary>
        public ScreenBase mCurrentScreen;

        public static Font FontR32
        {
            get { return m_FontR32; }
        }

        /// <summary>
        /// Exits the outgoing screen before entering the new one, so node cleanup runs before the
        /// new screen attaches its own. Null on either side is skipped.
        /// </summary>
        public void ChangeScreen(ScreenBase newScreen)
        {
            // switch screens
            if (mCurrentScreen != null)
            {
                mCurrentScreen.Exit();
            }

            mCurrentScreen = newScreen;

            if (mCurrentScreen != null)
            {
                mCurrentScreen.Enter();
            }
        }

        public UI()
        {
            // create font for UI

            m_FontR32.Dispose();
            m_FontR32 = new Font("/Application/assets/fonts/hoog0553.ttf", 32, FontStyle.Regular);

            this.AdHocDraw += new Node.DDraw(Draw);

            mIntro = new ScreenIntro();
            mGame = new ScreenGame();
            mMenu = new ScreenMenu();
            mLevelComplete = new ScreenLevelComplete();

            // schedule tick method for updating mCurrentScreen
            Scheduler.Instance.Schedule(this, Tick, 0.0f, false, 0);
        }

        public void GotoIntroScreen()
        {
            var screenOut = new ScreenTransition ();
            screenOut.mNextScreen = mIntro;

            // Replaces any transition already in progress, so only the most recent request takes
            // effect.
            mCurrentTransition = screenOut;
        }

        public void GotoGameScreen()
        {
            var screenOut = new ScreenTransition ();
            screenOut.mNextScreen = mGame;

            mCurrentTransition = screenOut;
        }

        public void GotoLevelCompleteScreen()
        {
            var screenOut = new ScreenTransition ();
            screenOut.mNextScreen = mLevelComplete;
            
            mCurrentTransition = screenOut;

        }

        public void GotoMenuScreen()
        {
            var screenOut = new ScreenTransition ();
            screenOut.mNextScreen = mMenu;
            
            mCurrentTransition = screenOut;

        }

        public void Tick(float dt)
        {
            if (mCurrentTransition != null) {
                bool hitMid;
                bool isFinished = mCurrentTransition.UpdateTransition (dt, out hitMid);

                // The midpoint is where the visible screen is swapped.
                if (hitMid)
                {
                    mCurrentTransition.ChangeScreen();
                }

                if (isFinished)
                {
                    mCurrentTransition = null;
                }
            } else {
                if (mCurrentScreen != null) {
                    mCurrentScreen.Update (dt);
                }
            }
        }

        public void Draw()
        {
        }
    }
}
