// The scenes that the scripts load by name (MainScene, HowToPlay, GameScene) and the prefabs that
// the game instantiates, built in code the way the engine loads a scene file: the objects that the
// scripts' fields name, wired to those fields, at plausible positions. World units: 100 pixels
// each, (0, 0) at the screen's centre, so the screen spans x -3.6 to 3.6 and y -6.4 to 6.4.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using VisualizerStudio.ComponentModel;

static class Scenes {

	internal static void Register () {
		Engine.scenes["MainScene"] = () => Build(MainScene);
		Engine.scenes["HowToPlay"] = () => Build(HowToPlay);
		Engine.scenes["GameScene"] = () => Build(GameScene);
	}

	//Sound fields left empty get a placeholder clip named after the field
	static void Build (Action scene) {
		scene();
		foreach (MonoBehaviour script in Engine.objects.SelectMany(o => o.components.OfType<MonoBehaviour>())) {
			foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (field.FieldType == typeof(AudioClip) && field.GetValue(script) == null) field.SetValue(script, new AudioClip(field.Name));
			}
		}
	}

	static void MainScene () {
		GameObject transition = Transition();
		Add<GameManager>(Make("GameManager", 0f, 0f));
		GameObject menu = Make("TheMenu", 0f, 0f);
		Add<AudioSource>(menu);
		GameObject[] songs = new GameObject[5];
		for (int i = 1; i <= 5; i++) {
			float y = 5f - 1.6f * i;
			songs[i - 1] = Button("SongButton_" + i, 0f, y, menu, "SongPanel_" + i + "_Press");
			Add<SongButton>(songs[i - 1],
				"song_star_1", Animated("SongButton_" + i + "_Star_1", 0.8f, y, songs[i - 1]),
				"song_star_2", Animated("SongButton_" + i + "_Star_2", 1.3f, y, songs[i - 1]),
				"song_star_3", Animated("SongButton_" + i + "_Star_3", 1.8f, y, songs[i - 1]));
		}
		GameObject rateMeDialog = Sprite("RateMeDialog", 0f, 0f);
		Button("YesRateMeButton", -0.6f, -0.5f, menu, "YesRateMeButtonPress", rateMeDialog);
		Button("NoRateMeButton", 0.6f, -0.5f, menu, "NoRateMeButtonPress", rateMeDialog);
		GameObject quitDialog = Sprite("QuitDialog", 0f, 0f);
		Button("YesQuitButton", -0.6f, -0.5f, menu, "YesQuitButtonPress", quitDialog);
		Button("NoQuitButton", 0.6f, -0.5f, menu, "NoQuitButtonPress", quitDialog);
		Add<MainSceneScript>(menu,
			"TransitionObject", transition,
			"PushToPlayLabel", Text("PushToPlayLabel", 0f, -3f, "TAP TO PLAY"),
			"GameLogo", Sprite("GameLogo", 0f, 2.5f),
			"SongButton_1", songs[0], "SongButton_2", songs[1], "SongButton_3", songs[2], "SongButton_4", songs[3], "SongButton_5", songs[4],
			"RateMeButton", Button("RateMeButton", 2.8f, 5.6f, menu, "RateMeButtonPress"),
			"TutorialButton", Button("TutorialButton", 0f, -4.6f, menu, "TuttorialButtonPress"),
			"LeaderboardButton", Button("LeaderboardButton", -2.8f, 5.6f, menu, "LeaderBoardButtonPress"),
			"RateMeDialog", rateMeDialog,
			"QuitDialog", quitDialog,
			"CoverSprite", Sprite("CoverSprite", 0f, 0f),
			"BestScoreLabel", Text("BestScoreLabel", 0f, -5.6f, ""));
		Button("GetMoreButton", 0f, 5.6f, menu, "GetMorePress");
		ScreenShot();
	}

	static void HowToPlay () {
		GameObject transition = Transition();
		GameObject tutorial = Make("TheTutorial", 0f, 0f);
		Add<AudioSource>(tutorial);
		GameObject panel = Sprite("TutorialOverPanel", 0f, 0f);
		panel.SetActive(false);
		Add<TutorialScript>(tutorial,
			"Arrow", Animated("Arrow", -0.9f, 3.5f),
			"Hand", Sprite("Hand", -0.3f, 0f),
			"GoodBadge", Sprite("GoodBadge", -0.9f, 1.5f),
			"BadBadge", Sprite("BadBadge", -0.9f, 1.5f),
			"TransitionObject", transition,
			"CoverSprite", Sprite("CoverSprite", 0f, 0f),
			"TutorialOverPanel", panel,
			"TapToContinueLabel", Text("TapToContinueLabel", 0f, -3f, "TAP TO CONTINUE"),
			"BlueSpeaker", Sprite("BlueSpeaker", -0.9f, 4f));
		Button("GetMoreButton", 0f, 5.6f, tutorial, "GetMorePress");
		ScreenShot();
	}

	static void GameScene () {
		GameObject transition = Transition();
		GameObject game = Make("TheGame", 0f, 0f);
		Add<AudioSource>(game);
		GameObject songOwner = Make("SongOwner", 0f, 0f);
		AudioSource song = Add<AudioSource>(songOwner);
		Add<SongManager>(songOwner, "TheGame", game);
		//Lanes left to right: green/right, blue/down, orange/up, purple/left
		string[] colours = { "Green", "Blue", "Orange", "Purple" };
		string[] lanes = { "Right", "Down", "Up", "Left" };
		GameObject[] speakers = new GameObject[4];
		GameObject[] tabs = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			float x = -2.7f + 1.8f * i;
			speakers[i] = Sprite(colours[i] + "Speaker", x, 4f);
			Add<SpeakerSpawner>(speakers[i], "TheGame", game, "currentType", i + 1);
			Add<BeatScaler>(speakers[i], "source", song);
			GameObject hit = Sprite(lanes[i] + "Arrow", x, 0.5f);
			Add<BoxCollider2D>(hit, "size", new Vector2(1.6f, 1f));
			tabs[i] = Make(colours[i] + "Tab", x, 2.25f);
			Add<tk2dSlicedSprite>(tabs[i]);
			Add<TabInGame>(tabs[i], "Speaker", speakers[i], "Arrow", hit, "upSprite", Add<tk2dBaseSprite>(Make(colours[i] + "TabTop", x, 4f)));
		}
		GameObject lightining = Make("LightiningGroup", 0f, 0f);
		GameObject summary = Make("SummaryPanel", 0f, 0f);
		Add<SummaryScreenScript>(summary,
			"song_star_1", Animated("SummaryStar_1", -1f, 2f, summary),
			"song_star_2", Animated("SummaryStar_2", 0f, 2f, summary),
			"song_star_3", Animated("SummaryStar_3", 1f, 2f, summary),
			"ScoreLabel", Text("SummaryScoreLabel", 0f, 1f, "", summary),
			"BestComboLabel", Text("BestComboLabel", 0f, 0f, "", summary),
			"RatioLabel", Text("RatioLabel", 0f, -1f, "", summary),
			"RatioProgressBar", Add<tk2dClippedSprite>(Make("RatioProgressBar", 0f, -1.5f, summary)).gameObject);
		Button("SummaryMenuButton", -1f, -3f, game, "MenuButtonPress", summary);
		Button("SummaryResetButton", 1f, -3f, game, "ResetButtonPress", summary);
		GameObject pause = Sprite("PausePanel", 0f, 0f);
		Button("ResumeButton", 0f, 1f, game, "ResumeButtonPress", pause);
		Button("PauseMenuButton", 0f, 0f, game, "MenuButtonPress", pause);
		Button("PauseResetButton", 0f, -1f, game, "ResetButtonPress", pause);
		pause.SetActive(false);
		Button("PauseButton", -3.1f, 5.9f, game, "PauseButtonPress");
		Button("GetMoreButton", 3.1f, 5.9f, game, "GetMorePress");
		Add<LightiningEffect>(lightining,
			"Lightining_01", Lightining(1, lightining), "Lightining_02", Lightining(2, lightining), "Lightining_03", Lightining(3, lightining),
			"Lightining_04", Lightining(4, lightining), "Lightining_05", Lightining(5, lightining));
		Add<GameSceneScript>(game,
			"Monster", Animated("Monster", 0f, -4.8f),
			"Background", Sprite("Background", 0f, 0f),
			"SummaryPanel", summary,
			"PausePanel", pause,
			"TransitionObject", transition,
			"RightPrefab", Arrow("RightPrefab", DropArrow.Direction.Right),
			"DownPrefab", Arrow("DownPrefab", DropArrow.Direction.Down),
			"UpPrefab", Arrow("UpPrefab", DropArrow.Direction.Up),
			"LeftPrefab", Arrow("LeftPrefab", DropArrow.Direction.Left),
			"GreenSpeaker", speakers[0], "BlueSpeaker", speakers[1], "OrangeSpeaker", speakers[2], "PurpleSpeaker", speakers[3],
			"GreenTab", tabs[0], "BlueTab", tabs[1], "OrangeTab", tabs[2], "PurpleTab", tabs[3],
			"ScoreLabel", Text("ScoreLabel", -1.5f, 5.8f, ""),
			"TimerLabel", Text("TimerLabel", 1.5f, 5.8f, ""),
			"SongOwner", songOwner,
			"BadgePrefab", Prefab(Animated("BadgePrefab", 0f, 0f)),
			"ReadySteadyGo", Animated("ReadySteadyGo", 0f, 0f),
			"LightiningGroup", lightining,
			"PerfectLabel", Sprite("PerfectLabel", 0f, 2f),
			"ColliderIndicator", Sprite("ColliderIndicator", 0f, 0.5f));
		ScreenShot();
	}

	//Panels that close over the screen with a label between them
	static GameObject Transition () {
		GameObject transition = Make("TransitionObject", 0f, 0f);
		Add<AudioSource>(transition);
		Add<TransitionScript>(transition,
			"TopPanel", Sprite("TopPanel", 0f, 15f, transition),
			"DownPanel", Sprite("DownPanel", 0f, -15f, transition),
			"DA_Label", Sprite("DA_Label", 0f, 0f, transition));
		return transition;
	}

	static void ScreenShot () {
		Add<TakeAScreenShotOnDesktop>(Make("ScreenShot", 0f, 0f));
	}

	static GameObject Lightining (int number, GameObject group) {
		GameObject bolt = Animated("Lightining_0" + number, 0f, 3f - number, group);
		Add<tk2dBaseSprite>(bolt);
		return bolt;
	}

	static GameObject Arrow (string name, DropArrow.Direction direction) {
		GameObject arrow = Sprite(name, 0f, 0f);
		arrow.tag = "Arrow";
		Add<Rigidbody2D>(arrow);
		Add<DropArrow>(arrow, "ArrowDirection", direction);
		return Prefab(arrow);
	}

	//A prefab is kept out of the scene; Instantiate copies it in
	static GameObject Prefab (GameObject asset) {
		Engine.objects.Remove(asset);
		return asset;
	}

	static GameObject Make (string name, float x, float y, GameObject parent = null) {
		GameObject o = new GameObject(name);
		o.transform.position = new Vector2(x, y);
		if (parent != null) o.transform.parent = parent.transform;
		return o;
	}

	//Adds a component and sets its fields by name, as the scene file does
	static T Add<T> (GameObject o, params object[] fields) where T : Component, new() {
		T component = o.AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2) {
			typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
		}
		return component;
	}

	static GameObject Sprite (string name, float x, float y, GameObject parent = null) {
		return Add<tk2dBaseSprite>(Make(name, x, y, parent)).gameObject;
	}

	static GameObject Animated (string name, float x, float y, GameObject parent = null) {
		return Add<tk2dSpriteAnimator>(Make(name, x, y, parent)).gameObject;
	}

	static GameObject Text (string name, float x, float y, string text, GameObject parent = null) {
		return Add<tk2dTextMesh>(Make(name, x, y, parent), "text", text).gameObject;
	}

	static GameObject Button (string name, float x, float y, GameObject target, string message, GameObject parent = null) {
		GameObject button = Sprite(name, x, y, parent);
		Add<tk2dButton>(button, "targetObject", target, "messageName", message);
		return button;
	}
}
