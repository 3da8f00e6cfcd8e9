/*
 * A hovering enemy that drifts horizontally toward HoverArea and bobs vertically around
 * HoverArea.Y. Each Tick runs culling, adds +0.45 to the vertical velocity and runs base physics.
 * Unless the robot is invincible, it then faces the sprite along its travel, picks a target height
 * and blends a new velocity. MoveDelay counts down to the next retarget, which sets the direction
 * and a new delay. HoverArea must be set by the creator; otherwise it stays at (0,0).
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace MisaZa
{
	public class EntitySphereRobot : PhysicsGameEntity
	{
		public const float SPHERE_ROBOT_PLAYER_TOUCH_DAMAGE = 0.20f;
		public const float SPHERE_ROBOT_MOVE_UP_SPEED = 0.2f;
		public const float SPHERE_ROBOT_MOVE_DOWN_SPEED = 0.075f;
		public const float SPHERE_ROBOT_SPEED_X_SCALAR = 3.0f;
		public const float SPHERE_ROBOT_SPEED_Y_SCALAR = 0.075f;
		public const float SPHERE_ROBOT_HOVER_Y_RANGE = 60.0f;
		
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
		
		public EntitySphereRobot(string filename,int numFrames,float animSpeed)
		{
			Sprite = MisaZa.Support.Game_TextureLibrary.TiledSpriteFromFile(filename,numFrames,1);
			IdleAnimation = new Support.AnimationAction(Sprite,0,numFrames,animSpeed,true);
			
			CollisionBounds = new Bounds2(new Vector2(8.0f,8.0f),new Vector2(36.0f,36.0f));
			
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
			
			// The boost is added before base.Tick so that the physics step includes it.
			Velocity +=  Vector2.UnitY * 0.45f;
			
			base.Tick(dt);
			
			// While invincible the steering below is skipped, so the robot keeps whatever velocity
			// base physics leaves.
			if(InvincibleTime > 0.0f)
				return;
			
			if(Velocity.X < 0.0f)
			{
				Sprite.FlipU = true;
			}
			if(Velocity.X > 0.0f)
			{
				Sprite.FlipU = false;
			}
			
			MoveTime -= dt;
			MoveDelay -= dt;
			
			float targetY = HoverArea.Y;
			
			
			Bounds2 area;
			// The probe box is centered on Position, with half of the bounds' Max as its
			// half-extent. With Max (36,36) it spans Position-(18,18) to Position+(18,18).
			area.Min = -CollisionBounds.Max * 0.5f + Position;
			area.Max = CollisionBounds.Max * 0.5f + Position;
			
			// Touching level collision forces a retarget in this same tick and shifts the target
			// height by NextSignedFloat()*100.
			if(WorldLayer.Instance.GetCollision(area,this) != 0)
			{
				MoveDelay = 0.0f;
				targetY = HoverArea.Y + Game.Instance.Random.NextSignedFloat() * 10.0f * 10.0f;
			}
			
			// On every 60th frame there is a 1-in-4 chance of a random target height. targetY
			// lasts only this tick, because it is recomputed from HoverArea.Y every frame.
			if(FrameCount % 60 == 0 && Game.Instance.Random.Next() % 4 == 0)
			{
				targetY = HoverArea.Y + Game.Instance.Random.NextSignedFloat() * 10.0f * 10.0f;
			}
			
			// The X speed moves 0.015 (0.075/5) of the way toward MoveDirection*3 each tick.
			// Starting from 0 toward 3, that gives 0.045.
			float targetSpeedX = FMath.Lerp(Velocity.X,MoveDirection * SPHERE_ROBOT_SPEED_X_SCALAR,SPHERE_ROBOT_SPEED_Y_SCALAR/5.0f);
			float targetSpeedY = Velocity.Y;
			
			// Above targetY the robot sinks by 0.075 per tick, and below targetY-60 it rises by
			// 0.2. Inside that 60-unit band only the wobble applies.
			if(Position.Y > targetY)
				targetSpeedY += -SPHERE_ROBOT_MOVE_DOWN_SPEED;
			
			if(Position.Y < targetY - SPHERE_ROBOT_HOVER_Y_RANGE)
				targetSpeedY += SPHERE_ROBOT_MOVE_UP_SPEED;
			
			// The product of two sines at different rates gives an irregular bob of at most ±0.075
			// per tick.
			targetSpeedY += SPHERE_ROBOT_SPEED_Y_SCALAR * FMath.Sin(FrameCount * 0.015f) * FMath.Sin(FrameCount* 0.04f);
			
			Velocity = new Vector2(targetSpeedX,targetSpeedY);
			
			if(MoveDelay <= 0.0f)
			{
				// The direction becomes the sign of the horizontal offset to HoverArea. MoveDelay
				// copies MoveTime, which is 1.75 plus NextFloat()*1.25, so the next retarget comes
				// after that many seconds unless a collision forces one sooner.
				var d = HoverArea - Position;
				MoveDirection = (int)FMath.Sign(d.X);
				MoveTime = 1.75f + Game.Instance.Random.NextFloat() * 1.25f;
				MoveDelay = MoveTime;
			}
			
		}
	}
}
