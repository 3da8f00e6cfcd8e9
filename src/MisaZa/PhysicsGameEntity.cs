using System;
using System.Collections.Generic;
using System.Linq;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using PhysicsCollider = MisaZa.PhysicsCollider;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.JsonHelper;


namespace MisaZa
{
	public class PhysicsGameEntity : GameEntity
	{
		/// <summary>
		/// Holds only entities currently in the scene: added in OnEnter, removed in OnExit.
		/// </summary>
		public static List<PhysicsGameEntity> mPhysicsEntityList = new List<PhysicsGameEntity>();
		
		protected bool m_collisionEnabled = true;
		
		public Vector2 Velocity = Vector2.Zero;
		
		public Vector2 AirFriction = Vector2.One;
		public Vector2 GroundFriction = Vector2.One;
		
		public float AirborneTime = 0.15f;
		/// <summary>
		/// The sign selects the direction: negative pulls down, positive makes the entity
		/// anti-gravity.
		/// </summary>
		public float GravityForce = -0.45f;
		public static float EntityAttachRange = 2.0f;
		
		public Bounds2 CollisionBounds = Bounds2.Zero;
		
		protected bool mPaused;
		
		public bool mPhysicsEnabled = true;
		
		public GameEntity mAttachedToEntity;
		
		
		public override void OnEnter()
		{
			mPhysicsEntityList.Add(this);
			
			base.OnEnter();
		}
		
		public override void OnExit()
		{
			mPhysicsEntityList.Remove(this);
			mAttachedToEntity = null;
			
			base.OnExit();
		}
		public bool Collidable { get { return m_collisionEnabled; } }
		
		//Returns whether this entity is anti-gravity or not
		public bool IsAntiGravity()
		{
			return GravityForce > 0;
		}
		
		//Allows anti-gravity and gravity entities to flip between each other
		public virtual void FlipGravity()
		{
			GravityForce *= -1;
		}
		
		//Convenience function to get the correct feet/head position depending on whether it is anti-gravity
		public Vector2 GetBasePosition()
		{
			return GetBasePosition(Position);
		}
		public Vector2 GetBasePosition(Vector2 pos)
		{
			return IsAntiGravity() ? GetUpperPosition(pos) : GetLowerPosition(pos);
		}
		
		//Returns the head position of this physics entity
		public Vector2 GetUpperPosition()
		{
			return GetUpperPosition(Position);
		}
		
		//Returns the feet position of this physics entity
		public Vector2 GetLowerPosition()
		{
			return GetLowerPosition(Position);
		}
		
		//Returns the head position of this physics entity
		public Vector2 GetUpperPosition(Vector2 pos)
		{
			// One unit below the top of the bounds keeps the probe inside the body, e.g. pos.Y
			// 100, Max.Y 32 gives 131.
			return new Vector2(pos.X + CollisionBounds.Center.X , pos.Y + CollisionBounds.Max.Y - 1);
		}
		
		//Returns the feet position of this physics entity
		public Vector2 GetLowerPosition(Vector2 pos)
		{
			return new Vector2(pos.X + CollisionBounds.Center.X, pos.Y);
		}
		
		//Returns the height of the middle of this character
		public Vector2 GetMiddlePosition()
		{
			return GetLowerPosition() + new Vector2(0, CollisionBounds.Max.Y / 2.0f);
		}
		
		//Gets the height of the floor depending on whether the entity is gravity or anti-gravity
		public float GetGroundHeight(Vector2 pos)
		{
			return !IsAntiGravity() ? WorldLayer.Instance.GetFloorHeight(pos, this) : WorldLayer.Instance.GetCeilingHeight(pos, this);
		}
		
		public float GetGroundHeightPureHD(Vector2 pos)
		{
			return !IsAntiGravity() ? WorldLayer.Instance.GetFloorHeightPureHD(pos, this) : WorldLayer.Instance.GetCeilingHeightPureHD(pos, this);
		}
		
		public const float ENTITY_EDGE_LENIENCE = 0.6f;

		public float GetAdjustedGroundHeight(Vector2 pos, bool dblog = false)
		{
			// Edge probes sit at 60% of Center.X, e.g. Center.X 16 samples 9.6 units to each side.
			Vector2 left = pos - new Vector2(CollisionBounds.Center.X * ENTITY_EDGE_LENIENCE, 0);
			Vector2 right = pos + new Vector2(CollisionBounds.Center.X * ENTITY_EDGE_LENIENCE, 0);
			Vector2 middle = pos;
			
			//Check the heights of the edges of our collision bounds
			//Then check the center and go with whichever one is the highest
			
			if(IsAntiGravity())
			{
				//Anti-gravity check
				float leftResult = GetGroundHeightPureHD(left);
				float rightResult = GetGroundHeightPureHD(right);
				float middleResult = GetGroundHeightPureHD(middle);
				
				
				// The highest of the three samples wins, so one foot over a gap still stands on
				// the other edge.
				var result = FMath.Max(leftResult, rightResult);
				result = FMath.Max(result, middleResult);
				
				return result;
				
			}
			else
			{
				//Gravity check
				float leftResult = GetGroundHeightPureHD(left);
				float rightResult = GetGroundHeightPureHD(right);
				float middleResult = GetGroundHeightPureHD(middle);
				
				var result = FMath.Max(leftResult, rightResult);
				result = FMath.Max(result, middleResult);
				
				if(dblog)
					Console.Write("ghop {0} {1} \n", leftResult, rightResult);
				
				
				return result;
			}
		}
		
		public override void Tick(float dt)
		{
			if(mPhysicsEnabled == true)
			{
				// Order per frame: ceiling clamp, gravity, move, friction, ground sample, wall
				// push-back, floor clamp, landing check.
				Vector2 oldPosition = Position;
				
				bool dolog = false;
				
				//Clamp player position if in the wall
				if(IsAntiGravity())
				{
					//Gets the position of where our lower position should be
					//If you are in the demeo, you determine weather or not you should be clamped based on where the feet
					//Are instead of the head.
					Vector2 lowerPosition = GetLowerPosition();
					
					Vector2 left = lowerPosition - new Vector2(CollisionBounds.Center.X * ENTITY_EDGE_LENIENCE, 0);
					Vector2 right = lowerPosition + new Vector2(CollisionBounds.Center.X * ENTITY_EDGE_LENIENCE, 0);
					
					var floorHeightLeft = WorldLayer.Instance.GetFloorHeightPureHD(left, this);
					var floorHeightRight = WorldLayer.Instance.GetFloorHeightPureHD(right, this);
					
					
					// Determine which part of the head is in the ground (please note the head is at the FEET of the demeo. the head is below the body, no?)
					if(lowerPosition.Y < floorHeightLeft)
					{
						Velocity.Y = 0;
						ClampToCeiling(floorHeightLeft);
					}
					else if(lowerPosition.Y < floorHeightRight)
					{
						Velocity.Y = 0;
						ClampToCeiling(floorHeightRight);
					}
					
				}
				else
				{
					Vector2 upperPosition = GetUpperPosition();
					Vector2 lowerPosition = GetLowerPosition();
					Vector2 basePosition = GetBasePosition();

					Vector2 left = upperPosition - new Vector2(CollisionBounds.Center.X * ENTITY_EDGE_LENIENCE, 0);
					Vector2 right = upperPosition + new Vector2(CollisionBounds.Center.X * ENTITY_EDGE_LENIENCE, 0);
					
					var ceilingLeft = WorldLayer.Instance.GetCeilingHeightPureHD(left, this);
					var ceilingRight = WorldLayer.Instance.GetCeilingHeightPureHD(right, this);
					
					// Determine which part of the head is in the ceiling
					if(upperPosition.Y > ceilingLeft)
					{
						Velocity.Y = 0;
						ClampToCeiling(ceilingLeft);
					}
					else if(upperPosition.Y > ceilingRight)
					{
						Velocity.Y = 0;
						ClampToCeiling(ceilingRight);
					}
				}
				
				Vector2 oldPosition2 = Position;
				
				//Add gravity to the player's velocity
				if (mAttachedToEntity == null)
				{
					// Gravity is skipped while attached to another entity.
					Velocity += Vector2.UnitY * GravityForce;
				}
				
				//Move the player according to their velocity unless paused
				if (mPaused == false)
				{
					Position += Velocity;
				}
				
				//Apply the air/ground friction
				if (AirborneTime <= 0)
				{
					// Friction applies after the move, so it only shapes next frame's step.
					Velocity *= GroundFriction;
				}
				else
				{
					Velocity *= AirFriction;
				}
				
				float groundHeight = GetAdjustedGroundHeight(GetBasePosition(), dolog);

				if(dolog && GetBasePosition().Y - groundHeight > 100.0f)
				{
					GetAdjustedGroundHeight(GetBasePosition(), dolog);
					Console.Write("gh {0} {1} {2} \n", GetBasePosition().Y, groundHeight, oldPosition.Y);
				}
				
				// Kept from before the push-back loop, so the checks below use the first result.
				int result = DetectWallCollision();
				// Bounds the push-back to about one step per unit of speed, e.g. Velocity.X 3.5
				// allows 5 one-unit steps.
				float attemptsLeft = FMath.Abs(Velocity.X) + 1;
				
				while(DetectWallCollision() == 2 && Math.Abs(Velocity.X) > 0 && attemptsLeft > 0)
				{
					if(Velocity.X > 0)
					{
						Position -= new Vector2(1, 0);
					}
					else
					{
						Position += new Vector2(1, 0);
					}
					
					attemptsLeft--;
					
				}
				
				if(result != 0)
				{
					// After a wall hit the floor is sampled at the pre-move position, so the
					// entity does not snap onto the wall's top.
					groundHeight = GetAdjustedGroundHeight(GetBasePosition(oldPosition2), false);
					
					if(dolog)
						Console.Write("gh2 {0} \n", groundHeight);
					
					
					
					OnWallCollision();
					if(result == 2)
					{
						Velocity.X = 0;
					}
				}

				
				//Clamp to Floor
				ClampToFloor(groundHeight);
				
				//Clamp to zero to remove physics imperfections
				if (Math.Abs(Velocity.X) < 0.0001f)
				{
					Velocity = new Vector2(0.0f, Velocity.Y);
				}
				
				if (Math.Abs(Velocity.Y) < 0.0001f)
				{
					Velocity = new Vector2(Velocity.X, 0.0f);
				}
				
				//Determine if we are looking at ground or ceiling
				if (IsAntiGravity())
				{
					// Being within EntityAttachRange of the surface counts as grounded.
					if(GetBasePosition().Y >= groundHeight - EntityAttachRange)
					{
						//Check if we were airborne before so we can call our OnLanded function
						if (AirborneTime > 0)
						{
							OnLanded();
						}
						
						AirborneTime = 0;
						// On landing only velocity away from the surface survives; velocity into
						// it is dropped.
						Velocity = new Vector2(Velocity.X, FMath.Min(Velocity.Y, 0));
					}
					else
					{
						if (mAttachedToEntity == null)
						{
							AirborneTime += dt;
						}
					}
				} 
				else
				{
					//Determine if we are on the ground
					if (Position.Y <= groundHeight + EntityAttachRange || mAttachedToEntity != null)
					{
						//Check if we were airborne before so we can call our OnLanded function
						if (AirborneTime > 0)
						{
							OnLanded();
						}
						
						AirborneTime = 0;
						Velocity = new Vector2(Velocity.X, FMath.Max(Velocity.Y, 0));
					}
					else
					{
						if (mAttachedToEntity == null)
						{
							AirborneTime += dt;
						}
					}
				}
			}
			
			base.Tick(dt);
			//Gets our transform so our bounds are correct
			GetTransform();
		}
		
		
		//Detects a wall depending on how far we are moving horizontal
		//(We can not go a far enough horizontal distance to tunnel through objects
		public int DetectWallCollision()
		{
			Vector2 newPosition = GetBasePosition();
			var dir = FMath.Sign(Velocity.X);
			
			//Lets us know whether or not we are facing left or right
			if (dir < 0)
			{
				// The probe sits half the body width ahead in the direction of travel; at zero X
				// velocity it stays at the base.
				newPosition.X = newPosition.X - CollisionBounds.Center.X * 1;
			} 
			else if (dir > 0)
			{
				newPosition.X = newPosition.X + CollisionBounds.Center.X * 1;
			}
			
			float left = 0;
			float right = 0;
			var size = CollisionBounds.Size;
			
			// Truncation toward zero aligns the probe to whole units.
			newPosition.X = (int)newPosition.X;
			
			WorldLayer.Instance.GetWorldXBounds(ref left, ref right);
			
			//Check to make sure our position is facing a wall
			if (newPosition.X < left || newPosition.X > right)
			{
				return 2;
			}
			
			if(IsAntiGravity() == true)
			{
				float heightBelowTop = WorldLayer.Instance.GetCeilingHeight(newPosition, this);
				
				if(heightBelowTop + CollisionBounds.Max.Y * 0.5f < newPosition.Y)
				{
					return 2;
				}
				
				newPosition.Y = newPosition.Y - CollisionBounds.Max.Y;
				
				float heightBelowBottom = WorldLayer.Instance.GetCeilingHeight(newPosition, this);
				
				if(heightBelowBottom < heightBelowTop)
				{
					return 1;
				}

			}
			else
			{
				float heightAtTop = WorldLayer.Instance.GetFloorHeight(newPosition, this);
				
				//Determine if our given position is too far below their specified crotch height
				if (heightAtTop - CollisionBounds.Max.Y * 0.5f > newPosition.Y)
				{
					return 2;
				}
				
				newPosition.Y = newPosition.Y + CollisionBounds.Max.Y;
				
				float heightAtBottom = WorldLayer.Instance.GetFloorHeight(newPosition, this);
				
				//Getting the difference in heights
				if (heightAtBottom > heightAtTop)
				{
					return 1;
				}
			}
		
			return 0;
		}
		
		
		//Returns whether or not there is a large distance between our position down or up a given distance
		public bool DetectEdgeCollision(float distanceX)
		{
			float ground1 = WorldLayer.Instance.GetFloorHeight(GetBasePosition(Position), this);
			float ground2 = WorldLayer.Instance.GetFloorHeight(GetBasePosition(Position + new Vector2(distanceX, 0)), this);
			
			// A height change above 16 units between the two samples counts as an edge.
			if (FMath.Abs(ground1 - ground2) > 16)
			{
				return true;
			}
			
			return false;
		}
		
		//Returns whether or not there is a large distance between our position down or up a given distance
		public bool DetectEdgeCollisionY(float distanceY, int moveDirection)
		{
			// A negative moveDirection tests the floor under the feet; otherwise the ceiling above
			// the head.
			float ground1 = moveDirection < 0 ?
				WorldLayer.Instance.GetFloorHeight(GetLowerPosition(Position), this) :
					WorldLayer.Instance.GetCeilingHeight(GetUpperPosition(Position) , this);
			Vector2 ground2 = moveDirection < 0 ?
				GetLowerPosition(Position) :
				GetUpperPosition(Position);
			
			if (FMath.Abs(ground1 - ground2.Y) < 8)
			{
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Flipping twice runs ClampToFloor with the opposite gravity branch and leaves
		/// GravityForce as it was.
		/// </summary>
		public void ClampToCeiling(float floorHeight)
		{
			
			//Clamp our player to the ground so they don't go into the wall
			FlipGravity ();
			ClampToFloor(floorHeight);
			FlipGravity ();
		}
		
		public void ClampToFloor(float floorHeight)
		{
			float y;
			
			if(IsAntiGravity())
			{
				// In the anti-gravity branch the base is the head, so after clamping it Max.Y is
				// subtracted to get back to Position.
				y = FMath.Min(GetBasePosition(Position).Y, floorHeight);
				y -= CollisionBounds.Max.Y;
			}
			else
			{
				y = FMath.Max(Position.Y, floorHeight);
			}
			
			Vector2 oldPosition = Position;
			
			float left = 0;
			float right = 0;
			
			WorldLayer.Instance.GetWorldXBounds(ref left, ref right);
			
			// X is kept inside the world bounds with the body centre, not the origin, as the
			// reference point.
			Position = new Vector2( 
				FMath.Clamp(Position.X, left  - CollisionBounds.Center.X , right - CollisionBounds.Center.X), 
				Position.Y);
						
			Position = new Vector2(Position.X, y);
			
			// Any change, including an X clamp alone, counts as a floor collision.
			if (Position != oldPosition)
			{
				OnFloorCollision();
			}
		}
		
		public virtual void OnWallCollision()
		{
		}
		
		public virtual void OnFloorCollision()
		{
		}
		
		public virtual void OnLanded()
		{
		}
	}
}
