/*
 * Base for map layers. It stores the layer size in tiles and maps a global gid to the tileset that
 * owns it, using TilemapManager's loaded tileset list.
 */
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace MisaZa
{
	public class TileLayer
	{
		public int mLayerWidth;
	 	public int mLayerHeight;

		public TileLayer(int layerWidth, int layerHeight)
		{
			mLayerWidth = layerWidth;
			mLayerHeight = layerHeight;
		}

		public TileSet LookupTileSet(uint gid)
		{
			List<TileSet> aTilesetList = TilemapManager.Instance.mTileSets;
			
			System.Diagnostics.Debug.Assert( aTilesetList.Count == 0 || (aTilesetList.Count > 0 && gid >= aTilesetList[0].mFirstGID) );
			
			// This relies on the tilesets being stored in ascending firstgid order. It walks
			// forward until a tileset starts after the gid, and the last one passed owns the gid.
			// For example, with firstgids 1, 65 and 129, gid 70 stops at 129 and returns the
			// tileset starting at 65.
			TileSet aLastValidTileSet = aTilesetList[0];
			foreach(TileSet tileset in aTilesetList)
			{
				if(gid < tileset.mFirstGID)
				{
					break;
				}
				aLastValidTileSet = tileset;
			}

			return aLastValidTileSet;
		}
	}
}
