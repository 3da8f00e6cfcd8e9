/*
 * Defines a floating enemy robot for the 2D game engine. It loads a tiled sprite with a looping
 * idle animation and registers an enemy collider with the physics system. Each tick it moves
 * horizontally at a fixed speed. When MoveDirection is zero it picks a direction toward the
 * player's horizontal position, and wall collisions reverse it. OnExit stops the sprite's actions
 * before handing off to the base entity.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace MisaZa
{
	public class EntityFloatRobot : PhysicsGameEntity
	{
		public const float FLOATER_ROBOT_PLAYER_TOUCH_DAMAGE = 0.2f;
        public const float FLOATER_ROBOT_MOVE_SPEED = 1.25f;
        public const float FLOATER_ROBOT_MIN_TURN_TIME = 2.0f;
        
        public SpriteTile Sprite { get; set; }
        public Support.AnimationAction IdleAnimation { get; set; }

        public float MoveDelay { get; set; }
        public float MoveTime { get; set; }
        public int MoveDirection { get; set; }
        public bool HasSeenPlayer { get; set; }
        
        /// <summary>
        /// Negating swaps -1 and 1. A zero direction stays zero and is resolved toward the player
        /// on the next tick.
        /// </summary>
        public override void OnWallCollision()
        {
            MoveDirection = -MoveDirection;
        }

        private Support.RenderOptimisation mRenderOptimisation = new Support.RenderOptimisation();
		
		public EntityFloatRobot (string filename, int numFrames, float animSpeed)
		{
			Sprite = Support.Game_TextureLibrary.TiledSpriteFromFile(filename, numFrames, 1);
            IdleAnimation = new Support.AnimationAction(Sprite, 0, numFrames, animSpeed, true);
            
			// Setup Collider
            CollisionBounds = new Bounds2(new Vector2(2, 2), new Vector2(42, 42));

            this.CollisionDatas.Add(new PhysicsCollider.CollisionEntry()
            {
                type = PhysicsCollider.CollisionEntityType.Enemy,
                owner = this,
                collider = Sprite,
                center = delegate() { return GameEntity.GetCollisionCenter(Sprite); },
                radius = delegate() { return CollisionBounds.Center.X; },
                bounds = CollisionBounds
            });
            
            GroundFriction = new Vector2(0.5f);
            Health = 5;
            HasSeenPlayer = false;

			Sprite.RunAction(IdleAnimation);
		}
        
        public override void OnExit()
        {
            Sprite.StopAllActions();
            IdleAnimation = null;

            base.OnExit();
        }
        
        public override void Tick(float dt)
        {
            // Passes the collision box shifted by Position, that is, in the entity's parent space.
            mRenderOptimisation.Update(this, Sprite, CollisionBounds + Position);

            Velocity.Y -= GravityForce;
            
            base.Tick(dt);
            
            MoveTime -= dt;
            
            // Example: player at x=300 and robot at x=100 gives sign(200)=1, so the robot moves
            // right. With no player the target is the robot's own Position. If that equals its
            // world origin the sign is 0, so the choice is retried next tick.
            if (MoveDirection == 0)
            {
                Vector2 RobotTargetPosition = Position;
                if (Game.Instance.Player != null)
                {
                    RobotTargetPosition = Game.Instance.Player.LocalToWorld(Vector2.Zero);
                }
                
                Vector2 DistanceToPlayer = RobotTargetPosition - LocalToWorld(Vector2.Zero);
                
                MoveDirection = FMath.Sign(DistanceToPlayer.X);
            }
            
            // Velocity is rebuilt every tick with zero vertical speed: -1.25 when moving left,
            // 1.25 when moving right.
            Velocity = new Vector2(MoveDirection * FLOATER_ROBOT_MOVE_SPEED, 0.0f);
            
            // FlipU mirrors the sprite while it moves left. A zero horizontal velocity keeps the
            // previous facing.
            if (Velocity.X < 0.0f)
            {
                Sprite.FlipU = true;
            }
            if (Velocity.X > 0.0f)
            {
                Sprite.FlipU = false;
            }
		}
	}
}
