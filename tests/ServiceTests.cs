/*
 * Checks what the game sends out through Engine.Events and the session output: Social reports,
 * audio plays, vibration, movies and URLs. Each test starts a scene to reset the game statics,
 * often clears Engine.Events, then calls the game's services directly and compares the events in
 * order.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Achievements, sound settings and the device calls.
/// </summary>
public class ServiceTests
{
	[Fact]
	public void ARunPastTheHighScoreReportsSurvivalAndTheLeaderboardAndAnEarlyEndNeither()
	{
		Session s = Play.Start("Impact");
		// A full 125-second run reports the progress 184644 and a three-digit leaderboard score
		// starting with 1, but never the id 177794.
		s.Run(125);
		Assert.True(s.Printed("Social.ReportProgress: 184644 100"));
		Assert.False(s.Printed("Social.ReportProgress: 177794"));
		Assert.Matches(@"Social.ReportScore: 1\d\d to 258583", string.Join("\n", s.Output));

		s = Play.Start("Impact");
		s.Run(20);
		// Damage of 11, above the starting population of 10, ends the game within a second, before
		// either report is made.
		Play.Game.damagePlanet(11);
		s.Run(1);
		Assert.True(s.Printed("startCameraTransition(ToGameOverFromPlaying)"));
		Assert.False(s.Printed("Social.ReportProgress: 184644"));
		Assert.False(s.Printed("Social.ReportScore"));
	}

	[Fact]
	public void AchievementsAreReportedWhenTheirAmountsAreReached()
	{
		Play.Start("Credits").Run(Session.FrameTime);
		Assert.Contains("Social.ReportProgress: 177804 100", Engine.Events);
		Engine.Events.Clear();
		// The six expected reports come in this order. The last repeats the first because, after
		// newGame, population(11) reports again.
		GameplayStatistics.population(11);
		GameplayStatistics.population(12);
		GameplayStatistics.population(0.4f);
		GameplayStatistics.population(1);
		GameplayStatistics.population(1);
		GameplayStatistics.shieldDied(10);
		GameplayStatistics.asteroidsDeflected = 100;
		GameplayStatistics.checkForAchievements();
		GameplayStatistics.newGame();
		GameplayStatistics.population(11);
		Assert.Equal(new[] {
			"Social.ReportProgress: 184684 100", "Social.ReportProgress: 184694 100",
			"Social.ReportProgress: 184704 100", "Social.ReportProgress: 184714 100",
			"Social.ReportProgress: 184774 100", "Social.ReportProgress: 184684 100" }, Engine.Events);
	}

	[Fact]
	public void SoundSettingsPersistAndGateMusicEffectsAndVibration()
	{
		Play.Start("Credits");
		Assert.Contains("AudioSource.Play: Music/warp looping pitch 1 volume 0.75", Engine.Events);
		GameObject source = Camera.main.gameObject;
		SoundManager sound = SoundManager.getInstance();
		// Pitch is held between 0.5 and 2, so 2.5 gives 2 and 0.3 gives 0.5.
		Assert.Equal(2.0f, sound.playSFXClip(SoundManager.EXPLOSION, 2.5f, 1, source).pitch);
		Assert.Equal(0.5f, sound.playSFXClip(SoundManager.EXPLOSION, 0.3f, 1, source).pitch);
		sound.vibrate();
		Assert.Contains("iPhoneUtils.Vibrate", Engine.Events);

		sound.setPlayMusic(false);
		sound.setPlaySFX(false);
		sound.setVibrate(false);
		Engine.Events.Clear();
		// A new SoundManager reads all three settings back as off, and with them off no music,
		// effect or vibration reaches Engine.Events.
		SoundManager again = new SoundManager();
		Assert.False(again.getPlayMusic() || again.getPlaySFX() || again.getVibrate());
		again.playMusicClip(SoundManager.MUSIC2);
		Assert.Null(again.playSFXClip(SoundManager.EXPLOSION, 1, 1, source));
		again.vibrate();
		Assert.Empty(Engine.Events);
	}

	[Fact]
	public void DeviceCallsShowTheMovieAndOpenTheWebPage()
	{
		Play.Start("Credits");
		Engine.Events.Clear();
		// Without the native plugin, the app version falls back to 1.0 with a log line, and music
		// is reported as not playing.
		OBJCPlugin.PlayVideo("howto");
		OBJCPlugin.GotoWebsite();
		Assert.Equal("1.0", OBJCPlugin.AppVersion());
		Assert.False(OBJCPlugin.IsMusicPlaying());
		Assert.Equal(new[] {
			"iPhoneUtils.PlayMovie: howto.mp4 CancelOnTouch Fill",
			"Application.OpenURL: http://studio.example/app/warp",
			"Debug.Log: Unable to get app version, Cocoa plugin needed." }, Engine.Events);
	}
}
