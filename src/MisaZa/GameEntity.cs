/*
 * A scene-graph base class for game objects that tracks health, a post-hit invincibility timer and
 * a list of collision entries. The constructor schedules Tick with the engine scheduler. Each Tick
 * counts a frame, runs the timer down, and, once it reaches zero, adds every entry that has an
 * owner to the game's collider, so entries stay out of the collider while the timer runs.
 * TakeDamage subtracts from Health and calls Die at zero or below, which detaches the entity from
 * all four actor layers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;

namespace MisaZa
{
	public class GameEntity : Node
	{
		public float Health { get; set; }
		public float InvincibleTime { get; set; }

		public int FrameCount { get; set; }

		public List<PhysicsCollider.CollisionEntry> CollisionDatas;

		public static Vector2 GetCollisionCenter(Node node)
		{
			Bounds2 bounds = new Bounds2();
			node.GetlContentLocalBounds(ref bounds);
			
			// The centre is taken in the node's local content space and then converted to world
			// coordinates.
			return node.LocalToWorld(bounds.Center);
		}
		
		public static Bounds2 GetCollisionBounds(Node node)
		{
			Bounds2 bounds = new Bounds2();
			node.GetlContentLocalBounds(ref bounds);
			
			
			// Unlike GetCollisionCenter, these bounds are returned in local space, untransformed.
			return bounds;
		}
		
		public GameEntity ()
		{
			Scheduler.Instance.Schedule(this, Tick, 0.0f, false);
			CollisionDatas = new List<PhysicsCollider.CollisionEntry>();
			
			// Starting at 1, a single hit of damage 1 brings Health to 0 and triggers Die.
			Health = 1;
		}
		
		public void DebugDraw()
		{
			foreach(var col in CollisionDatas)
			{
				if(col.owner != null)
				{
					Director.Instance.GL.ModelMatrix.Push();
					// Resetting to identity draws each circle at its given coordinates; Pop
					// restores the previous matrix.
					Director.Instance.GL.ModelMatrix.SetIdentity();
					Director.Instance.DrawHelpers.DrawCircle(col.center(), col.radius(), 32);
					Director.Instance.GL.ModelMatrix.Pop();
				}
			}
		}
		
		public virtual void Tick(float dt)
		{
			FrameCount++;
			
			InvincibleTime -= dt;
			// Clamps at zero, e.g. 0.01 - 0.016 gives 0, not -0.006.
			InvincibleTime = Math.Max(0, InvincibleTime);
			
			if(InvincibleTime <= 0)
			{
				foreach(var col in CollisionDatas)
				{
					if(col.owner != null)
					{
						Game.Instance.Collider.Add(col);
					}
				}
			}
		}
		
		public virtual void CollideTo(GameEntity owner, Node collider)
		{
			
		}
		
		public virtual void CollideFrom(GameEntity owner, Node collider)
		{
		}
		
		public void SpawnDamageParticles(Vector2 position, Vector2 source, float damage, Vector4 color)
		{
			
		}
		
		public virtual void TakeDamage(float damage, Vector2? source)
		{
			Health -= damage;
			
			if(Health <= 0)
			{
				Die(source, damage);
			}
			
			
		}
		
		public virtual void Die(Vector2? source, float damage)
		{
			// The entity is removed from every layer because it may sit in any one of them.
			Game.Instance.ActorsL1.RemoveChild(this, true);
			Game.Instance.ActorsL2.RemoveChild(this, true);
			Game.Instance.ActorsL3.RemoveChild(this, true);
			Game.Instance.ActorsL4.RemoveChild(this, true);
		}
		
		
	}
}
