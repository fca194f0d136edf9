/*
 * Runs one timed round of a four-lane arrow-tapping game. Start themes the scene from the song
 * name held by the GameManager object, then a chain of Invoke calls shows ready, steady and go
 * before starting the song and a once-per-second round timer. SpawnArrow drops arrows from four
 * speaker positions, and a tap in one of four screen columns calls DestroyArrow on the first
 * matching arrow found by tag. AddBadge turns each hit or miss into score, combo and spawn pacing.
 * At three seconds left spawning stops, and at zero input is locked and the summary panel shows
 * score, hit ratio and best combo.
 */
using UnityEngine;

using ChartboostSDK;

public class GameSceneScript : MonoBehaviour {

	//Object Reference
	[SerializeField]
	private GameObject Monster;

	[SerializeField]
	private GameObject Background;

	[SerializeField]
	private GameObject SummaryPanel;

	[SerializeField]
	private GameObject PausePanel;

	[SerializeField]
	private GameObject TransitionObject;

	public GameObject LeftPrefab;
	public GameObject RightPrefab;
	public GameObject UpPrefab;
	public GameObject DownPrefab;

	[SerializeField]
	private GameObject PurpleSpeaker;
	[SerializeField]
	private GameObject OrangeSpeaker;
	[SerializeField]
	private GameObject BlueSpeaker;
	[SerializeField]
	private GameObject GreenSpeaker;


	/// <summary>
	/// Found by name in Start; StartRoundTimer shifts their BoxCollider2D offsets each second, so
	/// these four objects must exist in the scene before the round starts.
	/// </summary>
	private GameObject RightArrow;
	private GameObject DownArrow;
	private GameObject UpArrow;
	private GameObject LeftArrow;
	[SerializeField]
	private GameObject ScoreLabel;
	[SerializeField]
	private GameObject TimerLabel;
	/// <summary>
	/// newScore is the real score; oldScore is the value shown on the label, which the tween
	/// started in CountGoodMove moves toward newScore.
	/// </summary>
	private int newScore;
	private int oldScore;

	[SerializeField]
	private GameObject PurpleTab;
	[SerializeField]
	private GameObject OrangeTab;
	[SerializeField]
	private GameObject BlueTab;
	[SerializeField]
	private GameObject GreenTab;
	[SerializeField]
	private GameObject SongOwner;

	private GameObject[] allArrows;
	[SerializeField]
	private GameObject BadgePrefab;
	[SerializeField]
	private GameObject ReadySteadyGo;
	[SerializeField]
	private GameObject LightiningGroup;
	[SerializeField]
	private GameObject PerfectLabel;

	private bool isGameOver;
	/// <summary>
	/// Set when three seconds remain; SpawnArrow returns early once it is true, so no arrows arrive
	/// during the last seconds of the round.
	/// </summary>
	private bool isReadyToStopSpawn;

	/// <summary>
	/// Channel values are divided by 255 because Color takes components in the 0 to 1 range. Start
	/// picks one colour per song for both the background and the lightning effect.
	/// </summary>
	private Color RED_COLOR = new Color(231.0f/255.0f, 20/255.0f, 63/255.0f);
	private Color BLUE_COLOR = new Color(0, 137/255.0f, 168/255.0f);
	private Color YELLOW_COLOR = new Color(220/255.0f, 110/255.0f, 0.0f);
	private Color GREEN_COLOR = new Color(54/255.0f, 126/255.0f, 72/255.0f);
	private Color PURPLE_COLOR = new Color(234/255.0f, 97/255.0f, 1.0f);

	//Game Parameters
	private int SINGLE_ARROW_SCORE = 100;

	/// <summary>
	/// Combo multiplier. It starts at 1, rises by one per hit, drops back to 1 on a miss, and is
	/// also passed to each new arrow as its gravity scale.
	/// </summary>
	public int currentCombo = 1;
	private int bestCombo = 1;
	/// <summary>
	/// Round length in seconds. It is decremented once per second by StartRoundTimer, and the
	/// thresholds at 10, 3 and 0 trigger the round's ending steps.
	/// </summary>
	private int roundSeconds = 120;
	private int goodCounter;
	private int badCounter;
	/// <summary>
	/// Counts every SpawnArrow call that gets past the stop flag. It is the denominator of the
	/// summary rating.
	/// </summary>
	private int allArrowsCounter;
	private Color lightColor = new Color(165/255.0f, 199/255.0f, 116/255.0f);

	/// <summary>
	/// Recomputed in AddBadge as 60 minus currentCombo, floored at 0.
	/// </summary>
	public int spawnThreshold = 60;

	//Music
	[SerializeField]
	private AudioClip GameStartSFX;
	[SerializeField]
	private AudioClip LightiningSFX;
	[SerializeField]
	private AudioClip ElectroSFX;
	[SerializeField]
	private AudioClip SummarySFX;
	[SerializeField]
	private AudioClip ReadyForBattleSFX;
	//Laser
	[SerializeField]
	private AudioClip Laser_01SFX;
	[SerializeField]
	private AudioClip Laser_02SFX;
	[SerializeField]
	private AudioClip Laser_03SFX;
	[SerializeField]
	private AudioClip Laser_04SFX;
	//Count Down
	[SerializeField]
	private AudioClip CD_01SFX;
	[SerializeField]
	private AudioClip CD_02SFX;
	[SerializeField]
	private AudioClip CD_03SFX;
	[SerializeField]
	private AudioClip CD_04SFX;
	[SerializeField]
	private AudioClip CD_05SFX;
	[SerializeField]
	private AudioClip CD_06SFX;
	[SerializeField]
	private AudioClip CD_07SFX;
	[SerializeField]
	private AudioClip CD_08SFX;
	[SerializeField]
	private AudioClip CD_09SFX;
	[SerializeField]
	private AudioClip CD_10SFX;

	/// <summary>
	/// Looked up by name in Start; its GameManager component supplies the song name that selects
	/// the theme.
	/// </summary>
	private GameObject GameManager;

	[SerializeField]
	private GameObject ColliderIndicator;

	// Use this for initialization
	void Start () {
		// A timescale of 1 also undoes any pause carried over from a previous scene.
		Application.targetFrameRate = 60;
		Time.timeScale = 1;

		GameManager = GameObject.Find("GameManager");

		// An unknown song name matches the default case and keeps the inspector background, the
		// monster animation and the initial lightColor.
		switch (GameManager.GetComponent<GameManager>().currentSongName) {
		case "Flak":
			Background.GetComponent<tk2dBaseSprite>().color = YELLOW_COLOR;
			lightColor = YELLOW_COLOR;
			Monster.GetComponent<tk2dSpriteAnimator>().Play("monster_1");
			break;
		case "MysteriousMystery":
			Background.GetComponent<tk2dBaseSprite>().color = GREEN_COLOR;
			lightColor = GREEN_COLOR;
			Monster.GetComponent<tk2dSpriteAnimator>().Play("monster_2");
			break;
		case "Synth5":
			Background.GetComponent<tk2dBaseSprite>().color = RED_COLOR;
			lightColor = RED_COLOR;
			Monster.GetComponent<tk2dSpriteAnimator>().Play("monster_3");
			break;
		case "XCity":
			Background.GetComponent<tk2dBaseSprite>().color = BLUE_COLOR;
			lightColor = BLUE_COLOR;
			Monster.GetComponent<tk2dSpriteAnimator>().Play("monster_4");
			break;
		case "XToFly":
			Background.GetComponent<tk2dBaseSprite>().color = PURPLE_COLOR;
			lightColor = PURPLE_COLOR;
			Monster.GetComponent<tk2dSpriteAnimator>().Play("monster_5");
			break;
		default:
			break;
		}

		isGameOver = false;

		// Shrinks the panel to almost nothing instead of disabling it, so ShowSummary can reveal
		// it by tweening its scale up to 2.
		SummaryPanel.transform.localScale = new Vector2(0.001f, 0.001f);

		TransitionObject.GetComponent<TransitionScript>().OutTransition();

		ScoreLabel.GetComponent<tk2dTextMesh>().text = oldScore.ToString ();

		ReadySteadyGo.transform.localScale = new Vector2(0.001f, 0.001f);
		PerfectLabel.transform.localScale = new Vector2(0.001f, 0.001f);

		//Start timer counter
		string minutes = Mathf.Floor(roundSeconds / 60).ToString("00");
		// With 120 seconds, 120 / 60 = 2 and 120 % 60 = 0, so the label reads "02:00".
		string seconds = Mathf.Floor(roundSeconds % 60).ToString("00");
		TimerLabel.GetComponent<tk2dTextMesh>().text = minutes + ":" + seconds;

		//Collider Loading
		RightArrow = GameObject.Find ("RightArrow");
		DownArrow = GameObject.Find ("DownArrow");
		UpArrow = GameObject.Find ("UpArrow");
		LeftArrow = GameObject.Find ("LeftArrow");

		// Starts the countdown chain SetReady, SetSteady, SetGo and StartGame, each step
		// scheduling the next one 1.1 seconds later.
		Invoke("SetReady", 1.35f);
	}
	#region "Game Start Methods"
	private void SetReady() {
		GetComponent<AudioSource>().PlayOneShot(GameStartSFX);

		ReadySteadyGo.GetComponent<tk2dSpriteAnimator>().Play("ready");
		// Pops the label to twice its size over 0.5 seconds. The second tween below shrinks it
		// again after 0.85 seconds, before the next step fires at 1.1 seconds.
		iTween.ScaleTo(ReadySteadyGo, iTween.Hash (
			"scale", new Vector3(2.0f, 2.0f, 1.0f),
			"time", 0.5f,
			"easetype", iTween.EaseType.easeOutElastic
			));

		iTween.ScaleTo(ReadySteadyGo, iTween.Hash (
			"scale", new Vector3(0.001f, 0.001f, 1.0f),
			"delay", 0.85f,
			"time", 0.1f,
			"easetype", "easeInBack"
			));

		Invoke ("SetSteady", 1.1f);
	}
	private void SetSteady() {
		GetComponent<AudioSource>().PlayOneShot(ReadyForBattleSFX);
		ReadySteadyGo.GetComponent<tk2dSpriteAnimator>().Play("steady");
		iTween.ScaleTo(ReadySteadyGo, iTween.Hash (
			"scale", new Vector3(2.0f, 2.0f, 2.0f),
			"delay", 0.2f,
			"time", 0.5f,
			"easetype", iTween.EaseType.easeOutElastic
			));
		
		iTween.ScaleTo(ReadySteadyGo, iTween.Hash (
			"scale", new Vector3(0.001f, 0.001f, 1.0f),
			"delay", 0.85f,
			"time", 0.1f,
			"easetype", "easeInBack"
			));

		Invoke ("SetGo", 1.1f);
	}
	private void SetGo() {
		ReadySteadyGo.GetComponent<tk2dSpriteAnimator>().Play("go");
		iTween.ScaleTo(ReadySteadyGo, iTween.Hash (
			"scale", new Vector3(2.0f, 2.0f, 2.0f),
			"delay", 0.2f,
			"time", 0.5f,
			"easetype", iTween.EaseType.easeOutElastic
			));
		
		iTween.ScaleTo(ReadySteadyGo, iTween.Hash (
			"scale", new Vector3(0.001f, 0.001f, 1.0f),
			"delay", 0.85f,
			"time", 0.1f,
			"easetype", "easeInBack"
			));

		Invoke ("StartGame", 1.1f);
	}
	private void StartGame() {
		SongOwner.GetComponent<SongManager>().StartSong();
		// A delay of 0 makes the first tick run at once, so the label drops from 02:00 to 01:59 as
		// soon as the song starts.
		InvokeRepeating("StartRoundTimer", 0, 1.0f);
	}
	private void StartRoundTimer() {
		roundSeconds--;
		string minutes = Mathf.Floor(roundSeconds / 60).ToString("00");
		string seconds = Mathf.Floor(roundSeconds % 60).ToString("00");
		TimerLabel.GetComponent<tk2dTextMesh>().text = minutes + ":" + seconds;

		// Moves the indicator down by 0.025 units per second; over 120 ticks that adds up to 3
		// units, and the colliders below follow it by the same step.
		ColliderIndicator.transform.position = new Vector2(ColliderIndicator.transform.position.x, ColliderIndicator.transform.position.y - 0.025f);
		// The right arrow's offset is the only one read, and all four colliders are set from it
		// with x reset to 0, so the four lanes share one vertical offset.
		float rightColliderY = RightArrow.GetComponent<BoxCollider2D>().offset.y;
		RightArrow.GetComponent<BoxCollider2D>().offset = new Vector2(0, rightColliderY - 0.025f);
		DownArrow.GetComponent<BoxCollider2D>().offset = new Vector2(0, rightColliderY - 0.025f);
		UpArrow.GetComponent<BoxCollider2D>().offset = new Vector2(0, rightColliderY - 0.025f);
		LeftArrow.GetComponent<BoxCollider2D>().offset = new Vector2(0, rightColliderY - 0.025f);

		if (roundSeconds == 10) {
			TimerLabel.GetComponent<tk2dTextMesh>().color = new Color(1, 1, 1, 0.5f);
		} 
		// Stopping spawns three seconds before the end leaves time for arrows already in play to
		// fall.
		if (roundSeconds == 3) {
			FadeOutMusicAndStopSpawning();
		}

		// Cancelling the repeat here keeps roundSeconds from going below zero, and ShowSummary
		// then locks input.
		if (roundSeconds == 0) {
			CancelInvoke("StartRoundTimer");

			ShowSummary();
		}

		// From 10 down to 1 this plays a countdown sound and lowers the song volume by 0.1 per
		// second. For example, at 5 seconds left the volume is 0.4, and at 1 it reaches 0.
		switch (roundSeconds) {
		case 10:
			GetComponent<AudioSource>().PlayOneShot(CD_10SFX);
			SongOwner.GetComponent<AudioSource>().volume = 0.9f;
			break;
		case 9:
			GetComponent<AudioSource>().PlayOneShot(CD_09SFX);
			SongOwner.GetComponent<AudioSource>().volume = 0.8f;
			break;
		case 8:
			GetComponent<AudioSource>().PlayOneShot(CD_08SFX);
			SongOwner.GetComponent<AudioSource>().volume = 0.7f;
			break;
		case 7:
			GetComponent<AudioSource>().PlayOneShot(CD_07SFX);
			SongOwner.GetComponent<AudioSource>().volume = 0.6f;
			break;
		case 6:
			GetComponent<AudioSource>().PlayOneShot(CD_06SFX);
			SongOwner.GetComponent<AudioSource>().volume = 0.5f;
			break;
		case 5:
			GetComponent<AudioSource>().PlayOneShot(CD_05SFX);
			SongOwner.GetComponent<AudioSource>().volume = 0.4f;
			break;
		case 4:
			GetComponent<AudioSource>().PlayOneShot(CD_04SFX);
			SongOwner.GetComponent<AudioSource>().volume = 0.3f;
			break;
		case 3:
			GetComponent<AudioSource>().PlayOneShot(CD_03SFX);
			SongOwner.GetComponent<AudioSource>().volume = 0.2f;
			break;
		case 2:
			GetComponent<AudioSource>().PlayOneShot(CD_02SFX);
			SongOwner.GetComponent<AudioSource>().volume = 0.1f;
			break;
		case 1:
			GetComponent<AudioSource>().PlayOneShot(CD_01SFX);
			SongOwner.GetComponent<AudioSource>().volume = 0.0f;
			break;
		}
	}
	#endregion

	private void FadeOutMusicAndStopSpawning() {
		isReadyToStopSpawn = true;
	}

	// Update is called once per frame
	void Update () {
		//Player Input
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// Escape is checked before the game-over and pause guards, but PauseButtonPress itself
			// does nothing once the round is over.
			PauseButtonPress();
		}

		if (isGameOver) {
			return;
		}
		// While paused the timescale is 0, so taps are ignored until ResumeButtonPress sets it
		// back to 1.
		if (Time.timeScale == 0)  return;
		

		// The screen width is split into four columns, with integer division on the bounds. On a
		// 1080-pixel-wide screen the bounds are 270, 540, 810 and 1080, mapping to right, down, up
		// and left in that order.
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) {
			if (Input.touches[0].position.x > 0 && Input.touches[0].position.x <= Screen.width / 4){
				// Taps within 100 pixels of the top edge are ignored. The return leaves Update at
				// once, so the second touch is not checked in that frame.
				if (Input.touches[0].position.y > (Screen.height - 100)) return;
				CheckRight();
			}
		}
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) {
			if (Input.touches[0].position.x > Screen.width / 4 && Input.touches[0].position.x <= Screen.width * 2 / 4){
				if (Input.touches[0].position.y > (Screen.height - 100)) return;
				CheckDown();
			}
		}
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) {
			if (Input.touches[0].position.x > Screen.width * 2 / 4 && Input.touches[0].position.x <= Screen.width * 3 / 4){
				if (Input.touches[0].position.y > (Screen.height - 100)) return;
				CheckUp();
			}
		}
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) {
			if (Input.touches[0].position.x > Screen.width * 3 / 4 && Input.touches[0].position.x <= Screen.width * 4 / 4){
				if (Input.touches[0].position.y > (Screen.height - 100)) return;
				CheckLeft();
			}
		}

		// Repeats the four column checks for a second finger, so two lanes can be hit in the same
		// frame.
		if (Input.touchCount > 1 && Input.GetTouch(1).phase == TouchPhase.Began) {
			if (Input.touches[1].position.x > 0 && Input.touches[1].position.x <= Screen.width / 4){
				if (Input.touches[1].position.y > (Screen.height - 100)) return;
				CheckRight();
			}
		}
		if (Input.touchCount > 1 && Input.GetTouch(1).phase == TouchPhase.Began) {
			if (Input.touches[1].position.x > Screen.width / 4 && Input.touches[1].position.x <= Screen.width * 2 / 4){
				if (Input.touches[1].position.y > (Screen.height - 100)) return;
				CheckDown();
			}
		}
		if (Input.touchCount > 1 && Input.GetTouch(1).phase == TouchPhase.Began) {
			if (Input.touches[1].position.x > Screen.width * 2 / 4 && Input.touches[1].position.x <= Screen.width * 3 / 4){
				if (Input.touches[1].position.y > (Screen.height - 100)) return;
				CheckUp();
			}
		}
		if (Input.touchCount > 1 && Input.GetTouch(1).phase == TouchPhase.Began) {
			if (Input.touches[1].position.x > Screen.width * 3 / 4 && Input.touches[1].position.x <= Screen.width * 4 / 4){
				if (Input.touches[1].position.y > (Screen.height - 100)) return;
				CheckLeft();
			}
		}
	}

	#region "Arrow Events"
	/// <summary>
	/// Shows the green tab and plays a laser sound on every tap, even when no arrow matches. It
	/// then calls DestroyArrow on the first right-pointing arrow in the array returned by the tag
	/// search and stops. The other three Check methods follow the same steps for their own
	/// direction, tab and sound.
	/// </summary>
	private void CheckRight() {
		GreenTab.GetComponent<TabInGame>().FadeInTab();

		GetComponent<AudioSource>().PlayOneShot(Laser_01SFX);
		allArrows = GameObject.FindGameObjectsWithTag("Arrow");
		foreach (GameObject currentArrow in allArrows) {
			if (currentArrow) {
				if (currentArrow.GetComponent<DropArrow>().ArrowDirection == DropArrow.Direction.Right) {
					currentArrow.GetComponent<DropArrow>().DestroyArrow();
					break;
				}
			}
		}
	}

	private void CheckDown() {
		BlueTab.GetComponent<TabInGame>().FadeInTab();

		GetComponent<AudioSource>().PlayOneShot(Laser_02SFX);
		allArrows = GameObject.FindGameObjectsWithTag("Arrow");
		foreach (GameObject currentArrow in allArrows) {
			if (currentArrow) {
				if (currentArrow.GetComponent<DropArrow>().ArrowDirection == DropArrow.Direction.Down) {
					currentArrow.GetComponent<DropArrow>().DestroyArrow();
					break;
				}
			}
		}
	}

	private void CheckUp() {
		OrangeTab.GetComponent<TabInGame>().FadeInTab();

		GetComponent<AudioSource>().PlayOneShot(Laser_03SFX);
		allArrows = GameObject.FindGameObjectsWithTag("Arrow");
		foreach (GameObject currentArrow in allArrows) {
			if (currentArrow) {
				if (currentArrow.GetComponent<DropArrow>().ArrowDirection == DropArrow.Direction.Up) {
					currentArrow.GetComponent<DropArrow>().DestroyArrow();
					break;
				}
			}
		}
	}

	private void CheckLeft() {
		PurpleTab.GetComponent<TabInGame>().FadeInTab();

		GetComponent<AudioSource>().PlayOneShot(Laser_04SFX);
		allArrows = GameObject.FindGameObjectsWithTag("Arrow");
		foreach (GameObject currentArrow in allArrows) {
			if (currentArrow) {
				if (currentArrow.GetComponent<DropArrow>().ArrowDirection == DropArrow.Direction.Left) {
					currentArrow.GetComponent<DropArrow>().DestroyArrow();
					break;
				}
			}
		}
	}

	/// <summary>
	/// arrowType 1 to 4 places the badge 3.5 units below the green, blue, orange or purple speaker.
	/// Any other value leaves the badge at the prefab's position.
	/// </summary>
	public void AddBadge(int arrowType, bool isGood) {

		GameObject spawnedBadge = (GameObject)Instantiate(BadgePrefab);
		switch (arrowType) {
		case 1:
			spawnedBadge.transform.position = new Vector2(GreenSpeaker.transform.position.x, GreenSpeaker.transform.position.y - 3.5f);
			break;
		case 2:
			spawnedBadge.transform.position = new Vector2(BlueSpeaker.transform.position.x, BlueSpeaker.transform.position.y - 3.5f);
			break;
		case 3:
			spawnedBadge.transform.position = new Vector2(OrangeSpeaker.transform.position.x, OrangeSpeaker.transform.position.y - 3.5f);
			break;
		case 4:
			spawnedBadge.transform.position = new Vector2(PurpleSpeaker.transform.position.x, PurpleSpeaker.transform.position.y - 3.5f);
			break;
		default:
			break;
		}

		if (isGood) {
			// The points use the combo before it is incremented. For example, a hit at combo 3
			// adds 100 * 3 = 300.
			newScore = newScore + (SINGLE_ARROW_SCORE * currentCombo);

			int CallCombo = 1;
			// Badge animations good_1 to good_4 follow the combo directly; from combo 5 upward
			// good_6 is always played.
			if (currentCombo < 5) CallCombo = currentCombo;
			else {
				CallCombo = 6;
				int random = Random.Range(2, 5);

				// Fires at combo 10, 20, 30 and so on: it plays the lightning sound, animates the
				// lightning group in the song's colour and pops the Perfect label.
				if (currentCombo % 10 == 0) {
					GetComponent<AudioSource>().PlayOneShot(LightiningSFX);
					LightiningGroup.GetComponent<LightiningEffect>().AnimateAllGroup(lightColor);

					//Animate Perfect Label
					iTween.ScaleTo(PerfectLabel, iTween.Hash(
						"scale", new Vector3(1.5f, 1.5f, 1.0f),
						"time", 0.85f,
						"easetype", iTween.EaseType.easeOutElastic
						));

					iTween.ScaleTo(PerfectLabel, iTween.Hash(
						"scale", new Vector3(0.001f, 0.001f, 1.0f),
						"delay", 1.15f,
						"time", 0.1f,
						"easetype", "easeInBack"
						));
				}
			}

			spawnedBadge.GetComponent<tk2dSpriteAnimator>().Play("good_" + CallCombo);
			currentCombo++;

			// For example, when the combo reaches 12 the threshold becomes 48; from combo 60 on it
			// stays 0.
			if (60 - currentCombo > 0) spawnThreshold = Mathf.Abs(60 - currentCombo);
			else spawnThreshold = 0;

			// bestCombo is compared after the increment, so it records the highest multiplier the
			// player reached.
			if (bestCombo < currentCombo) {
				bestCombo = currentCombo;
			}

			
			CountGoodMove();
		} else {
			spawnedBadge.GetComponent<tk2dSpriteAnimator>().Play("bad");
			// A miss resets the multiplier without taking away points.
			currentCombo = 1;
			
			CountBadMove();
		}

	}

	private void CountBadMove() {
		badCounter++;
	}

	private void CountGoodMove() {
		goodCounter++;

		// Stopping the previous score tween first keeps two tweens from writing the label at once.
		// Because oldScore holds the value last shown, the new tween picks up from there.
		iTween.Stop(this.gameObject);
		iTween.ValueTo(this.gameObject, iTween.Hash (
			"from", oldScore, 
			"to", newScore, 
			"time", 0.5f,
			"onupdatetarget", this.gameObject,
			"onupdate", "tweenOnUpdateCallBack",
			"easetype", iTween.EaseType.easeOutQuad
			));
	}
	
	/// <summary>
	/// Called by iTween on each tween step. It stores the value as the displayed score and
	/// punch-scales the label.
	/// </summary>
	void tweenOnUpdateCallBack(int newValue) {
		oldScore = newValue;

		iTween.PunchScale(ScoreLabel, iTween.Hash("x", 0.35f, "y", 0.35f, "time", 0.35f));

		ScoreLabel.GetComponent<tk2dTextMesh>().text = oldScore.ToString();
	}
	#endregion


	#region "Arrow Spawn"
	public void SpawnArrow(int arrowType) {
		// Once the stop flag is set, arrows are neither created nor counted, so the final rating
		// covers only arrows that were spawned.
		if (isReadyToStopSpawn) return;

		// Counted before the switch, so an arrowType outside 1 to 4 still counts as an arrow even
		// though nothing is spawned.
		allArrowsCounter++;

		switch (arrowType) {
		case 1:
			GameObject spawnedArrow1 = (GameObject)Instantiate(RightPrefab);
			spawnedArrow1.transform.position = new Vector2(GreenSpeaker.transform.position.x, GreenSpeaker.transform.position.y);
			// A higher combo gives the arrow a larger gravity scale.
			spawnedArrow1.GetComponent<DropArrow>().SetGravityScale(currentCombo);
			break;
		case 2:
			GameObject spawnedArrow2 = (GameObject)Instantiate(DownPrefab);
			spawnedArrow2.transform.position = new Vector2(BlueSpeaker.transform.position.x, BlueSpeaker.transform.position.y);
			spawnedArrow2.GetComponent<DropArrow>().SetGravityScale(currentCombo);
			break;
		case 3:
			GameObject spawnedArrow3 = (GameObject)Instantiate(UpPrefab);
			spawnedArrow3.transform.position = new Vector2(OrangeSpeaker.transform.position.x, OrangeSpeaker.transform.position.y);
			spawnedArrow3.GetComponent<DropArrow>().SetGravityScale(currentCombo);
			break;
		case 4:
			GameObject spawnedArrow4 = (GameObject)Instantiate(LeftPrefab);
			spawnedArrow4.transform.position = new Vector2(PurpleSpeaker.transform.position.x, PurpleSpeaker.transform.position.y);
			spawnedArrow4.GetComponent<DropArrow>().SetGravityScale(currentCombo);
			break;
		default:
			break;
		}
	}

	#endregion


	#region "Summary Panel"
	/// <summary>
	/// isGameOver makes Update return before reading touches and makes PauseButtonPress ignore
	/// Escape.
	/// </summary>
	public void ShowSummary() {
		isGameOver = true;

		GetComponent<AudioSource>().PlayOneShot(SummarySFX);

		// Snaps the displayed score to the real one, even if a score tween is still running.
		oldScore = newScore;

		SummaryPanel.GetComponent<SummaryScreenScript>().SetScore(oldScore);

		// The hit ratio, for example 45 good hits over 60 spawned arrows gives 0.75. With no
		// spawned arrows the division is 0f / 0f, which is NaN in float math.
		float rating = (float)goodCounter / (float)allArrowsCounter;


		SummaryPanel.GetComponent<SummaryScreenScript>().SetRating(rating);
		SummaryPanel.GetComponent<SummaryScreenScript>().SetBestCombo(bestCombo);

		SongOwner.GetComponent<AudioSource>().Stop();

		iTween.ScaleTo(SummaryPanel, iTween.Hash (
			"x", 2.0f, 
			"y", 2.0f, 
			"time", 0.35f,
			"easetype", iTween.EaseType.easeOutBack
			));
	}

	private static void SuccessCheck(bool result) {
		if (result) {
			Debug.Log("score submission successful");
		} else {
			Debug.Log("score submission failed");
		}
	}
	#endregion

	/// <summary>
	/// Pauses the round first, so the game is frozen while the SDK's more-apps page is shown.
	/// </summary>
	private void GetMorePress() {
		PauseButtonPress();

		// More Apps
		Chartboost.showMoreApps(CBLocation.HomeScreen);
	}

	private void PauseButtonPress() {
		if (isGameOver) return;

		PausePanel.SetActive(true);
		// A timescale of 0 freezes scaled time, which holds the round timer's InvokeRepeating and
		// makes Update skip input.
		Time.timeScale = 0;
		SongOwner.GetComponent<AudioSource>().Pause();
	}

	private void MenuButtonPress() {
		SongOwner.GetComponent<AudioSource>().Stop();


		iTween.ScaleTo(SummaryPanel, iTween.Hash (
			"x", 0.001f, 
			"y", 0.001f, 
			"time", 0.15f,
			"easetype", iTween.EaseType.easeInBack
			));

		// The timescale is restored before the scene transition, so a transition started from the
		// pause panel does not run in frozen time.
		Time.timeScale = 1;
		PausePanel.SetActive(false);

		// Blocks further input and pausing while the transition to the main scene plays.
		isGameOver = true;
		TransitionObject.GetComponent<TransitionScript>().InTransition("MainScene", false);
	}

	private void ResetButtonPress() {
		SongOwner.GetComponent<AudioSource>().Stop();

		iTween.ScaleTo(SummaryPanel, iTween.Hash (
			"x", 0.001f, 
			"y", 0.001f, 
			"time", 0.15f,
			"easetype", iTween.EaseType.easeInBack
			));

		Time.timeScale = 1;
		PausePanel.SetActive(false);

		// Unlike the menu path, this also asks the SDK for an interstitial ad before reloading the
		// game scene, and it leaves isGameOver as it is.
		Chartboost.showInterstitial(CBLocation.HomeScreen);

		TransitionObject.GetComponent<TransitionScript>().InTransition("GameScene", false);
	}

	/// <summary>
	/// Undoes each step of PauseButtonPress: the timescale, the panel and the paused song.
	/// </summary>
	private void ResumeButtonPress() {
		Time.timeScale = 1;
		PausePanel.SetActive(false);
		SongOwner.GetComponent<AudioSource>().UnPause();
	}

	/// <summary>
	/// Loads the scene straight away with the timescale reset to 1, without the transition
	/// animation used by the menu and reset handlers.
	/// </summary>
	private void ShowTransition(string sceneName) {
		Time.timeScale = 1;
		Application.LoadLevel(sceneName);
	}
}
