using System;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace MisaZa
{
	/**
	 * The exit sign, cleverly flashing while it waits for mee -- (...)
	 */
	public class EntityExit : GameEntity
	{
		private float _animTimer;
		private float _animTime;
		private float _lastAnimTime;
		private int _frames;
		private bool mExitActive;

		// cheat
		private static int m_dbGameCount;
		/// <summary>
		/// Shared by all exits and reset only when an exit fires, so the average covers every frame
		/// since the last level change.
		/// </summary>
		private static float m_dbFrameTime;
		public SpriteTile Sprite { get; set; }
		public Bounds2 CollisionBounds;

		public EntityExit (string fileName, int numFrames, float animTime)
		{
        // Create sprite
        Sprite = Support.Game_TextureLibrary.TiledSpriteFromFile (fileName, numFrames, 1);
        // Tile 0 is the closed sign. Activation jumps to tile 1 and then steps forward from there.
        Sprite.TileIndex1D = 0;

        // Anim themes
        _frames = numFrames;
        _animTime = animTime;

        CollisionBounds = GetCollisionBounds (Sprite);
				
        AddChild (Sprite);
        mExitActive = false;
		}

		public override void Tick (float dt)
		{
				// Call parent tick
				base.Tick (dt);

				// Once the level is finished, stop here so GotoNextLevel is not called again on
				// every frame.
				if (Game.Instance.FinishedLevel)
						return;

				// Grab exit position box
				Bounds2 exitPosition = CollisionBounds;
				exitPosition += Position;

				// Activation happens once. A level with no door collectibles opens its exit on the
				// first tick.
				if (mExitActive == false) {
						// See if no more collectibles are left and we need to update exit
						if (EntityCollectible.mNumDoorCollectibles == 0) {
								// Activate exit sprite + animation
								mExitActive = true;
								Sprite.TileIndex1D = 1;
								_lastAnimTime = 0;

								Support.SoundSystem.PlaySound ("ExitOpen", false);
						}
				}

				// While there is a door ready - update it to open
				else if (mExitActive == true) 
            {
                // The animation stops at tile _frames - 1. _animTimer only grows while animating,
                // so with _animTime 0.1 the frames advance at 0.1, 0.2, 0.3 seconds.
                if (Sprite.TileIndex1D < _frames - 1) 
                {
                    _animTimer += dt;

                    if (_animTimer >= (_lastAnimTime + _animTime)) 
                    {
                        // Next Frame - no longer directly set mExitActive, done above.
                        _lastAnimTime = _animTimer;
                        Sprite.TileIndex1D = Math.Min (++Sprite.TileIndex1D, _frames);
                    }
                }
            }
				
				// Now check for level completion
				EntityPlayer p = Game.Instance.Player;
				Bounds2 playerPosition = p.CollisionBounds + p.Position;

				m_dbFrameTime += dt;
				m_dbGameCount++;
				
				
				// Fires on reaching the open exit, or through either level-skip cheat. The
				// automatic one fires after more than 200 ticks.
				if ((mExitActive == true && Support.Game_TextureLibrary.DoBoundsOverlap (exitPosition, playerPosition)) ||
				    (Constants.CHEAT_LEVEL_SKIP_ENABLE == true && PlayerInput.TriangleButton() == true) ||
				    (Constants.CHEAT_AUTO_LEVEL_SKIP_ENABLE == true && m_dbGameCount > 200))       
				{
					
					// Always at least 1 here because it was incremented above. For example, 200
					// frames over 4 seconds gives 50.
					float avgfr = 1.0f/(m_dbFrameTime / m_dbGameCount);
					m_dbGameCount = 0;
					m_dbFrameTime = 0;

					System.Console.WriteLine("avftime: " + Game.mCurrentLevel + " " + avgfr);
	
					// Freeze the player before the level-complete screen so no input moves it
					// during the change.
					p.PausePlayer(true);
					
					// complete!
					Game.Instance.GotoNextLevel ();
				}
		}
	}
}
