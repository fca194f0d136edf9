using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//Plays through the start's commands as a player types them, and keeps what the game printed
public class Player {
	readonly StringWriter output = new StringWriter();

	//prefs: lines "key<TAB>value" saved by an earlier run; null starts from none
	public Player (params string[] prefs) {
		File.Delete("playerprefs.txt");
		if (prefs.Length > 0) File.WriteAllLines("playerprefs.txt", prefs);
		Console.SetOut(output);
		Program.Start();
	}

	public string Output { get { return output.ToString(); } }

	public bool Type (params string[] lines) {
		return lines.All(Program.Run);
	}

	//The object's line in `show` (the newest, for copies of a prefab), or null when it is not shown
	public string Shown (string name) {
		int start = output.GetStringBuilder().Length;
		Program.Run("show");
		string shown = output.ToString().Substring(start);
		return shown.Split('\n').LastOrDefault(l => l.StartsWith(name + " ("));
	}

	public static T Find<T> (string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	//From the menu, pick a song with the tutorial already watched, until its round has started
	public static Player InGame (int song = 1) {
		Player player = new Player("isTutorialWatched\ttrue", "isSecondStart\ttrue");
		player.Type("wait 2", "tap 360 600", "wait 1.5", "press SongButton_" + song, "wait 1.4");
		Assert.Contains("scene GameScene", player.Output);
		player.Type("wait 4.7");
		return player;
	}

	//Waits for the next arrow in a hit zone and taps its lane; returns its lane 0 to 3, left to right
	public int HitNextArrow () {
		for (int frame = 0; frame < 600; frame++) {
			foreach (GameObject arrow in GameObject.FindGameObjectsWithTag("Arrow")) {
				DropArrow.Direction lane = arrow.GetComponent<DropArrow>().ArrowDirection;
				GameObject hit = GameObject.Find(lane + "Arrow");
				if (Math.Abs(arrow.transform.position.y - hit.transform.position.y - hit.GetComponent<BoxCollider2D>().offset.y) < 0.2f) {
					Type("tap " + (90 + 180 * (int)lane) + " 500");
					return (int)lane;
				}
			}
			Type("wait 0.02");
		}
		throw new Exception("no arrow reached a hit zone");
	}
}
