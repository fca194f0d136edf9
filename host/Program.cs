// The start: does the engine's part. It builds the scenes (Scenes.cs), loads MainScene first, then
// reads one command a line from standard input until its end or quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {

	public static void Main () {
		Start();
		string line;
		while ((line = Console.ReadLine()) != null && Run(line)) {
		}
	}

	public static void Start () {
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset();
		Scenes.Register();
		Engine.Load("MainScene");
	}

	//Runs one command; false once the game has quit
	public static bool Run (string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.Length > 0 ? words[0] : "") {
		case "":
			break;
		case "wait":
			int frames = (int)Math.Round(float.Parse(words[1]) * 60f);
			for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame();
			break;
		case "tap":
			Input.tap = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0f);
			Engine.Frame();
			break;
		case "key":
			Input.key = Enum.Parse<KeyCode>(words[1]);
			Engine.Frame();
			break;
		case "press":
			tk2dButton button = Engine.objects.Where(o => o.name == words[1]).Select(o => o.GetComponent<tk2dButton>()).FirstOrDefault(b => b != null);
			if (button == null || !button.Press()) Console.WriteLine(words[1] + " cannot be pressed");
			Engine.Frame();
			break;
		case "show":
			Show();
			break;
		default:
			Console.WriteLine("unknown command: " + line);
			break;
		}
		return !Engine.quit;
	}

	//One line per active object: position, scale, and text, clip, colour or clip width
	static void Show () {
		foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy)) {
			Transform t = o.transform;
			string line = string.Format("{0} ({1:0.##}, {2:0.##}) scale ({3:0.###}, {4:0.###})", o.name, t.position.x, t.position.y, t.localScale.x, t.localScale.y);
			tk2dTextMesh text = o.GetComponent<tk2dTextMesh>();
			tk2dSpriteAnimator animator = o.GetComponent<tk2dSpriteAnimator>();
			tk2dBaseSprite sprite = o.GetComponent<tk2dBaseSprite>();
			if (text != null) line += " text \"" + text.text + "\"" + Colour(text.color);
			if (animator != null && animator.clip != "") line += " clip " + animator.clip;
			if (sprite != null) line += Colour(sprite.color);
			if (sprite is tk2dClippedSprite) line += " width " + ((tk2dClippedSprite)sprite).ClipRect.width.ToString("0.##");
			Console.WriteLine(line);
		}
	}

	static string Colour (Color c) {
		return c.r == 1f && c.g == 1f && c.b == 1f && c.a == 1f ? "" : string.Format(" colour ({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", c.r, c.g, c.b, c.a);
	}
}
