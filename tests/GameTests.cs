/*
 * Plays whole scenes started through Play.Start, which puts the game's statics back as they were
 * at the first start. Each test queues taps at given seconds, runs the frame loop and then checks
 * printed lines, the last frame's GUI text through Play.Drawn, PlayerPrefs keys and the
 * GameplayStatistics counters. A tap at (470, 310) opens the pause menu, and its buttons sit at x
 * 240.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Play, pause, game over, save and resume, statistics and credits, through the scenes as the
/// host builds them. Taps are pixels from the bottom left of the 480x320 screen.
/// </summary>
public class GameTests
{
	[Fact]
	public void PlaySwingsTheCameraInThenAsteroidsComeAndHitsCostPopulation()
	{
		Session s = Play.Start("Impact");
		s.Run(20);
		Assert.True(s.Printed("startCameraTransition(Intro)"));
		Assert.True(s.Printed("GUI: [pause] | POPULATION: 10 BILLION | 0 YEARS"));
		Assert.Equal(GameController.camGameFov, Camera.main.fieldOfView);
		Assert.True(s.Printed("+ Asteroid at (18.0, 0.0,"));
		// At 20 seconds the HUD shows 18 years, and the next test shows 2 years at 4 seconds, so
		// the count runs one year per second after the first two.
		Assert.Matches(@"POPULATION: [0-9.]+ BILLION \| 18 YEARS", Play.Drawn);
		Assert.DoesNotContain("POPULATION: 10 BILLION", Play.Drawn);
	}

	[Fact]
	public void PauseOpensTheMenuOverAFrozenGameAndResumeLetsTheYearsCountOn()
	{
		Session s = Play.Start("Impact");
		s.Tap(4, 470, 310);
		s.Run(7);
		// Paused at 4 seconds, the HUD behind the menu and the menu itself both show 2 years, and
		// pausing has written the save under pref1.
		Assert.Contains("POPULATION: 10 BILLION | 2 YEARS | PAUSED | 2 YEARS | [RESUME] | [RESTART] | [MENU] | [OPTIONS]", Play.Drawn);
		Assert.True(PlayerPrefs.HasKey("pref1"));
		s.Tap(7, 240, 160);
		s.Run(5);
		Assert.DoesNotContain("PAUSED", Play.Drawn);
		// Resumed at 7, the 12-second mark shows 7 years rather than 10, because the three paused
		// seconds did not count.
		Assert.Contains("| 7 YEARS", Play.Drawn);
	}

	[Theory]
	[InlineData(96, "MainMenu", true)]
	[InlineData(64, "Options", true)]
	[InlineData(128, "Impact", false)]
	public void PauseMenuChoicesSwingTheCameraAwayAndOnlyRestartDropsTheSave(float y, string level, bool saveKept)
	{
		Session s = Play.Start("Impact");
		s.Tap(4, 470, 310);
		// In the pause menu, y 128 is RESTART, 96 is MENU and 64 is OPTIONS. Only the restart
		// reloads Impact, keeps the session running, drops the save and shows a fresh 0-year HUD.
		s.Tap(5, 240, y);
		s.Run(8);
		Assert.True(s.Printed("Application.LoadLevel: " + level));
		Assert.Equal(saveKept, PlayerPrefs.HasKey("pref1"));
		Assert.Equal(level != "Impact", s.Ended);
		if (!saveKept) Assert.Contains("POPULATION: 10 BILLION | 0 YEARS", Play.Drawn);
	}

	[Fact]
	public void LosingThePopulationEndsTheGameAndRestartStartsAfresh()
	{
		Session s = Play.Start("Impact", Play.TempPrefs());
		s.Tap(3, 470, 310);
		// The game is paused at 3 seconds and resumed at 4. After that nothing is tapped until the
		// game is over.
		s.Tap(4, 240, 160);
		s.Run(125);
		Assert.True(s.Printed("startCameraTransition(ToGameOverFromPlaying)"));
		Assert.True(s.Printed("+ EarthExplosion"));
		Assert.Matches(@"GAME OVER \| YOU SURVIVED \d+ YEARS \| \[RESTART\] \| \[MENU\]$", Play.Drawn);
		// Game over removes the mid-game save under pref1, while pref2 is written.
		Assert.False(PlayerPrefs.HasKey("pref1"));
		Assert.True(PlayerPrefs.HasKey("pref2"));
		// RESTART is the first game over button, and it is tapped at the session's current time.
		s.Tap(s.Time, 240, 128);
		s.Run(3);
		Assert.True(s.Printed("Application.LoadLevel: Impact"));
		Assert.Contains("POPULATION: 10 BILLION | 0 YEARS", Play.Drawn);
	}

	[Fact]
	public void QuittingMidGameSavesItAndTheNextStartResumesItOnce()
	{
		// The save must still read back where decimals are written with a comma.
		Play.DecimalComma();
		string prefs = Play.TempPrefs();
		Session s = Play.Start("Impact", prefs);
		// One black hole is dropped at 30 seconds and is still there when the game quits at 31.
		s.Tap(30, 300, 200, 1);
		s.Run(31);
		string hud = Regex.Match(Play.Drawn, "POPULATION: .* YEARS").Value;
		s.Quit();
		string saved = Play.Game.serialise();
		int holes = Play.Game.blackHoles.length, objects = Play.Game.spaceObjects.length;

		// The second start reads the same file and runs one frame. The HUD, the object counts and
		// the dehashed state must match what was quit, and the save key is gone, so the game
		// resumes only once.
		Play.Start("Impact", prefs).Run(Session.FrameTime);
		Assert.Contains(hud, Play.Drawn);
		Assert.Equal(1, holes);
		Assert.Equal(holes, Play.Game.blackHoles.length);
		Assert.Equal(objects, Play.Game.spaceObjects.length);
		Assert.Equal(Serialise.dehash(saved), Serialise.dehash(Play.Game.serialise()));
		Assert.False(PlayerPrefs.HasKey("pref1"));
	}

	[Fact]
	public void SavedStatisticsLoadAtStartAndTheTimelineRunsTowardTheSavedHighScore()
	{
		Play.Start("Impact").Run(13);
		Assert.DoesNotContain("HIGH SCORE!", Play.Drawn);

		string prefs = Play.TempPrefs();
		Play.DecimalComma();
		// This start only writes statistics into the new file; the next start reads them.
		Play.Start("Impact", prefs);
		GameplayStatistics.highScore = 10.5f;
		GameplayStatistics.totalTimePlayed = 20.25f;
		GameplayStatistics.blackHolesUsed = 7;
		GameplayStatistics.saveToPrefs();
		PlayerPrefs.Save();

		Session s = Play.Start("Impact", prefs);
		Assert.Equal(7, GameplayStatistics.blackHolesUsed);
		Assert.Equal(10.5f, GameplayStatistics.highScore);
		Assert.Equal(20.25f, GameplayStatistics.totalTimePlayed);
		// At 13 seconds, 11 years have passed, which is beyond the saved 10.5, so the high score
		// text and sound come.
		s.Run(13);
		Assert.True(s.Printed("HIGH SCORE!"));
		Assert.True(s.Printed("AudioSource.Play: SoundFX/highscore2"));
	}

	[Fact]
	public void CreditsSlideInAndBackSlidesThemOutToOptions()
	{
		Session s = Play.Start("Credits");
		// BACK sits at (240, 48) and is tapped at 1.5 seconds.
		s.Tap(1.5f, 240, 48);
		s.Run(3);
		Assert.True(s.Printed("Code & Game Design | Graphic Design | Music & Sound FX | Production | Alex Marlow"));
		Assert.True(s.Printed("Debug.Log: BACK"));
		Assert.True(s.Printed("Application.LoadLevel: Options"));
		Assert.True(s.Ended);
	}
}
