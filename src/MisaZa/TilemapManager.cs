/*
 * Loads a Tiled .tmx level and turns it into game state. LoadTilemap clears the previous level,
 * then reads the tile size, tilesets (inline or external .tsx) with per-tile properties, and named
 * layers. The World layer becomes the collision layer, Color adds color maps to it, Entities
 * becomes spawn records and Background becomes parallax layers. Layer properties can also set the
 * global scroll type. After loading, the Create methods hand scene layers to the world and
 * background singletons. SpawnEntities turns the entity records into queued actors plus the
 * player, so LoadTilemap must run first.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.IO;
using System.Linq;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;


namespace MisaZa
{
	public class TilemapManager
	{
		/// <summary>
		/// A single shared instance; EntitiesLayer and TileLayer reach the tilesets and grid
		/// conversion through it.
		/// </summary>
		public static TilemapManager Instance = new TilemapManager();

		public EntitiesLayer mEntitiesLayer;
		
		public string mBackgroundFilename;
			
		/// <summary>
		/// These are filled in file order by LoadTilemap, and TileLayer.LookupTileSet depends on
		/// that order having ascending firstgids.
		/// </summary>
		public List<TileSet> mTileSets = new List<TileSet>();
		
		
		public TilemapManager()
		{
		}
		
		/// <summary>
		/// Resets all level state: cached textures, tilesets, entity records, and the world and
		/// background singletons. LoadTilemap calls this first, so stale tilesets never take part
		/// in gid lookups for a new level.
		/// </summary>
		public void Clear()
		{
			Support.Game_TextureLibrary.ClearCache();
			mTileSets.Clear();
			mEntitiesLayer = null;
			
			WorldLayer.Instance.Clear();
			
			BackgroundLayer.Instance.Clear();
			
			
		}
		
		/// <summary>
		/// Requires a prior LoadTilemap that found an Entities layer, because mEntitiesLayer is
		/// used without a null check.
		/// </summary>
		public void SpawnEntities()
		{
			foreach (EntitiesLayer.SpawnEntity entity in mEntitiesLayer.mSpawnEntities)
			{
				// Names are matched without regard to case against the tileset name. Exits and
				// collectibles are queued for layer 2 and enemies for layer 3, while the player is
				// attached directly to layer 4.
				if(String.Compare(entity.mName, "Exit", true) == 0)
				{				
					Game.Instance.ActorsL2AddQueue.Add(new EntityExit(entity.mFileName, entity.mProperties.mNumFrames, entity.mProperties.mAnimSpeed){Position = entity.mPosition});
				}
				else if(String.Compare(entity.mName, "CollDoor", true) == 0)
				{	
					Game.Instance.ActorsL2AddQueue.Add(new EntityCollectible(EntityCollectible.Type.Door, entity.mFileName, entity.mPosition, entity.mProperties.mNumFrames, entity.mProperties.mAnimSpeed, entity.mProperties.mGravity));
				}
				else if(String.Compare(entity.mName, "RollingRobot", true) == 0)
				{
					Game.Instance.ActorsL3AddQueue.Add(new EntityRollingRobot(entity.mFileName, entity.mProperties.mNumFrames, entity.mProperties.mAnimSpeed){Position = entity.mPosition});
				}
				else if(String.Compare(entity.mName, "SquidRobot", true) == 0)
				{
					// The hover area is set to the spawn point. Sphere robots below start 0.1
					// units off it on both axes.
					Game.Instance.ActorsL3AddQueue.Add(new EntitySquidRobot(entity.mFileName, entity.mProperties.mNumFrames, entity.mProperties.mAnimSpeed){HoverArea = entity.mPosition, Position = entity.mPosition});
				} 
				else if (String.Compare(entity.mName, "Tesseract", true) == 0)
				{
					Game.Instance.ActorsL3AddQueue.Add(new EntityTesseract(
						entity.mFileName, 
						entity.mPosition, 
						entity.mProperties.mNumFrames, 
						entity.mProperties.mAnimSpeed,
						.45f
					));
				}
				else if(String.Compare(entity.mName, "SphereRobot", true) == 0)
				{
					Game.Instance.ActorsL3AddQueue.Add(new EntitySphereRobot(entity.mFileName, entity.mProperties.mNumFrames, entity.mProperties.mAnimSpeed){HoverArea = entity.mPosition, Position = new Vector2(entity.mPosition.X+.1f, entity.mPosition.Y+.1f)});
				}
				else if(String.Compare(entity.mName, "FloatRobot", true) == 0)
				{
					Game.Instance.ActorsL3AddQueue.Add(new EntityFloatRobot(entity.mFileName, entity.mProperties.mNumFrames, entity.mProperties.mAnimSpeed){Position = entity.mPosition});
				}
				else if (String.Compare (entity.mName, "Player", true) == 0) {
					// The player bypasses the add queues and becomes a child of ActorsL4
					// immediately, so Game.Instance.Player is set before the loop ends.
					Game.Instance.Player = new EntityPlayer(entity.mPosition, entity.mFileName, entity.mProperties.mNumFrames, entity.mProperties.mAnimSpeed);
					Game.Instance.ActorsL4.AddChild (Game.Instance.Player);
				}
				else
				{
					// Unrecognised entity names only produce a console message, and nothing is
					// spawned for them.
					System.Console.WriteLine(entity.mName);
				}
				
			}

			// One extra tesseract is always queued at the player's middle, after the loop. This
			// reads Game.Instance.Player, so it depends on the player having been set.
			Game.Instance.ActorsL3AddQueue.Add(
				new EntityTesseract(
					"/Application/assets/Entities/tesseract.png", 
					Game.Instance.Player.GetMiddlePosition(),
					16,
					1,
					.45f
				)
			);
				
			// Called once all queues are filled, after every entity of the level has been added.
			Game.Instance.UpdateSceneActors();
		}
		
		/// <summary>
		/// The scroll type defaults to Scroll for each load. Any layer's ScrollType property can
		/// override it, and the last one read wins.
		/// </summary>
		public void LoadTilemap()
		{
			Clear();
			
			// Parse tilemap file
			Game.mScrollType = Game.ScrollType.Scroll; 		
			
			// The file is read from LEVELS_PATH plus the current level name plus ".tmx". A missing
			// file or malformed XML throws here.
			string levelString = System.IO.File.ReadAllText(Constants.LEVELS_PATH + Game.GetCurrentLevelName() + ".tmx");
			
			XDocument levelXml = XDocument.Parse(levelString);
			
			//--------------------------------------------------------------------
			//	Load Level
			//--------------------------------------------------------------------
			IEnumerable<XElement> maps = from map in levelXml.Elements("map") select map;
			foreach (XElement map in maps)
			{
				// This must be set before layers are parsed, because the EntitiesLayer constructor
				// converts tile indices to positions through DataIndexToPoint, which multiplies by
				// this size.
				WorldLayer.Instance.mGridTileSize = new Vector2i(int.Parse(map.Attribute("tilewidth").Value), int.Parse(map.Attribute("tileheight").Value));
				// This becomes the firstgid of the last tileset whose name contains "Color". It is
				// passed to CreateColorMaps, so the Color layer is read relative to that tileset.
				uint colorBaseGid = 0;
				
				IEnumerable<XElement> tilesets = from tileset in map.Elements("tileset") select tileset;
								
				foreach(XElement tilesetx in tilesets)
				{
					//--------------------------------------------------------------------
					//	Load Tileset
					//--------------------------------------------------------------------
					XElement tileset = tilesetx;
					
					// One value covers the whole tileset. A Collision property on any of its tiles
					// overrides it, and the last such tile wins.
					bool collisionEnabled = true;
					string fileDir = "";
					
					XAttribute fileSource = tileset.Attribute("source");
					
					if(fileSource != null)
					{
						// Load the external xml file containing the tileset
						string externalTilesetString = System.IO.File.ReadAllText(Constants.LEVELS_PATH + fileSource.Value);
						// For an external tileset, the .tsx root replaces the tileset element.
						// firstgid is still read from tilesetx, because it sits on the map's
						// reference and not in the .tsx. fileDir lets the image path be relative
						// to the .tsx. For example, source "sets/world.tsx" with image "world.png"
						// gives "sets/world.png".
						XDocument externalTilesetXml = XDocument.Parse(externalTilesetString);

						// Replace the internal xml with the external xml
						tileset = externalTilesetXml.Elements("tileset").First();
						
						// Get the directory containing the png file and tsx file
						fileDir = Path.GetDirectoryName(fileSource.Value) + "/";
					}
					
					// Read off of the tileset
					XElement image 		= tileset.Element("image");
					XAttribute name		= tileset.Attribute("name");
					XAttribute source 	= image.Attribute("source");
					XAttribute firstgid = tilesetx.Attribute("firstgid");
					XAttribute width 	= image.Attribute("width");
					XAttribute height 	= image.Attribute("height");
					XAttribute tilewidth 	= tileset.Attribute("tilewidth");
					XAttribute tileheight 	= tileset.Attribute("tileheight");
					
					
					
					// Initialize the TileSet with the sprite parts
					TileSet tileSet = new TileSet(name!=null?name.Value:"", source!=null?fileDir + source.Value:"", firstgid!=null?uint.Parse(firstgid.Value):0, width!=null?int.Parse(width.Value):0, height!=null?int.Parse(height.Value):0, tilewidth!=null?int.Parse(tilewidth.Value):0, tileheight!=null?int.Parse(tileheight.Value):0);

					if (tileSet.mName.Contains ("Color")) {
						colorBaseGid = tileSet.mFirstGID;
					}
			
					// Read the user-defined properties of each tile within the tileset
					foreach (XElement tile in tileset.Elements("tile"))
					{ 
						// Cache the tiles' user-defined properties
						float moveX = 0.0f, moveY = 0.0f, moveSpeed = 0.0f, animSpeed = 0.0f;
						// These defaults apply to any property a tile does not list; frames starts
						// at 1 so a tile without a Frames property is a single frame.
						int frames = 1;
						
						bool destruct = false;
						
						float slideSpeed = 0.0f, gravity = 0.0f;
						
						uint id = uint.Parse(tile.Attribute("id").Value);
						
						var query = from property in tile.Elements("properties")
							select from propertyx in property.Elements("property") select propertyx;
						
						foreach (var result in query)
						{
							// Read off Tiled properties
							IEnumerable<XElement> properties = from pr in result select pr;
							foreach (XElement prop in properties)
							{
								// Property names match without regard to case, and unknown names
								// are ignored. A value that fails to parse as the expected type
								// throws.
								if(String.Compare(prop.Attribute("name").Value, "MoveX", true) == 0) moveX = float.Parse(prop.Attribute("value").Value);
								if(String.Compare(prop.Attribute("name").Value, "MoveY", true) == 0) moveY = float.Parse(prop.Attribute("value").Value);
								if(String.Compare(prop.Attribute("name").Value, "MoveSpeed", true) == 0) moveSpeed = float.Parse(prop.Attribute("value").Value);
								if(String.Compare(prop.Attribute("name").Value, "Destruct", true) == 0) destruct = bool.Parse(prop.Attribute("value").Value);	
								
								if(String.Compare(prop.Attribute("name").Value, "Collision", true) == 0) collisionEnabled = bool.Parse(prop.Attribute("value").Value);
								
								if(String.Compare(prop.Attribute("name").Value, "AnimSpeed", true) == 0) animSpeed = float.Parse(prop.Attribute("value").Value);
								if(String.Compare(prop.Attribute("name").Value, "Frames", true) == 0) frames = int.Parse(prop.Attribute("value").Value);
								if(String.Compare(prop.Attribute("name").Value, "SlideSpeed", true) == 0) slideSpeed = float.Parse(prop.Attribute("value").Value);
								if(String.Compare(prop.Attribute("name").Value, "Gravity", true) == 0) gravity = float.Parse(prop.Attribute("value").Value);
							}
						}
						
						// Store the read off properties for the tile
						tileSet.mDataPropertyList.Add(new TileSet.DataProperties(id, new Vector2(moveX, moveY), moveSpeed, animSpeed, frames, destruct, slideSpeed, gravity));
						
					}
					
					// After the properties for the tileset have been parsed the spriteUV can be created
					tileSet.CreateSprite(collisionEnabled);
					
					// Store the tileset
					mTileSets.Add(tileSet);
				}
				
				//--------------------------------------------------------------------
				//	Load Layers
				//--------------------------------------------------------------------
				IEnumerable<XElement> layers = from layer in map.Elements("layer") select layer;
				foreach (XElement layer in layers)
				{
					XElement data = layer.Element("data");
					
					// Parallax settings reset for each layer; only Background layers use them.
					float parallaxSpeed = 0.0f;
					Vector2 parallaxOrigin = new Vector2(0.0f, 0.0f);
					
					// Read off the custom properties if they exist
					var query = from property in layer.Elements("properties")
						where (property.HasElements && property.Element("property") != null)
						select from propertyx in property.Elements("property") select propertyx;
					foreach (var result in query)
					{
						IEnumerable<XElement> properties = from pr in result select pr;
						foreach (XElement prop in properties)
						{
							if(String.Compare(prop.Attribute("name").Value, "ParallaxSpeed", true) == 0) parallaxSpeed = float.Parse(prop.Attribute("value").Value);
							if(String.Compare(prop.Attribute("name").Value, "ParallaxOrigin", true) == 0) 
							{
								string[] origin = prop.Attribute("value").Value.Split(",".ToCharArray());
								
								// ParallaxOrigin must be "x,y". For example, "0.5,1" gives (0.5,
								// 1), while any other number of parts leaves (0, 0).
								if(origin.Length == 2) // Read off a valid value
								{
									parallaxOrigin.X = float.Parse(origin[0]);
									parallaxOrigin.Y = float.Parse(origin[1]);
								}
							}
							// See if a scroll type has been specified
							if(String.Compare(prop.Attribute("name").Value, "ScrollType", true) == 0) 
							{
								string scrolltype = prop.Attribute("value").Value;
								// Values other than Static, Flick or Scroll leave the scroll type
								// unchanged.
								if(String.Compare(scrolltype, "Static", true) == 0)
								{
									Game.mScrollType = Game.ScrollType.Static;
								}
								else if(String.Compare(scrolltype, "Flick", true) == 0)
								{
									Game.mScrollType = Game.ScrollType.Flick;
								}
								else if(String.Compare(scrolltype, "Scroll", true) == 0)
								{
									Game.mScrollType = Game.ScrollType.Scroll;
								}
								
							}
						}
					}
						
					// Layer names match without regard to case, and layers with other names are
					// ignored.
					if(String.Compare(layer.Attribute("name").Value, "World", true) == 0)
					{
						WorldLayer.Instance.mCollisionLayer = new WorldLayer.CollisionLayer(
							int.Parse(layer.Attribute("width").Value),
							int.Parse(layer.Attribute("height").Value),
							data.Value
							);
					}
					else if(String.Compare(layer.Attribute("name").Value, "Color", true) == 0)
					{
						// Color maps attach to the collision layer, so the World layer must come
						// before the Color layer in the file. Otherwise only a console message is
						// written.
						if (WorldLayer.Instance.mCollisionLayer != null) {
							WorldLayer.Instance.mCollisionLayer.CreateColorMaps(
								int.Parse (layer.Attribute ("width").Value),
								int.Parse (layer.Attribute ("height").Value),
								data.Value, colorBaseGid);
						} else {
							Console.WriteLine ("Shit a Brick.");
						}
					}
					else if(String.Compare(layer.Attribute("name").Value, "Entities", true) == 0)
					{
						// If several Entities layers exist, only the last one is kept.
						mEntitiesLayer = new EntitiesLayer(
							int.Parse(layer.Attribute("width").Value),
							int.Parse(layer.Attribute("height").Value),
							data.Value
							);
						

					}
					else if(String.Compare(layer.Attribute("name").Value, "Background", true) == 0)
					{
						// Each Background layer is added with its own parallax speed and origin,
						// and background layers accumulate in file order.
						BackgroundLayer.Instance.AddNewLayer(
							int.Parse(layer.Attribute("width").Value),
							int.Parse(layer.Attribute("height").Value),
							parallaxSpeed,
							parallaxOrigin,
							data.Value
							);
						
					}
					
				}
			}
			
			
			
		}
		
		public void CreateWorld(Layer world)
		{
			WorldLayer.Instance.Create(world);
		}
		

		
		public void CreateBackground(Layer background)
		{
			BackgroundLayer.Instance.Create(background);
		}
		
		/// <summary>
		/// The same as calling CreateWorld and then CreateBackground.
		/// </summary>
		public void CreateScene(Layer world, Layer background)
		{
			WorldLayer.Instance.Create(world);
			BackgroundLayer.Instance.Create(background);
		}
		
		public void DebugDraw()
		{
		}
		
		/// <summary>
		/// Scales a tile index by the grid tile size. For example, index (3, 2) with 32×32 tiles
		/// gives (96, 64). The result is only valid after LoadTilemap has set mGridTileSize.
		/// </summary>
		public Vector2 DataIndexToPoint(Vector2i dataIndex)
		{
			return new Vector2((float)dataIndex.X * (float)WorldLayer.Instance.mGridTileSize.X, (float)dataIndex.Y * (float)WorldLayer.Instance.mGridTileSize.Y);
		}
		
	}
}
