/*
 * Plays the HowToPlay demo reached from a song pick and checks where the tap after its end panel
 * leads. After a first pick it goes on to the game and saves the tutorial as watched; when the
 * tutorial was already watched it goes back to the menu.
 */
using UnityEngine;
using Xunit;

public class TutorialTests {

	//From a first song pick; the tutorial scene is loaded 1.4 s after the pick
	static Player InTutorial (params string[] prefs) {
		Player player = new Player(prefs);
		player.Type("wait 2", "tap 360 600", "wait 1.5", "press SongButton_1", "wait 1.4");
		Assert.Contains("scene HowToPlay", player.Output);
		return player;
	}

	[Fact]
	public void DemoPlaysToItsEndPanelAndATapThenGoesToTheGameTheFirstTime () {
		Player player = InTutorial();
		// Ten seconds in, the end panel is not up yet. A tap and 0.6 s more show it without
		// leaving the scene.
		player.Type("wait 10");
		Assert.Null(player.Shown("TutorialOverPanel"));
		player.Type("tap 360 600", "wait 0.6");
		Assert.DoesNotContain("scene GameScene", player.Output);
		Assert.Contains("sound BadSFX", player.Output);
		Assert.Contains("sound GoodSFX", player.Output);
		Assert.Contains("clip light", player.Shown("Arrow"));
		Assert.Contains("scale (3, 12)", player.Shown("TutorialOverPanel"));
		Assert.Contains("scale (1, 1)", player.Shown("TapToContinueLabel"));
		player.Type("tap 360 600", "wait 1.4");
		Assert.Contains("scene GameScene", player.Output);
		Assert.Equal("true", PlayerPrefs.GetString("isTutorialWatched"));
	}

	[Fact]
	public void TapAfterTheEndGoesBackToTheMenuOnceTheTutorialWasWatched () {
		Player player = new Player("isTutorialWatched\ttrue");
		// Here the demo is opened from the menu button, and 11 s is long enough for its end panel
		// to accept the tap.
		player.Type("wait 2", "tap 360 600", "wait 1.5", "press TutorialButton", "wait 1.4", "wait 11", "tap 360 600", "wait 1.4");
		Assert.Matches("scene HowToPlay(.|\n)*scene MainScene", player.Output);
	}
}
