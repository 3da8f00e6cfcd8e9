/*
 * Checks the rules play rests on directly against the game's classes, with two tests that play
 * through Psm instead. The map tests share one small collision map that LoadMap sets up on the
 * TilemapManager and WorldLayer instances, so each test reloads it before querying. The tesseract
 * test sets static state on MisaZa.Game and restores it in a finally block. Some objects are made
 * without running their constructors, and only the fields a test reads are filled in.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Xunit;

namespace MisaZa.Tests
{
	// The rules that play rests on.
	public class RuleTests
	{
		[Fact]
		public void TiledFlagsAreClearedAndTurnTheTile()
		{
			// Flag bits sit above the tile id. Clearing them gives back 5; horizontal plus
			// diagonal reads as −π/2, and horizontal plus vertical as −π.
			uint gid = 5 | Tiled.FLIPPED_HORIZONTALLY_FLAG | Tiled.FLIPPED_DIAGONALLY_FLAG;
			Assert.Equal(5u, Tiled.ClearFlags(gid));
			Assert.True(Tiled.IsFlippedHorizontally(gid) && Tiled.IsFlippedDiagonally(gid));
			Assert.False(Tiled.IsFlippedVertically(gid));
			Assert.Equal(FMath.PI * -0.5f, Tiled.GetRotation(gid));
			Assert.Equal(FMath.PI * -1.0f, Tiled.GetRotation(5 | Tiled.FLIPPED_HORIZONTALLY_FLAG | Tiled.FLIPPED_VERTICALLY_FLAG));
			Assert.Equal(0.0f, Tiled.GetRotation(5));

			var cell = new Bounds2(new Vector2(0, 0), new Vector2(22, 22));
			TRS mirrored = new TRS(cell);
			// A horizontal flip swaps the cell's left and right corners, so Point00 moves to
			// (22,0) and Point10 to the origin.
			Tiled.RotateSprite(5 | Tiled.FLIPPED_HORIZONTALLY_FLAG, ref mirrored);
			Assert.Equal(new Vector2(22, 0), mirrored.Point00);
			Assert.Equal(new Vector2(0, 0), mirrored.Point10);

			TRS turned = new TRS(cell);
			// A diagonal flip keeps the cell's centre at (11,11) while Point00 ends at the
			// opposite corner (22,22).
			Tiled.RotateSprite(5 | Tiled.FLIPPED_DIAGONALLY_FLAG, ref turned);
			Assert.Equal(11f, turned.Center.X, 3);
			Assert.Equal(11f, turned.Center.Y, 3);
			Assert.Equal(22f, turned.Point00.X, 3);
			Assert.Equal(22f, turned.Point00.Y, 3);
		}

		// A 3 x 6 map: two floor rows (the middle one of the upper row red), a ceiling tile above the middle.
		static void LoadMap()
		{
			// The tilesets are cleared before adding so that sets left by earlier tests don't stay
			// in the shared instance.
			TilemapManager.Instance.mTileSets.Clear();
			TilemapManager.Instance.mTileSets.Add(new TileSet("World", "world.png", 1, 22, 22, 22, 22) { mCollisionMap = Enumerable.Repeat(true, 22 * 22).ToArray(), mSprite = new SpriteTile() });
			TilemapManager.Instance.mTileSets.Add(new TileSet("Color", "colors.png", 2, 132, 22, 22, 22) { mSprite = new SpriteTile() });
			WorldLayer.Instance.mGridTileSize = new Vector2i(22, 22);
			// Strings list rows from the top, while heights count from the bottom. The ceiling 1
			// in the second row becomes row 4, spanning 88 to 110, and the two full bottom rows
			// put the floor top at 44.
			WorldLayer.Instance.mCollisionLayer = new WorldLayer.CollisionLayer(3, 6, "0,0,0, 0,1,0, 0,0,0, 0,0,0, 1,1,1, 1,1,1");
			// Rows flip the same way here: the 2 in the fifth row lands at mColors[1,1] and the 5
			// in the third row at mEntityColors[2,3], as asserted below.
			WorldLayer.Instance.mCollisionLayer.CreateColorMaps(3, 6, "0,0,0, 0,0,0, 0,0,5, 0,0,0, 0,2,0, 0,0,0", 2);
		}

		static EntityPlayer PlayerOf(Color color)
		{
			// Built without its constructor; only PlayerColor is set for the floor queries that
			// take a player.
			var player = (EntityPlayer)RuntimeHelpers.GetUninitializedObject(typeof(EntityPlayer));
			player.PlayerColor = color;
			return player;
		}

		[Fact]
		public void ColouredTilesHoldOnlyAPlayerOfTheirColour()
		{
			LoadMap();
			var red = new Vector2(33, 60);
			// At (33,60), above the red tile, no player or a red one stands on the tile's top, 44.
			// An uncoloured or green player falls through to the lower row's top, 22.
			Assert.Equal(44f, WorldLayer.Instance.GetFloorHeight(red, null));
			Assert.Equal(44f, WorldLayer.Instance.GetFloorHeight(red, PlayerOf(Color.Red)));
			Assert.Equal(22f, WorldLayer.Instance.GetFloorHeight(red, PlayerOf(Color.None)));
			Assert.Equal(22f, WorldLayer.Instance.GetFloorHeightPureHD(red, PlayerOf(Color.Green)));
			// Column 0 has no colour, so a green player stands on 44 there.
			Assert.Equal(44f, WorldLayer.Instance.GetFloorHeight(new Vector2(11, 100), PlayerOf(Color.Green)));
			Assert.Equal((uint)Color.Red, WorldLayer.Instance.mCollisionLayer.mColors[1, 1]);
			Assert.Equal((uint)Color.Green, WorldLayer.Instance.mCollisionLayer.mEntityColors[2, 3]);
			Assert.Equal(0u, WorldLayer.Instance.mCollisionLayer.mEntityColors[1, 1]);
		}

		[Fact]
		public void FloorAndCeilingHeightsFollowTheColumn()
		{
			LoadMap();
			// Points inside and above the floor row in column 1 both give 44; above the ceiling
			// tile the floor is that tile's top, 110.
			Assert.Equal(44f, WorldLayer.Instance.GetFloorHeight(new Vector2(33, 70), null));
			Assert.Equal(44f, WorldLayer.Instance.GetFloorHeight(new Vector2(33, 30), null));
			Assert.Equal(110f, WorldLayer.Instance.GetFloorHeight(new Vector2(33, 125), null));
			// The ceiling is the bottom of the tile overhead, 88, or the map top, 6 × 22 = 132,
			// where the column is open.
			Assert.Equal(88f, WorldLayer.Instance.GetCeilingHeight(new Vector2(33, 60), null));
			Assert.Equal(132f, WorldLayer.Instance.GetCeilingHeight(new Vector2(11, 60), null));
			Assert.Equal(88f, WorldLayer.Instance.GetCeilingHeightPureHD(new Vector2(33, 60), null));
			float left = 1, right = 0;
			WorldLayer.Instance.GetWorldXBounds(ref left, ref right);
			// Three 22-pixel columns make the world 0 to 66 wide, and both starting values are
			// overwritten.
			Assert.Equal((0f, 66f), (left, right));
		}

		[Fact]
		public void ProgressionUnlocksKeepsBestTimesAndTotalsUpToTheFirstLockedLevel()
		{
			var progress = new ProgressionManager();
			Assert.True(progress.GetLevelUnlocked(0));
			Assert.False(progress.GetLevelUnlocked(1));

			// The first completion returns true, clears mIsNewGame and unlocks index 1. A slower
			// repeat returns false and keeps 10; a faster one lowers the record to 8.
			Assert.True(progress.OnLevelComplete(0, 10f));
			Assert.False(progress.mIsNewGame);
			Assert.True(progress.GetLevelUnlocked(1));
			Assert.False(progress.OnLevelComplete(0, 12f));
			Assert.Equal(10f, progress.GetLevelBestTime(0));
			progress.OnLevelComplete(0, 8f);
			Assert.Equal(8f, progress.GetLevelBestTime(0));
			Assert.False(progress.OnLevelComplete(63, 5f));

			progress.IncrementBodyCount(0);
			progress.IncrementBodyCount(1);
			progress.IncrementBodyCount(63);
			// One body each on 0, 1 and 63 totals 2, because 63 lies past index 2, the first
			// locked level. The total time is likewise only Level 1's 8 s.
			Assert.Equal(2, progress.GetTotalBodyCount());
			Assert.Equal(8f, progress.GetTotalTimeInSeconds());
			Assert.Equal(2, progress.GetTotalNumLevelsPassed());
			Assert.False(progress.GetAllStandardLevelsPassed());
		}

		/// <summary>
		/// A bare entity with one collision entry of the given type, recording each CollideTo and
		/// CollideFrom call it receives.
		/// </summary>
		class Probe : GameEntity
		{
			public List<string> Hits = new List<string>();

			public Probe(PhysicsCollider.CollisionEntityType type, float x)
			{
				Position = new Vector2(x, 0);
				CollisionDatas.Add(new PhysicsCollider.CollisionEntry
				{
					type = type, owner = this, collider = this,
					center = () => Position + new Vector2(22, 22), radius = () => 22,
					bounds = new Bounds2(new Vector2(8, 0), new Vector2(36, 44)),
				});
			}

			public override void CollideTo(GameEntity owner, Node collider) { Hits.Add("to"); }
			public override void CollideFrom(GameEntity owner, Node collider) { Hits.Add("from"); }
		}

		[Fact]
		public void CollidersMeetOnlyAcrossTypesWhenTheirScaledBoundsOverlap()
		{
			var collider = new PhysicsCollider();
			// The player at x 0 and the enemy at 20 overlap and both get one call of each kind.
			// The enemy at 30 misses, and the platform at 90 gets nothing.
			var player = new Probe(PhysicsCollider.CollisionEntityType.EntityPlayer, 0);
			var near = new Probe(PhysicsCollider.CollisionEntityType.Enemy, 20);
			var apart = new Probe(PhysicsCollider.CollisionEntityType.Enemy, 30);
			var ledge = new Probe(PhysicsCollider.CollisionEntityType.Platform, 90);
			foreach (var probe in new[] { player, near, apart, ledge })
				collider.Add(probe.CollisionDatas[0]);
			collider.Collide();
			Assert.Equal(new[] { "from", "to" }, player.Hits.OrderBy(h => h));
			Assert.Equal(new[] { "from", "to" }, near.Hits.OrderBy(h => h));
			Assert.Empty(apart.Hits);
			Assert.Empty(ledge.Hits);

			// A second pass over unchanged positions adds no calls, leaving the player at two.
			collider.Collide();
			Assert.Equal(2, player.Hits.Count);
		}

		[Fact]
		public void TesseractThatLeavesTheScreenLeavesItsColourList()
		{
			var color = new Vector4(0.25f, 0.5f, 0.75f, 1);
			var list = new SpriteList(null);
			MisaZa.Game.ColorTesseractSpriteListDict[color] = list;
			// Game.Instance is built without its constructor and given only the 960 × 544 camera
			// bounds, set through reflection because the field is private.
			MisaZa.Game.Instance = (MisaZa.Game)RuntimeHelpers.GetUninitializedObject(typeof(MisaZa.Game));
			typeof(MisaZa.Game).GetField("m_cameraBounds", BindingFlags.NonPublic | BindingFlags.Instance)
				.SetValue(MisaZa.Game.Instance, new Bounds2(new Vector2(0, 0), new Vector2(960, 544)));
			var sprite = new SpriteTile { Name = "Tesseract", Color = color };
			var render = new Support.RenderOptimisation();
			try
			{
				// Inside the camera the sprite is placed in its colour's list; at x 1000, past
				// 960, it is taken out again.
				render.Update(new Node(), sprite, new Bounds2(new Vector2(100, 100), new Vector2(122, 122)));
				Assert.Same(list, sprite.Parent);
				render.Update(new Node(), sprite, new Bounds2(new Vector2(1000, 100), new Vector2(1022, 122)));
				Assert.Empty(list.Children);
			}
			finally
			{
				// Both statics are put back so that later tests don't see this instance or list.
				MisaZa.Game.Instance = null;
				MisaZa.Game.ColorTesseractSpriteListDict.Remove(color);
			}
		}

		[Fact]
		public void SaveFileThatEndsEarlyKeepsTheLevelsItHolds()
		{
			using (var game = new Psm())
			{
				// The save, written for three levels with one completed, is cut to 9 × 2 + 4 = 22
				// bytes. The game still shows Continue, with Level 2 open and Level 3 locked.
				Game.WriteSave(game.SaveFile, completed: 1, levels: 3);
				using (var file = File.OpenWrite(game.SaveFile))
					file.SetLength(9 * 2 + 4);
				game.Start(Game.Menu + ";screen;touch 202 257;wait 5;screen").Finish();
				string[] s = game.Screens;
				Assert.Contains("Button _btnContinue \"Continue Game\"", s[0]);
				Assert.Contains("Button _btn2 \"Level 2\"", s[1]);
				Assert.Contains("Button _btn3 \"Locked\" disabled", s[1]);
			}
		}

		[Fact]
		public void StickInsideTheDeadZoneIsIgnoredAndAHeldJumpJumpsOnce()
		{
			using (var game = new Psm())
			{
				// A stick value of 0.07 leaves the player at 110, while 0.5 moves it. Cross held
				// for 10 and then 80 more gives one jump, which ends back on the ground at 132
				// instead of jumping again.
				game.Start(Game.PlayLevel1 + ";stick 0.07 0 30;screen;stick 0.5 0 10;screen;hold Cross 10;screen;hold Cross 80;screen").Finish();
				string[] s = game.Screens;
				Assert.Equal(110f, Game.Player(s[0]).X);
				Assert.True(Game.Player(s[1]).X > 115, "the stick past the dead zone moves the player");
				Assert.True(Game.Player(s[2]).Y > 150, "the player jumps");
				Assert.Equal(132f, Game.Player(s[3]).Y);
			}
		}
	}
}
