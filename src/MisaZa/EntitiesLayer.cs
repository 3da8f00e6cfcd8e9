/*
 * Turns the comma-separated gid data of a map's Entities layer into a list of SpawnEntity records.
 * Each record holds the tileset name, the image path, the world position, the raw gid with its
 * flag bits, and that tile's properties. TilemapManager.SpawnEntities later reads this list to
 * build actors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;


namespace MisaZa
{
	public class EntitiesLayer : TileLayer
	{
		public List<SpawnEntity> mSpawnEntities = new List<SpawnEntity>();
		
		public EntitiesLayer (int layerWidth, int layerHeight, string gidString) 
			: base(layerWidth,  layerHeight)
		{
			string[] gids = gidString.Split(',');
			
			// This parses every entry, and an entry that is not a number throws. Entries are read
			// row by row, so the entry at index idx is the tile at x = idx % layerWidth and y =
			// idx / layerWidth.
			uint[] gidsNum = gids.Select(x => uint.Parse(x)).ToArray();
			
			// Parse the csv data, for each tile calculate its position and check if it has a valid gid.	
			int idx = 0;
			for(int y=0; y<layerHeight; y++)
			{
				for(int x=0; x<layerWidth; x++)
				{
					// The flag bits are cleared for the tileset lookup. The raw value is still
					// passed on at construction so that the rotation can be recovered from it.
					uint gid = Tiled.ClearFlags(gidsNum[idx]);
					
					if(gid != 0)
					{
						TileSet tileset = LookupTileSet(gid);
						
						// Data rows run from the top down, so the row is flipped. For example,
						// with layerHeight 10, row y=0 becomes data index 9, and with 32-pixel
						// tiles its position Y is 288.
						Vector2 pos = TilemapManager.Instance.DataIndexToPoint(new Vector2i(x, layerHeight - 1 - y));
						
						TileSet.DataProperties properties = new TileSet.DataProperties();
						// This is the tile's local id inside its tileset, used as an index into
						// the property list. If the list is shorter, the record keeps default
						// DataProperties.
						int id = (int)(gid - tileset.mFirstGID);
						if( id < tileset.mDataPropertyList.Count)
						{
							properties = tileset.mDataPropertyList[id];
						}
						
						if(tileset.mName.Contains ("Dish"))
						{
							System.Console.WriteLine("stop");
						}
						
						mSpawnEntities.Add(new SpawnEntity(tileset.mName, tileset.mImagePath, pos, gidsNum[idx], properties));
					}
					idx++;
				}
			}
			
		}
		
		public class SpawnEntity
		{
			public string mName;
			public Vector2 mPosition;
			public TileSet.DataProperties mProperties;
			
			public string mFileName;
			
			public float mRotation;
			public uint mGidRotation;
			
			/// <summary>
			/// Rotation is taken from the unmasked gid via Tiled.GetRotation. The raw gid is also
			/// kept in mGidRotation.
			/// </summary>
			public SpawnEntity(string name, string fileName, Vector2 position, uint gidRotation, TileSet.DataProperties properties)
			{
				mName = name;
				mFileName = fileName;
				mPosition = position;
				
				mRotation = Tiled.GetRotation(gidRotation);
				mGidRotation = gidRotation;
				
				mProperties = properties;
				
				// TilemapManager passes an empty name when a tileset has no name attribute, and
				// this assert catches that case.
				System.Diagnostics.Debug.Assert(mName != "");
			}

		}
		
		
		
	}
}
