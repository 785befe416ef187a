/*
 * Drives the screens outside the descent through the test host and checks their visible and saved
 * results: scene changes through the Loading scene, the death screen's ranking and saved score
 * list, culture-formatted high score text, pause and time scale, sign-in state across title loads,
 * and exception reporting. Each test loads scenes, simulates key presses or clicks, advances
 * frames, then reads scene names, texts, PlayerPrefs and platform progress.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>The menus and screens around the descent: scene flow, death screen, high scores, pause,
/// sign-in and crash reports.</summary>
public class ScreenTests : GameTest
{
	/// <summary>
	/// Returns the GameObject of the first T in the scene that matches the filter, or of the first
	/// T when no filter is given; First throws when nothing matches.
	/// </summary>
	static GameObject Button<T>(System.Func<T, bool> which = null) where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>().First(which ?? (b => true)).gameObject;
	}

	[Fact]
	public void LoadingScreenBackButtonsAndOneMusicObjectCarryTheFlow()
	{
		Load("Title");
		MusicController music = MusicController.instance;
		// The scene button first switches to Loading, and only a frame later to HighScores.
		UnityHost.Click(Button<TouchButtonScene>());
		Frames(1);
		Assert.Equal("Loading", Application.loadedLevelName);
		Frames(1);
		Assert.Equal("HighScores", Application.loadedLevelName);
		LoadingManager.Load("Options", false);
		Frames(1);
		Assert.Equal("Options", Application.loadedLevelName);
		Press(KeyCode.Backspace);
		Frames(1);
		Assert.Equal("Title", Application.loadedLevelName);
		// Asserts that going back to Title kept the same music object rather than adding a second
		// one.
		Assert.Same(music, UnityEngine.Object.FindObjectsOfType<MusicController>().Single());
		UnityHost.Click(Button<TouchButtonExit>());
		Assert.True(UnityHost.quit);
	}

	[Fact]
	public void DeathScreenRanksTheDepthSavesItShowsTheAdWithButtonsHiddenAndSharesAScreenshot()
	{
		Load("Title");
		PlayerPrefs.SetString("highscores", "900,800,700,600,500");
		// With five saved scores, 650 falls between 700 and 600, so it is inserted there and 500
		// drops off the list.
		Player.feetTraveled = 650;
		UnityHost.Load("Death");
		bool hiddenDuringAd = false;
		// Records, at the moment the ad is shown, whether the share button is absent; after the ad
		// both buttons must be back.
		ChartboostSDK.Chartboost.didDisplayInterstitial += l => hiddenDuringAd = !Find<TouchButtonShare>();
		Frames(1);
		DeathManager death = Find<DeathManager>();
		Assert.True(hiddenDuringAd);
		Assert.True(Find<TouchButtonShare>() && Find<TouchButtonScene>());
		Assert.Equal("650.0 FT!", death.score.text);
		Assert.Equal("You earned the opal bone!", death.rank.text);
		Assert.Same(death.boneMaterials[6], death.bone.material);
		Assert.Equal("900,800,700,650,600", PlayerPrefs.GetString("highscores"));
		Assert.True(death.newHighScore.activeSelf);
		Assert.Equal(100, PlayGamesPlatform.Instance.progress["ACHIEVEMENT_ID_OPAL_BONE"]);

		UnityHost.Click(Button<TouchButtonShare>());
		Frames(1);
		byte[] png = File.ReadAllBytes(Directory.GetFiles(data, "*.png").Single());
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
		Press(KeyCode.Backspace);
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void HighScoresShowTheScoresSavedBeforeAQuitInAnyCultureWithTheirBonesAndBackGoesToTitle()
	{
		PlayerPrefs.SetString("highscores", "250");
		Player.feetTraveled = 120.5f;
		Load("Death");
		// Backspace leaves the death screen, then Escape quits, and Restart starts again so the
		// scores must come from PlayerPrefs.
		Press(KeyCode.Backspace);
		Press(KeyCode.Escape);
		Assert.True(UnityHost.quit);
		Restart();
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The German culture must produce comma decimals; the finally block restores the previous
		// culture even if loading throws.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { Load("HighScores"); }
		finally { CultureInfo.CurrentCulture = culture; }
		HighScoreManager scores = Find<HighScoreManager>();
		Assert.Equal("250,0 feet", scores.scoreTexts[0].text);
		Assert.Equal("120,5 feet", scores.scoreTexts[1].text);
		Assert.Same(scores.boneMaterials[2], scores.bones[0].material);
		Assert.Same(scores.boneMaterials[1], scores.bones[1].material);
		Press(KeyCode.Backspace);
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeTogglesThePauseMenuAndTimeBackAndGoingToTheBackgroundPause()
	{
		Load("Gameplay");
		PauseMenu pause = Find<PauseMenu>();
		Transform player = Player.instance.transform;
		Press(KeyCode.Escape);
		Assert.True(pause.isPaused && pause.transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal(0, Time.timeScale);
		// Holding S for ten paused frames must not move the player, since time is stopped.
		UnityHost.SetKey(KeyCode.S, true);
		Frames(10);
		Assert.Equal(0, player.position.y);
		Press(KeyCode.Backspace);
		Assert.False(pause.isPaused);
		Assert.Equal(1, Time.timeScale);
		UnityHost.ApplicationPause(true);
		Assert.True(pause.isPaused);
	}

	[Fact]
	public void TitleSignsInSignOutIsRememberedAndTheAchievementButtonSignsInAgain()
	{
		Load("Title");
		Assert.True(AchievementService.instance.isLoggedIn);
		UnityHost.Click(Button<SignOutButton>());
		Assert.False(AchievementService.instance.isLoggedIn);
		Assert.Null(Find<SignOutButton>());
		// An unlock while signed out must not reach the platform's progress.
		AchievementService.instance.UnlockAchievement("signed-out");
		Assert.False(PlayGamesPlatform.Instance.progress.ContainsKey("signed-out"));

		// Reloading Title checks that the sign-out was remembered instead of signing in again.
		Load("Title");
		Assert.False(AchievementService.instance.isLoggedIn);
		UnityHost.Click(Button<AchievementButton>());
		Assert.True(AchievementService.instance.isLoggedIn);
		Assert.NotNull(Find<SignOutButton>());
		UnityHost.Load("Gameplay");
		Player.instance.transform.parent.position = new Vector3(0, -1992, 0);
		Frames(1);
		Assert.Equal("1000.0 FT.", Find<ScoreText>().guiText.text);
		Assert.Equal(100, PlayGamesPlatform.Instance.progress["YOUR_ACHIEVEMENT_ID"]);
	}

	[Fact]
	public void FailedSignInIsStoredAsADecline()
	{
		PlayGamesPlatform.signInFails = true;
		Load("Title");
		Assert.False(AchievementService.instance.isLoggedIn);
		Assert.Equal("1", PlayerPrefs.GetString("DeclinedSignIn"));
	}

	[Fact]
	public void AScriptExceptionIsReportedOnceWithTheLevelNameByTheOneKeptReporter()
	{
		Load("Title");
		// This unparsable score list makes the high score screen throw; the loop triggers it
		// twice, yet only one report line and one reporter object may remain.
		PlayerPrefs.SetString("highscores", "not a number");
		for (int i = 0; i < 2; i++) {
			LoadingManager.Load("HighScores", false);
			Frames(2);
			Load("Title");
		}
		Assert.Single(UnityEngine.Object.FindObjectsOfType<Raygun>());
		string report = File.ReadAllLines(Mindscape.Raygun4Unity.RaygunClient.ReportFile).Single();
		Assert.Contains("FormatException", report);
		Assert.Contains("\"LoadedLevelName\":\"HighScores\"", report);
	}
}
