/*
 * Defines a pickup that plays a looping tile animation, can fall under gravity, and dies as soon
 * as its collision box overlaps the player's. Static counters track how many door and special
 * pickups are alive. OnEnter raises them and OnExit lowers them. The first sprite entered for each
 * type is cached in a static field, and StaticReset clears the maxima and those cached sprites
 * between runs.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using static MisaZa.Support;

namespace MisaZa
{
	public class EntityCollectible : PhysicsGameEntity
	{
		public enum Type
		{
			Door,
			Special,
		}
		
		public SpriteTile Sprite { get; set; }
		public AnimationAction IdleAnimation { get; set; }
		/// <summary>
		/// Set once in the constructor and read by every per-type branch below.
		/// </summary>
		private Type mType;

		/// <summary>
		/// Shared by all instances; only door pickups hand their sprite back to it in OnExit.
		/// </summary>
		private static EntitySpriteList mEntitySpriteList = new EntitySpriteList();

		private RenderOptimisation mRenderOptimisation = new RenderOptimisation();

        public static int mNumDoorCollectibles = 0;
        public static int mMaxDoorCollectibles = 0;

        public static int mNumSpecialCollectibles = 0;
        public static int mMaxSpecialCollectibles = 0;


		public static SpriteTile mDoorSprite = null;

		public static SpriteTile mSpecialSprite = null;

		/// <summary>
		/// The live counts are left alone, since they follow each pickup's OnEnter and OnExit.
		/// </summary>
		public static void StaticReset()
		{
            mMaxDoorCollectibles = 0;
            mMaxSpecialCollectibles = 0;
			mDoorSprite = null;
			mSpecialSprite = null;
		}

		public override void OnEnter()
		{
            if (mType == Type.Door)
            {
                mNumDoorCollectibles++;
				if(mDoorSprite == null)
					mDoorSprite = Sprite;
            }

            if (mType == Type.Special)
            {
                mNumSpecialCollectibles++;
				if(mSpecialSprite == null)
					mSpecialSprite = Sprite;
            }

            base.OnEnter();
		}

		public override void OnExit()
		{
			Sprite.StopAllActions();
			IdleAnimation = null;
            if (mType == Type.Door)
            {
				mEntitySpriteList.DeInit(Sprite);
                mNumDoorCollectibles--;
            }

            if (mType == Type.Special)
            {
                mNumSpecialCollectibles--;
            }
            base.OnExit();
		}

		public EntityCollectible (Type type, String fileName, Vector2 position, int numFrames, float animSpeed, float gravity)
		{
			Position = position;
			mType = type;
			if (mType == Type.Door)
			{
				Sprite = Game_TextureLibrary.TiledSpriteFromFile ( fileName, numFrames, 1 );
			}
			if (mType == Type.Special)
			{
				Sprite = Game_TextureLibrary.TiledSpriteFromFile ( fileName, numFrames, 1 );
			}
			IdleAnimation = new AnimationAction (Sprite, 0, numFrames, animSpeed, looping:true);
			Sprite.RunAction (IdleAnimation);
			CollisionBounds = GetCollisionBounds(Sprite);
			GravityForce = gravity;

			// With zero gravity the pickup stays put and physics collision is switched off.
			if (GravityForce == 0)
			{ m_collisionEnabled = false; }
		}

		public override void Tick (float dt)
		{
			if (mType == Type.Door)
			{
	            mRenderOptimisation.Update(this, Sprite, CollisionBounds + Position);
			}
			if (mType == Type.Special)
			{
	            mRenderOptimisation.Update(this, Sprite, CollisionBounds + Position);
			}


			// Only a falling pickup runs the physics step, and its sprite is then moved to the new
			// position. A still pickup moves its sprite only while it is attached to another
			// entity.
			if (GravityForce != 0)
			{
				base.Tick (dt);

				Sprite.Position = Position;
			}
			else
			{
				if (mAttachedToEntity != null)
				{
					Sprite.Position = Position;
				}
			}
			
			EntityPlayer player = Game.Instance.Player;
			Bounds2 myBounds = CollisionBounds + Position;
			Bounds2 playerBounds = player.CollisionBounds + player.Position;
			// Touching the player collects the pickup by calling Die with no source and zero
			// damage.
			if (Game_TextureLibrary.DoBoundsOverlap(myBounds, playerBounds))
			{
				Die(null,0);
			}
		}

	}
}
