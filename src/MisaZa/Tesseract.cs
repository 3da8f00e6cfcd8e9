/*
 * A collectible whose color comes from the collision layer's entity-color grid at its spawn cell.
 * Each Tick checks for overlap with the player. On the first touch while the player is alive, it
 * removes its sprites and dies. A colored tesseract also recolors the player and refocuses the
 * world's color layers: its own color focused, the opposite color anti-focused, and the rest
 * blurred. Die is overridden to do nothing, so Tick calls base.Die directly.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;

namespace MisaZa
{
	public class EntityTesseract : EntityCollectible
	{
		public Color TesColor
		{
			get;set;	
		}
		
		public SpriteTile OverlaySprite
		{
			get;set;	
		}
		
		public EntityTesseract(string fileName, Vector2 position,int numFrames,float animSpeed,float gravity) : base(EntityCollectible.Type.Door,fileName,position,numFrames,animSpeed,0.0f)
		{
			var p = WorldLayer.Instance.PointToDataIndex(position,WorldLayer.Instance.mCollisionLayer);
			var colorVal = WorldLayer.Instance.mCollisionLayer.mEntityColors[p.X,p.Y];
			// An entity-color code outside 0 to 6 throws here; code 0 gives None and a white tint.
			TesColor = Colors.ColorDict[colorVal];
			Sprite.Color = Colors.ColorDefinitionDict[TesColor];
			Sprite.Name = "Tesseract";
			
			OverlaySprite = Support.Game_TextureLibrary.TiledSpriteFromFile("Application/assets/Entities/glassoverlay.png",1,1);
			OverlaySprite.Visible = true;
			OverlaySprite.Position = position;
			
			Sprite.Position = position;
			// The overlay belongs to the shared bubble list rather than to this entity, so pickup
			// has to remove it separately.
			Game.Instance.BubbleSpriteList.AddChild(OverlaySprite);
			
			
			CollisionBounds = new Bounds2(new Vector2(3.0f,3.0f),new Vector2(18.0f,18.0f));
		}
		
		public override void Tick(float dt)
		{
			// The code assumes a player exists; a null Player would throw on the next lines.
			EntityPlayer p = Game.Instance.Player;

			var bounds = CollisionBounds + Position;
			var otherBounds = p.CollisionBounds + p.Position;
			
			if(Support.Game_TextureLibrary.DoBoundsOverlap(bounds,otherBounds)
			   && Game.Instance.PlayerDead == false
			   )
			{
				// The sprite is looked up by its tint in the per-color list and removed from it on
				// pickup, so a later overlap finds it gone and nothing is collected twice.
				if(Game.ColorTesseractSpriteListDict.ContainsKey(Sprite.Color))
				{
				if(Game.ColorTesseractSpriteListDict[Sprite.Color].Children.Contains(Sprite))
				{
				p.StartParticleBursts(p.PlayerColor,TesColor);
				Game.ColorTesseractSpriteListDict[Sprite.Color].RemoveChild(Sprite,true);
				Game.Instance.BubbleSpriteList.RemoveChild(OverlaySprite,true);
				base.Die(null,0.0f);
				if(TesColor != Color.None)
				{
					Support.SoundSystem.PlaySound("Tesseract",true);

					p.PlayerColor = TesColor;
					
					// For example, a Red tesseract focuses Red, anti-focuses Green and blurs
					// Orange, Yellow, Blue and Purple.
					foreach(Color color in Enum.GetValues(typeof(Color)))
                    {
						if(color == Color.None)	
							continue;
					
						if(color == TesColor)
						{
							WorldLayer.Instance.FocusColor(color);
						}
                        else if(color == Colors.OpposedColor(TesColor))
                        {
                            WorldLayer.Instance.AntiFocusColor(color);
                        }
						else
						{
							WorldLayer.Instance.BlurColor(color);
						}
					
					}

				}
				
				}
				}
					
			}
			
			base.Tick(dt);
		}
		
		public override void OnExit ()
		{
			base.OnExit ();
		}
		
		public override void Die (Vector2? source, float damage)
		{
		}
	}
}
