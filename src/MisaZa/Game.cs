/*
 * Game builds and runs the playable scene: its layers, its camera, the per-frame add and remove
 * queues for actors, and the restart flow. The constructor stacks the layers in the Scene, shows
 * the menu and schedules TickTitle, which pins the camera to the title view. StartGame loads or
 * reuses the tilemap, respawns entities, swaps TickTitle for TickGame and places the camera on the
 * player. Each TickGame moves the camera according to mScrollType, clamps it to the level and
 * feeds the background. A death or reset request in FrameUpdate starts a ScreenTransition, and
 * when that transition reports its out phase done, TickGame tears the level down and calls
 * StartGame(true).
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace MisaZa
{
    public class Game
    {
        // Global reference to the game for ease of access

        public static Game Instance;
        
        // World members
        public Scene Scene { get; set; }
        public Layer Background { get; set; }
        public Layer ActorsL1 { get; set; }
        public Layer ActorsL2 { get; set; }
        public Layer TesseractLayer { get; set; }
        public Layer ActorsL3 { get; set; }
        public Layer ActorsL4 { get; set; }
        public Layer World { get; set; }
        public Layer EffectsLayer { get; set; }
        public Layer Foreground { get; set; }
        public Layer Interface { get; set; }
        
        // Graphics and visibility
        Bounds2 m_cameraBounds; 
        /// <summary>
        /// Toggled by the left shoulder button in TickGame only when
        /// Constants.CHEAT_ENABLE_DEBUG_CAMERA is set. While on, the stick pans the camera 4 units
        /// per tick and the scroll modes are skipped, though the result is still clamped to the
        /// level.
        /// </summary>
        public bool m_debugCamera;
        
        // Singletons and members
        public System.Random Random { get; set; }
        public EntityPlayer Player { get; set; }
        public PhysicsCollider Collider { get; set; }
        StarField _starField;
        public Support.ParticleEffectsManager ParticleEffects { get; set; }
        public Support.ParticleEffectsManager StarParticleEffects { get; set; }
        public float WorldScale = 1.0f;
        public static UI UI { get; set; }
        /// <summary>
        /// Non-null while a transition runs. FrameUpdate creates it only when it is null, and
        /// TickGame sets it back to null once UpdateTransition reports the in phase done.
        /// </summary>
        public ScreenTransition mScreenTransition;

        // Queues for during the frame update
        public List<GameEntity> ActorsL1AddQueue { get; set; }
        /// <summary>
        /// UpdateSceneActors applies these queues and empties them. Removals run before additions,
        /// so an entity queued for both on the same layer ends up in the layer.
        /// </summary>
        public List<GameEntity> ActorsL1RemoveQueue { get; set; }
        public List<GameEntity> ActorsL2AddQueue { get; set; }
        public List<GameEntity> ActorsL2RemoveQueue { get; set; }
        public List<GameEntity> ActorsL3AddQueue { get; set; }
        public List<GameEntity> ActorsL3RemoveQueue { get; set; }
        public List<GameEntity> ActorsL4AddQueue { get; set; }
        public List<GameEntity> ActorsL4RemoveQueue { get; set; }

        // Type of camera motion in playable levels
        public enum ScrollType { Static, Flick, Scroll };
        /// <summary>
        /// Selects the camera behaviour in both ResetPlayerCamera and TickGame. Flick and Static
        /// snap to whole-screen cells, and Scroll follows the player.
        /// </summary>
        public static ScrollType mScrollType = ScrollType.Static;
        /// <summary>
        /// Index into Constants.LEVEL_FLOW. It is also the key passed to ProgressionManager when a
        /// restart is counted.
        /// </summary>
        public static int mCurrentLevel;

        // Camera centers needed for various cameras
        public Vector2 TitleCameraCenter { get; set; }
        /// <summary>
        /// In Scroll mode this is the point the camera eases toward. CameraCenter is the unrounded
        /// centre that is clamped each tick before being truncated onto the real camera.
        /// </summary>
        public Vector2 CameraTarget { get; set; }
        public Vector2 CameraCenter { get; set; }

        /// <summary>
        /// Set by PlayerDied and cleared by EndLevel. While it is set, any button press in
        /// FrameUpdate starts a restart transition.
        /// </summary>
        public bool PlayerDead { get; set; }
        /// <summary>
        /// Forces a restart transition in FrameUpdate. StartGame clears it.
        /// </summary>
        public bool ResetLevel { get; set; }
        public bool FinishedLevel { get; set; }
        
        // Game members
        public static Dictionary<Vector4, SpriteList> ColorTesseractSpriteListDict = new Dictionary<Vector4, SpriteList>();
        public SpriteTile LightShafts { get; set; }
        public ActionBase EnemySpawnerLoop { get; set; }
        public SpriteList BubbleSpriteList { get; set; }
        
        public static string GetCurrentLevelName()
        {
            return Constants.LEVEL_FLOW[mCurrentLevel];
        }
        
        /// <summary>
        /// Returns the same LEVEL_FLOW entry as GetCurrentLevelName.
        /// </summary>
        public static string GetCurrentLevelPath()
        {
            return Constants.LEVEL_FLOW[mCurrentLevel];
        }

        /// <summary>
        /// Tests against the cached m_cameraBounds. That cache is refreshed only by
        /// UpdateCameraBounds, in StartGame and when the rounded camera centre moves in TickGame,
        /// so it can lag one camera move behind IsPointOnScreen.
        /// </summary>
        public bool IsBoundOnScreen(Bounds2 bound)
        {
            return bound.Overlaps(m_cameraBounds);
        }
        
        public bool IsPointOnScreen(Vector2 point)
        {
            // Reads the live camera centre rather than the cached bounds.
            Camera2D c = Scene.Camera as Camera2D;
            Vector2 cameraMin = c.Center - Constants.SCENE_VIEWPORT * 0.5f;
            Vector2 cameraMax = c.Center + Constants.SCENE_VIEWPORT * 0.5f;   
            
            // The comparisons are strict, so a point lying exactly on a screen edge counts as off
            // screen.
            if(point.X > cameraMin.X && point.X < cameraMax.X && point.Y > cameraMin.Y && point.Y < cameraMax.Y)
                return true;
            
            return false;
        }
        
        public Game()
        {   
            // Scene
            Scene = new Scene();
            
            // Create layers
            Background = new Layer();
            ActorsL1 = new Layer();
            ActorsL2 = new Layer();
            ActorsL3 = new Layer();
            ActorsL4 = new Layer();
            TesseractLayer = new Layer();
            World = new Layer();
            EffectsLayer = new Layer();
            Foreground = new Layer();
            Interface = new Layer();
            
            // Initilaize 
            Random = new System.Random();
            
            Collider = new PhysicsCollider();
            
            // Two separate managers. ParticleEffects is drawn in EffectsLayer and
            // StarParticleEffects in Background.
            ParticleEffects = new Support.ParticleEffectsManager("WhiteParticle.png");
            ParticleEffects.EnterLevel();
            
            StarParticleEffects = new Support.ParticleEffectsManager("WhiteParticle.png");
            StarParticleEffects.EnterLevel();
            
            BubbleSpriteList = new SpriteList(new TextureInfo(new Sce.PlayStation.Core.Graphics.Texture2D("/Application/assets/Entities/glassoverlay.png", false)));

            UI = new UI();
            
            ActorsL1AddQueue = new List<GameEntity>();
            ActorsL1RemoveQueue = new List<GameEntity>();
            ActorsL2AddQueue = new List<GameEntity>();
            ActorsL2RemoveQueue = new List<GameEntity>();
            ActorsL3AddQueue = new List<GameEntity>();
            ActorsL3RemoveQueue = new List<GameEntity>();
            ActorsL4AddQueue = new List<GameEntity>();
            ActorsL4RemoveQueue = new List<GameEntity>();
            
            // Hierarchy
            Scene.AddChild(Background);
            // The sequence of AddChild calls sets how the layers stack. TesseractLayer and
            // BubbleSpriteList sit between ActorsL3 and ActorsL4, and Interface is added last.
            Scene.AddChild(ActorsL1);
            Scene.AddChild(World);
            Scene.AddChild(ActorsL2);
            Scene.AddChild(ActorsL3);
            Scene.AddChild(TesseractLayer);
            Scene.AddChild(BubbleSpriteList);
            BubbleSpriteList.Visible = true;
            Scene.AddChild(ActorsL4);
            Scene.AddChild(EffectsLayer);
            Scene.AddChild(Interface);
            
            // Setup camera
            Scene.Camera.SetViewFromViewport();
            
            Camera2D c = Scene.Camera as Camera2D;
            // Makes the view height equal the viewport height, centred at half the viewport. For a
            // W×H viewport the view then spans (0,0) to (W,H), so world and screen origins
            // coincide on the title.
            c.SetViewFromHeightAndCenter(Constants.SCENE_VIEWPORT.Y, Constants.SCENE_VIEWPORT/2);
            TitleCameraCenter = c.Center;
            CameraTarget = TitleCameraCenter;
            CameraCenter = c.Center;
            
            
            _starField = new StarField();
            EffectsLayer.AddChild(_starField);
            EffectsLayer.AddChild(ParticleEffects);
            Background.AddChild(StarParticleEffects);
            Interface.AddChild(UI);
            
            // Create static sprites
            TilemapManager.Instance.CreateWorld(World);
            
            // TickTitle keeps re-centring the camera on TitleCameraCenter every tick until
            // StartGame unschedules it.
            UI.GotoMenuScreen();
            FinishedLevel = false;
            Scheduler.Instance.Schedule(Scene, TickTitle);
            
            // The tilemap debug drawing is hooked to ActorsL3, so it draws at that layer's depth.
            ActorsL3.AdHocDraw += DebugDraw;
        }

        
        public void TickTitle(float dt)
        {
            Camera2D c = Scene.Camera as Camera2D;
            c.Center = TitleCameraCenter;
        }
        
        /// <summary>
        /// With restart true, the tilemap, background, collectible counters and particle managers
        /// are reused and only the entities are respawned. Only the first entry (restart false)
        /// reloads everything and records the collectible maxima.
        /// </summary>
        public void StartGame(bool restart)
        {
            FinishedLevel = false;
            ResetLevel = false;
            
            // Update the world start here
            // Tilemap will load here
            
            if(!restart)
            {
                // Entering for the first time from a checkpoint

                EntityCollectible.StaticReset();
                
                // Loads the map before CreateWorld and CreateBackground, which build sprites from
                // it.
                TilemapManager.Instance.LoadTilemap();
                TilemapManager.Instance.CreateWorld(Instance.World);
                TilemapManager.Instance.CreateBackground(Background);
                
                // Reset particle manager
                if(!Background.Children.Contains(StarParticleEffects))
                {
                    // Re-attaches the star particles in case the Background was rebuilt without
                    // them; the Contains check avoids adding them twice.
                    Background.AddChild(StarParticleEffects);   
                }

                ParticleEffects.EnterLevel();
                StarParticleEffects.EnterLevel();
            }
            
            // Clear all existing tesseract sprites
            foreach(var temp in ColorTesseractSpriteListDict)
            {
                // Clearing these before SpawnEntities keeps sprites from the previous run from
                // remaining on screen after a restart.
                temp.Value.RemoveAllChildren(true);   
            }

            BubbleSpriteList.RemoveAllChildren(true);
            
            // Spawn everything needed for the playable level
            TilemapManager.Instance.SpawnEntities();
            
            // Pregenerate temp sprites for colored overlays
            foreach(Color color in Enum.GetValues(typeof(Color)))
            {
                // Color.None gets no blurred overlay.
                if(color != Color.None)
                    WorldLayer.Instance.BlurColor(color);
            }
            
            
            if(!restart)
            {
                // Runs after SpawnEntities, so the counts just gathered from the level become its
                // maxima. Restarts leave the maxima untouched.
                EntityCollectible.mMaxDoorCollectibles = EntityCollectible.mNumDoorCollectibles;
                EntityCollectible.mMaxSpecialCollectibles = EntityCollectible.mNumSpecialCollectibles;
            }

            Scheduler.Instance.Unschedule(Scene, TickTitle);
            Scheduler.Instance.Schedule(Scene, TickGame);
            
            // ResetPlayerCamera must run first: UpdateCameraBounds reads the camera centre that it
            // sets.
            ResetPlayerCamera();
            UpdateCameraBounds();

            WorldLayer.Instance.OptimizeLists();
        }

        /// <summary>
        /// Depends on Player being set, because ResetPlayerCamera moves the player back to
        /// mStartPosition. It empties the actor layers and the collider but leaves the World tiles
        /// in place.
        /// </summary>
        public void EndLevel()
        {
            // Clear all existing tesseract sprites
            foreach(var temp in ColorTesseractSpriteListDict)
            {
                temp.Value.RemoveAllChildren(true);   
            }
            
            BubbleSpriteList.RemoveAllChildren(true);
            
            ResetPlayerCamera();
            
            ActorsL1.RemoveAllChildren(true);
            ActorsL2.RemoveAllChildren(true);
            ActorsL3.RemoveAllChildren(true);
            ActorsL4.RemoveAllChildren(true);

            Collider.Clear();
            
            PlayerDead = false;
        }

        public void ResetPlayerCamera()
        {
            // Uses the Director's current scene camera, not Scene.Camera directly.
            Camera2D camera = Director.Instance.CurrentScene.Camera as Camera2D;
            
            // Init camera based on player's position
            if(mScrollType == ScrollType.Flick || mScrollType == ScrollType.Static)
            {
                Player.Position = Player.mStartPosition;
                Vector2 playerPos = Player.mStartPosition + Player.CollisionBounds.Center;
                
                // Splits the level into screen cells. Rows are the viewport height minus the info
                // bar tall, so the bar overlaps the row below.
                int x = (int)(playerPos.X / Constants.SCENE_VIEWPORT.X);
                int y = (int)(playerPos.Y / (Constants.SCENE_VIEWPORT.Y - ScreenGame.INFO_BAR_HEIGHT));
                
                // The centre y equals y*(Vy-bar) + Vy/2 - bar. With a viewport height of 500 and a
                // bar of 50, a player at y=1000 falls in row 2 (1000/450), giving 2*500+250-50*3 =
                // 1100.
                Vector2 newCamCenter = new Vector2(x * Constants.SCENE_VIEWPORT.X + Constants.SCENE_VIEWPORT.X * 0.5f, y * Constants.SCENE_VIEWPORT.Y + Constants.SCENE_VIEWPORT.Y * 0.5f - ScreenGame.INFO_BAR_HEIGHT * (y + 1));
                CameraCenter = newCamCenter;
                CameraTarget = newCamCenter;   
            }
            else if(mScrollType == ScrollType.Scroll)
            {
                Player.Position = Player.mStartPosition;
                Vector2 playerPos = Player.mStartPosition + Player.CollisionBounds.Center;
              
                CameraCenter = playerPos;
                CameraTarget = playerPos;   
            }

            float width = WorldLayer.Instance.mCollisionLayer.mLayerWidth * WorldLayer.Instance.mGridTileSize.X;
            float height = WorldLayer.Instance.mCollisionLayer.mLayerHeight * WorldLayer.Instance.mGridTileSize.Y;
            float cameraHalfWidth  = Constants.SCENE_VIEWPORT.X * 0.5f;
            float cameraHalfHeight = Constants.SCENE_VIEWPORT.Y * 0.5f;
            // The lower y bound lets the view sit the info bar's height below 0, keeping the bar
            // off the bottom tiles.
            CameraCenter = new Vector2(FMath.Clamp(CameraCenter.X, cameraHalfWidth, width - cameraHalfWidth),
                                       FMath.Clamp(CameraCenter.Y, cameraHalfHeight - ScreenGame.INFO_BAR_HEIGHT, height - cameraHalfHeight));    
            
            // Truncates the centre to whole units before it reaches the camera.
            camera.Center = new Vector2((int)CameraCenter.X, (int)CameraCenter.Y);
        }
        
        private void UpdateCameraBounds()
        {
            Camera2D c = Scene.Camera as Camera2D;
            Vector2 cameraMin = c.Center - Constants.SCENE_VIEWPORT * 0.5f;
            Vector2 cameraMax = c.Center + Constants.SCENE_VIEWPORT * 0.5f;    
          
            m_cameraBounds = new Bounds2(cameraMin, cameraMax);
        }
        
        public void TickGame(float dt)
        {
            // If screen transition, update
            if(mScreenTransition != null)
            {
                bool doneOut;
                // UpdateTransition returns whether the in phase is done and reports the out phase
                // through doneOut. Both can arrive in the same tick.
                bool doneIn = mScreenTransition.UpdateTransition(dt, out doneOut);
                
                if(doneOut)
                {
                    // Tears down the level once the screen is hidden. Clearing Player sends
                    // control to the restart branch just below.
                    EndLevel();
                    Player = null;
                }

                if(doneIn)
                    mScreenTransition = null;
            }
            
            // StartGame(true) schedules TickGame again. The return skips camera work for this
            // tick.
            if(Player == null)
            {
                // This case happens if player dies and a different level is loaded from the trigger
                Scheduler.Instance.Unschedule(Scene, TickGame);
                StartGame(true);
                return;
            }

            // Player Camera
            Vector2 player = GameEntity.GetCollisionCenter(Player.BodySprite);
            
            // The pre-move centre, compared at the end to decide whether the bounds need
            // refreshing.
            Camera2D mainCamera = Director.Instance.CurrentScene.Camera as Camera2D;
            Vector2 cameraCenter = mainCamera.Center;
            
            float levelWidth = WorldLayer.Instance.mCollisionLayer.mLayerWidth * WorldLayer.Instance.mGridTileSize.X;
            float levelHeight = WorldLayer.Instance.mCollisionLayer.mLayerHeight * WorldLayer.Instance.mGridTileSize.Y;
            
            // Cheats and debug
            if(PlayerInput.LeftShoulderButton() && Constants.CHEAT_ENABLE_DEBUG_CAMERA)
            {
                m_debugCamera = !m_debugCamera;   
            }
            
            if(m_debugCamera)
            {
                Vector2 newCenterPosition = CameraCenter;
                newCenterPosition.X += PlayerInput.LeftRightAxis() * 4;
                newCenterPosition.Y += PlayerInput.UpDownAxis() * 4;

                CameraCenter = newCenterPosition;
            }
            else if(mScrollType == ScrollType.Flick || mScrollType == ScrollType.Static )
            {
                // Same cell maths as ResetPlayerCamera, but driven by the player's live collision
                // centre.
                int x = (int)(player.X / Constants.SCENE_VIEWPORT.X);
                int y = (int)(player.Y / (Constants.SCENE_VIEWPORT.Y - ScreenGame.INFO_BAR_HEIGHT));
                
                Vector2 newCamCenter = new Vector2(x * Constants.SCENE_VIEWPORT.X + Constants.SCENE_VIEWPORT.X * 0.5f, 
                                                   y * Constants.SCENE_VIEWPORT.Y + Constants.SCENE_VIEWPORT.Y * 0.5f - ScreenGame.INFO_BAR_HEIGHT * (y + 1));
                
                if(mScrollType == ScrollType.Flick)
                {
                    // Flick eases 5% of the remaining distance per tick toward the cell centre,
                    // while Static jumps there at once.
                    CameraCenter = CameraCenter.Lerp(newCamCenter, 0.05f);
                }
                else if(mScrollType == ScrollType.Static)
                {
                    CameraCenter = newCamCenter;
                }
            }
            else if(mScrollType == ScrollType.Scroll)
            {
                bool tallerThanScreen = levelHeight > Constants.SCENE_VIEWPORT.Y;
                
                // In levels no taller than the viewport, the vertical target keeps its previous
                // value, so the camera only pans sideways.
                CameraTarget = new Vector2(player.X, tallerThanScreen ? player.Y:CameraTarget.Y);
                
                Vector2 dif = CameraTarget - CameraCenter;
                if(dif.LengthSquared() > 0.0f)
                {
                    // Update
                    float delta = CameraTarget.X - CameraCenter.X;
                    float mag = FMath.Abs(delta) / Constants.SCENE_VIEWPORT.X;
                    // The speed equals d²/(2·Vx)·CAMERA_MOVEMENT_SPEED, so it grows with the
                    // square of the distance. With Vx=1000 and a speed factor of 1, d=200 gives 20
                    // per tick, while d=20 gives 0.2, below the 0.5 cutoff, so the camera rests
                    // with a small dead zone.
                    float speed = (mag*mag*Constants.SCENE_VIEWPORT.X) * 0.5f * Constants.CAMERA_MOVEMENT_SPEED;
                    if(speed > 0.5f)
                        CameraCenter = new Vector2(CameraCenter.X + FMath.Sign(delta) * speed, CameraCenter.Y);

                    delta = CameraTarget.Y - CameraCenter.Y;
                    mag = FMath.Abs(delta) / Constants.SCENE_VIEWPORT.Y;
                    // The same easing on the vertical axis, measured against the viewport height.
                    speed = (mag*mag*Constants.SCENE_VIEWPORT.Y) * 0.5f * Constants.CAMERA_MOVEMENT_SPEED;
                    if(speed > 0.5f)
                        CameraCenter = new Vector2(CameraCenter.X, CameraCenter.Y + FMath.Sign(delta) * speed);
                }
            }

            
            Vector2 cameraHalfAmount = new Vector2(Constants.SCENE_VIEWPORT.X * 0.5f, Constants.SCENE_VIEWPORT.Y * 0.5f);
            float cameraHalfWidth  = cameraHalfAmount.X;
            float cameraHalfHeight = cameraHalfAmount.Y;
            
            // Applied after every mode, including the debug camera, so the view never shows past
            // the level edges apart from the info bar margin at the bottom.
            CameraCenter = new Vector2(FMath.Clamp(CameraCenter.X, cameraHalfWidth, levelWidth - cameraHalfWidth),
                                       FMath.Clamp(CameraCenter.Y, cameraHalfHeight - ScreenGame.INFO_BAR_HEIGHT, levelHeight - cameraHalfHeight));
            
            
            
            // The vector is reused to hold the view's left edge and its top edge relative to the
            // level top. That second value is 0 or negative once clamped, and it is what
            // BackgroundLayer.Update receives.
            cameraHalfAmount.X = CameraCenter.X - cameraHalfAmount.X;
            cameraHalfAmount.Y = CameraCenter.Y + cameraHalfAmount.Y - levelHeight;
            BackgroundLayer.Instance.Update(cameraHalfAmount);
            
            
            // The 0.01 nudge before truncation keeps float drift from dropping a pixel; 99.995
            // becomes 100, not 99.
            mainCamera.Center = new Vector2((int)(CameraCenter.X + 0.01f), (int)(CameraCenter.Y + 0.01f));
            
            // Bounds and world lists are rebuilt only when the rounded centre actually changed.
            if(cameraCenter != mainCamera.Center)
            {
                UpdateCameraBounds();
                WorldLayer.Instance.OptimizeLists();
            }
            
            
            // Update tesseracts
            foreach(var temp in ColorTesseractSpriteListDict)
            {
                // Lists created after level start are attached here on the first tick they exist,
                // and the Contains check keeps each list attached only once.
                if(!TesseractLayer.Children.Contains(temp.Value))
                    TesseractLayer.AddChild(temp.Value);   
            }
        }

        /// <summary>
        /// Called from FrameUpdate after collisions, so layer membership only changes between
        /// collision passes.
        /// </summary>
        public void UpdateSceneActors()
        {
            foreach(GameEntity temp in ActorsL1RemoveQueue)
            {
                ActorsL1.RemoveChild(temp, true);
            }
            
            foreach(GameEntity temp in ActorsL2RemoveQueue)
            {
                ActorsL2.RemoveChild(temp, true);
            }
            
            foreach(GameEntity temp in ActorsL3RemoveQueue)
            {
                ActorsL3.RemoveChild(temp, true);
            }
            
            foreach(GameEntity temp in ActorsL4RemoveQueue)
            {
                ActorsL4.RemoveChild(temp, true);
            }
            
            foreach(GameEntity temp in ActorsL1AddQueue)
            {
                ActorsL1.AddChild(temp);
            }

            foreach(GameEntity temp in ActorsL2AddQueue)
            {
                ActorsL2.AddChild(temp);
            }
            
            foreach(GameEntity temp in ActorsL3AddQueue)
            {
                ActorsL3.AddChild(temp);
            }
            
            foreach(GameEntity temp in ActorsL4AddQueue)
            {
                ActorsL4.AddChild(temp);
            }
            
            // After done
            ActorsL1RemoveQueue.Clear();
            ActorsL2RemoveQueue.Clear();
            ActorsL3RemoveQueue.Clear();
            ActorsL4RemoveQueue.Clear();
            ActorsL1AddQueue.Clear();
            ActorsL2AddQueue.Clear();
            ActorsL3AddQueue.Clear();
            ActorsL4AddQueue.Clear();
        }
        
        public void FrameUpdate()
        {
            // Order matters: collisions run, queued actor changes are applied, then restart is
            // checked.
            Collider.Collide();
            
            // Modify the scene
            UpdateSceneActors();
            
            // If player is dead, game not in transition and a button is pressed, or a reset is requested, restart level
            if(mScreenTransition == null)
            {
                // Guarded by the null check above, so a held button or a lingering ResetLevel
                // cannot start a second transition while one is running. Each restart counts one
                // death for the current level and saves progression.
                if((PlayerDead && PlayerInput.AnyButton()) || ResetLevel)
                {
                    // Start transition
                    mScreenTransition = new ScreenTransition();
                    ProgressionManager.Instance.IncrementBodyCount(mCurrentLevel);
                    SaveManager.Instance.Save(ref ProgressionManager.Instance.mLevel);
                }
            }
        }
        
        public void DebugDraw()
        {
            TilemapManager.Instance.DebugDraw();
        }
        
        public void PlayerDied()
        {
            PlayerDead = true;
        }
        
        /// <summary>
        /// Unlike EndLevel, this also empties the World layer holding the static tiles.
        /// </summary>
        public void ClearLevel()
        {
            EndLevel();
            
            World.RemoveAllChildren(true);
            
            ActorsL1.RemoveAllChildren(true);
            ActorsL2.RemoveAllChildren(true);
            ActorsL3.RemoveAllChildren(true);
            ActorsL4.RemoveAllChildren(true); 
       }
        
        /// <summary>
        /// Only flags completion and switches the UI. Level teardown is left to other code.
        /// </summary>
        public void GotoNextLevel()
        {
            FinishedLevel = true;
            UI.GotoLevelCompleteScreen();
        }
        

    }
}
