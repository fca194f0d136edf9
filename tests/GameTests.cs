/*
 * Plays whole rounds through the Player harness and asserts on printed output, on `show` lines and
 * on live component fields. Most tests start from Player.InGame, which leaves a round already
 * running on song 1. The others type the menu path themselves so they can check the lead-in. Timer
 * and Combo find objects by name, so they only work while the game scene is loaded. The assertions
 * depend on the exact sums of the typed waits, so changing one wait shifts every check after it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {

	static string Timer () {
		return Player.Find<tk2dTextMesh>("TimerLabel").text;
	}

	static int Combo () {
		// A fresh round reads 1 here. A first good hit makes it 2 and a bad tap or a missed arrow
		// brings it back to 1, as later tests assert.
		return Player.Find<GameSceneScript>("TheGame").currentCombo;
	}

	[Fact]
	public void RoundStartsWithTheSongsColourMonsterAndTimer () {
		// With the tutorial already marked watched, the song pick leads straight to the game scene
		// rather than HowToPlay.
		Player player = new Player("isTutorialWatched\ttrue");
		player.Type("wait 2", "tap 360 600", "wait 1.5", "press SongButton_2", "wait 1.4", "wait 0.1");
		Assert.DoesNotContain("scene HowToPlay", player.Output);
		Assert.Contains("colour (0.21, 0.49, 0.28, 1)", player.Shown("Background"));
		Assert.Contains("clip monster_2", player.Shown("Monster"));
		Assert.Equal("02:00", Timer());
		// These waits add up to the 0.1 + 1.5 + 3.1 = 4.7 s that Player.InGame waits after the
		// scene loads. By then "go" is showing and one second has come off the clock.
		player.Type("wait 1.5");
		Assert.Contains("clip ready", player.Shown("ReadySteadyGo"));
		player.Type("wait 3.1");
		Assert.Contains("clip go", player.Shown("ReadySteadyGo"));
		Assert.Contains("sound GameStartSFX", player.Output);
		Assert.Contains("sound ReadyForBattleSFX", player.Output);
		Assert.Contains("music MysteriousMystery play", player.Output);
		Assert.Equal("01:59", Timer());
	}

	[Fact]
	public void LastSecondsDimTheTimerCountDownFadeTheSongAndStopSpawning () {
		Player player = Player.InGame();
		// InGame leaves about a second already gone, so 108 s more reads 00:11, just before the
		// last-ten-seconds effects start.
		player.Type("wait 108");
		Assert.Equal("00:11", Timer());
		Assert.DoesNotContain("sound CD_10SFX", player.Output);
		player.Type("wait 1");
		Assert.Contains("colour (1, 1, 1, 0.5)", player.Shown("TimerLabel"));
		Assert.Contains("sound CD_10SFX", player.Output);
		// The song volume is 0.9 at 00:10 and 0.2 at 00:03, so over these seven seconds it falls
		// by 0.1 per second.
		Assert.Equal(0.9f, Player.Find<AudioSource>("SongOwner").volume);
		player.Type("wait 7");
		Assert.Equal("00:03", Timer());
		Assert.Equal(0.2f, Player.Find<AudioSource>("SongOwner").volume, 3);
		// 2.5 s later under a second is left, no arrows remain and the last countdown sound has
		// played.
		player.Type("wait 2.5");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Arrow"));
		Assert.Contains("sound CD_01SFX", player.Output);
	}

	[Fact]
	public void SpeakersDropArrowsOnTheBeatFasterAsTheComboGrows () {
		Player player = new Player("isTutorialWatched\ttrue");
		// The pick is at 3.5 s and the scene loads 1.4 s later. No arrow exists 6 s after the
		// pick, but some do a second later.
		player.Type("wait 2", "tap 360 600", "wait 1.5", "press SongButton_1", "wait 6");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Arrow"));
		player.Type("wait 1");
		GameObject[] arrows = GameObject.FindGameObjectsWithTag("Arrow");
		Assert.NotEmpty(arrows);
		// The gravity of an early arrow is the baseline. Once the combo reaches 6, at least one
		// live arrow must fall faster and the spawn threshold must be under 60.
		float slowest = arrows[0].GetComponent<Rigidbody2D>().gravityScale;
		while (Combo() < 6) player.HitNextArrow();
		Assert.Contains(GameObject.FindGameObjectsWithTag("Arrow"), a => a.GetComponent<Rigidbody2D>().gravityScale > slowest);
		Assert.True(Player.Find<GameSceneScript>("TheGame").spawnThreshold < 60);
	}

	[Fact]
	public void GoodHitScoresAndCountsTheComboUp () {
		Player player = Player.InGame();
		// The lane comes back as 0 to 3, which indexes the tab names in left-to-right order.
		int lane = player.HitNextArrow();
		Assert.Equal(2, Combo());
		Assert.Contains("clip good_1", player.Shown("BadgePrefab(Clone)"));
		Assert.Contains("colour (1, 1, 1, 0.9)", player.Shown(new[] { "GreenTab", "BlueTab", "OrangeTab", "PurpleTab" }[lane]));
		// The score label counts up rather than jumping. At 0.1 s it is between 1 and 99, and by
		// 0.6 s it has reached the full 100 for this hit.
		player.Type("wait 0.1");
		int counting = int.Parse(Player.Find<tk2dTextMesh>("ScoreLabel").text);
		Assert.InRange(counting, 1, 99);
		player.Type("wait 0.5");
		Assert.Equal("100", Player.Find<tk2dTextMesh>("ScoreLabel").text);
	}

	[Fact]
	public void LanesAreTheScreensQuartersBelowTheTopStrip () {
		Player player = Player.InGame();
		// The x of a tap picks a 180-wide lane, so 270 is lane 1 (blue, Laser_02) and 630 is lane
		// 3 (Laser_04).
		player.Type("tap 270 500");
		Assert.Contains("sound Laser_02SFX", player.Output);
		Assert.Contains("colour (1, 1, 1, 0.9)", player.Shown("BlueTab"));
		player.Type("tap 630 500");
		Assert.Contains("sound Laser_04SFX", player.Output);
		// x 450 would be lane 2, but a tap at y 1250 falls in the top strip, so no lane sound is
		// played.
		player.Type("tap 450 1250");
		Assert.DoesNotContain("sound Laser_03SFX", player.Output);
	}

	[Fact]
	public void TapWithNoArrowInTheZoneOrAnArrowLeftToFallIsBad () {
		Player player = Player.InGame();
		player.HitNextArrow();
		GameObject arrow = null;
		// The test polls in 0.02 s frames until some lane's front arrow is still above y 1.5, so
		// that tapping that lane hits nothing in the zone.
		while (arrow == null) {
			player.Type("wait 0.02");
			//The lane's oldest arrow is the one a tap takes
			arrow = GameObject.FindGameObjectsWithTag("Arrow").GroupBy(a => a.GetComponent<DropArrow>().ArrowDirection).Select(g => g.First()).FirstOrDefault(a => a.transform.position.y > 1.5f);
		}
		Assert.Equal(2, Combo());
		// 90 + 180 * lane is the centre of the lane; for example lane 2 gives x 450.
		player.Type("tap " + (90 + 180 * (int)arrow.GetComponent<DropArrow>().ArrowDirection) + " 500");
		Assert.Equal(1, Combo());
		Assert.Contains("clip bad", player.Shown("BadgePrefab(Clone)"));
		player.Type("wait 0.02");
		// A Unity object converts to false once destroyed, so this checks that the bad tap still
		// removed the arrow.
		Assert.False(arrow);
		player.HitNextArrow();
		Assert.Equal(2, Combo());
		// With no taps for 3 s an arrow falls through, which counts as bad and resets the combo.
		player.Type("wait 3");
		Assert.Equal(1, Combo());
	}

	[Fact]
	public void EveryTenthComboFlashesLightningAndPerfect () {
		Player player = Player.InGame();
		while (Combo() < 10) player.HitNextArrow();
		// Lightning has not fired at combo 10; it fires on the hit that takes the combo from 10 to
		// 11.
		Assert.Null(player.Shown("LightiningGroup"));
		player.HitNextArrow();
		Assert.Equal(11, Combo());
		Assert.Contains("sound LightiningSFX", player.Output);
		Assert.Contains("clip good_6", player.Shown("BadgePrefab(Clone)"));
		player.Type("wait 0.7");
		Assert.Contains("colour (0.86, 0.43, 0, 1)", player.Shown("Lightining_05"));
		Assert.Contains("scale (1.5, 1.5)", player.Shown("PerfectLabel"));
		//A flash during a running one starts again from the first bolt
		LightiningEffect lightning = Player.Find<LightiningEffect>("LightiningGroup");
		lightning.AnimateAllGroup(new Color(0, 0, 1, 1));
		player.Type("wait 0.3");
		lightning.AnimateAllGroup(new Color(1, 0, 0, 1));
		// The flash is restarted 0.3 s into a blue one, so the first bolt already carries the new
		// red.
		Assert.Contains("colour (1, 0, 0, 0.6)", player.Shown("Lightining_01"));
	}

	[Fact]
	public void SummaryShowsTheResultsSavesThemForTheMenuAndBlocksPause () {
		Player player = Player.InGame(5);
		int best = 1;
		// An ordinal comparison works on zero-padded mm:ss text, so the loop hits arrows until
		// five seconds remain.
		while (string.CompareOrdinal(Timer(), "00:05") > 0) {
			player.HitNextArrow();
			best = System.Math.Max(best, Combo());
		}
		// Six more seconds run past the end of the round, which brings up the summary.
		player.Type("wait 6");
		string score = Player.Find<tk2dTextMesh>("SummaryScoreLabel").text;
		Assert.Equal(score, Player.Find<tk2dTextMesh>("ScoreLabel").text);
		Assert.Equal(int.Parse(score), PlayerPrefs.GetInt("BestScore"));
		Assert.Equal(best.ToString(), Player.Find<tk2dTextMesh>("BestComboLabel").text);
		int ratio = int.Parse(Player.Find<tk2dTextMesh>("RatioLabel").text.TrimEnd('%'));
		// The star rule is checked against the printed ratio. For example, 75 gives 1 star, 80
		// gives 2 and 95 gives 3.
		int stars = ratio <= 75 ? 1 : ratio < 95 ? 2 : 3;
		Assert.Equal(stars, PlayerPrefs.GetInt("SongButton_5_stars"));
		Assert.Contains("clip star_fill", player.Shown("SummaryStar_" + stars));
		// The bar width is read after " width " and may differ by up to one point from the rounded
		// percentage. For example, 87% accepts 0.86 to 0.88.
		Assert.InRange(float.Parse(player.Shown("RatioProgressBar").Split(" width ")[1]), (ratio - 1) / 100f, (ratio + 1) / 100f);
		Assert.Contains("scale (2, 2)", player.Shown("SummaryPanel"));
		// Escape on the summary must not open the pause panel.
		player.Type("key Escape");
		Assert.Null(player.Shown("PausePanel"));
		player.Type("press SummaryMenuButton", "wait 3");
		Assert.Contains("text \"BEST SCORE " + score + "\"", player.Shown("BestScoreLabel"));
		Assert.Contains("clip star_fill", player.Shown("SongButton_5_Star_" + stars));
	}

	[Fact]
	public void SummaryStarsFollowTheAccuracyAndOnlyBetterResultsAreSaved () {
		Player player = Player.InGame();
		SummaryScreenScript summary = Player.Find<SummaryScreenScript>("SummaryPanel");
		// SetRating is called directly. 0.75 leaves the second star empty and 0.8 fills it, so
		// 0.75 counts as one star.
		summary.SetRating(0.75f);
		Assert.Contains("clip star_empty", player.Shown("SummaryStar_2"));
		summary.SetRating(0.8f);
		Assert.Contains("clip star_empty", player.Shown("SummaryStar_3"));
		Assert.Contains("clip star_fill", player.Shown("SummaryStar_2"));
		summary.SetRating(0.95f);
		Assert.Contains("clip star_fill", player.Shown("SummaryStar_3"));
		// 0.5 after 0.95 must not lower the saved 3 stars, and a score of 200 after 500 must not
		// lower the best score.
		summary.SetRating(0.5f);
		Assert.Equal(3, PlayerPrefs.GetInt("SongButton_1_stars"));
		summary.SetScore(500);
		summary.SetScore(200);
		Assert.Equal(500, PlayerPrefs.GetInt("BestScore"));
	}

	[Fact]
	public void PauseFreezesTheRoundAndTheSongUntilResume () {
		Player player = Player.InGame();
		player.Type("wait 2", "key Escape");
		Assert.NotNull(player.Shown("PausePanel"));
		Assert.Contains("music Flak pause", player.Output);
		string timer = Timer();
		GameObject arrow = GameObject.FindGameObjectsWithTag("Arrow").First();
		float y = arrow.transform.position.y;
		// While paused, neither the timer text nor an arrow's height changes over 3 s.
		player.Type("wait 3");
		Assert.Equal(timer, Timer());
		Assert.Equal(y, arrow.transform.position.y);
		// Waiting 1.1 s after resuming lets at least one second tick off the clock.
		player.Type("press ResumeButton", "wait 1.1");
		Assert.Contains("music Flak resume", player.Output);
		Assert.Null(player.Shown("PausePanel"));
		Assert.NotEqual(timer, Timer());
		player.Type("press PauseButton");
		Assert.NotNull(player.Shown("PausePanel"));
	}

	[Fact]
	public void ResetAsksForAnInterstitialAndRestartsTheRoundAndMenuGoesBack () {
		Player player = Player.InGame();
		player.Type("wait 3", "key Escape", "press PauseResetButton");
		// The count of interstitial requests is 2: one from the menu launch, since InGame marks a
		// second start, and one from the reset.
		Assert.Equal(2, player.Output.Split("ad interstitial HomeScreen").Length - 1);
		Assert.Contains("music Flak stop", player.Output);
		player.Type("wait 1.4");
		// The game scene loads a second time 1.4 s after the reset, with the timer back at 02:00.
		Assert.Equal(2, player.Output.Split("scene GameScene").Length - 1);
		Assert.Equal("02:00", Timer());
		player.Type("wait 6", "key Escape", "press PauseMenuButton", "wait 1.4");
		// The pattern uses (.|\n) because "." alone does not cross lines. It requires the main
		// scene to load after both game-scene loads.
		Assert.Matches("scene GameScene(.|\n)*scene GameScene(.|\n)*scene MainScene", player.Output);
	}
}
