/*
 * Holds game-wide settings: debug switches, the screen viewport size, camera scroll tuning, a
 * fixed sequence of level names and the folder that level files are read from.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace MisaZa
{
	public static class Constants
	{
		/// <summary>
		/// This is a read-only property that is always false, unlike the switches below, which are
		/// plain static fields that can be assigned at run time.
		/// </summary>
		public static bool CHEAT_AUTO_LEVEL_SKIP_ENABLE { get { return false; } }
		public static bool CHEAT_UNLOCK_ALL_LEVELS = false;
		public static bool CHEAT_LEVEL_SKIP_ENABLE = false;
		public static bool CHEAT_INVULNERABLE = false;
		public static bool CHEAT_ENABLE_DEBUG_CAMERA = false;
		public static bool SKIP_START_SCREEN = false;
		
		public static Vector2 SCENE_VIEWPORT = new Vector2(960.0f, 544.0f);
		
		public const float BORDER_THRESHOLD_TO_SCROLL_SCREEN = 200.0f;
		public const float CAMERA_MOVEMENT_SPEED = 0.33f;
		
		/// <summary>
		/// Level names in a fixed sequence that is not numeric order; there are 64 entries, the
		/// same count as TOTAL_SPECIAL_COLLECTIBLES.
		/// </summary>
		public static string[] LEVEL_FLOW = {"CALevel25", "CALevel26", "CALevel15", "CALevel27", "CALevel01", "CALevel16", "CALevel41", "CALevel17", "CALevel18", "CALevel02", "CALevel34", "CALevel37", "CALevel04", "CALevel07", "CALevel19", "CALevel23", "CALevel28", "CALevel30", "CALevel36", "CALevel42", "CALevel43", "CALevel53", "CALevel40", "CALevel03", "CALevel11", "CALevel22", "CALevel31", "CALevel33", "CALevel62", "CALevel55", "CALevel56", "CALevel32", "CALevel05", "CALevel06", "CALevel08", "CALevel24", "CALevel29", "CALevel35", "CALevel39", "CALevel47", "CALevel54", "CALevel59", "CALevel49", "CALevel60", "CALevel10", "CALevel09", "CALevel12", "CALevel38", "CALevel51", "CALevel57", "CALevel58", "CALevel13", "CALevel14", "CALevel21", "CALevel46", "CALevel48", "CALevel52", "CALevel61", "CALevel20", "CALevel50", "CALevel45", "CALevel63", "CALevel64", "CALevel44"};
		
		public const int TOTAL_SPECIAL_COLLECTIBLES = 64;
		
		/// <summary>
		/// TilemapManager.LoadTilemap puts this prefix directly in front of level .tmx names and
		/// external tileset sources, so it must keep its trailing slash.
		/// </summary>
		public const string LEVELS_PATH = "/Application/assets/levels/";
	}
}
