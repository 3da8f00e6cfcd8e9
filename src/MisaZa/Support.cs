/*
 * Collects shared helpers for a GameEngine2D game: cached texture loading into tiled sprites, tile
 * stepping for sprite animation, a collision map read from image alpha, on-screen culling that
 * attaches and detaches sprites, per-file sprite batching, a static music and sound system with a
 * background worker, a pooled particle renderer, and a tool that rasterises texture tiles into
 * byte arrays. AnimationAction turns elapsed time into frame steps and passes them to
 * IncrementTile. EntitySpriteListD, EntitySpriteList, SpriteD and RenderOptimisation work together
 * so each texture file gets one SpriteList whose children are toggled by visibility. Much of the
 * code reads global state from Game.Instance and Director.Instance, so both must exist before it
 * runs.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core.Imaging;

using System.Threading;

namespace MisaZa
{
	public static class Support
	{
		#region Texture Management
		/// <summary>
		/// Caches one Texture2D and one TextureInfo per filename, so every sprite made from the
		/// same file shares one texture; entries stay until ClearCache.
		/// </summary>
		public class TextureLibrary
		{
			public TextureFilterMode DefaultTextureFilterMode = TextureFilterMode.Disabled;
			public Dictionary<string, Texture2D> TextureCache = new Dictionary<string, Texture2D>();
			public Dictionary<string, TextureInfo> TextureInfoCache = new Dictionary<string, TextureInfo>();

			/// <summary>
			/// Disposes every cached texture before emptying both dictionaries, so the next request
			/// for any file loads it again.
			/// </summary>
			public void ClearCache()
			{
				foreach (var pair in TextureCache)
				{
					pair.Value.Dispose();
				}
				TextureCache.Clear();
				TextureInfoCache.Clear();
			}
			/// <summary>
			/// The tile grid is fixed by the first call for a filename: later calls with a
			/// different x and y find the key and keep the original TextureInfo, so one file cannot
			/// be cached under two grids.
			/// </summary>
			public void PrecacheTiledSprite(string filename, int x, int y)
			{
				if (!TextureCache.ContainsKey(filename))
				{
					TextureCache[filename] = new Texture2D(filename, false);
					TextureInfoCache[filename] = new TextureInfo(TextureCache[filename], new Vector2i(x, y));
				}
			}

			public SpriteTile TiledSpriteFromFile(string filename, int x, int y)
			{
				PrecacheTiledSprite(filename, x, y);
				TextureInfo textureInfo = TextureInfoCache[filename];

				// The quad is one tile in pixels
				SpriteTile sprite = new SpriteTile(textureInfo);
				// Example: a 256×64 texture cut into 4×1 tiles gives a quad of 64×64 pixels. The
				// float cast keeps a fractional size when the width does not divide evenly.
				sprite.Quad.S = new Vector2(textureInfo.Texture.Width / (float)textureInfo.NumTiles.X, textureInfo.Texture.Height / (float)textureInfo.NumTiles.Y);
				return sprite;
			}

			public SpriteTile SpriteFromFile(string filename)
			{
				return TiledSpriteFromFile(filename, 1, 1);
			}

			//Game used methods
			public bool DoBoundsOverlap(Bounds2 bounds1, Bounds2 bounds2 )
			{
				// True when the intersection of the two boxes is not empty; it reads no library
				// state.
				return !bounds1.Intersection(bounds2).IsEmpty();
			}
		}
		#endregion Texture Management

		#region Texture Management Addition
		/// <summary>
		/// Two independent libraries let menu textures and game textures be cleared separately;
		/// EntitySpriteList loads through the game one.
		/// </summary>
		private static TextureLibrary m_menu_textureLibrary = new TextureLibrary();
		public static TextureLibrary Menu_TextureLibrary { get { return m_menu_textureLibrary; } }

		private static TextureLibrary m_game_textureLibrary = new TextureLibrary();
		public static TextureLibrary Game_TextureLibrary { get { return m_game_textureLibrary; } }
		#endregion Texture Management Addition
		
		#region Debugging
		/// <summary>
		/// Prints the scene graph under node, one line per node with two dashes per depth level,
		/// and returns the number of descendants, not counting node itself. Example: a root with
		/// two children, each holding one child, returns 2 + 1 + 1 = 4.
		/// </summary>
		public static int CountDescendents(Node node, int depth = 0)
		{
			int count = node.Children.Count;
			
			for (int i = 0; i < depth; i++)
				Console.Write("--");

			Console.Write(node.ToString() + " " + node.Children.Count + "\n");
			
			for (int i = 0; i < node.Children.Count; i++)
			{
				count += CountDescendents(node.Children[i], depth + 1);
			}
			
			return count;
		}
		#endregion
		#region Math

		/// <summary>
		/// Moves a sprite's tile by steps within the range [min, max) and returns the new 1D index.
		/// The current index is rebuilt row by row as X + Y × tiles per row. Looping wraps: with
		/// min 2, max 6, current tile 5 and 3 steps, (5 − 2 + 3) % 4 + 2 = 4. Without looping the
		/// index is clamped at max − 1, and there is no lower clamp.
		/// </summary>
		public static int IncrementTile(SpriteTile sprite, int steps, int min, int max, bool looping)
		{
			int sx = sprite.TextureInfo.NumTiles.X;
			int sy = sprite.TextureInfo.NumTiles.Y;

			int initial_tile = sprite.TileIndex2D.X + sprite.TileIndex2D.Y * sx;

			if (looping)
			{
				initial_tile -= min;
				initial_tile += steps;

				// Math.Max keeps the modulo from dividing by zero when min equals max.
				initial_tile %= Math.Max(max - min, 1);
				initial_tile += min;
			}
			else
			{
				initial_tile += steps;
				initial_tile = Math.Min(initial_tile, max - 1);
			}

			sprite.TileIndex1D = initial_tile;

			return initial_tile;
		}

		public static void SetTile(SpriteTile sprite, int n)
		{
			sprite.TileIndex1D = n;
		}

		public static int GetTileIndex(SpriteTile sprite)
		{
			return sprite.TileIndex1D;
		}

		/// <summary>
		/// Converts 0–255 bytes to the 0–1 floats used for engine colours; alpha defaults to 255,
		/// fully opaque. Example: 128 becomes about 0.502.
		/// </summary>
		public static Vector4 Color(Byte r, Byte g, Byte b, Byte a = Byte.MaxValue)
		{
			return new Vector4(r / (float)255, g / (float)255, b / (float)255, a / (float)255);
		}
		#endregion Math

		#region Collision
		/// <summary>
		/// Returns one bool per pixel, true where the pixel's alpha byte is non-zero. The decoded
		/// buffer is read as 4 bytes per pixel in RGBA order, so the alpha of pixel i is byte 4i +
		/// 3, which is why the scan starts at 3 and steps by 4. The image width is not returned, so
		/// callers need it from elsewhere to index rows.
		/// </summary>
		public static bool[] BuildCollisionMap(String filePath)
		{
			var image = new Image(filePath);
			
			if (image != null)
			{
				image.Decode();
				
				var buffer = image.ToBuffer();
				
				var n = (buffer.Length / 4);
				var collisionMap = new bool[n];
				
				image.Dispose();
				
				int bufferPosition = 3;
				for (int i = 0; bufferPosition < buffer.Length; ++i)
				{
					collisionMap[i] = buffer[bufferPosition] == Byte.MinValue ? false : true;
					bufferPosition += 4;
				}

				return collisionMap;
			}
			return null;
		}
		#endregion Collision

		#region Sprite Optimisaton
		
		/// <summary>
		/// A SpriteTile that remembers which EntitySpriteList owns it, so culling and removal go
		/// through that shared batch. It copies the quad and position of the template sprite but is
		/// a separate object.
		/// </summary>
		public class SpriteD : SpriteTile
		{

			private EntitySpriteList m_associatedList;
			public SpriteD(SpriteTile sprite, EntitySpriteList list) : base(sprite.TextureInfo) 
			{
				m_associatedList = list;
				Quad = sprite.Quad;
				Position = sprite.Position;
			}

			/// <summary>
			/// Removes this sprite from its list and lowers the list's count; when the last one is
			/// removed, the list is torn down.
			/// </summary>
			public void DeInit()
			{
				m_associatedList.DeInit(this);
			}

			public void UpdateESL(RenderOptimisation ropt, Bounds2 screenBounds)
			{
				ropt.UpdateESL(m_associatedList, this, screenBounds);
			}
		}

		/// <summary>
		/// Maps each filename to its own EntitySpriteList and creates one on the first request, so
		/// all sprites of a file share one batch.
		/// </summary>
		public class EntitySpriteListD
		{
			public Dictionary<string, EntitySpriteList> m_DspriteLists = new Dictionary<string, EntitySpriteList>();
			public SpriteD Init(Vector2 startPosition, String filename, int numFrames, List<GameEntity> queue )
			{
				if (!m_DspriteLists.ContainsKey(filename))
				{
					m_DspriteLists[filename] = new EntitySpriteList();
				}

				// The returned SpriteD is not yet a child of the list; it is added only when
				// UpdateESL finds it on screen.
				return new SpriteD(m_DspriteLists[filename].Init(startPosition, filename, numFrames, queue), m_DspriteLists[filename]);
			}
		}

		/// <summary>
		/// Owns one SpriteList for a texture and counts the sprites handed out from it. mSpriteBase
		/// and mSpriteList are built lazily by Init and dropped by DeInit when the count returns to
		/// zero; the next Init then rebuilds them.
		/// </summary>
		public class EntitySpriteList : GameEntity
		{
			private SpriteTile mSpriteBase;
			private SpriteList mSpriteList;
			private int mSpriteCount;

			public void AddToRender(SpriteTile sprite)
			{
				mSpriteList.AddChild(sprite);
			}
			/// <summary>
			/// Passes false, so the sprite is detached without cleanup and can be attached again
			/// when it comes back on screen; Remove and DeInit pass true.
			/// </summary>
			public void RemoveFromRender(SpriteTile sprite)
			{
				mSpriteList.RemoveChild(sprite, false);
			}

			public void Remove(SpriteTile spriteToRemove)
			{
				mSpriteList.RemoveChild(spriteToRemove, true);
			}

			/// <summary>
			/// Only the first call after construction or teardown uses filename and numFrames;
			/// later calls reuse the stored base sprite. numFrames is the number of tiles along X
			/// in a single row. When the list is created, this entity is appended to queue and the
			/// list becomes its child.
			/// </summary>
			public SpriteTile Init(Vector2 startPosition, String filename, int numFrames, List<GameEntity> queue)
			{
				if (mSpriteBase == null)
				{
					mSpriteBase = Game_TextureLibrary.TiledSpriteFromFile(filename, numFrames, 1);
				}

				if (mSpriteList == null)
				{
					mSpriteList = new SpriteList(mSpriteBase.TextureInfo);
					queue.Add(this);
					this.AddChild(mSpriteList);
				}

				SpriteTile tmpSprite = new SpriteTile(mSpriteBase.TextureInfo);
				tmpSprite.Quad = mSpriteBase.Quad;
				tmpSprite.Position = startPosition;

				// The count goes up even though the new sprite is not yet in the list, so it
				// tracks sprites handed out, not sprites being drawn.
				mSpriteCount++;

				return tmpSprite;
			}

			/// <summary>
			/// Removes with cleanup and decrements the count; at zero the list is detached and both
			/// fields are reset to null. Does nothing if the list is already gone.
			/// </summary>
			public void DeInit(SpriteTile spriteToRemove)
			{
				if (mSpriteList != null)
				{
					mSpriteList.RemoveChild(spriteToRemove, true);
					mSpriteCount--;

					if (mSpriteCount == 0)
					{
						if (mSpriteBase != null)
						{
							mSpriteBase = null;
						}
						this.RemoveChild(mSpriteList, true);
						mSpriteList = null;
					}
				}
			}
		}

		/// <summary>
		/// Tracks visibility for one sprite: mRendered records whether that sprite is attached, so
		/// each instance belongs to a single sprite. Update attaches on the change to on-screen and
		/// detaches on the change to off-screen, and does nothing on frames with no change.
		/// </summary>
		public class RenderOptimisation
		{
			bool mRendered;

			public void Update(Node node, SpriteTile sprite, Bounds2 screenBounds)
			{
				if (Game.Instance.IsBoundOnScreen(screenBounds))
				{
					if (!mRendered)
					{
						// Sprites named Tesseract are batched by colour: each distinct colour gets
						// one SpriteList in Game.ColorTesseractSpriteListDict, with its own
						// 16×1-tile texture, and the node argument is not used for them.
						if (sprite.Name == "Tesseract")
						{
							if (Game.ColorTesseractSpriteListDict.ContainsKey(sprite.Color))
							{
								Game.ColorTesseractSpriteListDict[sprite.Color].AddChild(sprite);
							}
							else
							{
								var texture = new Texture2D("/Application/assets/Entities/tesseract.png", false);
								var texInfo = new TextureInfo(texture, new Vector2i(16, 1));
								var list = new SpriteList(texInfo);
								list.Color = sprite.Color;
								if (sprite.Color == new Vector4(1f, 1f, 1f, 1f))
								{
									Console.WriteLine("Stop");
								}

								list.AddChild(sprite);

								Game.ColorTesseractSpriteListDict[sprite.Color] = list;
							}
						}
						else
						{
							node.AddChild(sprite);
						}
						mRendered = true;
					}
				}
				else
				{
					if (mRendered)
					{
						// The lookup relies on the colour entry made when this sprite was
						// attached, so sprite.Color has to stay the same while the sprite is
						// rendered.
						if (sprite.Name == "Tesseract")
							Game.ColorTesseractSpriteListDict[sprite.Color].RemoveChild(sprite, false);
						else
							node.RemoveChild(sprite, false);
						mRendered = false;
					}
				}
			}
			/// <summary>
			/// Same visibility toggle, but attaching and detaching go through the sprite's
			/// EntitySpriteList, which detaches without cleanup.
			/// </summary>
			public void UpdateESL(EntitySpriteList entitySpriteList, SpriteTile sprite, Bounds2 screenBounds)
			{
				if (Game.Instance.IsBoundOnScreen(screenBounds))
				{
					if (!mRendered)
					{
						entitySpriteList.AddToRender(sprite);
						mRendered = true;
					}
				}
				else
				{
					if (mRendered)
					{
						entitySpriteList.RemoveFromRender(sprite);
						mRendered = false;
					}
				}
			}
		}

		/// <summary>
		/// The plain form of RenderOptimisation.Update, for sprites without colour batching; one
		/// instance per sprite.
		/// </summary>
		public class SpriteListOptimisation
		{
			bool mRendered;

			public void Update(Node node, SpriteTile sprite, Bounds2 screenBounds)
			{
				if (Game.Instance.IsBoundOnScreen(screenBounds))
				{
					if (!mRendered)
					{
						node.AddChild(sprite);
						mRendered = true;
					}
				}
				else
				{
					if (mRendered)
					{
						node.RemoveChild(sprite, false);
						mRendered = false;
					}
				}
			}
		}
		#endregion Sprite Optimistion
		
		#region Animation Action
		/// <summary>
		/// Animates a SpriteTile over the tiles [start, end) by turning elapsed time into whole
		/// frame steps. A non-looping animation stops itself when it reaches end − 1.
		/// </summary>
		public class AnimationAction : ActionBase
		{
			private int animation_start;
			private int animation_end;

			private SpriteTile attached_sprite;
			
			private float counter;
			private float frame_time;
			private float speed;
			private bool looping;

			/// <summary>
			/// Covers every tile in the texture: for a 4×2 grid it plays tiles 0 to 7.
			/// </summary>
			public AnimationAction(SpriteTile sprite, float seconds, bool looping = false)
				: this(sprite, 0, sprite.TextureInfo.NumTiles.X * sprite.TextureInfo.NumTiles.Y, seconds, looping)
			{
			}
			
			public AnimationAction(SpriteTile sprite, int a, int b, float seconds, bool looping = false)
			{
				this.looping = looping;
				
				speed = 1f;
				
				attached_sprite = sprite;
				
				var min_tile = Math.Min(a, b);
				var max_tile = Math.Max(a, b);

				// Example: tiles 0 to 8 over 1 second give 8 steps and a frame_time of 0.125.
				// Math.Max with 1 keeps a zero-length range from dividing by zero.
				var steps = Math.Max(1, max_tile - min_tile);
				
				frame_time = seconds / steps;

				animation_start = min_tile;
				animation_end = max_tile;

				Reset();
			}

			public override void Run()
			{
				base.Run();

				// Run starts again from the first tile with the counter cleared, so a reused
				// action replays from the beginning.
				Reset();
			}
			
			public override void Update(float dt)
			{
				// speed scales time before the base action sees it, so a speed of 2 plays twice as
				// fast.
				dt *= speed;
				
				base.Update(dt);
				
				counter += dt;
				
				int frames = 0;

				// Takes out whole frames and keeps the remainder: with frame_time 0.125 and
				// counter 0.3, two frames advance and 0.05 carries over. The frame_time check
				// stops the loop from running forever when seconds is zero.
				while (frame_time > 0f && counter > frame_time)
				{
					counter -= frame_time;
					frames += 1;
				}

				// Called on every update, even with zero frames, in which case the same tile is
				// written again.
				var tile = IncrementTile(attached_sprite, frames, animation_start, animation_end, looping);
				
				// Because IncrementTile clamps non-looping animations at end − 1, this fires on
				// the frame that reaches the last tile.
				if (!looping && tile == animation_end - 1)
				{
					Stop();
				}
				
			}
			
			public void SetSpeed(float speed)
			{
				this.speed = speed;
			}
			
			public void Reset()
			{
				counter = 0f;
				Support.SetTile(attached_sprite, animation_start);
			}

		}
		#endregion Animation Action
		
		#region Sound

		/// <summary>
		/// Static music and effects system. The static constructor runs on first use of any member:
		/// it sets the volumes, loads six songs, starts the worker that plays queued sounds, and
		/// begins a randomly chosen song. Game.Instance must exist by then because it supplies the
		/// random generator.
		/// </summary>
		public class SoundSystem
		{
			#region Properties
			/// <summary>
			/// Setting SongChanged makes the next Update replace the player with
			/// Songs[CurrentSong], which lets code outside this class switch songs.
			/// </summary>
			public static bool SongChanged { get; set; }
			public static int CurrentSong { get; set; }

			private static float _masterVolume = 1.0f;
			public static float MasterVolume
			{
				get
				{
					return _masterVolume;
				}
				set
				{
					// Clamped to 0–1; the music player's volume is Master × Music, e.g. 0.8 × 0.5
					// = 0.4. The null check matters because the static constructor sets this
					// before SongPlayer exists.
					_masterVolume = FMath.Clamp(value, 0.0f, 1.0f);
					if (SongPlayer != null)
					{
						SongPlayer.Volume = MasterVolume * MusicVolume;
					}
				}
			}

			private static float _musicVolume = 1.0f;
			public static float MusicVolume
			{
				get
				{
					return _musicVolume;
				}
				set
				{
					_musicVolume = FMath.Clamp(value, 0.0f, 1.0f);
					if (SongPlayer != null)
					{
						SongPlayer.Volume = MasterVolume * MusicVolume;
					}
				}
			}

			/// <summary>
			/// Only read when a queued sound plays, so a change applies to the next sound and not
			/// to sounds already playing.
			/// </summary>
			private static float _soundVolume = 1.0f;
			public static float SoundVolume
			{
				get
				{
					return _soundVolume;
				}
				set
				{
					_soundVolume = FMath.Clamp(value, 0.0f, 1.0f);
				}
			}
			#endregion Properties

			public SoundSystem()
			{

			}

			#region Music
			public static BgmPlayer SongPlayer;
			public static List<Bgm> Songs;
			#endregion Music

			#region Sound
			/// <summary>
			/// One SoundPlayer per name, created on the first request and then kept; the same
			/// player is reused for repeat plays, which is why a sound that is already playing is
			/// skipped unless restart or multiPlay is set.
			/// </summary>
			private static Dictionary<String, SoundPlayer> _soundDictionary = new Dictionary<String, SoundPlayer>();
			/// <summary>
			/// Actions queued by the Play methods and run on the worker thread; enqueue and dequeue
			/// both lock the queue itself.
			/// </summary>
			private static Queue<Action> _soundQueue = new Queue<Action>();
			#endregion Sound

			static SoundSystem()
			{
				MasterVolume = 1.0f;
				SoundVolume = 1.0f;
				MusicVolume = 0.5f;

				//create songs
				Songs = new List<Bgm>();
				Songs.Add(new Bgm("/Application/assets/Music/Play1.mp3"));
				Songs.Add(new Bgm("/Application/assets/Music/Play2.mp3"));
				Songs.Add(new Bgm("/Application/assets/Music/Play3.mp3"));
				Songs.Add(new Bgm("/Application/assets/Music/Play4.mp3"));
				Songs.Add(new Bgm("/Application/assets/Music/Play5.mp3"));
				Songs.Add(new Bgm("/Application/assets/Music/Play6.mp3"));

				ThreadPool.QueueUserWorkItem(SoundThread);

				CurrentSong = Game.Instance.Random.Next(Songs.Count);
				
				//Start the music!
				SongPlayer = Songs[CurrentSong].CreatePlayer();
				SongPlayer.Volume = MasterVolume * MusicVolume;
				SongPlayer.Play();
				// Loop is off, so the player reaches Stopped at the end of the song, which Update
				// uses to move on to the next one.
				SongPlayer.Loop = false;
			}

			/// <summary>
			/// Needs to be called periodically for songs to advance. When the song stops, the index
			/// moves on and wraps: with six songs, index 5 goes to 0. The player is then disposed
			/// and recreated at the current volume.
			/// </summary>
			public static void Update()
			{
				if (SongPlayer.Status == BgmStatus.Stopped) //whenever the song finishes..
				{
					CurrentSong = ++CurrentSong % Songs.Count; //Change to the next song
					SongChanged = true;
				}

				if (SongChanged) // delayed change to allow time for sound loading
				{
					SongPlayer.Dispose();
					SongPlayer = Songs[CurrentSong].CreatePlayer();
					SongPlayer.Volume = MusicVolume * MasterVolume;
					SongPlayer.Play();
					SongChanged = false;
				}
			}

			/// <summary>
			/// Gets or creates the player for a file in the default sounds folder and queues its
			/// playback. The volume is read when the action runs on the worker thread, not when it
			/// is queued.
			/// </summary>
			public static void PlaySound(String soundName, bool restart = false)
			{
				var soundPlayer = GetSoundPlayer(soundName, false);

				if (soundPlayer.Status == SoundStatus.Playing && !restart) {
					return;
				}

				var action = new Action(() => {
					soundPlayer.Volume = SoundVolume * MasterVolume;
					soundPlayer.Play();
				});
				lock (_soundQueue) {
					_soundQueue.Enqueue(action);
				}
			}

			/// <summary>
			/// Volume falls off as (1 − |relativePosition|)² and pan comes from relativePosition.X.
			/// Example: (0.5, 0) gives distance 0.5, a volume factor of 0.25 and a pan of 0.5.
			/// withPath treats soundName as a full file path.
			/// </summary>
			public static void PlayStereoSound(String soundName, Vector2 relativePosition, bool withPath = false, bool multiPlay = false)
			{
				var soundPlayer = GetSoundPlayer(soundName, withPath);

				if (!multiPlay && soundPlayer.Status == SoundStatus.Playing) {
					return;
				}

				var action = new Action(() => {
					var distance = 1.0f - relativePosition.Length();
					soundPlayer.Volume = SoundVolume * MasterVolume * (distance * distance);
					soundPlayer.Pan = relativePosition.X;
					soundPlayer.Play();
				});
				lock (_soundQueue) {
					_soundQueue.Enqueue(action);
				}
			}

			/// <summary>
			/// The cache key is soundName exactly as given, so the same file requested by short
			/// name and by full path gets two entries.
			/// </summary>
			private static SoundPlayer GetSoundPlayer(String soundName, bool withPath) // shortcut function
			{
				SoundPlayer soundPlayer = null;
				if (!_soundDictionary.ContainsKey(soundName)) {
					var filePath = withPath ? soundName : string.Format("/Application/assets/sounds/CA/{0}.wav", soundName);
					soundPlayer = new Sound(filePath).CreatePlayer();
					_soundDictionary[soundName] = soundPlayer;
				}
				else {
					soundPlayer = _soundDictionary[soundName];
				}
				return soundPlayer;
			}

			/// <summary>
			/// Runs forever on a thread-pool thread and takes one action at a time under the lock,
			/// so playback calls happen away from the caller's thread. Count is checked again
			/// inside the lock because the outer check is made without it.
			/// </summary>
			private static void SoundThread(Object obj)
			{
				while (true) // loops forever over queue
				{
					if (_soundQueue.Count > 0)
					{
						lock (_soundQueue)
						{
							if (_soundQueue.Count > 0)
							{
								var action = _soundQueue.Dequeue();
								action.Invoke();
							}
						}
					}
				}
			}
		}
		#endregion Sound

		#region AdjustableDelayAction
		/// <summary>
		/// Scales the time passed to a DelayTime: with Speed 2, a one-second delay finishes after
		/// half a second of real time, and Speed 0 holds it in place.
		/// </summary>
		public class AdjustableDelayAction : DelayTime
		{
			public float Speed { get; set; }

			public AdjustableDelayAction()
			{
				Speed = 1.0f;
			}

			public override void Update(float dt)
			{
				base.Update(dt * Speed);
			}
		}
		#endregion AdjustableDelayAction

		#region ParticleEffectsManager
		/// <summary>
		/// Particle system drawn as a GameEngine2D node. A fixed pool of Particle objects is made
		/// up front; the first ActiveParticles entries are live and the rest are spare. The Add
		/// methods fill the next spare slot, Tick moves particles and retires them by swapping with
		/// the last live one, and DrawParticles draws one textured quad per live particle with its
		/// own shader.
		/// </summary>
		public class ParticleEffectsManager : Node
		{
			/// <summary>
			/// The layout has to match the VertexFormat list in the constructor (Float2, Float2,
			/// Float4) and the attribute bindings 0–2 set in DrawParticles.
			/// </summary>
			public struct VertexData
			{
				public Vector2 position;
				public Vector2 uv;
				public Vector4 color;
			};

			/// <summary>
			/// A class, not a struct, so the reference taken from Particles in Tick and the Add
			/// methods is changed in place. Stars use color1 and color2 as a distance gradient;
			/// other particles switch to color2 when they enter stage 2.
			/// </summary>
			public class Particle
			{
				public Vector2 position;
				public Vector2 velocity;
				public Vector2 friction;
				public Vector4 color;
				public Vector4 color1;
				public Vector4 color2;
				public bool stage2;
				public float time;
				public float lifetime;
				public Vector2 size;
				public Vector2 maxSize;
				public Vector2 minSize;
				public float gravity;
				public bool star;
			};

			/// <summary>
			/// Pool size and quad capacity of imm_quads; ActiveParticles cannot pass it because the
			/// Add methods return when the pool is full.
			/// </summary>
			private int max_particles { get { return 768; } }

			public List<Particle> Particles;
			public int ActiveParticles;
			public VertexBuffer VertexBuffer;
			public VertexData[] VertexDataArray;
			public ushort[] IndexDataArray;
			public ShaderProgram ShaderProgram;
			public Texture2D ParticleDotTexture;

			string m_particleFileName;

			public ParticleEffectsManager(String particleFileName)
			{
				m_particleFileName = particleFileName;

				Particles = new List<Particle>();
				
				for (int i = 0; i < max_particles; i++)
				{
					Particles.Add(new Particle());
				}
				
				//schedule a tick
				Scheduler.Instance.Schedule(this, Tick, 0.0f, false, 0);
				this.AdHocDraw += DrawParticles;
				
				imm_quads = new ImmediateModeQuads<VertexData>(Director.Instance.GL, (uint)max_particles,
				                                               new VertexFormat[] {VertexFormat.Float2, VertexFormat.Float2, VertexFormat.Float4});
			}
			/// <summary>
			/// Loads the shader and the dot texture that DrawParticles uses; both are null until
			/// this runs, so it has to be called before the node draws. Calling it again disposes
			/// the previous pair first.
			/// </summary>
			public void EnterLevel()
			{
				if (ShaderProgram != null)
					ShaderProgram.Dispose();
				if (ParticleDotTexture != null)
					ParticleDotTexture.Dispose();
				ShaderProgram = new ShaderProgram("/Application/assets/pfx.cgx");
				ParticleDotTexture = new Texture2D(Constants.LEVELS_PATH + m_particleFileName, false);

			}

			public void Tick(float dt)
			{
				// speed_factor is how full the pool is at the start of the tick; a fuller pool
				// ages particles faster.
				float speed_factor = (float)ActiveParticles / (float)(Particles.Count);
				
				// The dt passed in is discarded: each tick advances a fixed 1/60 s, and velocities
				// are applied per tick, not per second.
				dt = 1.0f / 60.0f;
				
				for (int i = 0; i < ActiveParticles; i++)
				{
					var particle = Particles[i];

					if (particle.star)
					{
						// Stars recompute their velocity from their current distance to the screen
						// centre each tick, so they speed up as they move outward; their colour is
						// recomputed the same way.
						particle.velocity = CalculateStarVelocity(particle.position);
						particle.color = CalculateStarColor(particle);
						if (particle.velocity == Vector2.Zero) Console.WriteLine("Support.ParticleEffectsManager.Tick - Velocity is Zero.");
						particle.position = particle.position + particle.velocity;

					}
					else
					{

						if (particle.stage2)
						{
							// Stage-2 particles re-aim at the player's middle each tick at 10
							// units per tick, so they follow the player.
							var vector = Game.Instance.Player.GetMiddlePosition() - particle.position;
							vector = vector.Normalize();
							vector *= 10;
							particle.velocity = vector;
						}

						particle.position = particle.position + particle.velocity;
						particle.time += dt;
						// Each tick adds dt × (1 + speed_factor). Example: a 0.2 s lifetime lasts
						// about 12 ticks in a nearly empty pool but 6 ticks when the pool is full.
						particle.time += dt * speed_factor;
					}
				}

				// The second pass retires or advances particles. Removal swaps the particle with
				// the last live one and lowers the count, then i-- checks the same slot again so
				// the swapped-in particle is not skipped; the retired object stays in the pool for
				// reuse.
				for (var i = 0; i < ActiveParticles; i++)
				{
					var particle =  Particles[i];
					if (particle.star)
					{
						// Stars stay alive until they leave the screen rectangle; their time and
						// lifetime are not used.
						if(particle.position.X< 0 || particle.position.Y < 0 || particle.position.X> Director.Instance.GL.Context.Screen.Width ||particle.position.Y > Director.Instance.GL.Context.Screen.Height)
						{
							Particles[i] = Particles[ActiveParticles - 1];
							Particles[ActiveParticles - 1] = particle;

							ActiveParticles--;
							i--;
						}
					}
					else if (particle.time >= particle.lifetime)
					{
						// When stage 1 runs out, stage 2 begins: the colour switches to color2,
						// time resets, and the particle has 0.4 s to fly at the player. When stage
						// 2 runs out, the particle is removed.
						if (!particle.stage2)
						{
							particle.stage2 = true;
							particle.time = 0;
							particle.color = particle.color2;
							particle.lifetime = 0.4f;

							EntityPlayer player = Game.Instance.Player;
							var aimed_at = player.GetMiddlePosition();
							var vector = aimed_at - particle.position;
							vector = vector.Normalize();
							vector *= 10;

							particle.velocity = vector;
						}
						else
						{
							Particles[i] = Particles[ActiveParticles - 1];
							Particles[ActiveParticles - 1] = particle;

							ActiveParticles--;
							i--;
						}
					}
				}
			}

			/// <summary>
			/// Puts every pooled particle back to defaults and empties the active range.
			/// </summary>
			public void ResetParticles()
			{
				foreach (var particle in Particles)
				{
					particle.color = new Vector4(1, 1, 1, 1);
					particle.color1 = new Vector4(1, 1, 1, 1);
					particle.color2 = new Vector4(1, 1, 1, 1);
					particle.friction = Vector2.Zero;
					particle.gravity = 0.0f;
					particle.lifetime = 0.0f;
					particle.maxSize = Vector2.Zero;
					particle.minSize = Vector2.Zero;
					particle.position = new Vector2(-10, -10);
					particle.size = Vector2.Zero;
					particle.stage2 = false;
					particle.star = false;
					particle.time = 0.0f;
					particle.velocity = Vector2.Zero;
				}
				ActiveParticles = 0;
			}

			/// <summary>
			/// ratio is the distance from the screen centre divided by half the screen width.
			/// Example: on a 960-wide screen, a star 240 pixels out has ratio 0.5 and a colour
			/// halfway between color1 and color2.
			/// </summary>
			private Vector4 CalculateStarColor(Particle star)
			{
				Vector2 centerPositionPixel = new Vector2(Director.Instance.GL.Context.Screen.Width / 2.0f, Director.Instance.GL.Context.Screen.Height / 2.0f);
				float currentDistancePixel = (star.position - centerPositionPixel).Length();
				float fullDistancePixel = Director.Instance.GL.Context.Screen.Width / 2.0f;
				float ratio = currentDistancePixel / fullDistancePixel;
				Vector4 returnVal = Vector4.Zero;

				returnVal.A = FMath.Lerp(star.color1.A, star.color2.A, ratio);
				returnVal.R = FMath.Lerp(star.color1.R, star.color2.R, ratio);
				returnVal.G = FMath.Lerp(star.color1.G, star.color2.G, ratio);
				returnVal.B = FMath.Lerp(star.color1.B, star.color2.B, ratio);

				return returnVal;

			}

			/// <summary>
			/// Uses the same ratio as CalculateStarColor, going from maxSize at the centre to
			/// minSize at half the screen width.
			/// </summary>
			private Vector2 CalculateStarSize(Particle star)
			{
				Vector2 centerPositionPixel = new Vector2(Director.Instance.GL.Context.Screen.Width / 2.0f, Director.Instance.GL.Context.Screen.Height / 2.0f);
				float currentDistancePixel = (star.position - centerPositionPixel).Length();
				float fullDistancePixel = Director.Instance.GL.Context.Screen.Width / 2.0f;
				float ratio = currentDistancePixel / fullDistancePixel;
				Vector2 returnVal = Vector2.Zero;

				returnVal.X = FMath.Lerp(star.maxSize.X, star.minSize.X, ratio);
				returnVal.Y = FMath.Lerp(star.maxSize.Y, star.minSize.Y, ratio);

				return returnVal;

			}
			/// <summary>
			/// Pushes an identity model matrix so particle positions are used as given under the
			/// current view and projection, then pops it to restore the previous matrix. Each quad
			/// spans position to position + size and maps the full 0–1 texture.
			/// </summary>
			public void DrawParticles()
			{
				Director.Instance.GL.ModelMatrix.Push();
				Director.Instance.GL.ModelMatrix.SetIdentity();

				Matrix4 mvp = Director.Instance.GL.GetMVP();
				
				ShaderProgram.SetUniformValue(ShaderProgram.FindUniform("MVP"), ref mvp);
				ShaderProgram.SetAttributeBinding(0, "iPosition");
				ShaderProgram.SetAttributeBinding(1, "iUV");
				ShaderProgram.SetAttributeBinding(2, "iColor");
				
				Director.Instance.GL.Context.SetShaderProgram(ShaderProgram);
				Director.Instance.GL.Context.SetTexture(0, ParticleDotTexture);
				
				// imm_quads was created with max_particles capacity, the same as the pool size.
				Common.Assert(ActiveParticles <= imm_quads.MaxQuads);
				imm_quads.ImmBeginQuads((uint)ActiveParticles);
				
				for (int i = 0; i < ActiveParticles; i++)
				{
					var particle = Particles[i];
					
					imm_quads.ImmAddQuad(new VertexData() { position = particle.position + new Vector2(0.0f, 0.0f), uv = new Vector2(0.0f, 0.0f), color = particle.color },
					                     new VertexData() { position = particle.position + new Vector2(particle.size.X, 0.0f), uv = new Vector2(1.0f, 0.0f), color = particle.color },
					                     new VertexData() { position = particle.position + new Vector2(0.0f, particle.size.Y), uv = new Vector2(0.0f, 1.0f), color = particle.color },
					                     new VertexData() { position = particle.position + new Vector2(particle.size.X, particle.size.Y), uv = new Vector2(1.0f, 1.0f), color = particle.color });
				}
				
				imm_quads.ImmEndQuads();
				
				Director.Instance.GL.Context.SetShaderProgram(null);
				Director.Instance.GL.Context.SetVertexBuffer(0, null);
				Director.Instance.GL.ModelMatrix.Pop();


			}

			ImmediateModeQuads<VertexData> imm_quads;

			/// <summary>
			/// Each particle's position and velocity are offset separately by a random vector
			/// scaled by jitter; with jitter 0, every particle starts at the same place with the
			/// same motion.
			/// </summary>
			public void AddParticlesBurst(int count, Vector2 position, Vector2 velocity, Vector4 color, float jitter = 0, float scale_multiplier = 1f)
			{
				for (int i = 0; i < count; i++)
				{
					var new_pos = position + Game.Instance.Random.NextVector2() * jitter;
					var new_v =  velocity + Game.Instance.Random.NextVector2() * jitter;
					
					AddParticle(new_pos, new_v, color, scale_multiplier);
				}
			}

			public void AddParticlesBurstRandomly(int count, Vector2 position, Vector2 velocity, Vector4 color, float jitter = 0, float scale_multiplier = 1f)
			{
				for (int i = 0; i < count; i++)
				{
					// Like AddParticlesBurst, but each offset is also scaled by 1 + 0.5 ×
					// NextFloat().
					var new_pos = position + Game.Instance.Random.NextVector2() * jitter * (1 + (Game.Instance.Random.NextFloat() * (0.5f)));
					var new_v = velocity + Game.Instance.Random.NextVector2() * jitter * (1 + (Game.Instance.Random.NextFloat() * (0.5f)));

					AddParticle(new_pos, new_v, color, scale_multiplier);
				}
			}

			public void AddParticlesCone(int count, Vector2 position, Vector2 velocity, Vector4 color, float spread, float scale_multiplier = 1f)
			{
				for (int i = 0; i < count; i++)
				{
					// Spawns along the velocity line at a random fraction of it; the new velocity
					// is the original plus a copy rotated by a random share of spread, so with
					// spread 0 each particle moves at twice the given velocity.
					var new_position = position + (velocity * (float)Game.Instance.Random.NextDouble());
					var new_velocity = velocity + velocity.Rotate((float)Game.Instance.Random.NextDouble() * spread);
					
					AddParticle(new_position, new_velocity, color, scale_multiplier);
				}
			}

			public void AddColorChangeBurst(int count, Vector2 startPosition, Vector2 playerVelocity, Vector4 startColor, Vector4 endColor, float scale_multiplier = 1f)
			{
				for (int i = 0; i < count; i++)
				{
					// Spreads start positions along up to four times the player velocity and
					// multiplies each velocity component by an integer from Random.Next(12).
					// endColor is stored as color2 and shown once the particle reaches stage 2.
					var new_position = startPosition + (playerVelocity * (float)Game.Instance.Random.NextDouble()*4.0f);
					var new_velocity = playerVelocity + Game.Instance.Random.NextVector2();
					new_velocity.X = new_velocity.X * Game.Instance.Random.Next(12);
					new_velocity.Y = new_velocity.Y * Game.Instance.Random.Next(12);
					AddParticle(new_position, new_velocity, startColor, endColor, scale_multiplier);
				}
			}


			public void AddParticle(Vector2 position, Vector2 velocity, Vector4 color, float scale_multiplier)
			{
				AddParticle(position, velocity, color, color, scale_multiplier);
			}
			
			/// <summary>
			/// Returns without adding when the pool is full. Sets a first-stage lifetime of 0.2 s
			/// and a square size of 1.5 × scale_multiplier.
			/// </summary>
			public void AddParticle(Vector2 position, Vector2 velocity, Vector4 startColor, Vector4 endColor, float scale_multiplier)
			{
				if (ActiveParticles >= Particles.Count)
					return;
				
				var particle = Particles[ActiveParticles];

				particle.position = position;
				particle.velocity = velocity;
				particle.friction = Vector2.One;
				particle.color = startColor;
				particle.color2 = endColor;
				particle.time = 0f;
				particle.lifetime = 0.2f;
				particle.size = Vector2.One * 1.5f * scale_multiplier;
				particle.gravity = 1f;
				particle.stage2 = false;
				particle.star = false;
				ActiveParticles++;
			}

			/// <summary>
			/// Spawns stars near the screen centre with velocities pointing away from it.
			/// </summary>
			public void AddStarBurst(int numberStars)
			{
				for (int i = 0; i < numberStars; i++)
				{
					var position = RandomStarPosition();
					AddStarParticle(position, CalculateStarVelocity(position));
				}
			}

			/// <summary>
			/// Picks a point at a whole-pixel distance, from Random.Next(50), from the screen
			/// centre in a random direction.
			/// </summary>
			private Vector2 RandomStarPosition()
			{
				Vector2 visualCenterPosition = new Vector2(Director.Instance.GL.Context.Screen.Width / 2.0f, Director.Instance.GL.Context.Screen.Height / 2.0f);
				
				Vector2 randomPosition = Game.Instance.Random.NextVector2();
				randomPosition = randomPosition.Normalize();
				randomPosition *= (float)Game.Instance.Random.Next(50);
				visualCenterPosition += randomPosition;

				return visualCenterPosition;
			}

			/// <summary>
			/// Velocity points outward with a magnitude of distance / 100 per tick: a star 30
			/// pixels out moves 0.3. At the exact centre the product is zero, so a random direction
			/// is picked and a magnitude below 0.05 is raised to 10 to push the star away from the
			/// centre.
			/// </summary>
			private Vector2 CalculateStarVelocity(Vector2 position)
			{
				Vector2 center = new Vector2(Director.Instance.GL.Context.Screen.Width / 2.0f, Director.Instance.GL.Context.Screen.Height / 2.0f);
				Vector2 tempVelocity = position - center;
				float velocityMagnitude = tempVelocity.Length()/100.0f;
				
				tempVelocity = tempVelocity.Normalize();

				if (tempVelocity*velocityMagnitude == Vector2.Zero)
				{
					if (velocityMagnitude < 0.05) velocityMagnitude = 10;

					tempVelocity = Game.Instance.Random.NextVector2().Normalize();
				}

				return tempVelocity * velocityMagnitude;
			}

			/// <summary>
			/// Stars start as transparent white and on each tick take their colour from the
			/// distance gradient between color1 and color2.
			/// </summary>
			public void AddStarParticle(Vector2 position, Vector2 velocity)
			{
				if (ActiveParticles >= Particles.Count)
					return;

				var particle = Particles[ActiveParticles];

				particle.position = position;
				particle.velocity = velocity;
				particle.color = new Vector4(1,1,1,0);
				particle.color1= new Vector4(1,0.8f,0.8f,0);
				particle.color2= new Vector4(0.8f,0.8f,1,1);
				particle.time = 0f;
				particle.size = Vector2.One * 2.5f;
				particle.minSize = Vector2.One * 2f;
				particle.star = true;
				ActiveParticles++;
			}
		}
		#endregion ParticleEffectsManager

		/// <summary>
		/// Renders each tile of a texture into a small offscreen buffer and reads the pixels back,
		/// storing the raw RGBA bytes per tile under a name so MakeTexture can later build a
		/// separate texture for any tile.
		/// </summary>
		public class TextureTileMapManager
		{
			public struct VertexData
			{
				public Vector2 position;
				public Vector2 uv;
			};

			public VertexBuffer VertexBuffer;
			public ShaderProgram ShaderProgram;
			public VertexData[] VertexDataArray;
			public ushort[] IndexDataArray;

			/// <summary>
			/// Tile sizes are divided by this before rendering, so it sets the readback resolution
			/// for every later Add.
			/// </summary>
			public static int ScaleDivisor = 4;
			public class Entry
			{
				public int TilesX;
				public int TilesY;
				public int TileWidth;
				public int TileHeight;
				/// <summary>
				/// One byte list per tile, indexed tiles_x × y + x, each holding TileWidth ×
				/// TileHeight × 4 RGBA bytes.
				/// </summary>
				public List<List<Byte>> Data;
			}

			public Dictionary<String, Entry> TileData;

			public TextureTileMapManager()
			{
				// Four vertices and four indices, each vertex holding a position and a UV, drawn
				// as a triangle fan that covers the viewport.
				VertexBuffer = new VertexBuffer(4, 4, VertexFormat.Float2, VertexFormat.Float2);
				ShaderProgram = new ShaderProgram("/Application/assets/afx.cgx");
				VertexDataArray = new VertexData[4];
				IndexDataArray = new ushort[] { 0, 1, 2, 3 };
				TileData = new Dictionary<string, Entry>();
			}

			/// <summary>
			/// Diagnostic: draws the whole texture into a 32×32 buffer, prints every byte and the
			/// counts of bytes that are not 0 and not 254, restores the previous target, scissor
			/// and viewport, then presents the frame and waits 250 ms.
			/// </summary>
			public void TestOffscreen(String name, Texture2D texture)
			{
				var prev_scissor  = Director.Instance.GL.Context.GetScissor();
				var prev_viewport = Director.Instance.GL.Context.GetViewport();
				var prev_target   = Director.Instance.GL.Context.GetFrameBuffer();

				var target = new ColorBuffer(32, 32, PixelFormat.Rgba);
				var framebuffer = new FrameBuffer();
				framebuffer.SetColorTarget(target);
				
				Console.WriteLine("SetFrameBuffer(): enter");
				Director.Instance.GL.Context.SetFrameBuffer(framebuffer);
				Console.WriteLine("SetFrameBuffer(): exit");

				ShaderProgram.SetAttributeBinding(0, "iPosition");
				ShaderProgram.SetAttributeBinding(1, "iUV");
				
				texture.SetWrap(TextureWrapMode.ClampToEdge);
				texture.SetFilter(TextureFilterMode.Linear);
				Director.Instance.GL.Context.SetTexture(0, texture);
				
				Director.Instance.GL.Context.SetVertexBuffer(0, VertexBuffer);
				Director.Instance.GL.Context.SetShaderProgram(ShaderProgram);
				
				//render entire texture to tile
				Director.Instance.GL.Context.SetScissor(0, 0, 32, 32);
				Director.Instance.GL.Context.SetViewport(0, 0, 32, 32);
				
				float u0 = 0;
				float u1 = 1;
				float v0 = 0;
				float v1 = 1;
				
				VertexDataArray[0] = new VertexData { position = new Vector2(-1, -1), uv = new Vector2(u0, v1) };
				VertexDataArray[1] = new VertexData { position = new Vector2(-1,  1), uv = new Vector2(u0, v0) };
				VertexDataArray[2] = new VertexData { position = new Vector2( 1,  1), uv = new Vector2(u1, v0) };
				VertexDataArray[3] = new VertexData { position = new Vector2( 1, -1), uv = new Vector2(u1, v1) };
				
				VertexBuffer.SetIndices(IndexDataArray, 0, 0, 4);
				VertexBuffer.SetVertices(VertexDataArray, 0, 0, 4);
				Director.Instance.GL.Context.SetVertexBuffer(0, VertexBuffer);
				Director.Instance.GL.Context.DrawArrays(DrawMode.TriangleFan, 0, 4);
				
				//generate data
				var length = 32 * 32 * 4;
				var data = new byte[length];
				Console.WriteLine("ReadPixels(): enter");
				Director.Instance.GL.Context.ReadPixels(data, PixelFormat.Rgba, 0, 0, 32, 32);
				Console.WriteLine("ReadPixels(): exit");
				var bnonzero = 0;
				var bnonclear = 0;
				for (int i = 0; i < length; i++)
				{
					if (data[i] != 0) bnonzero++;
					if (data[i] != 254) bnonclear++;
					Console.Write("{0} ", data[i]);
					if (i % 32 == 0) Console.WriteLine("");
				}
				Console.WriteLine("");
				Console.WriteLine("nonzero: {0}, nonclear: {1}", bnonzero, bnonclear);
				
				Director.Instance.GL.Context.SetVertexBuffer(0, null);
				Director.Instance.GL.Context.SetShaderProgram(null);
				Director.Instance.GL.Context.SetFrameBuffer(prev_target);
				Director.Instance.GL.Context.SetScissor(prev_scissor); 
				Director.Instance.GL.Context.SetViewport(prev_viewport);
				
				Console.WriteLine("SwapBuffers(): enter");
				Director.Instance.GL.Context.SwapBuffers();
				Console.WriteLine("SwapBuffers(): exit");
				
				System.Threading.Thread.Sleep(250);
			}

			/// <summary>
			/// Example: a 256×128 texture with 4×2 tiles gives 64×64 tiles, divided by 4 to 16×16,
			/// so each tile stores 1024 bytes. Math.Max keeps each size at least 1 when the divisor
			/// is larger than the tile.
			/// </summary>
			public void Add(String name, Texture2D texture, int tiles_x, int tiles_y)
			{
				var tw = (int)FMath.Round(texture.Width / (float)tiles_x);
				var th = (int)FMath.Round(texture.Height / (float)tiles_y);

				tw /= ScaleDivisor;
				th /= ScaleDivisor;
				tw = Math.Max(1, tw);
				th = Math.Max(1, th);

				var target = new ColorBuffer(tw, th, PixelFormat.Rgba);
				var framebuffer = new FrameBuffer();
				framebuffer.SetColorTarget(target);
				var prev_target = Director.Instance.GL.Context.GetFrameBuffer();
				// The previous framebuffer, scissor and viewport are saved and set back after the
				// loop, so the caller's render state is left as it was.
				Director.Instance.GL.Context.SetFrameBuffer(framebuffer);

				ShaderProgram.SetAttributeBinding(0, "iPosition");
				ShaderProgram.SetAttributeBinding(1, "iUV");
				
				texture.SetWrap(TextureWrapMode.ClampToEdge);
				texture.SetFilter(TextureFilterMode.Linear);
				Director.Instance.GL.Context.SetTexture(0, texture);
				
				Director.Instance.GL.Context.SetVertexBuffer(0, VertexBuffer);
				Director.Instance.GL.Context.SetShaderProgram(ShaderProgram);
				
				var prev_scissor  = Director.Instance.GL.Context.GetScissor();
				var prev_viewport = Director.Instance.GL.Context.GetViewport();

				//render each tile into its own texture buffer
				Director.Instance.GL.Context.SetScissor(0, 0, tw, th);
				Director.Instance.GL.Context.SetViewport(0, 0, tw, th);
				
				Entry e = new Entry();
				e.TilesX = tiles_x;
				e.TilesY = tiles_y;
				e.TileWidth = tw;
				e.TileHeight = th;
				
				e.Data = new List<List<byte>>();
				for (int i = 0; i < tiles_y * tiles_x; i++)
					e.Data.Add(new List<Byte>());

				//render each tile
				var size = new Vector2(1, 1) / new Vector2(tiles_x, tiles_y);

				for (int y = 0; y < tiles_y; y++)
				{
					
					for (int x = 0; x < tiles_x; x++)
					{
						
						float u0 = (size.X * (x + 0));
						float u1 = (size.X * (x + 1));
						// V is counted from the other end of the row index: with tiles_y 2, row y
						// 0 samples v 0.5 to 1.0 and row 1 samples 0 to 0.5.
						float v0 = (size.Y * ((tiles_y - 1) - y + 0));
						float v1 = (size.Y * ((tiles_y - 1) - y + 1));
						
						// v1 goes to the vertices at clip y −1 and v0 to those at y +1, stretching
						// the tile's UV rectangle over the whole viewport.
						VertexDataArray[0] = new VertexData { position = new Vector2(-1, -1), uv = new Vector2(u0, v1) };
						VertexDataArray[1] = new VertexData { position = new Vector2(-1,  1), uv = new Vector2(u0, v0) };
						VertexDataArray[2] = new VertexData { position = new Vector2( 1,  1), uv = new Vector2(u1, v0) };
						VertexDataArray[3] = new VertexData { position = new Vector2( 1, -1), uv = new Vector2(u1, v1) };
						
						VertexBuffer.SetIndices(IndexDataArray, 0, 0, 4);
						VertexBuffer.SetVertices(VertexDataArray, 0, 0, 4);
						Director.Instance.GL.Context.SetVertexBuffer(0, VertexBuffer);
						Director.Instance.GL.Context.DrawArrays(DrawMode.TriangleFan, 0, 4);
						
						byte[] read_pixels = new byte[tw * th * 4];
						// Reads the tile right after drawing it, because the next tile is drawn
						// into the same buffer.
						Director.Instance.GL.Context.ReadPixels(read_pixels, PixelFormat.Rgba, 0, 0, tw, th);
						
						var data = e.Data[tiles_x * y + x];
						for (int i = 0; i < (tw * th * 4); i++)
						{
							data.Add(read_pixels[i]);
						}
					}
				}
				
				Director.Instance.GL.Context.SetVertexBuffer(0, null);
				Director.Instance.GL.Context.SetShaderProgram(null);
				Director.Instance.GL.Context.SetFrameBuffer(prev_target);
				Director.Instance.GL.Context.SetScissor(prev_scissor); 
				Director.Instance.GL.Context.SetViewport(prev_viewport);
				framebuffer.Dispose();
				target.Dispose();
				
				// Replaces any earlier entry with the same name.
				TileData[name] = e;
			}

			/// <summary>
			/// tile uses the same tiles_x × y + x index; a name that was never added throws from
			/// the dictionary lookup.
			/// </summary>
			public Texture2D MakeTexture(String name, int tile)
			{
				Entry e = TileData[name];
				
				Texture2D texture = new Texture2D(e.TileWidth, e.TileHeight, false, PixelFormat.Rgba);
				texture.SetPixels(0, e.Data[tile].ToArray());

				return texture;
			}
		}
	}
}
