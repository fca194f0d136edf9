using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {

	[Fact]
	public void GoodHitScoresAndCountsTheComboUp () {
		Player player = Player.InGame();
		player.HitNextArrow();
		Assert.Equal(2, Player.Find<GameSceneScript>("TheGame").currentCombo);
		Assert.Contains("clip good_1", player.Shown("BadgePrefab(Clone)"));
		player.Type("wait 0.1");
		int counting = int.Parse(Player.Find<tk2dTextMesh>("ScoreLabel").text);
		Assert.InRange(counting, 1, 99);
		player.Type("wait 0.5");
		Assert.Equal("100", Player.Find<tk2dTextMesh>("ScoreLabel").text);
	}
}
