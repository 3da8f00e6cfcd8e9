/*
 * A ground enemy that rolls horizontally at a fixed speed toward the player's side and turns
 * around at ledges and walls. The constructor sets up its sprite, a looping idle animation and an
 * Enemy collision entry. Tick runs render culling, then base physics, then steering, and
 * OnWallCollision reverses the direction. HasSeenPlayer is set to true once the player can be seen
 * from the robot's position, and nothing here clears it.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace MisaZa
{
	public class EntityRollingRobot : PhysicsGameEntity
	{
		public const float ROLLING_ROBOT_PLAYER_TOUCH_DAMAGE = 0.20f;
		public const float ROLLING_ROBOT_MOVE_SPEED = 1.25f;
		public const float ROLLING_ROBOT_MIN_TURN_TIME = 2.0f;
		
		public SpriteTile Sprite
		{
			get;set;
		}
		
		public Support.AnimationAction IdleAnimation
		{
			get;set;	
		}
		
		public float MoveDelay
		{
			get;set;
		}
		
		public float MoveTime
		{
			get;set;
		}
		
		public int MoveDirection
		{
			get;set;
		}
		
		
		
		Support.RenderOptimisation mRenderOptimisation = new Support.RenderOptimisation();
		
		public bool HasSeenPlayer
		{
			get; set;
		}
		
		public EntityRollingRobot(string filename,int numFrames,float animSpeed)
		{
			Sprite = MisaZa.Support.Game_TextureLibrary.TiledSpriteFromFile(filename,numFrames,1);
			IdleAnimation = new Support.AnimationAction(Sprite,0,numFrames,animSpeed,true);
			
			// Min and max are in sprite-local pixels; Tick adds Position to them to get world
			// bounds.
			CollisionBounds = new Bounds2(new Vector2(2.0f,0.0f),new Vector2(42.0f,44.0f));
			
			CollisionDatas.Add(new PhysicsCollider.CollisionEntry(){
				type = PhysicsCollider.CollisionEntityType.Enemy,
				owner = this,
				collider = Sprite,
				center = delegate
				{
                    return GameEntity.GetCollisionCenter(Sprite);
				},
				radius = delegate 
				{
					// The lambda returns the bounds' center X, which is (2+42)/2 = 22. Both
					// lambdas read CollisionBounds when called, so later changes to the bounds
					// apply.
					return CollisionBounds.Center.X;
				},
				bounds = CollisionBounds
			});
			
			GroundFriction = new Vector2(0.50f);
			Health = 5.0f;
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
			mRenderOptimisation.Update(this,Sprite,CollisionBounds + Position);
			
			base.Tick(dt);
			
			MoveTime -= dt;
			

			// A direction of 0 means none has been chosen yet. It is set from the sign of the
			// horizontal offset to the player: a player at x=300 and a robot at x=100 give +1.
			// With no player the target is the robot's own Position, so the offset stays zero and
			// the check repeats every tick.
			if(MoveDirection == 0)
			{
				var target = this.Position;
				if(Game.Instance.Player != null)
				{
					target = Game.Instance.Player.LocalToWorld(Vector2.Zero);
				}
				var delta = target - LocalToWorld(Vector2.Zero);
				
				MoveDirection = (int)FMath.Sign(delta.X);
			}
			
			// While airborne and not riding an entity, steering is skipped, so base physics alone
			// moves the robot.
			if(AirborneTime > 0.0f && mAttachedToEntity == null)
				return;

			Velocity = new Vector2(MoveDirection * ROLLING_ROBOT_MOVE_SPEED,0.0f);
			
			// Sets how far ahead to probe for a ledge. Moving left it probes -Min.X = -2, moving
			// right Max.X/2 = 21, and standing still 0.
			float offsetX = FMath.Sign(Velocity.X);
			if(offsetX < 0.0f)
			{
				offsetX *= CollisionBounds.Min.X;
			}
			else
			{
				offsetX *= CollisionBounds.Max.X/2.0f;
			}
			// At a ledge the robot stops for this frame, flips its direction and resets MoveTime.
			if(DetectEdgeCollision(offsetX))
			{
				Velocity.X = 0.0f;
				MoveDirection = -MoveDirection;
				MoveTime = ROLLING_ROBOT_MIN_TURN_TIME;
			}
			
			if ( Game.Instance.Player != null && Game.Instance.Player.CanBeSeenFrom(Position) )
			{
				HasSeenPlayer = true;
			}

		}
		
		public override void OnWallCollision()
		{
			MoveDirection = -MoveDirection;	
		}

	}
}
