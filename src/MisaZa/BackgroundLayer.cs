using System;
using System.Collections.Generic;
using System.Linq;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

using Sce.PlayStation.HighLevel.UI;

namespace MisaZa
{
    /** A tile layer that renders its tiles from a background tileset correctly
     * scales and computes parallax
     */ 
    public class BackgroundLayer
    {
        // Keep track of all our background layers
        public List<Layer> mLayers = new List <Layer>();

        /// <summary>
        /// One shared instance. Its mLayers persists until Clear is called.
        /// </summary>
        public static BackgroundLayer Instance = new BackgroundLayer();

        /** A background tile, with size, and a sprite
         */
        public class Tile
        {
            public SpriteTile mSprite;
            public Vector2i mSize;
        }

        /** Used to create linked dictionary from gid to tileset
         */
        public class BackgroundLookup
        {
            public TileSet mTileSet;
            public SpriteList mSpriteList;
        }

        /** Wrapper to store layers, with parallax components too
         */
        public class Layer : TileLayer
        {
            /// Constructor, create a layer that is layerWidth built from gid data.
            public Layer(int layerWidth, int layerHeight, float parallaxSpeed, Vector2 parallaxOrigin, string gidString): base(layerWidth, layerHeight)
            {
                mParallaxSpeed = parallaxSpeed;
                m_ParallaxOrigin = parallaxOrigin;
                mParallaxOffset.X = 0;
                mParallaxOffset.Y = 0;

                BuildFromData(gidString);
            }
            
            /// Use GID string to construct tiles on background layers
            private void BuildFromData(string gidString)
            {
                // Get tile size
                Vector2i tilesize = WorldLayer.Instance.mGridTileSize;

                // Extract tile flags from GID
				string[] splitVals = gidString.Split(',');
				
				
				// An empty entry, such as one from a trailing comma, makes uint.Parse throw.
				uint[] splitValsint = splitVals.Select(x => uint.Parse(x)).ToArray<uint>();

                // Store background tileset references
                Dictionary<uint, BackgroundLookup> lookups = new Dictionary<uint, BackgroundLookup>();
                
                // Build up sprites from gid data
                int nCurrentTile = 0;
                
                // The first row in the data goes to the highest Y, so rows are laid out from top
                // to bottom in a y-up world.
                for (int iY = mLayerHeight-1; iY >= 0; iY--)
                {
                    for (int iX = 0; iX < mLayerWidth; iX++)
                    {
                        // Extract the gid flags
                        uint gidFlags = Tiled.ClearFlags(splitValsint[nCurrentTile]);
                        nCurrentTile++;

                        // There is no tile if gid is 0
                        if (gidFlags == 0)
                            continue;

                        // Get correct list and tileset here!
                        BackgroundLookup lookup = null;
                        // One SpriteList per distinct gid, not per tileset. Every new list is
                        // recorded in mListStorage so Create, Update and Clear can reach it.
                        if (lookups.ContainsKey (gidFlags) == true)
                        {
                            lookup = lookups[gidFlags];
                        }
                        else
                        {
                            // Find correct tileset and sprite for this bit
                            TileSet tileSet = LookupTileSet(gidFlags);

                            // Create the appropriate spritelist
                            SpriteList newList = new SpriteList(tileSet.mSprite.TextureInfo);
							
							
							
							ListStorage storage = new ListStorage();
							storage.mSpriteList = newList;
							mListStorage.Add(storage);
							
                            // Remember this list
                            lookup = new BackgroundLookup { mTileSet = tileSet, mSpriteList = newList };
                            lookups.Add(gidFlags, lookup);
                        }

                        TileSet lookupTileSet = lookup.mTileSet;

                        // Create the sprite
                        int partGid = ((int)(gidFlags - lookupTileSet.mFirstGID));
                        // Example: with 8 tiles per texture row and partGid 19, ty = 2 and tx = 3.
                        int ty = partGid / lookupTileSet.mSprite.TextureInfo.NumTiles.X;
                        int tx = partGid - (ty * lookupTileSet.mSprite.TextureInfo.NumTiles.X);

                        // Modify to have correct row / col
						Tile tile = new Tile {mSprite = new SpriteTile(lookupTileSet.mSprite.TextureInfo), 
								mSize = lookupTileSet.mTileSize };

						// The row is flipped: with 4 texture rows, ty 2 becomes row 1.
						tile.mSprite.TileIndex2D = new Vector2i(tx, lookupTileSet.mSprite.TextureInfo.NumTiles.Y - 1 - ty);
                        // Position steps by the world grid size, but scale uses the tileset's tile
                        // size. Tiles larger than the grid overlap their neighbours.
                        tile.mSprite.Position = new Vector2(iX * tilesize.X, iY * tilesize.Y);
                        tile.mSprite.Scale = new Vector2(tile.mSize.X, tile.mSize.Y);

                        // Run the tileset animation, if it has one
                        if (lookupTileSet.mDataPropertyList.Count > 0)
                        {
                            // Only the first data property is used. The animation starts at frame
                            // 0 and loops.
                            TileSet.DataProperties dataProperties = lookupTileSet.mDataPropertyList[0];
                            Support.AnimationAction animAction = new Support.AnimationAction(tile.mSprite, 0, dataProperties.mNumFrames, dataProperties.mAnimSpeed, true);
                            tile.mSprite.RunAction(animAction);
                        }

                        // Attach flags to tile
                        Tiled.RotateSprite(splitValsint[nCurrentTile - 1], ref tile.mSprite.Quad);

                        // Bind and store
                        lookup.mSpriteList.AddChild(tile.mSprite);
                    }
                }
            }
			
			public class ListStorage
			{
				public SpriteList mSpriteList;
				public Vector2 mOriginalPosition;
			}
			public List<ListStorage> mListStorage = new List <ListStorage>();
			
            // Parallax variables
            public float mParallaxSpeed;
            public Vector2 m_ParallaxOrigin;
            public Vector2 mParallaxOffset;
			
			
        }

        /// Reset back to zero on restart
        public void Reset()
        {
            foreach (Layer layer in mLayers)
            {
                // mOriginalPosition is the background position captured in Create.
                layer.mParallaxOffset = Vector2.Zero;

                foreach( Layer.ListStorage storage in layer.mListStorage)
				{
					storage.mSpriteList.Position = storage.mOriginalPosition;
				}
            }

        }

        /// Handle parpallax movement
        public void Update (Vector2 cameraPosition)
        {        
            float WorldTileWidth = WorldLayer.Instance.mCollisionLayer.mLayerWidth * WorldLayer.Instance.mGridTileSize.X;
            float WorldTileHeight = WorldLayer.Instance.mCollisionLayer.mLayerHeight * WorldLayer.Instance.mGridTileSize.Y;

            float ScreenWidth = Constants.SCENE_VIEWPORT.X;
            float ScreenHeight = Constants.SCENE_VIEWPORT.Y;
			
            // How far the world extends beyond the viewport. Example: a 3200-wide world with a 960
            // viewport gives cw = 2240.
            float cw = WorldTileWidth - ScreenWidth;
            float ch = WorldTileHeight - ScreenHeight;
			
            foreach (Layer layer in mLayers)
            {
                // Compute the parallax offset
                layer.mParallaxOffset.X = cameraPosition.X * layer.mParallaxSpeed - cw * layer.mParallaxSpeed * layer.m_ParallaxOrigin.X;
                layer.mParallaxOffset.Y = cameraPosition.Y * layer.mParallaxSpeed + ch * layer.mParallaxSpeed * layer.m_ParallaxOrigin.Y;

                // Update each listo
                Vector2 offsetPos = new Vector2((int)layer.mParallaxOffset.X, (int)layer.mParallaxOffset.Y);
				
                foreach( Layer.ListStorage storage in layer.mListStorage)
				{
					storage.mSpriteList.Position = offsetPos;
				}
            }
        }

        /// Clear the background layer back to empty lists
        public void Clear()
        {
            foreach (Layer layer in mLayers)
            {
                foreach (Layer.ListStorage storage in layer.mListStorage)
                {
                    // Assumes Create attached the lists to Game.Instance.Background. After
                    // removing them, mLayers is emptied for the next level.
                    Game.Instance.Background.RemoveChild(storage.mSpriteList, true);
                }
            }
            mLayers.Clear();
        }

        /// Create from scratch
        public void Create(Sce.PlayStation.HighLevel.GameEngine2D.Layer background)
        {
            foreach (Layer layer in mLayers)
            {
                foreach( Layer.ListStorage storage in layer.mListStorage)
				{
					// Saved so Reset can put every list back where it was when attached.
					storage.mOriginalPosition = background.Position;
					background.AddChild(storage.mSpriteList);
				}
            }
        }

        /// Create a background layer on the fly (can do much better)
        public void AddNewLayer(int layerWidth, int layerHeight, float parallaxSpeed, Vector2 parallaxOrigin, string gidString)
        {
            // Add to the layer list
            Layer newLayer = new Layer(layerWidth, layerHeight, parallaxSpeed, parallaxOrigin, gidString);
            // The new layer is not drawn until Create attaches its lists.
            mLayers.Add(newLayer);
        }
    }
}
