/*
 * Builds and queries a tile world from comma-separated tile GID data. CollisionLayer parses the
 * map into three kinds of grid: a shared collision grid, an HD grid sampled from each tileset's
 * collision image, and, after CreateColorMaps, one grid per player color. Create turns the same
 * GIDs into sprite batches grouped by tileset image and tint. Create needs mCollisionLayer and
 * mGridTileSize set first, and the CollisionLayer constructor itself reads mGridTileSize through
 * the static Instance. Physics code converts world points to cell indices with PointToDataIndex
 * and reads collision, floor and ceiling heights from the grid chosen for the querying entity's
 * color, while OptimizeLists culls sprites to the screen and the color methods swap shaders per
 * tint.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Linq;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Engine2D = Sce.PlayStation.HighLevel.GameEngine2D;

namespace MisaZa
{
	public class WorldLayer
	{
		/// <summary>
		/// Number of HD cells per grid cell along each axis; every HD size here is the grid size
		/// divided by it, so with 1 the HD grid and the normal grid coincide.
		/// </summary>
		public const int cHD_Definition = 1;
		/// <summary>
		/// Created at type initialization; CollisionLayer's constructor reads
		/// Instance.mGridTileSize, so that must be set on this instance before a layer is parsed.
		/// </summary>
		public static WorldLayer Instance = new WorldLayer();
		public class Tile
		{
			public RawSpriteTile mSprite;
			public Vector2i mSize;
		}

		private BlurShader _blurShader;
		private FocusShader _focusShader;
		private AntiFocusShader _antiFocusShader;

		/// <summary>
		/// Cache keyed by (tileset image path, tint color); the value pairs the SpriteLookup for
		/// that key with the same color again. Create fills it and GetTileAtPoint reads it.
		/// </summary>
		private Dictionary< Tuple<string, Color>, Tuple<SpriteLookup, Color> > mTileGIDLookup;
		public CollisionLayer mCollisionLayer;
		/// <summary>
		/// One entry per (tileset image, palette color) pair built in Create, in creation order;
		/// Clear empties it after detaching the draw lists.
		/// </summary>
		public List<DualRawSpriteList> mWorldSpriteList 	= new List<DualRawSpriteList>();
		/// <summary>
		/// World size in pixels of one map cell, so cell (x, y) starts at (x*X, y*Y). Must be set
		/// before Create and the queries, which divide by it.
		/// </summary>
		public Vector2i mGridTileSize 						= new Vector2i ( 0, 0 );
		private Dictionary< Color, DualRawSpriteList > ColorSpriteListDict;
		/// <summary>
		/// Static switch gating DrawHDCollisionLayer; while false that method draws nothing.
		/// </summary>
		private static bool drawHDC = false;
		/// <summary>
		/// m_CompleteList receives every tile of one tileset/color pair and is not added to the
		/// scene; m_DrawList is the child that renders, refilled from the complete list by
		/// OptimizeLists.
		/// </summary>
		public class DualRawSpriteList
		{
			public RawSpriteTileList m_DrawList;
			public RawSpriteTileList m_CompleteList;
		};
		/// <summary>
		/// Marker written by AddCollision into empty cells. RemoveCollision clears only cells
		/// holding it, and GetFloorHeight/GetCeilingHeight skip HD refinement for it, so it must
		/// differ from every real tile GID.
		/// </summary>
		public uint cCustomCollisionRef = 0xc0ffeeee;
		/// <summary>
		/// One shader of each kind is created here and shared by every sprite list the color
		/// methods touch.
		/// </summary>
		public WorldLayer () 
		{
			_blurShader = new BlurShader ();
			_focusShader = new FocusShader ();
			_antiFocusShader = new AntiFocusShader ();
		}

		/// <summary>
		/// Cache result: the tileset used for UV math, the complete list new sprites go into, and
		/// the tint color.
		/// </summary>
		public class SpriteLookup
		{
			public TileSet mTileSet;
			public RawSpriteTileList mSpriteList;
			public Color mTintColor;
		}

		/// <summary>
		/// Rebuilds all sprite batches from mCollisionLayer.mGID. Each nonzero cell becomes one
		/// RawSpriteTile in the complete list matching its tileset image and its color from
		/// mColors, so CreateColorMaps must already have run. Only the still-empty draw lists are
		/// attached to world, so nothing shows until OptimizeLists copies visible tiles across.
		/// </summary>
		public void Create ( Layer world ) 
		{
			// Both caches are recreated so a repeated Create starts without stale lookups;
			// detaching earlier draw lists from the scene is Clear's job.
			ColorSpriteListDict = new Dictionary< Color, DualRawSpriteList > ();

			mTileGIDLookup = new Dictionary< Tuple<string, Color>, Tuple<SpriteLookup, Color> > ();

			mWorldSpriteList.Clear ();

			for ( int tileY = 0; tileY < mCollisionLayer.mLayerHeight; tileY++ )
			{
				for ( int tileX = 0; tileX < mCollisionLayer.mLayerWidth; tileX++ )
				{
					// Flip flags are stripped for tileset lookup and UV math; the flagged value
					// goes to RotateSprite further down.
					uint tgid = Tiled.ClearFlags( mCollisionLayer.mGID[tileX, tileY] );
					// Every cell, empty or not, is looked up in Colors.ColorDict by its mColors
					// index, which is 0 where no color tile was placed.
					Color tileColor = Colors.ColorDict [ mCollisionLayer.mColors [ tileX, tileY ] ];

					if ( tgid != 0 )
					{
						TileSet tileSet = mCollisionLayer.LookupTileSet( tgid );
						SpriteLookup lookup = null;
						// On a cache miss, lists are created for the whole palette at once: one
						// DualRawSpriteList per index 0 to Count-1 of Colors.ColorDict, tinted
						// with that color's definition and registered under (image path, that
						// color). A map using two tileset images thus produces 2 × Count lists,
						// and later cells with the same image find their entry here.
						if ( mTileGIDLookup.ContainsKey( new Tuple<string, Color>(tileSet.mImagePath, tileColor) ) ) 
							lookup = mTileGIDLookup[ new Tuple<string, Color>( tileSet.mImagePath, tileColor ) ].Item1;
						else 
						{	
							for ( uint colorIterator = 0; colorIterator < Colors.ColorDict.Count(); colorIterator++) {
								DualRawSpriteList worldSpriteList = new DualRawSpriteList ();

								worldSpriteList.m_DrawList = new RawSpriteTileList ( tileSet.mSprite.TextureInfo );
								worldSpriteList.m_CompleteList = new RawSpriteTileList( tileSet.mSprite.TextureInfo );
								worldSpriteList.m_DrawList.Color = Colors.ColorDefinitionDict[Colors.ColorDict [colorIterator]];
								worldSpriteList.m_CompleteList.Color = Colors.ColorDefinitionDict[Colors.ColorDict [colorIterator]];
								mWorldSpriteList.Add( worldSpriteList );
							
								lookup = new SpriteLookup();
								lookup.mTileSet		= tileSet;
							
								lookup.mSpriteList = worldSpriteList.m_CompleteList;
								lookup.mTintColor = Colors.ColorDict[ colorIterator ];
							
								mTileGIDLookup.Add( new Tuple<string, Color>(tileSet.mImagePath, Colors.ColorDict[ colorIterator ]), new Tuple<SpriteLookup, Color>(lookup, Colors.ColorDict[ colorIterator ]) );
							}
							// After the palette loop the entry for this cell's own color is
							// fetched; the loop's last assignment to lookup is replaced.
							lookup = mTileGIDLookup[ new Tuple<string, Color>( tileSet.mImagePath, tileColor ) ].Item1;
						}
						TileSet lookupTileSet = lookup.mTileSet;
						// Local tile index inside the tileset, split into row and column of its
						// grid. Example: mTileGrid.X = 8 and tileId 19 give row 2, column 3.
						int tileId = (int)(tgid - lookupTileSet.mFirstGID);
						int tileRows = tileId / lookupTileSet.mTileGrid.X;
						int tileCols = tileId - (tileRows * lookupTileSet.mTileGrid.X);
						// Texture tile rows are counted from the bottom, so the row is inverted:
						// with NumTiles.Y = 4, row 2 becomes UV row 1.
						Vector2i UV = new Vector2i( tileCols, lookupTileSet.mSprite.TextureInfo.NumTiles.Y - 1 - tileRows );
						// The quad has the tileset's tile size but sits at the grid cell's corner,
						// so a tile larger than mGridTileSize extends over neighbouring cells.
						TRS quad = new TRS( new Bounds2( new Vector2(0.0f, 0.0f), new Vector2( lookupTileSet.mTileSize.X, lookupTileSet.mTileSize.Y ) ) );

						quad.T = new Vector2( tileX * mGridTileSize.X, tileY * mGridTileSize.Y );
						quad.S = new Vector2( lookupTileSet.mTileSize.X, lookupTileSet.mTileSize.Y );
					
						
						// Takes the unmasked GID so the flip and rotation flags shape the quad.
						Tiled.RotateSprite ( mCollisionLayer.mGID[tileX, tileY], ref quad );

						// Added to m_CompleteList through lookup.mSpriteList, not to the draw
						// list.
						lookup.mSpriteList.Sprites.Add( new RawSpriteTile( quad, UV, false, false ) );
					}
				}
			}

			// Only the draw lists enter the scene graph; they render whatever OptimizeLists last
			// put in them.
			foreach ( DualRawSpriteList wsl in mWorldSpriteList ) {
				world.AddChild( wsl.m_DrawList );
			}
		}

		/// <summary>
		/// Refills every draw list with the tiles from its complete list whose bounds
		/// Game.IsBoundOnScreen accepts, so draw cost follows what is visible; tiles scrolled into
		/// view appear only after the next call.
		/// </summary>
		public void OptimizeLists() {
			foreach ( DualRawSpriteList wsl in mWorldSpriteList ) {
				wsl.m_DrawList.Sprites.Clear();
				foreach ( RawSpriteTile rst in wsl.m_CompleteList.Sprites ) {
					Game game = Game.Instance;
					TRS quad = rst.Quad;
					if ( game.IsBoundOnScreen( quad.Bounds2() ) ) {
						wsl.m_DrawList.Sprites.Add( rst );
					}
				}
			}
		}

		/// <summary>
		/// Lists are matched by comparing their tint with Colors.ColorDefinitionDict[color], so
		/// every list whose tint equals that definition, for any tileset image, gets the blur
		/// shader on both its halves.
		/// </summary>
		public void BlurColor(Color color) {
			foreach ( DualRawSpriteList wsl in mWorldSpriteList ) 
			{
				if(wsl.m_CompleteList.Color == Colors.ColorDefinitionDict[color])
				{
					wsl.m_CompleteList.Shader = _blurShader;
					wsl.m_DrawList.Shader = _blurShader;
				}
			}
		}
		/// <summary>
		/// Same matching as BlurColor with the focus shader; whichever of the three shader methods
		/// runs last for a color decides its shader.
		/// </summary>
		public void FocusColor(Color color) {
			foreach ( DualRawSpriteList wsl in mWorldSpriteList ) 
			{
				if(wsl.m_CompleteList.Color == Colors.ColorDefinitionDict[color])
				{
					wsl.m_CompleteList.Shader = _focusShader;
					wsl.m_DrawList.Shader = _focusShader;
				}
			}
		}

		/// <summary>
		/// Same matching with the anti-focus shader, the only one UpdateShaders advances.
		/// </summary>
		public void AntiFocusColor(Color color) {
			foreach ( DualRawSpriteList wsl in mWorldSpriteList ) 
			{
				if(wsl.m_CompleteList.Color == Colors.ColorDefinitionDict[color])
				{
					wsl.m_CompleteList.Shader = _antiFocusShader;
					wsl.m_DrawList.Shader = _antiFocusShader;
				}
			}
		}

		/// <summary>
		/// Removes the draw lists from Game.Instance.World, so they detach only if that is the
		/// layer Create was given. The caches stay until the next Create rebuilds them, and every
		/// query that reads mCollisionLayer needs a new layer assigned first.
		/// </summary>
		public void Clear() {
			mCollisionLayer = null;
			foreach ( DualRawSpriteList wsl in mWorldSpriteList ) {
				Game.Instance.World.RemoveChild( wsl.m_DrawList, true  );
			}
			mWorldSpriteList.Clear ();
			mGridTileSize = new Vector2i ( 0, 0 );
		}

		/// <summary>
		/// Converts a world point to a cell index. point.X / (width * cell width) * width equals
		/// point.X / cell width, so with 32-pixel cells and point.X = 80 the result is 2.5,
		/// truncated to 2. x is clamped to [0, width-1] and y to [0, height-1], so points outside
		/// the map land on the nearest edge cell.
		/// </summary>
		public Vector2i PointToDataIndex(Vector2 point, TileLayer tileLayer) {
			
			int tx = (int)( point.X / ( tileLayer.mLayerWidth * mGridTileSize.X )  * tileLayer.mLayerWidth );
			int ty = (int)( point.Y / ( tileLayer.mLayerHeight * mGridTileSize.Y ) * tileLayer.mLayerHeight );
			
			if ( tx < 0 )
				tx = 0;
			if ( tx >= tileLayer.mLayerWidth )
				tx = tileLayer.mLayerWidth - 1;
			if ( ty >= tileLayer.mLayerHeight )
				ty = tileLayer.mLayerHeight - 1;
				
			if ( ty >= 0 )
				return new Vector2i( tx, ty );
			else
				return new Vector2i(tx, 0);
		}

		/// <summary>
		/// Cell size of the HD grid; with cHD_Definition = 1 it equals mGridTileSize.
		/// </summary>
		public Vector2i GetHDGridSize()
		{
			return new Vector2i ( mGridTileSize.X / cHD_Definition, mGridTileSize.Y / cHD_Definition );
		}

		/// <summary>
		/// Only the anti-focus shader has per-frame state advanced here.
		/// </summary>
		public void UpdateShaders() {
			_antiFocusShader.Update ();
		}

		/// <summary>
		/// Outlines each solid cell of the shared map in a fixed color. A cell is drawn when its
		/// Min or Max corner is on screen; a cell visible only through its middle or its other two
		/// corners is skipped.
		/// </summary>
		public void DrawCollisionLayer() {
			int layerHeight = mCollisionLayer.mLayerHeight;
			int layerWidth = mCollisionLayer.mLayerWidth;
			for ( int layerYIt = 0; layerYIt < layerHeight; layerYIt++ ) 
			{
				for ( int layerXIt = 0; layerXIt < layerWidth; layerXIt++ ) 
				{
					// With a null source GetCollisionMap returns the shared mCollision grid.
					if ( mCollisionLayer.GetCollisionMap( null )[ layerXIt, layerYIt ] != 0 ) 
					{

						Bounds2 quad;

						quad.Min = new Vector2 ( layerXIt * mGridTileSize.X, layerYIt * mGridTileSize.Y );
						quad.Max = new Vector2 ( ( layerXIt + 1 ) * mGridTileSize.X, ( layerYIt + 1 ) * mGridTileSize.Y );

										

						if ( Game.Instance.IsPointOnScreen( quad.Min ) || Game.Instance.IsPointOnScreen ( quad.Max )) 
						{
							Director.Instance.DrawHelpers.SetColor( new Vector4 (0.5f, 0.25f, 0.25f, 1.0f) );
							Director.Instance.DrawHelpers.DrawBounds2 ( quad );
						}
					}
				}
			}
		}


		/// <summary>
		/// Fills each true cell of the shared HD grid when drawHDC is set, using the HD cell size
		/// and the same two-corner visibility test as DrawCollisionLayer; the loops use the layer's
		/// width and height, the size the HD arrays were allocated with.
		/// </summary>
		public void DrawHDCollisionLayer() {
			if ( drawHDC ) {
				Vector2i HDGridSize = GetHDGridSize();
				int layerHeight = mCollisionLayer.mLayerHeight;
				int layerWidth = mCollisionLayer.mLayerWidth;
				for ( int layerYIt = 0; layerYIt < layerHeight; layerYIt++ ) {
					for ( int layerXIt = 0; layerXIt < layerWidth; layerXIt++ ) {
									if ( mCollisionLayer.GetCollisionHD( null )[ layerXIt, layerYIt ] ) {
									Bounds2 quad;
									quad.Min = new Vector2 ( layerXIt * HDGridSize.X, layerYIt * HDGridSize.Y );
									quad.Max = new Vector2 ( ( layerXIt + 1 ) * HDGridSize.X, ( layerYIt + 1 ) * HDGridSize.Y );

									if ( Game.Instance.IsPointOnScreen( quad.Min ) || Game.Instance.IsPointOnScreen ( quad.Max )) {
										Director.Instance.DrawHelpers.SetColor( new Vector4 (0.5f, 0.25f, 0.25f, 1.0f) );
										Director.Instance.DrawHelpers.DrawBounds2Fill ( quad );
								}
							}
						}
					}
				}
		}

		/// <summary>
		/// Same arithmetic and clamping as PointToDataIndex, so a point's HD index equals its
		/// normal cell index.
		/// </summary>
		public Vector2i PointToDataIndexHD(Vector2 point, TileLayer tileLayer) {
			int layerWidth = tileLayer.mLayerWidth;
			int layerHeight = tileLayer.mLayerHeight;

			int tx = (int)( point.X / ( tileLayer.mLayerWidth * mGridTileSize.X )  * layerWidth );
			int ty = (int)( point.Y / ( tileLayer.mLayerHeight * mGridTileSize.Y ) * layerHeight );

			if ( tx < 0 )
				tx = 0;
			if ( tx >= layerWidth )
				tx = layerWidth - 1;
			if ( ty >= layerHeight )
				ty = layerHeight - 1;

			if ( ty >= 0 )
				return new Vector2i( tx, ty );
			else
				return new Vector2i( tx, 0 );
		}

		/// <summary>
		/// Tests the quad's corners in the order 00, 11, 10, 01 and returns the first nonzero
		/// collision value, or 0 if all four cells are empty; cells lying between the corners are
		/// not examined.
		/// </summary>
		public uint GetCollision(TRS quad, PhysicsGameEntity source) {
			uint collisionID = 0;
			if ( ( collisionID = GetCollision(quad.Point00, source) ) != 0 )
				return collisionID;
			if ( ( collisionID = GetCollision(quad.Point11, source) ) != 0 )
				return collisionID;
			if ( ( collisionID = GetCollision(quad.Point10, source) ) != 0 )
				return collisionID; 
			if ( ( collisionID = GetCollision(quad.Point01, source) ) != 0 )
				return collisionID;

			return collisionID;
		}


		/// <summary>
		/// Same four-corner test as the TRS overload, applied to an axis-aligned box.
		/// </summary>
		public uint GetCollision(Bounds2 clippingBounds, PhysicsGameEntity source) {
			uint collisionID = 0;
			if ( ( collisionID = GetCollision(clippingBounds.Point00, source) ) != 0 )
				return collisionID;
			if ( ( collisionID = GetCollision(clippingBounds.Point11, source) ) != 0 )
				return collisionID;
			if ( ( collisionID = GetCollision(clippingBounds.Point10, source) ) != 0 )
				return collisionID; 
			if ( ( collisionID = GetCollision(clippingBounds.Point01, source) ) != 0 )
				return collisionID;

			return collisionID;
		}

		/// <summary>
		/// Returns tileset properties for the tile under point in the source's collision map, or
		/// null when that cell is empty or no cache entry exists for its tileset image and color.
		/// The local tile id is the collision value minus the tileset's first GID.
		/// </summary>
		public TileSet.DataProperties GetTileAtPoint( Vector2 point, PhysicsGameEntity source ) 
		{
			uint gid = GetCollision ( point, source );
			if ( gid != 0 ) 
			{
				TileSet tileSet = mCollisionLayer.LookupTileSet( gid );
				Vector2i index = PointToDataIndex( point, mCollisionLayer );
				Color tileColor = Colors.ColorDict [ mCollisionLayer.mColors [ index.X, index.Y ] ];
				SpriteLookup lookup = null;
				if ( mTileGIDLookup.ContainsKey( new Tuple<string, Color>(tileSet.mImagePath, tileColor) ) ) {
					lookup = mTileGIDLookup[ new Tuple<string, Color>( tileSet.mImagePath, tileColor ) ].Item1;
					return lookup.mTileSet.GetProperties((int)(gid - lookup.mTileSet.mFirstGID) );
				}
			}
			return null;
		}

		/// <summary>
		/// Reads the grid GetCollisionMap selects for source at the point's cell: a flag-free GID,
		/// cCustomCollisionRef, or 0 for an empty cell.
		/// </summary>
		public uint GetCollision(Vector2 point, PhysicsGameEntity source) {
			Vector2i index = PointToDataIndex ( point, mCollisionLayer );
			if ( mCollisionLayer.GetCollisionMap( source )[ index.X, index.Y ] != 0 ) {
				return mCollisionLayer.GetCollisionMap( source )[index.X, index.Y];
			} else {
				return 0;
			}
		}

		/// <summary>
		/// x spans from 0 to layer width times cell width, e.g. 100 cells of 32 pixels give 0 to
		/// 3200.
		/// </summary>
		public void GetWorldXBounds( ref float boundXMin, ref float boundXMax ) 
		{
			boundXMin = 0.0f;
			boundXMax = (float) mCollisionLayer.mLayerWidth * (float)mGridTileSize.X;
		}

		/// <summary>
		/// Floor height from HD data only. jumpSize is 22 divided by the HD cell width, e.g. 2 for
		/// 8-pixel cells. Rows grow upward, because the constructor stores the first data row at
		/// the highest y.
		/// </summary>
		public float GetFloorHeightPureHD(Vector2 point, PhysicsGameEntity source) {
			Vector2i index = PointToDataIndexHD ( point, mCollisionLayer );
			int jumpSize = 22 / ( mGridTileSize.X / cHD_Definition ); //Jumps along the y in 22 pixel intervals
			
			int yItStart = index.Y;

			// Find our footing and it's floor level.
			while ( yItStart > 0 ) {
				// Steps down from the point's row by jumpSize until a solid HD cell is hit or row
				// 0 is passed; overshooting below 0 is clamped afterwards.
				if ( mCollisionLayer.GetCollisionHD( source )[index.X, yItStart] == true )
					break;
				yItStart -= jumpSize;
			}
			// If we reached 0, set the starting iterator to 0.
			if ( yItStart < 0 ) yItStart = 0;
			// Now iterate upwards until we hit ground that is within the press height delta.
			for ( int yIt = yItStart; yIt < mCollisionLayer.mLayerHeight; yIt ++ ) {
				// Climbs one row at a time to the first empty cell and returns its bottom edge.
				// Example: point in row 5, rows 0–3 solid, jumpSize 2: row 5 empty, row 3 solid,
				// stop; climb 3 solid, 4 empty, return 4 × cell height.
				if ( mCollisionLayer.GetCollisionHD( source )[index.X, yIt] == false ) {
					// We've found the floor.
					// We can bail out instantly here, since we don't need to check lower and increase floor heights.
					return yIt * ( mGridTileSize.Y / cHD_Definition );
				}
			}
			
			// Reached only when the column is solid up to the top row; the full map height is
			// returned.
			return mCollisionLayer.mLayerHeight * mGridTileSize.Y;
		}



		/// <summary>
		/// Floor height on the normal grid, refined with HD data. The coarse pass matches
		/// GetFloorHeightPureHD: step down by 22 / cell width rows to solid ground, then climb to
		/// the first empty row yIdx.
		/// </summary>
		public float GetFloorHeight(Vector2 point, PhysicsGameEntity source) {
			Vector2i index = PointToDataIndex ( point, mCollisionLayer );
			int jumpSize = 22 / mGridTileSize.X; //Jumps along the y in 22 pixel intervals

			int yItStart = index.Y;

			// Find our footing and it's floor level.
			while ( yItStart > 0 ) {
				if ( mCollisionLayer.GetCollisionMap( source ) [ index.X, yItStart ] != 0 )
					break;
				yItStart -= jumpSize;
			}
			// If we reached 0, set the starting iterator to 0.
			if ( yItStart < 0 ) yItStart = 0;
			int yIdx = 0;
			// yIdxPrev trails yIdx by one row, so when the empty row is found it names the solid
			// row beneath; if the first row checked is already empty it equals yIdx.
			int yIdxPrev = yItStart;
			// Now iterate upwards until we hit ground that is within the press height delta.
			for ( yIdx = yItStart; yIdx < mCollisionLayer.mLayerHeight; yIdx ++ ) {
				if ( mCollisionLayer.GetCollisionMap( source )[index.X, yIdx] == 0 ) {
					// We've found the floor.
					// We can bail out instantly here, since we don't need to check lower and increase floor heights.
					if ( mCollisionLayer.GetCollisionMap( source )[ index.X, yIdxPrev ] != cCustomCollisionRef ) { // Dont bother with HD on manual colliders
						index = PointToDataIndexHD ( point, mCollisionLayer );
						int xHD = index.X;
						int yIdxHD = yIdxPrev;
						for ( int yItHD = yIdxHD; yItHD < mCollisionLayer.mLayerHeight; yItHD ++ ) {
							if ( mCollisionLayer.GetCollisionHD( source )[xHD, yItHD] == false ) {
								return yItHD * ( mGridTileSize.Y / cHD_Definition );
							}
						}
					}

					return yIdx * mGridTileSize.Y;
				}
				yIdxPrev = yIdx;
			}
			
			return mCollisionLayer.mLayerHeight * mGridTileSize.Y;
		}

		/// <summary>
		/// Marks cells from Min's index up to but not including Max's index with
		/// cCustomCollisionRef in the map selected for source, leaving cells that hold a GID
		/// untouched. Example with 32-pixel cells: Min.X 64 and Max.X 128 give columns 2 and 3. A
		/// box inside one cell marks nothing, because both indices are equal.
		/// </summary>
		public void AddCollision(Bounds2 collisionVolume, PhysicsGameEntity source) {

			Vector2i minIndex = PointToDataIndex ( collisionVolume.Min, mCollisionLayer );
			Vector2i maxIndex = PointToDataIndex ( collisionVolume.Max, mCollisionLayer );
			for ( int yIt = minIndex.Y; yIt < maxIndex.Y; yIt ++ ) {
				for ( int xIt = minIndex.X; xIt < maxIndex.X; xIt ++ ) {
					if ( mCollisionLayer.GetCollisionMap( source )[ xIt, yIt ] == 0 ) {
						mCollisionLayer.GetCollisionMap( source )[ xIt, yIt ] = cCustomCollisionRef;
					}
				}
			}
		}

		/// <summary>
		/// Clears marker cells over the same half-open index range, always in the shared map
		/// returned for a null source; real tile GIDs in the range are kept.
		/// </summary>
		public void RemoveCollision(Bounds2 collisionVolume) {
			Vector2i minIndex = PointToDataIndex ( collisionVolume.Min, mCollisionLayer );
			Vector2i maxIndex = PointToDataIndex ( collisionVolume.Max, mCollisionLayer );
			for ( int yIt = minIndex.Y; yIt < maxIndex.Y; yIt ++ ) {
				for ( int xIt = minIndex.X; xIt < maxIndex.X; xIt ++ ) {
					if ( mCollisionLayer.GetCollisionMap( null )[ xIt, yIt ] == cCustomCollisionRef ) {
						mCollisionLayer.GetCollisionMap( null )[ xIt, yIt ] = 0;
					}
				}
			}
		}

		/// <summary>
		/// Ceiling height from HD data: step down by jumpSize while cells are solid until an empty
		/// one is found, then climb to the first solid HD cell and return its bottom edge, or the
		/// full map height when none lies above.
		/// </summary>
		public float GetCeilingHeightPureHD(Vector2 point, PhysicsGameEntity source) {
			Vector2i index = PointToDataIndexHD ( point, mCollisionLayer );
			int jumpSize = 22 / ( mGridTileSize.X / cHD_Definition ); //Jumps along the y in 22 pixel intervals

			int yItStart = index.Y;

			// Find our roof and it's ceiling level.
			while ( yItStart > 0 ) {
				if ( mCollisionLayer.GetCollisionHD( source )[index.X, yItStart] == false )
					break;
				yItStart -= jumpSize;
			}
			// If we reached 0, set the starting iterator to 0.
			if ( yItStart < 0 ) yItStart = 0;
			// Now iterate upwards until we hit ground that is within the press height delta.
			for ( int yIt = yItStart; yIt < mCollisionLayer.mLayerHeight; yIt ++ ) {
				if ( mCollisionLayer.GetCollisionHD( source )[index.X, yIt] == true ) {
					// We've found the ceiling.
					// We can bail out instantly here, since we don't need to check lower and increase floor heights.
					return yIt * ( mGridTileSize.Y / cHD_Definition );
				}
			}
			
			return mCollisionLayer.mLayerHeight * mGridTileSize.Y;
		}

		/// <summary>
		/// Kills the player when the shared map is solid under point and the player's color is the
		/// opposite of that cell's tile color. Color.None never triggers it, and empty cells return
		/// before any color lookup.
		/// </summary>
		public void CheckPlayerPointOnOppositeColor(Vector2 point) {
			Vector2i index = PointToDataIndex ( point, mCollisionLayer );
			uint collisionID = mCollisionLayer.GetCollisionMap( null ) [ index.X, index.Y ];
			if ( collisionID == 0 )
				return;
			Color tileColor = Colors.ColorDict [ mCollisionLayer.mColors [ index.X, index.Y ] ];
			Color playerColor = Game.Instance.Player.PlayerColor;
			if ( playerColor == Colors.OpposedColor( tileColor ) && playerColor != Color.None ) {
				Game.Instance.Player.DeathColor = playerColor;
				Game.Instance.Player.Die( point, EntityPlayer.PLAYER_HEALTH );
			}
		}

		/// <summary>
		/// Ceiling counterpart of GetFloorHeight: the coarse pass steps down past solid rows to an
		/// empty one, then climbs to the first solid row yIt. For tile collisions the HD grid is
		/// scanned upward from yIt for its first true cell; marker cells and HD scans that find
		/// nothing fall back to yIt × cell height.
		/// </summary>
		public float GetCeilingHeight(Vector2 point, PhysicsGameEntity source) {
			Vector2i index = PointToDataIndex ( point, mCollisionLayer );
			int jumpSize = 22 / mGridTileSize.X; //Jumps along the y in 22 pixel intervals
			
			int yItStart = index.Y;
			uint collisionID;
			
			// Find our roof and it's ceiling level.
			while ( yItStart > 0 ) {
				if ( ( collisionID = mCollisionLayer.GetCollisionMap( source )[index.X, yItStart] ) == 0 )
					break;
				yItStart -= jumpSize;
			}
			// If we reached 0, set the starting iterator to 0.
			if ( yItStart < 0 ) yItStart = 0;
			// Now iterate upwards until we hit ground that is within the press height delta.
			for ( int yIt = yItStart; yIt < mCollisionLayer.mLayerHeight; yIt ++ ) {
				if ( ( collisionID = mCollisionLayer.GetCollisionMap( source )[index.X, yIt] ) != 0 ) {
					// We've found the ceiling.
					// We can bail out instantly here, since we don't need to check lower and increase floor heights.
					if ( collisionID != cCustomCollisionRef ) {
						index = PointToDataIndexHD ( point, mCollisionLayer );
						int xHD = index.X;
						int yIdxHD = yIt;
						for ( int yItHD = yIdxHD; yItHD < mCollisionLayer.mLayerHeight; yItHD ++ ) {
							if ( mCollisionLayer.GetCollisionHD( source )[xHD, yItHD] == true ) {
								return yItHD * ( mGridTileSize.Y / cHD_Definition );
							}
						}
					}

					return yIt * mGridTileSize.Y;
				}
			}
			
			return mCollisionLayer.mLayerHeight * mGridTileSize.Y;
		}

		/// <summary>
		/// Holds the parsed map: mGID with flip flags, the shared collision and HD grids, and after
		/// CreateColorMaps one collision and HD grid per player color plus the colored cells
		/// without collision.
		/// </summary>
		public class CollisionLayer : TileLayer
		{
			/// <summary>
			/// Raw GIDs with flip flags kept, read by Create for UVs and rotation.
			/// </summary>
			public uint[,] mGID;
			/// <summary>
			/// Flag-free GID per cell, 0 for empty; every cell under an oversized tile carries that
			/// tile's GID.
			/// </summary>
			private uint[,] mCollision;
			/// <summary>
			/// Per-cell solidity sampled from the tileset's collision image by FillHDCollision;
			/// cells under oversized tiles stay false.
			/// </summary>
			private bool[,] mCollisionHD;
			
			/// <summary>
			/// Per-color copies of mCollision built by CreateColorMaps; W holds only solid cells
			/// without one of the six colors.
			/// </summary>
			public uint[,] mCollisionR;
			public uint[,] mCollisionY;
			public uint[,] mCollisionO;
			public uint[,] mCollisionG;
			public uint[,] mCollisionP;
			public uint[,] mCollisionB;
			public uint[,] mCollisionW;

			/// <summary>
			/// HD counterparts of the color grids; CreateColorMaps sets a whole cell true wherever
			/// its color grid is solid, without pixel sampling.
			/// </summary>
			public bool[,] mCollisionHDR;
			public bool[,] mCollisionHDY;
			public bool[,] mCollisionHDO;
			public bool[,] mCollisionHDG;
			public bool[,] mCollisionHDP;
			public bool[,] mCollisionHDB;
			public bool[,] mCollisionHDW;
			
			/// <summary>
			/// Color index per cell (tile GID minus the color tileset's first GID plus 1), 0 where
			/// no color tile sits.
			/// </summary>
			public uint[,] mColors;
			/// <summary>
			/// Color index of cells that have a color but no collision.
			/// </summary>
			public uint[,] mEntityColors;
			
			/// <summary>
			/// Non-player sources and null get the shared grid; a player gets the grid of its
			/// current color, and Color.None or any color outside the six listed falls to W.
			/// </summary>
			public uint[,] GetCollisionMap(PhysicsGameEntity source = null) {
				if ( source is EntityPlayer ) {
					EntityPlayer player = source as EntityPlayer;
					switch ( player.PlayerColor ) {
					case Color.Red:
						return mCollisionR;
					case Color.Orange:
						return mCollisionO;
					case Color.Yellow:
						return mCollisionY;
					case Color.Green:
						return mCollisionG;
					case Color.Blue:
						return mCollisionB;
					case Color.Purple:
						return mCollisionP;
					default:
						return mCollisionW;
					}
				}
				return mCollision;
			}

			/// <summary>
			/// Same selection rule as GetCollisionMap, applied to the HD grids.
			/// </summary>
			public bool[,] GetCollisionHD(PhysicsGameEntity source) {
				if ( source is EntityPlayer ) {
					EntityPlayer player = source as EntityPlayer;
					switch ( player.PlayerColor ) {
					case Color.Red:
						return mCollisionHDR;
					case Color.Orange:
						return mCollisionHDO;
					case Color.Yellow:
						return mCollisionHDY;
					case Color.Green:
						return mCollisionHDG;
					case Color.Blue:
						return mCollisionHDB;
					case Color.Purple:
						return mCollisionHDP;
					default:
						return mCollisionHDW;
					}
				}
				return mCollisionHD;
			}
			
			/// <summary>
			/// Parses width × height comma-separated GIDs; a non-numeric entry makes UInt32.Parse
			/// throw, and fewer entries than cells run past the array. The first data row lands at
			/// y = layerHeight − 1, so y grows upward.
			/// </summary>
			public CollisionLayer(int layerWidth, int layerHeight, string gidString) : base ( layerWidth, layerHeight ) {
				string [] gidFormattedString = gidString.Split(new char[] { ',' });
				uint [] gid = gidFormattedString.Select (x => UInt32.Parse( x ) ).ToArray();
				mCollision = new uint[layerWidth, layerHeight];
				mCollisionHD = new bool[layerWidth, layerHeight];
				mGID = new uint[layerWidth, layerHeight];
				int gidIt = 0;

				for ( int yIt = layerHeight - 1; yIt >= 0; yIt -- ) {
					for ( int xIt = 0; xIt < layerWidth; xIt ++ ) {
						uint rawGID = Tiled.ClearFlags( gid[gidIt] );
						if ( rawGID != 0 ) {

							mGID [ xIt, yIt ] = gid[ gidIt ];

							//Compensate for larger tiles:
							TileSet tileSet = LookupTileSet( rawGID );
							// Relies on WorldLayer.Instance.mGridTileSize being set before this
							// layer is built.
							Vector2i gridTileSize = WorldLayer.Instance.mGridTileSize;

							// A tile larger than a cell on both axes fills the block of cells it
							// covers, clipped to the layer: a 64×64 tile on a 32-pixel grid at (x,
							// y) marks x..x+1 and y..y+1. Those cells get no HD data; tiles larger
							// on one axis only take the single-cell path.
							if ( tileSet.mTileSize.X > gridTileSize.X && tileSet.mTileSize.Y > gridTileSize.Y ) {
									int xAt = xIt + tileSet.mTileSize.X / gridTileSize.X;
									int yMax = yIt + tileSet.mTileSize.Y / gridTileSize.Y;
								for ( int yAt = yIt; yAt < layerHeight && yAt < yMax; yAt ++ ) {
									for ( int xAtInner = xIt; xAtInner < layerWidth && xAtInner < xAt; xAtInner ++ ) {
										mCollision[xAtInner, yAt] = rawGID;
									}
								}

							} else {
								mCollision[ xIt, yIt ] = rawGID;
								// The flagged GID is passed so flips can shape the HD data.
								FillHDCollision( gid[ gidIt ], xIt, yIt );
							}
						}
						gidIt ++;
					}
				}
			}

			/// <summary>
			/// Fills the HD cells of grid cell (x, y) by sampling the tileset's collision image.
			/// With cHD_Definition = 1 the range is that single cell, sampled at the tile's corner
			/// pixel (column × tile width, row × tile height). The flags pick the walk direction:
			/// unflipped tiles walk HD rows downward because texture rows run against world y, a
			/// vertical flip walks them upward, and a horizontal flip walks columns from the right.
			/// </summary>
			public void FillHDCollision ( uint gidRaw, int x, int y ) {
				uint gid = Tiled.ClearFlags( gidRaw );

				TileSet tileSet = LookupTileSet( gid );
				int width = tileSet.mTileSize.X / cHD_Definition;
				int height = tileSet.mTileSize.Y / cHD_Definition;

				// Tile located in the tileset grid exactly as in Create, e.g. tileId 19 in an
				// 8-wide grid is row 2, column 3.
				int tileId = (int)(gid - tileSet.mFirstGID );
				int tileRows = tileId / tileSet.mTileGrid.X;
				int tileCols = tileId - (tileRows * tileSet.mTileGrid.X);

				int xStart = x;
				int yStart = y;

				int xEnd = xStart + cHD_Definition;
				int yEnd = yStart + cHD_Definition;

				int xTexStart = tileCols * tileSet.mTileSize.X;
				int yTexStart = tileRows * tileSet.mTileSize.Y;

				bool flipHorizontally = Tiled.IsFlippedHorizontally (gidRaw);
				bool flipVertically = Tiled.IsFlippedVertically (gidRaw);
				bool flipDiagonally = Tiled.IsFlippedDiagonally (gidRaw);

				bool [,] rotatedMap = null;
				// For a diagonal flip the tile's pixels are copied out of the flat image with x
				// mirrored, then rotated by RotateMatrix, and later sampling reads this local map
				// from (0, 0). RotateMatrix treats the tile as a square of side mTileSize.X.
				if ( flipDiagonally ) {

					xTexStart = 0;
					yTexStart = 0;

					rotatedMap = new bool[tileSet.mTileSize.X, tileSet.mTileSize.Y];

					int subXTexStart = tileCols * tileSet.mTileSize.X;
					int subYTexStart = tileRows * tileSet.mTileSize.Y;
					for ( int yTexLineIt = 0; yTexLineIt < tileSet.mTileSize.Y; yTexLineIt ++ ) {
						for ( int xTexLineIt = tileSet.mTileSize.X - 1, xTexIt = subXTexStart; xTexLineIt >= 0; xTexLineIt --, xTexIt ++ ) {
							// Flat collision image index: pixel row × image width + pixel column.
							rotatedMap[xTexLineIt, yTexLineIt] = tileSet.mCollisionMap[ subYTexStart * tileSet.mImageSize.X + xTexIt ];
						}
						subYTexStart ++;
					}
					rotatedMap = RotateMatrix( rotatedMap, tileSet.mTileSize.X );
				}
				
				
				// Seven flag combinations are handled explicitly; the final else is reached only
				// when no flag is set.
				if ( flipHorizontally && !flipVertically && !flipDiagonally ) {
					for ( int yIt = yEnd - 1, yTexIt = yTexStart; yIt >= yStart; yIt --, yTexIt += height ) {
						for ( int xIt = xEnd - 1, xTexIt = xTexStart; xIt >= xStart; xIt --, xTexIt += width ) {
							mCollisionHD[xIt, yIt] = tileSet.mCollisionMap[ yTexIt * tileSet.mImageSize.X + xTexIt ];
						}
					}
				} else if ( !flipHorizontally && flipVertically && !flipDiagonally ) { 
					//Draw flipped vert
					for ( int yIt = yStart, yTexIt = yTexStart; yIt < yEnd; yIt ++, yTexIt += height ) {
						for ( int xIt = xStart, xTexIt = xTexStart; xIt < xEnd; xIt ++, xTexIt += width ) {
							mCollisionHD[xIt, yIt] = tileSet.mCollisionMap[ yTexIt * tileSet.mImageSize.X + xTexIt ];
						}
					}
				} else if ( flipHorizontally && flipVertically && !flipDiagonally ) {
					for ( int yIt = yStart, yTexIt = yTexStart; yIt < yEnd; yIt ++, yTexIt += height ) {
						for ( int xIt = xEnd - 1, xTexIt = xTexStart; xIt >= xStart; xIt --, xTexIt += width ) {
							mCollisionHD[xIt, yIt] = tileSet.mCollisionMap[ yTexIt * tileSet.mImageSize.X + xTexIt ];

						}
					}
				} else if ( flipHorizontally && !flipVertically && flipDiagonally ) {
					for ( int yIt = yEnd - 1, yTexIt = yTexStart; yIt >= yStart; yIt --, yTexIt += height ) {
						for ( int xIt = xEnd - 1, xTexIt = xTexStart; xIt >= xStart; xIt --, xTexIt += width ) {
							mCollisionHD[xIt, yIt] = rotatedMap[ xTexIt, yTexIt ];
						}
					}
				} else if ( !flipHorizontally && flipVertically && flipDiagonally ) {
					for ( int yIt = yStart, yTexIt = yTexStart; yIt < yEnd; yIt ++, yTexIt += height ) {
						for ( int xIt = xStart, xTexIt = xTexStart; xIt < xEnd; xIt ++, xTexIt += width ) {
							mCollisionHD[xIt, yIt] = rotatedMap[ xTexIt, yTexIt ];
						}
					}
				} else if ( flipHorizontally && flipVertically && flipDiagonally ) {
					for ( int yIt = yStart, yTexIt = yTexStart; yIt < yEnd; yIt ++, yTexIt += height ) {
						for ( int xIt = xEnd - 1, xTexIt = xTexStart; xIt >= xStart; xIt --, xTexIt += width ) {
							mCollisionHD[xIt, yIt] = rotatedMap[ xTexIt, yTexIt ];
						}
					}
				} else if ( flipDiagonally && !flipHorizontally && !flipVertically ) {
					for ( int yIt = yEnd - 1, yTexIt = yTexStart; yIt >= yStart; yIt --, yTexIt += height ) {
						for ( int xIt = xStart, xTexIt = xTexStart; xIt < xEnd; xIt ++, xTexIt += width ) {
							mCollisionHD[xIt, yIt] = rotatedMap[ xTexIt, yTexIt ];
						}
					}
				} else {
					for ( int yIt = yEnd - 1, yTexIt = yTexStart; yIt >= yStart; yIt --, yTexIt += height ) {
						for ( int xIt = xStart, xTexIt = xTexStart; xIt < xEnd; xIt ++, xTexIt += width ) {
							mCollisionHD[xIt, yIt] = tileSet.mCollisionMap[ yTexIt * tileSet.mImageSize.X + xTexIt ];
						}
					}
				}
			}

			/// <summary>
			/// Builds an n × n matrix with ret[i, j] = matrix[n−j−1, i]; for n = 2, ret[0,0] =
			/// m[1,0], ret[0,1] = m[0,0], ret[1,0] = m[1,1], ret[1,1] = m[0,1]. Only the first n ×
			/// n entries of the input are read.
			/// </summary>
			private static bool[,] RotateMatrix(bool[,] matrix, int n)
			{
				bool[,] ret = new bool[n,n];
				
				for (int i = 0; i < n; i++) {
					for (int j = 0; j < n; j++) {
						ret[i,j] = matrix[n-j-1,i];
					}
				}
				
				return ret;
			}

			/// <summary>
			/// Reads the color layer and splits mCollision into per-color grids, so it must follow
			/// the constructor that filled mCollision and precede WorldLayer.Create, which reads
			/// mColors. GIDs are parsed in the same top-row-first order, so both layers line up
			/// cell for cell.
			/// </summary>
			public void CreateColorMaps( int layerWidth, int layerHeight, string gidString, uint firstGid ) 
			{
				string [] gidFormattedString = gidString.Split(new char[] { ',' });
				uint [] gid = gidFormattedString.Select (x => UInt32.Parse( x ) ).ToArray();
				mColors = new uint[layerWidth, layerHeight];
				mCollisionR = new uint[layerWidth, layerHeight];
				mCollisionO = new uint[layerWidth, layerHeight];
				mCollisionY = new uint[layerWidth, layerHeight];
				mCollisionG = new uint[layerWidth, layerHeight];
				mCollisionB = new uint[layerWidth, layerHeight];
				mCollisionP = new uint[layerWidth, layerHeight];
				mCollisionW = new uint[layerWidth, layerHeight];
				mCollisionHDR = new bool[layerWidth, layerHeight];
				mCollisionHDO = new bool[layerWidth, layerHeight];
				mCollisionHDY = new bool[layerWidth, layerHeight];
				mCollisionHDG = new bool[layerWidth, layerHeight];
				mCollisionHDB = new bool[layerWidth, layerHeight];
				mCollisionHDP = new bool[layerWidth, layerHeight];
				mCollisionHDW = new bool[layerWidth, layerHeight];
				mEntityColors = new uint[layerWidth, layerHeight];

				int gidIt = 0;

				for ( int yIt = layerHeight - 1; yIt >= 0; yIt -- ) {
					for ( int xIt = 0; xIt < layerWidth; xIt ++ ) {

						uint rawGID = Tiled.ClearFlags( gid[gidIt] );
						if ( rawGID != 0 ) {
							// Rebased on the color tileset so its first tile becomes 1; e.g. with
							// firstGid 41 a GID of 44 gives 4.
							mColors[ xIt, yIt ] = rawGID - firstGid + 1;
						}
						gidIt ++;
					}
				}

				uint RED = 1;
				uint ORANGE = 2;
				uint YELLOW = 3;
				uint GREEN = 4;
				uint BLUE = 5;
				uint PURPLE = 6;

				/*
				 * 	IDs:
				 *  1	= red
				 *  2	= orange
				 *  3	= yellow
				 *  4	= green
				 *  5	= blue
				 *  6	= purple
				 * 
				 */

				for ( int yIt = layerHeight - 1; yIt >= 0; yIt -- ) {
					for ( int xIt = 0; xIt < layerWidth; xIt ++ ) {
						// A solid cell with color 1–6 goes only into that color's grid, so only a
						// player of that color collides with it; a solid cell with any other
						// value, including 0, goes into all seven grids. A colored cell without
						// collision is recorded in mEntityColors instead.
						if ( mCollision[xIt, yIt] != 0 ) {
							if ( mColors[xIt, yIt] == RED ) {
								mCollisionR[xIt, yIt] = mCollision[xIt, yIt];
								mCollisionHDR[xIt, yIt] = true;
							} else if ( mColors[xIt, yIt] == ORANGE ) {
								mCollisionO[xIt, yIt] = mCollision[xIt, yIt];
								mCollisionHDO[xIt, yIt] = true;
							} else if ( mColors[xIt, yIt] == YELLOW ) {
								mCollisionY[xIt, yIt] = mCollision[xIt, yIt];
								mCollisionHDY[xIt, yIt] = true;
							} else if ( mColors[xIt, yIt] == GREEN ) {
								mCollisionG[xIt, yIt] = mCollision[xIt, yIt];
								mCollisionHDG[xIt, yIt] = true;
							} else if ( mColors[xIt, yIt] == BLUE ) {
								mCollisionB[xIt, yIt] = mCollision[xIt, yIt];
								mCollisionHDB[xIt, yIt] = true;
							} else if ( mColors[xIt, yIt] == PURPLE ) {
								mCollisionP[xIt, yIt] = mCollision[xIt, yIt];
								mCollisionHDP[xIt, yIt] = true;
							} else {
								mCollisionR[xIt, yIt] = mCollision[xIt, yIt];
								mCollisionO[xIt, yIt] = mCollision[xIt, yIt];
								mCollisionY[xIt, yIt] = mCollision[xIt, yIt];
								mCollisionG[xIt, yIt] = mCollision[xIt, yIt];
								mCollisionB[xIt, yIt] = mCollision[xIt, yIt];
								mCollisionP[xIt, yIt] = mCollision[xIt, yIt];
								mCollisionW[xIt, yIt] = mCollision[xIt, yIt];
								mCollisionHDR[xIt, yIt] = true;
								mCollisionHDO[xIt, yIt] = true;
								mCollisionHDY[xIt, yIt] = true;
								mCollisionHDG[xIt, yIt] = true;
								mCollisionHDB[xIt, yIt] = true;
								mCollisionHDP[xIt, yIt] = true;
								mCollisionHDW[xIt, yIt] = true;
							}
						} else if ( mColors[xIt, yIt] != 0 ) {
							mEntityColors[xIt, yIt] = mColors[xIt, yIt];
						}
					}
				}
			}
		}
	}
}
