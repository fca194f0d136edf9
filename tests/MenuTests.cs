/*
 * Checks the main menu from launch onward. It covers how saved prefs change what is shown, when a
 * tap opens the song list, how the rate-me and quit dialogs block taps and buttons, and the
 * hand-offs to the tutorial, the store, ads and screenshots. Each test builds a new Player, which
 * rewrites the prefs file and restarts the program, so saved values come only from the strings
 * passed in. The checks are timed to the menu's start-up: a tap at launch is ignored, and dialogs
 * are checked after their short animations.
 */
using UnityEngine;
using Xunit;

public class MenuTests {

	[Fact]
	public void FirstLaunchOnlyRecordsItselfAndHidesAZeroBestScore () {
		Player player = new Player();
		player.Type("wait 2");
		// With no saved best score the label is not shown at all.
		Assert.Null(player.Shown("BestScoreLabel"));
		Assert.Contains("clip star_empty", player.Shown("SongButton_1_Star_1"));
		Assert.DoesNotContain("ad interstitial", player.Output);
		// A first launch requests no interstitial and only saves the second-start flag.
		Assert.Equal("true", PlayerPrefs.GetString("isSecondStart"));
	}

	[Fact]
	public void LaterLaunchShowsSavedStarsAndBestScoreAndAsksForAnInterstitial () {
		// Each pref is a "key<TAB>value" line written before the program starts.
		Player player = new Player("isSecondStart\ttrue", "SongButton_2_stars\t2", "BestScore\t1500");
		// The interstitial is requested between 1.5 s and 1.6 s after launch.
		player.Type("wait 1.5");
		Assert.DoesNotContain("ad interstitial", player.Output);
		player.Type("wait 0.1");
		Assert.Contains("ad interstitial HomeScreen", player.Output);
		Assert.Contains("text \"BEST SCORE 1500\"", player.Shown("BestScoreLabel"));
		// A saved 2 fills stars 1 and 2 and leaves star 3 empty.
		Assert.Contains("clip star_fill", player.Shown("SongButton_2_Star_2"));
		Assert.Contains("clip star_empty", player.Shown("SongButton_2_Star_3"));
	}

	[Fact]
	public void TapBelowTheTopStripOnceTheMenuIsReadyShowsTheSongList () {
		Player player = new Player();
		// A tap at launch is ignored, and a tap at y 1200 is in the top strip. Only the third tap,
		// once the menu is ready, shows the song list and hides the logo.
		player.Type("tap 360 600", "wait 1.5");
		Assert.Contains("scale (0.001, 0.001)", player.Shown("SongButton_1"));
		player.Type("tap 360 1200", "wait 1.5");
		Assert.Contains("scale (0.001, 0.001)", player.Shown("SongButton_1"));
		player.Type("tap 360 600", "wait 1.5");
		Assert.Contains("sound PushToPlaySFX", player.Output);
		Assert.Contains("scale (1, 1)", player.Shown("SongButton_5"));
		Assert.Contains("scale (0, 0)", player.Shown("GameLogo"));
	}

	[Fact]
	public void FirstPickKeepsTheSongAndGoesThroughTheTutorial () {
		Player player = new Player();
		player.Type("wait 2", "tap 360 600", "wait 1.5", "press SongButton_3", "wait 1.4");
		GameManager manager = Player.Find<GameManager>("GameManager");
		// The first pick is stored on the GameManager before the scene changes. With the tutorial
		// not yet watched, it leads to HowToPlay.
		Assert.Equal("Synth5", manager.currentSongName);
		Assert.Equal("SongButton_3_stars", manager.currentSongButtonPlayerPrefs);
		Assert.Contains("scene HowToPlay", player.Output);
	}

	[Fact]
	public void RateMeDialogSwallowsTapsUntilNoClosesIt () {
		Player player = new Player();
		player.Type("wait 1.6", "press RateMeButton", "wait 0.5");
		// The dialog is at full size 0.5 s after the press. While it is open, a tap leaves the
		// song list hidden.
		Assert.Contains("scale (2, 2)", player.Shown("RateMeDialog"));
		player.Type("tap 360 600", "wait 1.5");
		Assert.Contains("scale (0.001, 0.001)", player.Shown("SongButton_1"));
		// After No, a tap works again.
		player.Type("press NoRateMeButton", "wait 0.4", "tap 360 600", "wait 1.5");
		Assert.Contains("scale (1, 1)", player.Shown("SongButton_1"));
	}

	[Fact]
	public void RateMeYesOpensTheStoreAndHidesTheButton () {
		Player player = new Player();
		player.Type("wait 1.6", "press RateMeButton", "wait 0.5", "press YesRateMeButton", "wait 1");
		Assert.Contains("url market://details?id=", player.Output);
		// Yes prints a store url, shrinks the dialog and leaves RateMeButton impossible to press.
		Assert.Contains("scale (0.001, 0.001)", player.Shown("RateMeDialog"));
		player.Type("press RateMeButton");
		Assert.Contains("RateMeButton cannot be pressed", player.Output);
	}

	[Fact]
	public void EscapeOpensTheQuitDialogAndNoRestoresTheButtons () {
		Player player = new Player();
		// Escape opens the quit dialog, which makes RateMeButton refuse presses and swallows taps.
		player.Type("wait 1.6", "key Escape", "wait 0.3", "press RateMeButton");
		Assert.Contains("scale (2, 2)", player.Shown("QuitDialog"));
		Assert.Contains("RateMeButton cannot be pressed", player.Output);
		player.Type("tap 360 600", "wait 1");
		Assert.Contains("scale (0.001, 0.001)", player.Shown("SongButton_1"));
		// No hides the quit dialog and makes RateMeButton work again.
		player.Type("press NoQuitButton", "wait 0.2");
		Assert.Null(player.Shown("QuitDialog"));
		player.Type("press RateMeButton", "wait 0.5");
		Assert.Contains("scale (2, 2)", player.Shown("RateMeDialog"));
		//Opened before the menu is ready, the dialog still swallows taps; No after the pick keeps the song list
		player = new Player();
		// Escape at 1 s, before the menu is ready, still opens a dialog that swallows the tap.
		player.Type("wait 1", "key Escape", "wait 1", "tap 360 600", "wait 1.5");
		Assert.DoesNotContain("sound PushToPlaySFX", player.Output);
		player.Type("press NoQuitButton", "wait 0.2", "tap 360 600", "wait 1.5", "key Escape", "wait 0.3", "press NoQuitButton", "wait 0.2", "tap 360 600");
		// Splitting on the sound and subtracting one counts its plays. The list opens once, and
		// the later Escape and No do not hide it, so the final tap plays nothing.
		Assert.Equal(1, player.Output.Split("sound PushToPlaySFX").Length - 1);
	}

	[Fact]
	public void YesInTheQuitDialogQuits () {
		Player player = new Player();
		player.Type("wait 1.6", "key Escape", "wait 0.3");
		// Type stops at the first command for which Program.Run returns false. Here that command
		// is the quit press, so "quit" is the last printed line.
		Assert.False(player.Type("press YesQuitButton"));
		Assert.EndsWith("quit\n", player.Output);
	}

	[Fact]
	public void TutorialButtonMarksTheTutorialWatchedAndOpensIt () {
		Player player = new Player();
		player.Type("wait 2", "tap 360 600", "wait 1.5", "press TutorialButton");
		// The watched flag is saved on the press, before the scene changes 1.4 s later.
		Assert.Equal("true", PlayerPrefs.GetString("isTutorialWatched"));
		player.Type("wait 1.4");
		Assert.Contains("scene HowToPlay", player.Output);
	}

	[Fact]
	public void MoreGamesAsksTheAdServiceInEachScene () {
		Player player = new Player("isTutorialWatched\ttrue");
		player.Type("wait 2", "press GetMoreButton");
		Assert.Contains("ad more-apps HomeScreen", player.Output);
		player.Type("tap 360 600", "wait 1.5", "press TutorialButton", "wait 1.4", "press GetMoreButton");
		Assert.Contains("scene HowToPlay", player.Output);
		Assert.Equal(2, player.Output.Split("ad more-apps").Length - 1);
		// A new Player points the console at its own writer, so the game checks read only the
		// game's output. There, the button also opens the pause panel.
		Player game = Player.InGame();
		game.Type("press GetMoreButton");
		Assert.Contains("ad more-apps HomeScreen", game.Output);
		Assert.NotNull(game.Shown("PausePanel"));
	}

	[Fact]
	public void SpaceTakesNumberedScreenshots () {
		Player player = new Player();
		// Each Space press saves the next numbered screenshot, starting at 1.
		player.Type("key Space", "key Space");
		Assert.Contains("screenshot /Users/obsalio/Desktop/Screenshot_1.png\nscreenshot /Users/obsalio/Desktop/Screenshot_2.png", player.Output);
	}
}
