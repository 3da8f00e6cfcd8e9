/*
 * Drives the game end to end. Each test runs it through Psm in a fresh temporary Documents folder
 * and feeds it a script of ';'-separated commands: waits, presses, holds, touches, drags, stick
 * moves and screen dumps. It then checks the text screens the game printed. Game.WriteSave seeds a
 * save file before a run, Game.Saved reads one level's record back afterwards by zero-based index,
 * and Game.Player pulls the player's position and colour out of a screen. Screens are indexed in
 * the order of the script's screen commands, so adding one shifts every later index, and touches
 * are fixed screen points.
 */
using System.Linq;
using Xunit;

namespace MisaZa.Tests
{
	// What a player does, played through the launcher with an input script, reading the text screen.
	public class PlayTests
	{
		[Fact]
		public void StartGoesFromTheSplashThroughTheTitleToTheMainMenu()
		{
			using (var game = new Psm())
			{
				// After a wait of 5 the splash is shown and after 125 more the title, with no
				// input; a Cross press then opens the main menu.
				game.Start("wait 5;screen;wait 125;screen;press Cross;wait 5;screen").Finish();
				Assert.Equal(0, game.ExitCode);
				string[] s = game.Screens;
				Assert.Contains("ui scenes: SplashUIS", s[0]);
				Assert.Contains("ui scenes: TitleUIS", s[1]);
				Assert.Contains("Label _lblTitle \"MisaZa\"", s[1]);
				Assert.Contains("ui scenes: MenuUIS", s[2]);
				Assert.Contains("Button _btnNew \"New Game\"", s[2]);
			}
		}

		[Fact]
		public void MainMenuOffersContinueAndTotalsOnlyWithProgressAndAsksBeforeANewGame()
		{
			using (var fresh = new Psm())
			{
				// Without a save file neither Continue nor the totals appear, and the button at
				// (202,149) goes straight to level select.
				fresh.Start(Game.Menu + ";screen;touch 202 149;wait 5;screen").Finish();
				Assert.DoesNotContain("_btnContinue", fresh.Screens[0]);
				Assert.DoesNotContain("Total Body Count", fresh.Screens[0]);
				Assert.Contains("ui scenes: LevelsUIS", fresh.Screens[1]);
			}
			using (var game = new Psm())
			{
				// The asserted totals, 6 bodies and 02:10 (130 s), are twice the per-level values,
				// one share for each of the two completed levels.
				Game.WriteSave(game.SaveFile, completed: 2, time: 65, bodyCount: 3);
				// With progress the same button at (202,149) first asks for confirmation.
				// (640,295) dismisses the prompt, and the second try confirms with (309,295) and
				// lands in level select with the progress wiped.
				game.Start(Game.Menu + ";screen;touch 202 149;wait 5;screen;touch 640 295;wait 5;screen;touch 202 149;wait 5;touch 309 295;wait 5;screen").Finish();
				string[] s = game.Screens;
				Assert.Contains("Button _btnContinue \"Continue Game\"", s[0]);
				Assert.Contains("\"Total Body Count: 6\"", s[0]);
				Assert.Contains("\"Total Time (02:10)\"", s[0]);
				Assert.DoesNotContain("_btnYes", s[0]);
				Assert.Contains("Label _lblReset \"Start New Game?\"", s[1]);
				Assert.Contains("ui scenes: MenuUIS", s[1]);
				Assert.DoesNotContain("_btnYes", s[2]);
				Assert.Contains("ui scenes: LevelsUIS", s[3]);
				Assert.Contains("Button _btn2 \"Locked\" disabled", s[3]);
				// Index 1, Level 2, reads back as locked with best time -1 and no bodies after the
				// reset.
				Assert.Equal((false, -1f, 0), Game.Saved(game.SaveFile, 1));
			}
		}

		[Fact]
		public void LevelSelectShowsUnlockedLevelsWithTheirRecordsTurnsPagesAndLeaves()
		{
			using (var game = new Psm())
			{
				Game.WriteSave(game.SaveFile, completed: 9, time: 75, bodyCount: 4);
				// With nine levels completed, Levels 1 to 10 are open and level select opens on
				// the page holding the newest one. The rightward drag turns back to page 1,
				// (920,40) opens settings over it, (480,485) closes settings and (50,516) returns
				// to the menu.
				game.Start(Game.Menu + ";touch 202 257;wait 5;screen;drag 300 300 800 300 10;wait 2;screen;touch 920 40;wait 2;screen;touch 480 485;wait 2;touch 50 516;wait 2;screen").Finish();
				string[] s = game.Screens;
				// Eight buttons make a page: Level 9 sits on button 1 of page 2, so 64 levels fill
				// the 8 pages.
				Assert.Contains("page 2/8", s[0]);
				Assert.Contains("Button _btn1 \"Level 9\"", s[0]);
				Assert.Contains("Button _btn2 \"Level 10\"", s[0]);
				Assert.Contains("Button _btn3 \"Locked\" disabled", s[0]);
				Assert.Contains("page 1/8", s[1]);
				Assert.Contains("Button _btn8 \"Level 8\"", s[1]);
				// Level 8 shows the seeded record: 4 bodies and 75 s, formatted as 01:15.
				Assert.Contains("Label _lblInfo8 \"Body Count: 4\"", s[1]);
				Assert.Contains("Label _lblTime8 \"Best Time (01:15)\"", s[1]);
				Assert.Contains("ui scenes: LevelsUIS > SettingsUIS", s[2]);
				Assert.Contains("ui scenes: MenuUIS", s[3]);
			}
		}

		[Fact]
		public void LevelIntroWaitsForATouchThenStartsTheLevel()
		{
			using (var game = new Psm())
			{
				// The button at (130,160) starts Level 1. Its intro has no UI scene and is still
				// waiting after 40 and then 60 more, until the touch at (480,272) starts play.
				game.Start(Game.NewGame + ";touch 130 160;wait 40;screen;wait 60;screen;touch 480 272;wait 40;screen").Finish();
				string[] s = game.Screens;
				Assert.Contains("ui scenes: (none)", s[0]);
				Assert.Contains("label \"Touch Screen to Start\"", s[0]);
				Assert.Contains("label \"Touch Screen to Start\"", s[1]);
				Assert.Contains("ui scenes: GameUIS", s[2]);
				// (110,132) in white is Level 1's starting state; later tests compare against it
				// to recognise a fresh start.
				Assert.Equal((110f, 132f, "1,1,1,1"), Game.Player(s[2]));
			}
		}

		[Fact]
		public void LevelIsPlayedToItsExit()
		{
			using (var game = new Psm())
			{
				// After 25 steps right the player is red and the counter reads 1/2. Forty-five
				// more bring 2/2 and switch the exit sprite to tile 1, the next 20 end on the
				// platform, and 110 more reach the exit.
				game.Start(Game.PlayLevel1 + ";screen;press Cross;wait 10;screen;wait 60;hold Right 25;screen;hold Right 45;screen;hold Right 20;screen;hold Right 110;wait 30;screen").Finish();
				string[] s = game.Screens;
				Assert.Equal((110f, 132f, "1,1,1,1"), Game.Player(s[0]));
				Assert.Contains("label \"0/2\"", s[0]);
				Assert.Contains("sprite exit.png at (836,132) tile 0", s[0]);
				Assert.True(Game.Player(s[1]).Y > 160, "the player jumps");
				Assert.Equal("1,0,0,1", Game.Player(s[2]).Color);
				Assert.Contains("label \"1/2\"", s[2]);
				// While the player is red, the red tiles are drawn with FocusShader and the green
				// ones with AntiFocusShader.
				Assert.Contains("tiles world.png x8 color (1,0,0,1) shader FocusShader", s[2]);
				Assert.Contains("tiles world.png x3 color (0,1,0,1) shader AntiFocusShader", s[2]);
				Assert.Contains("label \"2/2\"", s[3]);
				Assert.Contains("sprite exit.png at (836,132) tile 1", s[3]);
				var onPlatform = Game.Player(s[4]);
				// With 22-pixel tiles the accepted range is 396 to 528, that is 18 × 22 up to 26 ×
				// 22 − 44.
				Assert.InRange(onPlatform.X, 18 * 22, 26 * 22 - 44);
				Assert.Equal(132f, onPlatform.Y);
				Assert.Contains("label \"LEVEL COMPLETE\"", s[5]);
			}
		}

		[Fact]
		public void RobotKillsThePlayerOnContact()
		{
			using (var game = new Psm())
			{
				Game.WriteSave(game.SaveFile, completed: 1);
				// One completed level opens Level 2, chosen with (363,160). The single-step
				// Right+Cross holds make running jumps that carry the player past x 572 into the
				// robots.
				game.Start(Game.Menu + ";touch 202 257;wait 5;touch 363 160;wait 40;press Cross;wait 40;screen;hold Right 20;hold Right+Cross 1;hold Right 160;hold Right+Cross 1;hold Right 40;wait 60;screen").Finish();
				string[] s = game.Screens;
				Assert.DoesNotContain("_failText", s[0]);
				Assert.Contains("Label _failText", s[1]);
				Assert.Contains("robot.png", s[1]);
				// A robot's kill leaves the player uncoloured; the green strip would leave it red.
				Assert.Equal("1,1,1,1", Game.Player(s[1]).Color);
				Assert.True(Game.Player(s[1]).X > 26 * 22, "the player died past the pit, among the robots");
			}
		}

		[Fact]
		public void DeathShowsTheFailTextAndAButtonRestartsTheLevelCountingTheBody()
		{
			using (var game = new Psm())
			{
				// Walking right and then back left kills the player while red. Cross after death
				// restarts the level, and the button at (919,107) restarts it again mid-run.
				game.Start(Game.PlayLevel1 + ";hold Right 25;hold Left 60;screen;wait 30;press Cross;wait 30;screen;hold Right 10;touch 919 107;wait 30;screen").Finish();
				string[] s = game.Screens;
				Assert.Contains("Label _failText", s[0]);
				Assert.Equal("1,0,0,1", Game.Player(s[0]).Color);
				Assert.DoesNotContain("_failText", s[1]);
				Assert.Equal((110f, 132f, "1,1,1,1"), Game.Player(s[1]));
				Assert.Contains("label \"0/2\"", s[1]);
				Assert.Equal(110f, Game.Player(s[2]).X);
				// The count of 2 for Level 1 covers the death and the button restart.
				Assert.Equal(2, Game.Saved(game.SaveFile, 0).BodyCount);
			}
		}

		[Fact]
		public void LevelCompleteRecordsTheLevelUnlocksTheNextAndGoesOnToItsIntro()
		{
			using (var game = new Psm())
			{
				// Holding Right for 210 reaches the exit in about two seconds with no deaths; each
				// Cross then moves on, first to Level 2's intro, then into play.
				game.Start(Game.PlayLevel1 + ";hold Right 210;wait 30;screen;press Cross;wait 40;screen;press Cross;wait 40;screen").Finish();
				string[] s = game.Screens;
				Assert.Contains("label \"LEVEL COMPLETE\"", s[0]);
				Assert.Contains("label \"TIME (00:02)\"", s[0]);
				Assert.Contains("label \"Body Count: 0\"", s[0]);
				Assert.Contains("label \"1%\"", s[0]);
				Assert.Contains("label \"Touch Screen to Start\"", s[1]);
				Assert.Contains("ui scenes: GameUIS", s[2]);
				Assert.Equal((110f, 132f, "1,1,1,1"), Game.Player(s[2]));
				var first = Game.Saved(game.SaveFile, 0);
				// The recorded best time, checked as a range, fits the 00:02 shown on the complete
				// screen.
				Assert.InRange(first.BestTime, 2f, 4f);
				Assert.True(Game.Saved(game.SaveFile, 1).Unlocked);
			}
		}

		[Fact]
		public void LastLevelLeadsToTheFinishScreenAndBackToTheMenu()
		{
			using (var game = new Psm())
			{
				Game.WriteSave(game.SaveFile, completed: 63);
				// With 63 completed, level select opens on page 8, whose last button (829,374) is
				// Level 64. Finishing it shows the finish screen rather than a next intro, and
				// after Cross and a wait of 200 the title returns.
				game.Start(Game.Menu + ";touch 202 257;wait 5;screen;touch 829 374;wait 40;press Cross;wait 40;hold Right 210;wait 30;press Cross;wait 5;screen;press Cross;wait 200;screen").Finish();
				string[] s = game.Screens;
				Assert.Contains("Button _btn8 \"Level 64\"", s[0]);
				Assert.Contains("ui scenes: FinishUIS", s[1]);
				Assert.Contains("Label _lblLine1 \"Congratulations human!\"", s[1]);
				Assert.Contains("ui scenes: TitleUIS", s[2]);
				Assert.InRange(Game.Saved(game.SaveFile, 63).BestTime, 2f, 4f);
			}
		}

		[Fact]
		public void SettingsChangeTheVolumesWithinTheirLimitsShowCreditsAndPauseTheGame()
		{
			using (var game = new Psm())
			{
				// After the one lowering below, six raises take music from 4 to 10, where its up
				// button turns disabled.
				string upTo10 = string.Concat(Enumerable.Repeat("touch 686 119;", 6));
				// Opened from the menu, settings has no Level Select button; music starts at 5 and
				// sound at its maximum, 10. (200,119) and (200,291) lower music and sound by one,
				// (877,516) opens credits, (50,516) backs out and (480,485) closes settings.
				game.Start(Game.Menu + ";touch 920 40;wait 2;screen;touch 200 119;wait 2;touch 200 291;wait 2;screen;" + upTo10 + "wait 2;screen;touch 877 516;wait 2;screen;touch 50 516;wait 2;screen;touch 480 485;wait 2;screen").Finish();
				string[] s = game.Screens;
				Assert.Contains("ui scenes: MenuUIS > SettingsUIS", s[0]);
				Assert.DoesNotContain("_buttonLevelSelect", s[0]);
				Assert.Contains("_imageM5", s[0]);
				Assert.DoesNotContain("_imageM6", s[0]);
				Assert.Contains("_imageS10", s[0]);
				Assert.Contains("Button _buttonSoundUp \"\" disabled", s[0]);
				Assert.DoesNotContain("_imageM5", s[1]);
				Assert.Contains("_imageM4", s[1]);
				Assert.DoesNotContain("_imageS10", s[1]);
				Assert.DoesNotContain("_buttonSoundUp \"\" disabled", s[1]);
				Assert.Contains("_imageM10", s[2]);
				Assert.Contains("Button _buttonMusicUp \"\" disabled", s[2]);
				Assert.Contains("ui scenes: MenuUIS > SettingsUIS > CreditsUIS", s[3]);
				Assert.Contains("ui scenes: MenuUIS > SettingsUIS", s[4]);
				Assert.DoesNotContain("CreditsUIS", s[4]);
				// The trailing newline makes sure no scene is stacked after MenuUIS.
				Assert.Contains("ui scenes: MenuUIS\n", s[5]);
			}
			using (var game = new Psm())
			{
				// Opened during play with (919,33), settings adds Level Select and keeps the
				// player still while Right is held; its button at (480,403) leaves for level
				// select.
				game.Start(Game.PlayLevel1 + ";touch 919 33;wait 2;screen;hold Right 30;screen;touch 480 403;wait 60;screen").Finish();
				string[] s = game.Screens;
				Assert.Contains("ui scenes: GameUIS > SettingsUIS", s[0]);
				Assert.Contains("Button _buttonLevelSelect \"Level Select\"", s[0]);
				Assert.Equal(Game.Player(s[0]).X, Game.Player(s[1]).X);
				Assert.Contains("ui scenes: LevelsUIS", s[2]);
			}
		}

		[Fact]
		public void HighScoresListThePlayersPostedProgressOnEachBoard()
		{
			using (var game = new Psm())
			{
				Game.WriteSave(game.SaveFile, completed: 3);
				// Send does not wait for the game, so the script pauses here until the output
				// shows the posted score of 3 before the high scores are opened.
				game.Start(Game.Menu + ";touch 202 257;wait 5").WaitFor("\"score\":\"3\"");
				// (50,516) leaves level select and (202,436) opens the scores; (757,30) and then
				// (757,86) switch the board popup from All Time to Friends.
				game.Send("touch 50 516;wait 5;touch 202 436;wait 5;screen;touch 757 30;wait 2;touch 757 86;wait 2;screen;touch 50 516;wait 5;screen").Finish();
				string[] s = game.Screens;
				Assert.Contains("ui scenes: ScoreBoardUI", s[0]);
				Assert.Contains("PopupList typePopup \"All Time\"", s[0]);
				Assert.Contains("Label rank \"1\"", s[0]);
				Assert.Contains("Label name \"Player\"", s[0]);
				Assert.Contains("Label score \"3\"", s[0]);
				Assert.Contains("PopupList typePopup \"Friends\"", s[1]);
				Assert.Contains("Label name \"Player\"", s[1]);
				Assert.Contains("ui scenes: MenuUIS", s[2]);
			}
		}

		[Fact]
		public void ProgressIsKeptAcrossTwoRunsThroughTheSaveFile()
		{
			using (var game = new Psm())
			{
				// Both runs share this Psm's Documents folder, so the second reads the save the
				// first wrote. Output keeps both runs' text, and the first run asks for no screen,
				// so the indexes below are the second run's.
				game.Start(Game.PlayLevel1 + ";hold Right 210;wait 30;press Cross;wait 5").Finish();
				game.Start(Game.Menu + ";screen;touch 202 257;wait 5;screen").Finish();
				string[] s = game.Screens;
				Assert.Contains("Button _btnContinue \"Continue Game\"", s[0]);
				Assert.Contains("\"Total Body Count: 0\"", s[0]);
				Assert.Contains("Button _btn2 \"Level 2\"", s[1]);
				Assert.Contains("Button _btn3 \"Locked\" disabled", s[1]);
			}
		}
	}
}
