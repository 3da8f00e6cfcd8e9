/*
 * Drives the player-controlled entity. Each Tick reads input, applies jump, slide and run
 * velocities, runs the base physics step, then tests points around the body against
 * opposite-colored tiles and emits color-change particle bursts. Animation is a small state
 * machine over a name-keyed table, switched through SetAnimation. Death has two paths, an animated
 * Die and a deferred KillInstantly. Both set InDeathSequence, which stops input and turns Tick
 * into a color-focus effect until PlayerDied is called after a delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using static MisaZa.Support;

namespace MisaZa
{
	public class EntityPlayer : PhysicsGameEntity
	{
		public const float MAX_VELOCITY = 12.5f;
		public const float JUMP_SPEED = 11.25f;
		public const float LADDER_CLIMB_SPEED = 3.0f;
		public const float PLAYER_HEALTH = 5f;
		public const float MAX_HEIGHT_ABOVE_GROUND_ALLOWED_FOR_JUMPING = 40.0f;
		public const float VISIBLE_TO_ENEMIES_Y_RANGE = 125.0f;
		public const float VISIBLE_TO_ENEMIES_X_RANGE = 400.0f;
		public const float TIME_TO_REGAIN_CONTROL_AFTER_SLIDE = 0.45f;
		public const float PARTICLE_BURST_LIFETIME = 0.2f;
		public const float GroundResponsiveness = 1.35f;
		public const float AirResponsiveness = 1.25f;
		public const float IdleAnimationSpeedThreshold = 0.1f;
		public Vector2 mStartPosition;
		public SpriteTile BodySprite { get; set; }
		public string CurrentAnimation { get; set; }
		public Dictionary<string, AnimationAction> AnimationTable { get; set; }
		public float JumpTime { get; set; }
		public bool DoneFirstLanding { get; set; }
		public bool InDeathSequence { get; set; }
		public int FootstepDelay { get; set; }

		static public bool INVINCIBLE=false;
		static public Vector2 PLAYER_TOUCH_ENEMY_VELOCITY_PUSH = new Vector2 (10f, 4f);

		/// <summary>
		/// Counts jumps since the player was last grounded. It is reset when AirborneTime is zero
		/// and held to one by the jump check.
		/// </summary>
		int mNumJumps;
		public bool mInLiquid;
		/// <summary>
		/// Seconds left before the slide ends; Tick counts it down only while no jump has been
		/// made.
		/// </summary>
		public float mSlidingTime;
		/// <summary>
		/// A value of -1 means not idle; entering Idle rolls a random value from 0 up to 10.
		/// </summary>
		public float mIdleTime = -1.0f;
		
		private Vector2 mPrePauseVelocity = Vector2.Zero;
		private bool mPausePlayer = false;
		
		#region Colors
		
		/// <summary>
		/// Saves the velocity when pausing and restores it on resume. In between, Tick zeroes the
		/// velocity after input so the player holds still.
		/// </summary>
		public void PausePlayer(bool pause)
		{
			mPausePlayer = pause;
			mPaused = pause;
			if(pause)
			{
				mPrePauseVelocity = Velocity;
			}
			else
			{
				Velocity = mPrePauseVelocity;
			}
		}
		
		public Color PlayerColor { get; set; }
		
		public Color DeathColor { get; set; }
		
		#endregion
				
		//Constructor
		public EntityPlayer (Vector2 startPosition, string fileName, int numFrames, float animSpeed)
		{
			PlayerColor = Color.None;
			
			BodySprite = Game_TextureLibrary.TiledSpriteFromFile( System.IO.Path.GetFullPath(fileName), 21, 2);
			AddChild(BodySprite);
			CollisionBounds = GetCollisionBounds(BodySprite);			
			// The collision box is set to a fixed region of the sprite frame. The entry added
			// below stores this box and delegates that read the sprite's center and, as radius,
			// the box's center X (22 for this box).
			CollisionBounds = new Bounds2(new Vector2(8, 0), new Vector2(36,43));
            CollisionDatas.Add(new PhysicsCollider.CollisionEntry
                                   {
                                       type = PhysicsCollider.CollisionEntityType.EntityPlayer,
                                       owner = this,
                                       collider = BodySprite,
                                       center = () => GetCollisionCenter(BodySprite),
                                       radius = () => CollisionBounds.Center.X,
                                       bounds = CollisionBounds
                                   });
			AnimationTable = new Dictionary<string, AnimationAction> (); 
			AnimationTable.Add ("Idle", new AnimationAction(BodySprite, 21, 21, 0.5f, looping:true));
			AnimationTable.Add ("Walk", new AnimationAction(BodySprite, 21, 42, 0.5f, looping:true));
			AnimationTable.Add ("Jump", new AnimationAction(BodySprite, 0, 4, 0.15f, looping:false));
			AnimationTable.Add ("Fall", new AnimationAction(BodySprite, 4, 7, 0.15f, looping:false));
			AnimationTable.Add ("Die", new AnimationAction(BodySprite, 9, 18, 0.5f, looping:false));

			// Runs after the table is filled, since SetAnimation looks the name up in it.
			SetAnimation ("Idle");
			
			Position = startPosition;
			mStartPosition = startPosition;
			mNumJumps = 0;
			InDeathSequence = false;
			
			//Sets friction differences for air & ground
			AirFriction = new Vector2 (0.7f, 0.98f);
			GroundFriction = new Vector2(0.7f, 0.99f);	
			Health = PLAYER_HEALTH;
			
			mInLiquid = false;
			mSlidingTime = 0.0f;
		}
		
		~EntityPlayer()
		{
			mSlidingTime = 0.0f;
		}

		bool _emitBursts;
		Color _particleStartColor;
		Color _particleEndColor;
		/// <summary>
		/// Seconds since StartParticleBursts; emission stops once this passes
		/// PARTICLE_BURST_LIFETIME.
		/// </summary>
		float _burstTimer;
		float _timeSinceLastBurst;

		public void StartParticleBursts(Color startColor, Color endColor)
		{
			_emitBursts = true;
			_particleStartColor = startColor;
			_particleEndColor = endColor;
		}

		public override void Tick (float dt)
		{
			BodySprite.Color = Colors.ColorDefinitionDict[PlayerColor];

			// While dying, the body takes DeathColor. The world focuses that color, anti-focuses
			// its opposite and blurs every other color, and the method returns before input or
			// physics run.
			if (InDeathSequence)
			{	
				PlayerColor = DeathColor;
				foreach(Color c in Enum.GetValues(typeof(Color)))
				{
					if(c != Color.None)
					{
						if(c == DeathColor)
						{
							WorldLayer.Instance.FocusColor(c);
						}
						else if(c == Colors.OpposedColor(DeathColor))
						{
							WorldLayer.Instance.AntiFocusColor(c);
						}
						else
						{
							WorldLayer.Instance.BlurColor(c);
						}
					}
				}
				return;
			}
			else if(Game.Instance.FinishedLevel)
			{
				// After the level is finished only the physics step runs, with no input, color
				// checks or particles.
				base.Tick(dt);
				return;
			}
			
			Update ();
			
			// Applied after Update so that pausing overrides any velocity the input added this
			// frame.
			if(mPausePlayer)
			{
				Velocity = Vector2.Zero;
			}
			
			base.Tick (dt);
			
			//Checks sliding when pushed into walls
			if(mSlidingTime != 0 && mNumJumps == 0)
			{
				mSlidingTime -= dt;
                if (mSlidingTime < 0)
                {
                    mSlidingTime = 0;
                    if (!InDeathSequence)
                    {
                        SetAnimation("Idle");
                    }
                }
			}

			CheckForColorDeath();

			if (_emitBursts)
			{
				_timeSinceLastBurst += dt;
				_burstTimer += dt;
				// With frame times above 5 ms this fires once per tick. At 60 ticks per second, a
				// 0.2 s run gives about a dozen bursts of 20 particles.
				if (_timeSinceLastBurst >= 0.005f)
				{
					_timeSinceLastBurst = 0;
					EntityPlayer player = Game.Instance.Player;
					Game.Instance.ParticleEffects.AddColorChangeBurst(20, player.GetMiddlePosition(), player.Velocity * 0.1f, Colors.ColorDefinitionDict[_particleStartColor], Colors.ColorDefinitionDict[_particleEndColor], 1.5f);
				}
				if (_burstTimer > PARTICLE_BURST_LIFETIME)
				{
					_emitBursts = false;
					_burstTimer = 0;
				}
			}
		}

		/// <summary>
		/// Samples eight points: the upper and lower centers, the same two points shifted a third
		/// of the box width left and right, and two points at half the box height a third of the
		/// width to each side. For the 28 by 43 box that offset is about 9.3 across and 21.5 high.
		/// </summary>
		private void CheckForColorDeath()
		{
	        WorldLayer.Instance.CheckPlayerPointOnOppositeColor(GetUpperPosition() + new Vector2(CollisionBounds.Size.X / 3, 0));
	        WorldLayer.Instance.CheckPlayerPointOnOppositeColor(GetLowerPosition() + new Vector2(CollisionBounds.Size.X / 3, 0));
	
	        WorldLayer.Instance.CheckPlayerPointOnOppositeColor(GetUpperPosition() - new Vector2(CollisionBounds.Size.X / 3, 0));
	        WorldLayer.Instance.CheckPlayerPointOnOppositeColor(GetLowerPosition() - new Vector2(CollisionBounds.Size.X / 3, 0));
	
	        WorldLayer.Instance.CheckPlayerPointOnOppositeColor(GetLowerPosition());
	        WorldLayer.Instance.CheckPlayerPointOnOppositeColor(GetUpperPosition());
	
	        WorldLayer.Instance.CheckPlayerPointOnOppositeColor(GetLowerPosition() + new Vector2(CollisionBounds.Size.X / 3, CollisionBounds.Size.Y / 2));
	        // Subtracting the negated half height adds it, as the line above does, while the point
	        // moves left.
	        WorldLayer.Instance.CheckPlayerPointOnOppositeColor(GetLowerPosition() - new Vector2(CollisionBounds.Size.X / 3, -CollisionBounds.Size.Y / 2));
		}

        public override void OnFloorCollision()
        {
	        // Any floor contact while in liquid kills the player at its own position.
	        if (mInLiquid)
	        {
				Die(Position, 0);
		    }
        }

        public void DetermineAnimation()
        {
            float vertVelocity = Velocity.Y;
            // Moving away from the ground plays Jump and moving toward it plays Fall. The sign
            // that means away is flipped under anti-gravity.
            if (AirborneTime > 0.0f)
            {
                if (IsAntiGravity())
                {
                    if (vertVelocity < 0)
                    {
                        SetAnimation("Jump");
                    }
                    else
                    {
                        SetAnimation("Fall");
                    }
                }
                else
                {
                    if (vertVelocity > 0)
                    {
                        SetAnimation("Jump");
                    }
                    else
                    {
                        SetAnimation("Fall");
                    }
                }
            }
            else 
            {
                // On Ground
                if (Velocity.X != 0.0f)
                {
                    SetAnimation("Walk");
                }
                else
                {
                    SetAnimation("Idle");
                }
            }
        }

        public override void FlipGravity()
        {
            // The body is mirrored vertically before the base flips the physics, so the sprite
            // matches the new ground side.
            BodySprite.FlipV = !BodySprite.FlipV;
            base.FlipGravity();
        }
		
		private void Update ()
		{
			// The debug camera turns off all player control.
			if (Game.Instance.m_debugCamera)
			{
				return;	// Skip test
			}
			
			if (AirborneTime == 0f)
			{ mNumJumps = 0; }

			Vector2 basePos = GetBasePosition();

			// Three probes sit under the feet: both edge points scaled by ENTITY_EDGE_LENIENCE,
			// and the center. Each is pushed EntityAttachRange toward the ground side to find
			// tiles that set a slide speed.
			Vector2 point = basePos - new Vector2(CollisionBounds.Center.X * ENTITY_EDGE_LENIENCE, 0);
			Vector2 point2 = basePos + new Vector2(CollisionBounds.Center.X * ENTITY_EDGE_LENIENCE, 0);
			Vector2 point3 = basePos;
			
			Vector2 newPoint = new Vector2(point.X, point.Y + (IsAntiGravity() ? EntityAttachRange : -EntityAttachRange));
			TileSet.DataProperties tile = WorldLayer.Instance.GetTileAtPoint(newPoint, this);

			Vector2 newPoint2 = new Vector2(point2.X, point2.Y + (IsAntiGravity() ? EntityAttachRange : -EntityAttachRange));
			TileSet.DataProperties tile2 = WorldLayer.Instance.GetTileAtPoint(newPoint2, this);

			Vector2 newPoint3 = new Vector2(point3.X, point3.Y + (IsAntiGravity() ? EntityAttachRange : -EntityAttachRange));
			TileSet.DataProperties tile3 = WorldLayer.Instance.GetTileAtPoint(newPoint3, this);

			if (tile != null || tile2 != null || tile3 != null)
			{
				float tile1SlideSpeed = tile != null ? tile.mSlideSpeed : 0;
				float tile2SlideSpeed = tile2 != null ? tile2.mSlideSpeed : 0;
				float tile3SlideSpeed = tile3 != null ? tile3.mSlideSpeed : 0;
				if ((tile1SlideSpeed != 0)||(tile2SlideSpeed != 0)||(tile3SlideSpeed != 0))
				{				
					// Tile one's speed is used over tile two's unless it is zero, and the larger
					// of that and the center's speed wins. Speeds 0, 3 and 5 give max(3, 5) = 5.
					// Setting a slide also restarts the regain-control timer.
					float slideSpeed =  FMath.Max(tile1SlideSpeed == 0 ? tile2SlideSpeed : tile1SlideSpeed, tile3SlideSpeed);
					mSlidingTime = TIME_TO_REGAIN_CONTROL_AFTER_SLIDE;
					Velocity.X = slideSpeed;
				}
			}
			
			float groundHeight = GetAdjustedGroundHeight(GetBasePosition(), false);	
			// Jumping is allowed up to 40 units above the ground, measured toward the side gravity
			// pulls to.
			bool closeToGround = IsAntiGravity()
				? groundHeight - basePos.Y < MAX_HEIGHT_ABOVE_GROUND_ALLOWED_FOR_JUMPING
				: basePos.Y - groundHeight < MAX_HEIGHT_ABOVE_GROUND_ALLOWED_FOR_JUMPING;

			if (closeToGround || mAttachedToEntity != null || mNumJumps > 0)
			{
				// Allows one jump per airborne stretch, since mNumJumps resets only when
				// AirborneTime is back at zero.
				if (mNumJumps < 1 && PlayerInput.CrossButton())
				{
					if (mNumJumps > 0)
					{
						if (IsAntiGravity())
						{
							Velocity.Y = Velocity.Y < 0 ? 0 : Velocity.Y;
						}
						else
						{
							Velocity.Y = Velocity.Y > 0 ? 0 : Velocity.Y;
						}
					}

					mNumJumps += 1;
					// A tiny airborne time marks the player as off the ground at once, so the
					// grounded branch below is skipped this frame.
					AirborneTime += 0.0001f;
					// Detaching stops a platform from carrying the player during the jump.
					mAttachedToEntity = null;
					mSlidingTime = 0.0f;
					// JUMP_SPEED is added on the side away from gravity.
					if (IsAntiGravity())
					{
						Velocity -= Vector2.UnitY*JUMP_SPEED;
					}
					else
					{
						Velocity += Vector2.UnitY * JUMP_SPEED;
					}
					SetAnimation("Jump");
					EmitJumpLandParticles(5, 3.0f);
				}
			}

			if (AirborneTime == 0.0f) // on ground
			{
				float leftRightAxis = PlayerInput.LeftRightAxis();
				// Ground control is a little stronger than air control, 1.35 against 1.25 per unit
				// of stick each frame, before the clamp below.
				Velocity += Vector2.UnitX*GroundResponsiveness*leftRightAxis;

				if (System.Math.Abs(Velocity.X) > IdleAnimationSpeedThreshold)
				{
					if (CurrentAnimation == "Idle")
					{ SetAnimation("Walk"); }
				}
				else
				{
					// Jump reverts to Idle only once the player has fully stopped, while Walk
					// reverts as soon as the speed drops to the threshold.
					if (Velocity == Vector2.Zero)
					{
						if (CurrentAnimation == "Jump")
						{ SetAnimation ("Idle"); }
					}
					if (CurrentAnimation == "Walk")
					{ SetAnimation("Idle"); }
				}
			}
			else
			{
				float leftRightAxis = PlayerInput.LeftRightAxis();
				Velocity += Vector2.UnitX*AirResponsiveness*leftRightAxis;
			}

			if (AirborneTime > 0.0f)
			{
				DetermineAnimation();
			}

			// Jump turns into Fall at the top of the arc, when vertical speed stops pointing away
			// from gravity.
			if (CurrentAnimation == "Jump")
			{
				if (IsAntiGravity())
				{
					if (Velocity.Y >= 0)
						SetAnimation("Fall");
				}
				else
				{
					if (Velocity.Y <= 0)
						SetAnimation("Fall");
				}
			}
			
			// Each axis is clamped on its own, so diagonal speed can reach about 17.7 (12.5 times
			// the square root of 2).
			Velocity = new Vector2(FMath.Clamp(Velocity.X, -MAX_VELOCITY, MAX_VELOCITY),
			                       FMath.Clamp(Velocity.Y, -MAX_VELOCITY, MAX_VELOCITY));
			
			//Determine whether sprite should be flipped
			if (Velocity.X < -IdleAnimationSpeedThreshold)
			{ BodySprite.FlipU = true; }
			if (Velocity.X > IdleAnimationSpeedThreshold)
			{ BodySprite.FlipU = false; }
		}

        public override void OnLanded()
        {
            // Landing particles and the Idle reset are skipped while a slide is running.
            if (mSlidingTime == 0)
            {
                EmitJumpLandParticles(8, 3.0f);
                if (!InDeathSequence)
                {
                    SetAnimation("Idle");
                }
            }
        }
		
		#region Animation
		
		public void SetAnimation (String animation)
		{
			// Setting the current name again does nothing, so the running animation is not
			// restarted every frame.
			if (CurrentAnimation == animation)
			{ return; }
			if (CurrentAnimation != null)
			{ BodySprite.StopAction (AnimationTable[CurrentAnimation]); }
			CurrentAnimation = animation;
			BodySprite.RunAction (AnimationTable[animation]);
			// Reset after RunAction so that a one-shot such as Jump or Die starts from its first
			// frame.
			AnimationTable[animation].Reset();
			
			//Idle Animation
			if (animation == "Idle" && mIdleTime == -1.0f)
			{ mIdleTime = Game.Instance.Random.NextFloat() * 10f; }
			if (animation != "Idle")
			{ mIdleTime = -1.0f; }
		}
		
		#endregion
		
		public override void CollideFrom (GameEntity owner, Node collider)
		{
			base.CollideTo (owner, collider);
            // The match is on the exact runtime type. Contact with any of these four robots deals
            // the full PLAYER_HEALTH from the collider's center.
            if (owner.GetType() == typeof(EntityRollingRobot) ||
                owner.GetType() == typeof(EntitySquidRobot) ||
                owner.GetType() == typeof(EntitySphereRobot) ||
                owner.GetType() == typeof(EntityFloatRobot))
			{
                Vector2 source = GetCollisionCenter(collider);
				TakeDamage(PLAYER_HEALTH, source);
			}
		}
		
		public override void TakeDamage (float damage, Vector2? source)
		{
			// Either flag makes the player ignore all damage routed through here.
			if(INVINCIBLE || Constants.CHEAT_INVULNERABLE)
			{
				return;
			}
			base.TakeDamage(damage,source);
		}
		
		/// <summary>
		/// Takes PLAYER_HEALTH off health and defers the rest to KillPlayer through a zero-delay
		/// action on ActorsL3. The source and damage are kept in fields for that call, and
		/// InDeathSequence blocks repeats.
		/// </summary>
		public void KillInstantly(Vector2? source)
		{
			if(!InDeathSequence && !Constants.CHEAT_INVULNERABLE)
			{
				Health -= PLAYER_HEALTH;
			
				mHackSource = source;
				mHackDamage = PLAYER_HEALTH;
			
				Sequence actions = new Sequence();
				actions.Add(new DelayTime(){Duration = 0.0f});
				actions.Add(new CallFunc(KillPlayer));
			
				Game.Instance.ActorsL3.RunAction(actions);
			
				
				InDeathSequence = true;
			}
		}
		
		/// <summary>
		/// Plays Die and the death sound, then calls PlayerDied after 0.5 s. Unlike KillInstantly,
		/// it spawns no particles and does not call the base Die.
		/// </summary>
		public override void Die(Vector2? source, float damage)
		{
			if(!InDeathSequence && !Constants.CHEAT_INVULNERABLE)
			{
				SetAnimation("Die");
				
				mHackSource = source;
				mHackDamage = damage;
				
				Sequence actions = new Sequence();
				actions.Add(new DelayTime(){Duration = 0.5f});
				actions.Add(new CallFunc(Game.Instance.PlayerDied));
				
				Game.Instance.ActorsL3.RunAction(actions);
				
				InDeathSequence = true;
				
				Support.SoundSystem.PlaySound ("Death", false);
			}
		}
		
		private Vector2? mHackSource;
		private float mHackDamage;
		/// <summary>
		/// The source must be non-null here, as Value on an empty nullable throws. Three particle
		/// sprays scale with the stored damage: 25, 40 and 60 for the full 5. PlayerDied is then
		/// scheduled after 0.5 s and the base Die runs.
		/// </summary>
		public void KillPlayer()
		{
			Vector2 playerPosition = GetCollisionCenter(BodySprite);
			SpawnDamageParticles(playerPosition, mHackSource.Value, mHackDamage * 5, Support.Color(174, 35, 50, 255));
			SpawnDamageParticles(playerPosition, mHackSource.Value, mHackDamage * 8, Support.Color(96, 35, 50, 255));
			SpawnDamageParticles(playerPosition, mHackSource.Value, mHackDamage * 12, Support.Color(255, 0 ,8, 255));
			
			Sequence actions = new Sequence();
			actions.Add(new DelayTime(){Duration = 0.5f});
			actions.Add(new CallFunc(Game.Instance.PlayerDied));
			
			Game.Instance.ActorsL3.RunAction(actions);
			
			base.Die(mHackSource, mHackDamage);
		}
		
		public void EmitJumpLandParticles(int count, float power)
		{
		}

		/// <summary>
		/// True only inside a box of 400 either way in X and 125 in Y around the point, with the
		/// edges excluded. An offset of (300, -100) is visible and (300, 130) is not.
		/// </summary>
		public bool CanBeSeenFrom(Vector2 point)
        {
            Vector2 d = Position - point;
            if (FMath.Abs(d.Y) < VISIBLE_TO_ENEMIES_Y_RANGE &&
                FMath.Abs(d.X) < VISIBLE_TO_ENEMIES_X_RANGE)
            {
                return true;
            }
            return false;
        }
    }
}
