using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core.Imaging;

namespace MisaZa
{
    /// <summary>
    /// A class that models a Tiled map file.
    /// </summary>
    public class Tiled
    {
        // Bit definitions
        public const uint FLIPPED_HORIZONTALLY_FLAG = 0x80000000;
        public const uint FLIPPED_VERTICALLY_FLAG = 0x40000000;
        public const uint FLIPPED_DIAGONALLY_FLAG = 0x20000000;

        /// <summary>
        /// Clears the tile flipping flags of a given GID.
        /// </summary>
        /// <returns>The cleared GID (only the tile's ID in the tileset).</returns>
        /// <param name="gid">a GID (with the bit flags).</param>
        public static uint ClearFlags(uint gid)
        {   
            // Tiled keeps flip flags in the top three bits of each GID. Masking them leaves the
            // tile's global id, e.g. 0xA0000005 becomes 5.
            gid &= ~(FLIPPED_HORIZONTALLY_FLAG |
                     FLIPPED_VERTICALLY_FLAG |
                     FLIPPED_DIAGONALLY_FLAG);

            return gid;
        }

        /// <summary>
        /// Determines a GID is flipped horizontally.
        /// </summary>
        /// <returns><c>true</c>, if the GID has its horizontal flipping flag set.</returns>
        /// <param name="gid">a GID (with the bit flags).</param>
        public static bool IsFlippedHorizontally(uint gid)
        {
            return (gid & FLIPPED_HORIZONTALLY_FLAG) != 0;
        }

        /// <summary>
        /// Determines a GID is flipped vertically.
        /// </summary>
        /// <returns><c>true</c>, if the GID has its vertical flipping flag set.</returns>
        /// <param name="gid">a GID (with the bit flags).</param>
        public static bool IsFlippedVertically(uint gid)
        {
            return (gid & FLIPPED_VERTICALLY_FLAG) != 0;
        }
        
        /// <summary>
        /// Determines a GID is flipped diagonally.
        /// </summary>
        /// <returns><c>true</c> if the GID has its diagonal flipping flag is set.</returns>
        /// <param name="gid">a GID (with the bit flags).</param>
        public static bool IsFlippedDiagonally(uint gid)
        {
            return (gid & FLIPPED_DIAGONALLY_FLAG) != 0;
        }

        /// <summary>
        /// Get the rotation effect encoded in the GID.
        /// </summary>
        /// <returns>Hangle of rotation in radians.</returns>
        /// <param name="gid">a GID (with the bit flags).</param>
        public static float GetRotation(uint gid)
        {
            // Flag pairs are tested in this order, so a GID with all three flags set yields -π/2.
            // Only these three pairs map to a rotation; a single flag or no flag gives 0.
            if(IsFlippedHorizontally(gid) && IsFlippedDiagonally(gid))
                return FMath.PI * -0.5f;
            else if(IsFlippedHorizontally(gid) && IsFlippedVertically(gid))
                return FMath.PI * -1.0f;
            else if(IsFlippedVertically(gid) && IsFlippedDiagonally(gid))
                return FMath.PI * -1.5f;
            
            return 0.0f;
        }
        /// <summary>
        /// Modify the TRS of an object based on the GID's rotation
        /// </summary>
        /// <param name="gid">a GID (with the bit flags).</param>
        public static void RotateSprite(uint gid, ref TRS trs)
        {
            // Flags are read from the raw GID, so callers must pass it before ClearFlags.
            bool horizontalFlip = IsFlippedHorizontally(gid);
            bool verticalFlip = IsFlippedVertically(gid);
            bool diagonalFlip = IsFlippedDiagonally(gid);

            // Rebuilding the TRS from corners swapped on one axis gives a negative size on that
            // axis, which mirrors the quad over the same area.
            if(horizontalFlip)
                trs = new TRS(new Bounds2(trs.Point10, trs.Point01));
            
            // Uses the corners of the already mirrored quad, so with both flags set the quad is
            // mirrored on both axes.
            if(verticalFlip)
                trs = new TRS(new Bounds2(trs.Point01, trs.Point10));
            
            if(diagonalFlip)
            {
                // A diagonal flip is done as a horizontal mirror followed by a quarter turn. The
                // turn is 90° when the other two flags agree and 270° when only one of them is
                // set.
                if((horizontalFlip && verticalFlip) || (!horizontalFlip && !verticalFlip))
                {
                    TRS flipped = new TRS(new Bounds2(trs.Point10, trs.Point01));
                    TRS rotated = flipped;
                    rotated.Rotate(FMath.PI*0.5f);
                    // Rotate turns the quad about its translation point, which moves its centre.
                    // Subtracting that shift puts the rotated quad back over its cell.
                    Vector2 offset = rotated.Center - flipped.Center;
                    trs = rotated;
                    trs.T -= offset;
                }
                else
                {
                    TRS flipped = new TRS(new Bounds2(trs.Point10, trs.Point01));
                    TRS rotated = flipped;
                    rotated.Rotate(FMath.PI * 1.5f);
                    Vector2 offset = rotated.Center - flipped.Center;
                    trs = rotated;
                    trs.T -= offset;
                }
            }
        }
    }

    /// <summary>
    /// A class that models a Tiled tileset.
    /// </summary>
    public class TileSet
    {
        // Data structure that allows different tile by ID in the tileset to share common data
        public class DataProperties
        {
            /// <summary>
            /// Local index within this tileset (GID minus mFirstGID), matched by GetProperties.
            /// </summary>
            public uint mTileID;
            
            // Collidable
            public Vector2 mMovement;
            public float mSpeed;
            
            // Animated
            public int mNumFrames;
            public float mAnimSpeed;
            
            // Destructible
            public bool mDestructible;
            
            // Slide
            public float mSlideSpeed;
            
            // Gravity
            public float mGravity;
            
            /// <summary>
            /// Defaults describe a plain static tile: one frame, no movement, not destructible.
            /// mGravity keeps the field default of 0.
            /// </summary>
            public DataProperties()
            {
                mTileID = 0;       
                mMovement = Vector2.Zero;
                mSpeed = 0;
                
                mAnimSpeed = 0;
                mNumFrames = 1;
                
                mDestructible = false;
                
                mSlideSpeed = 0;
            }
            
            public DataProperties(uint tileID, Vector2 movement, float speed, float animSpeed, int numFrames, bool destructible, float slideSpeed, float gravity)
            {
                mTileID = tileID;
                mMovement = movement; 
                mSpeed = speed;   
                mAnimSpeed = animSpeed; 
                mNumFrames = numFrames;     
                mDestructible = destructible;
                mSlideSpeed = slideSpeed;
                mGravity = gravity;
            }
        }
        
        public string mName;
        public string mImagePath;
        public Vector2i mImageSize;
        public Vector2i mTileSize;
        public Vector2i mTileGrid;
        public uint mFirstGID;

        public List<DataProperties> mDataPropertyList = new List<DataProperties>();
        
        public SpriteTile mSprite;
        
        public bool[] mCollisionMap;
        

        /// <summary>
        /// Create tileset from Tiled.
        /// </summary>
        /// <param name="name">The name of the tileset.</param>
        /// <param name="imagePath">The relative source path to the tileset.</param>
        /// <param name="firstGID">The first global id assigned to the tileset.</param>
        /// <param name="imageWidth">source image width.</param>
        /// <param name="imageHeight">source image height.</param>
        /// <param name="tileWidth">the tile width.</param>
        /// <param name="tileHeight">the tile height.</param>
        public TileSet(string name, string imagePath, uint firstGID, int imageWidth, int imageHeight, int tileWidth, int tileHeight)
        {
            mName = name;
            // Paths in the map file are relative to the levels folder.
            mImagePath = Constants.LEVELS_PATH + imagePath;
            // Flags are stripped so this value can be subtracted from cleared tile GIDs.
            mFirstGID = Tiled.ClearFlags(firstGID);
            
            mImageSize = new Vector2i(imageWidth, imageHeight);
            mTileSize = new Vector2i(tileWidth, tileHeight);
            // Component-wise integer division: a 256×128 image with 32×32 tiles gives an 8×4 grid.
            // Pixels that don't fill a whole tile are dropped.
            mTileGrid = mImageSize / mTileSize;
        }
        /// <summary>
        /// mSprite must have been created by CreateSprite before this runs.
        /// </summary>
        ~TileSet()
        {
            this.mSprite.Cleanup();
            this.mSprite = null;
        }
        
        // Get properties with the corresponding tileID
        public DataProperties GetProperties(int tileID)
        {
            // If several entries share an id, the first match wins. A missing id returns a new
            // default object rather than null, and edits to that object are not stored.
            foreach(var temp in mDataPropertyList)
            {
                if(temp.mTileID == tileID)
                    return temp;
            }
            
            // If none found, give an empty one
            return new DataProperties();
        }
        
        /// <summary>
        /// The collision map is built from the image itself and indexed row by row at the image
        /// width. FillHDCollision reads it later.
        /// </summary>
        public void CreateSprite(bool generateCollision)
        {

            if(generateCollision)
            {
                string[] chunks = mImagePath.Split('/');
                // Don't generate a collision map for background tilesheet
                if(chunks[chunks.Length-1].Substring(0, 3).ToUpper() != "BKG")
                    mCollisionMap = Support.BuildCollisionMap(mImagePath);
            }
            
            // Check if this tileset contains a data property saying its an animated sprites with frames > 1
            int numFrames = mDataPropertyList.Count > 0 ? mDataPropertyList[0].mNumFrames : 1;

            if(numFrames > 1)
            {
                mSprite = Support.Game_TextureLibrary.TiledSpriteFromFile(mImagePath, numFrames, 1);
            }
            else
            {
                mSprite = Support.Game_TextureLibrary.TiledSpriteFromFile(mImagePath, mTileGrid.X, mTileGrid.Y);
            }
        }
       
    }
}
