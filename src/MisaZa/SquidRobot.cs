/*
 * An enemy that patrols straight up or down at a fixed speed, heading first toward the player's
 * height and reversing at vertical edges. Tick runs culling, adds +0.45 to the vertical velocity
 * and runs base physics. It then replaces Velocity with a purely vertical speed, so any horizontal
 * motion from physics is discarded every frame. HoverArea and HasSeenPlayer are declared here but
 * never read or written in this class.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace MisaZa
{
	public class EntitySquidRobot : PhysicsGameEntity
	{
		public const float SQUID_ROBOT_PLAYER_TOUCH_DAMAGE = 0.20f;
		public const float SQUID_ROBOT_MOVE_SPEED = 1.5f;
		public const float SQUID_ROBOT_MIN_TURN_TIME = 1.0f;
		
		public Vector2 HoverArea;
		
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
		
		public bool HasSeenPlayer
		{
			get;set;
		}
		
		Support.RenderOptimisation mRenderOptimisation = new Support.RenderOptimisation();
		
		public EntitySquidRobot(string filename,int numFrames,float animSpeed)
		{
			Sprite = MisaZa.Support.Game_TextureLibrary.TiledSpriteFromFile(filename,numFrames,1);
			IdleAnimation = new Support.AnimationAction(Sprite,0,numFrames,animSpeed,true);
			
			// The vertical edge probe below uses Max.Y, which is 44.
			CollisionBounds = new Bounds2(new Vector2(8.0f,0.0f),new Vector2(36.0f,44.0f));
			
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
					return CollisionBounds.Center.X;
				},
				bounds = CollisionBounds
			});
			
			GroundFriction = new Vector2(0.50f);
			AirFriction = new Vector2(0.98f);
			Health = 5.0f;
			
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
			
			// The boost is seen by base.Tick; the velocity assigned further down then replaces it.
			Velocity +=  Vector2.UnitY * 0.45f;
			
			base.Tick(dt);
			
			MoveTime -= dt;

			// A direction of 0 means none has been chosen yet. It is set from the sign of the
			// vertical offset to the player, so a player above gives +1. With no player the offset
			// is zero, the robot stays still, and the check repeats every tick.
			if(MoveDirection == 0)
			{
				var target = this.Position;
				if(Game.Instance.Player != null)
				{
					target = Game.Instance.Player.LocalToWorld(Vector2.Zero);
				}
				var delta = target - LocalToWorld(Vector2.Zero);
				
				MoveDirection = FMath.Sign(delta.Y);
			}
			
			Velocity = new Vector2(0.0f,MoveDirection * SQUID_ROBOT_MOVE_SPEED);
			// Probes 44 pixels in the direction of travel, or 0 when still. On a hit the robot
			// stops for this frame, reverses and sets MoveTime to 1 second.
			if(DetectEdgeCollisionY(FMath.Sign(Velocity.Y) * CollisionBounds.Max.Y,MoveDirection))
			{
				Velocity.Y = 0.0f;
				MoveDirection = -MoveDirection;
				MoveTime = SQUID_ROBOT_MIN_TURN_TIME;
			}
		}
	}
}
