using UnityEngine;

/// <summary>
/// Home menu controller: owns the logo, song buttons, rate-me and quit dialogs, and starts the game
/// scene once a song is picked.
/// </summary>
public class MainSceneScript : MonoBehaviour {

	[SerializeField]
	private GameObject TransitionObject;
	[SerializeField]
	private GameObject PushToPlayLabel;
	[SerializeField]
	private GameObject GameLogo;
	[SerializeField]
	private GameObject SongButton_1;
	[SerializeField]
	private GameObject SongButton_2;
	[SerializeField]
	private GameObject SongButton_3;
	[SerializeField]
	private GameObject SongButton_4;
	[SerializeField]
	private GameObject SongButton_5;
	/// <summary>
	/// Input gate; false until the intro tweens end, and again while the song list or quit dialog
	/// is being shown.
	/// </summary>
	private bool isTransitionOver = false;
	private GameObject GameManager;
	[SerializeField]
	private GameObject RateMeButton;
	[SerializeField]
	private GameObject TutorialButton;
	[SerializeField]
	private GameObject LeaderboardButton;
	[SerializeField]
	private GameObject RateMeDialog;
	[SerializeField]
	private GameObject QuitDialog;
	[SerializeField]
	private GameObject CoverSprite;
	[SerializeField]
	private GameObject BestScoreLabel;
	/// <summary>
	/// While true, touches are swallowed so a tap on the rate-me dialog does not also start song
	/// selection.
	/// </summary>
	private bool isRateMeShow = false;
	//Set once the song list is shown; input stays closed from then on
	private bool isSongListShown = false;
	[SerializeField]
	private AudioClip PushToPlaySFX;

	// Use this for initialization
	void Start () {
		//Set the framerate to 60 fps regardless of the device we play the game at
		Application.targetFrameRate = 60;

		//Initialize transitions objects and other components that are present in the scene
		TransitionObject.GetComponent<TransitionScript>().OutTransition();
		// May be null if no object with that name exists; the song press handlers assume it was
		// found.
		GameManager = GameObject.Find("GameManager");

		//We have to make sure that gameplay is always controlled by Time.deltaTime
		Time.timeScale = 1.0f;

		//Initial scale of the song button tweens
		SongButton_1.transform.localScale = new Vector2(0.001f,0.001f);
		// Buttons start almost invisible so SelectSong can scale them up with a stagger; 0.001
		// rather than 0 keeps the scale non-degenerate.
		SongButton_2.transform.localScale = new Vector2(0.001f,0.001f);
		SongButton_3.transform.localScale = new Vector2(0.001f,0.001f);
		SongButton_4.transform.localScale = new Vector2(0.001f,0.001f);
		SongButton_5.transform.localScale = new Vector2(0.001f,0.001f);

		//Initial scale of another objects in the scene
		RateMeDialog.transform.localScale = new Vector2(0.001f,0.001f);
		RateMeButton.transform.localScale = new Vector2(0.001f,0.001f);

		//Initialize the quit dialog window
		QuitDialog.SetActive(false);
		QuitDialog.transform.localScale = new Vector2(0.001f,0.001f);
		CoverSprite.SetActive(false);
		LeaderboardButton.transform.localScale = new Vector2(0.001f,0.001f);
		TutorialButton.transform.localScale = new Vector2(0.001f,0.001f);

		//Pull song button stars from Player Prefs
		SongButton_1.GetComponent<SongButton>().SetStars(PlayerPrefs.GetInt("SongButton_1_stars"));
		// PlayerPrefs.GetInt returns 0 for a missing key, so a song never played shows three empty
		// stars.
		SongButton_2.GetComponent<SongButton>().SetStars(PlayerPrefs.GetInt("SongButton_2_stars"));
		SongButton_3.GetComponent<SongButton>().SetStars(PlayerPrefs.GetInt("SongButton_3_stars"));
		SongButton_4.GetComponent<SongButton>().SetStars(PlayerPrefs.GetInt("SongButton_4_stars"));
		SongButton_5.GetComponent<SongButton>().SetStars(PlayerPrefs.GetInt("SongButton_5_stars"));

		//Init all effects that e present in the current scene
		iTween.PunchScale(GameLogo,iTween.Hash(
			"x",0.25f,
			"y",0.55f,
			"time",1.5f,
			"delay",1.5f,
			"easetype",iTween.EaseType.easeInOutElastic,
			"looptype",iTween.LoopType.loop
		));

		// Rate-me pops in after 1 second and then starts its looping punch at 1.5 seconds, once it
		// is full size.
		iTween.ScaleTo(RateMeButton,iTween.Hash(
			"scale", new Vector3(1f,1f,1f),
			"delay",1f,
			"time", 0.25f,
			"easetype","easeOutBack"
		));

		iTween.PunchScale(RateMeButton,iTween.Hash(
			"x",0.15f,
			"y",0.15f,
			"time",1.5f,
			"delay",1.5f,
			"easetype",iTween.EaseType.easeInOutElastic,
			"looptype",iTween.LoopType.loop
		));

		//Show best score label if there is a score
		Invoke("SceneIsReady",1.55f);
		// Invoked at 1.55 seconds, just after the 1.5 second logo delay, so input opens once the
		// menu has settled.
		int bestScore = PlayerPrefs.GetInt("BestScore");
		// Zero means no score was ever saved, so the label is hidden instead of showing "BEST
		// SCORE 0".
		if(bestScore>0)
		{
			BestScoreLabel.SetActive(true);
			BestScoreLabel.GetComponent<tk2dTextMesh>().text = "BEST SCORE "+bestScore.ToString();
		}else{
			BestScoreLabel.SetActive(false);
		}
	}

	//Scene is ready to receive input events
	private void SceneIsReady()
	{
		//Not while the quit dialog is up (No opens input then) or once the song list is shown
		isTransitionOver = !QuitDialog.activeSelf && !isSongListShown;
		// The flag is written on the first run only, so the interstitial never appears on the very
		// first launch.
		if(PlayerPrefs.GetString("isSecondStart")=="true"){
			ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.HomeScreen);
		}else{
			Debug.Log("Start game for the first time: don't show interstitial");
			PlayerPrefs.SetString("isSecondStart","true");
		}
	}

	// Update is called once per frame
	void Update () {

		//Show quit dialog if escape button is pressed
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Ignore Escape while the dialog is open so the dialog is not reset and scaled in
			// again.
			if(!QuitDialog.activeSelf)
			{
				ShowQuitMenu();
			}
		}


		// GetMouseButton is true every frame the button is held, not just on press; the
		// isTransitionOver check after it makes this run once.
		if(Input.GetMouseButton(0))
		{
			// Touches in the top 150 pixels are ignored, leaving that strip for the buttons there
			// without starting selection.
			if(Input.mousePosition.y < Screen.height-150)
			{
				if(isTransitionOver)
				{
					if(isRateMeShow)
					{
						// Returning here also skips the rest of Update for this frame.
						return;
					}

					//Tween out push to play text and move into next screen
					GetComponent<AudioSource>().PlayOneShot(PushToPlaySFX);
					// Rate-me is disabled and its looping punch stopped before it is tweened out
					// in SelectSong.
					RateMeButton.GetComponent<tk2dButton>().enabled = false;
					iTween.Stop(RateMeButton);
					iTween.PunchScale(PushToPlayLabel,iTween.Hash(
						"x",0.25f,
						"y",0.25f,
						"time",0.5f
					));
					iTween.ScaleTo(PushToPlayLabel,iTween.Hash(
						"x",0.0f,
						"y",0.0f,
						"delay",0.25f,
						"time",0.25f,
						"easetype","easeOutBack"
					));
					// SelectSong clears isTransitionOver, so later frames of the same hold do not
					// run this block again.
					SelectSong();
				}
			}
		}
	}

	//Show quit menu after the quit button is pressed
	private void ShowQuitMenu()
	{
		// Blocks the tap-to-play path while the quit dialog is up; NoQuitButtonPress restores it.
		isTransitionOver = false;
		CoverSprite.SetActive(true);
		QuitDialog.SetActive(true);
		SongButton_1.GetComponent<tk2dButton>().enabled = false;
		SongButton_2.GetComponent<tk2dButton>().enabled = false;
		SongButton_3.GetComponent<tk2dButton>().enabled = false;
		SongButton_4.GetComponent<tk2dButton>().enabled = false;
		SongButton_5.GetComponent<tk2dButton>().enabled = false;
		RateMeButton.GetComponent<tk2dButton>().enabled = false;
		TutorialButton.GetComponent<tk2dButton>().enabled = false;
		// Reset to tiny every time so the scale-in plays from the same start on each open.
		QuitDialog.transform.localScale = new Vector2(0.001f,0.001f);

		iTween.ScaleTo(QuitDialog,iTween.Hash(
			"scale", new Vector3(2f,2f,1f),
			"time", 0.25f,
			"easetype","easeOutBack"
		));
	}

	//When push to play is pressed we are ready to select a song
	private void SelectSong()
	{
		// Cleared first so no further screen tap can run selection again.
		isTransitionOver = false;
		isSongListShown = true;
		// Looping punches must be stopped before the scale-out, or they keep fighting the new
		// tween.
		iTween.Stop(GameLogo);
		iTween.Stop(RateMeButton);

		//Tween out all all objects
		iTween.ScaleTo(RateMeButton,iTween.Hash(
			"scale", new Vector3(0.001f,0.001f,1f),
			"time", 0.15f,
			"easetype","easeInBack"
		));

		iTween.ScaleTo(GameLogo,iTween.Hash(
			"scale", new Vector3(0.0f,0.0f,1f),
			"time", 0.15f,
			"easetype","easeInBack"
		));

		//Tween in all song buttons with a staggering
		iTween.ScaleTo(SongButton_1,iTween.Hash(
			"scale", new Vector3(1f,1f,1f),
			"delay", 0.35f,
			"time", 0.35f,
			"easetype","easeOutBack"
		));

		// Each button starts 0.1 seconds after the one before, from 0.35 to 0.75 seconds, which
		// gives the staggered entrance.
		iTween.ScaleTo(SongButton_2,iTween.Hash(
			"scale", new Vector3(1f,1f,1f),
			"delay", 0.45f,
			"time", 0.35f,
			"easetype","easeOutBack"
		));
		
		iTween.ScaleTo(SongButton_3,iTween.Hash(
			"scale", new Vector3(1f,1f,1f),
			"delay", 0.55f,
			"time", 0.35f,
			"easetype","easeOutBack"
		));
		
		iTween.ScaleTo(SongButton_4,iTween.Hash(
			"scale", new Vector3(1f,1f,1f),
			"delay", 0.65f,
			"time", 0.35f,
			"easetype","easeOutBack"
		));
		
		iTween.ScaleTo(SongButton_5,iTween.Hash(
			"scale", new Vector3(1f,1f,1f),
			"delay", 0.75f,
			"time", 0.35f,
			"easetype","easeOutBack"
		));

		// Appears together with the fourth song button, at 0.65 seconds.
		iTween.ScaleTo(TutorialButton,iTween.Hash(
			"scale", new Vector3(1f,1f,1f),
			"delay", 0.65f,
			"time", 0.35f,
			"easetype","easeOutBack"
		));

		//Init panch effect to the tutorial button
		iTween.PunchScale(TutorialButton, iTween.Hash(
			"x", 0.25f,
			"y", 0.25f,
			"time", 1.5f,
			"delay", 1.5f,
			"easetype", iTween.EaseType.easeInOutElastic,
			"looptype", iTween.LoopType.loop
		));
	}

	//Go to game scene
	private void GoToGameScene()
	{
		// Players who have not watched the tutorial are sent to HowToPlay first, whatever song
		// they picked.
		if(PlayerPrefs.GetString("isTutorialWatched")=="true")
		{
			TransitionObject.GetComponent<TransitionScript>().InTransition("GameScene",true);
		}else{
			TransitionObject.GetComponent<TransitionScript>().InTransition("HowToPlay",true);
		}
	}

	//Get more games from Chartboost
	private void GetMorePress()
	{
		ChartboostSDK.Chartboost.showMoreApps(ChartboostSDK.CBLocation.HomeScreen);
	}
	
	//If song 1 is pressed set current song to Flak and store prefs string
	private void SongPanel_1_Press()
	{
		// The song name must match an AudioClip in Resources; SongManager loads it by this name.
		GameManager.GetComponent<GameManager>().currentSongName = "Flak";
		// The summary screen saves stars under this key, and Start reads the same key back, so the
		// two must agree.
		GameManager.GetComponent<GameManager>().currentSongButtonPlayerPrefs = "SongButton_1_stars";
		GoToGameScene();
	}

	//If song 2 is pressed set current song to MysteriousMystery and store prefs string
	private void SongPanel_2_Press()
	{
		GameManager.GetComponent<GameManager>().currentSongName = "MysteriousMystery";
		GameManager.GetComponent<GameManager>().currentSongButtonPlayerPrefs = "SongButton_2_stars";
		GoToGameScene();
	}

	//If song 3 is pressed set current song to Synth5 and store prefs string
	private void SongPanel_3_Press()
	{
		GameManager.GetComponent<GameManager>().currentSongName = "Synth5";
		GameManager.GetComponent<GameManager>().currentSongButtonPlayerPrefs = "SongButton_3_stars";
		GoToGameScene();
	}

	//If song 4 is pressed set current song to XCity and store prefs string
	private void SongPanel_4_Press()
	{
		GameManager.GetComponent<GameManager>().currentSongName = "XCity";
		GameManager.GetComponent<GameManager>().currentSongButtonPlayerPrefs = "SongButton_4_stars";
		GoToGameScene();
	}

	//If song 5 is pressed set current song to XToFly and store prefs string
	private void SongPanel_5_Press()
	{
		GameManager.GetComponent<GameManager>().currentSongName = "XToFly";
		GameManager.GetComponent<GameManager>().currentSongButtonPlayerPrefs = "SongButton_5_stars";
		GoToGameScene();
	}

	//If no button is presset on the rate me dialog window
	private void NoRateMeButtonPress()
	{
		// Touch stays blocked until the 0.35 second scale-out finishes.
		Invoke("NowCanTouchMe",0.35f);
		iTween.ScaleTo(RateMeDialog,iTween.Hash(
			"scale",new Vector3(0.001f,0.001f,1f),
			"time",0.35f,
			"easetype","easeInBack"
		));
	}

	//Now we can touch the screen since the dialog window is animated out
	private void NowCanTouchMe()
	{
		isRateMeShow = false;
		CoverSprite.SetActive(false);
	}

	//If yes button is selected on the rate me dialog window
	private void YesRateMeButtonPress()
	{
		Application.OpenURL("market://details?id=com.telnolor.monsterjukebox");
		// Hidden at once and never tweened back in this scene, so the prompt does not come back
		// after rating.
		RateMeButton.transform.localScale = new Vector3(0.001f,0.001f,1f);
		iTween.ScaleTo(RateMeDialog,iTween.Hash(
			"scale",new Vector3(0.001f,0.001f,1f),
			"time",0.35f,
			"easetype","easeInBack"
		));
		Invoke("NowCanTouchMe",0.35f);
	}

	//Show rate me dialog window wheb rate me is pressed
	private void RateMeButtonPress()
	{
		// The cover and flag go up before the dialog scales in, so taps during the animation are
		// also blocked.
		CoverSprite.SetActive(true);
		isRateMeShow = true;
		iTween.ScaleTo(RateMeDialog,iTween.Hash(
			"scale",new Vector3(2f,2f,1f),
			"time",0.5f,
			"easetype","easeOutBack"
		));
	}

	private void LeaderBoardButtonPress()
	{
	}

	//Show tutorial that explains the basic controls and UI
	private void TuttorialButtonPress()
	{
		// Opening the tutorial from the menu counts as watching it, so later song picks go
		// straight to GameScene.
		PlayerPrefs.SetString("isTutorialWatched","true");
		TransitionObject.GetComponent<TransitionScript>().InTransition("HowToPlay",true);
	}
	
	//Quite the game if yes is selected in the quit menu
	private void YesQuitButtonPress()
	{
		Application.Quit();
	}
	
	//If no button is selected on the quit menu
	private void NoQuitButtonPress()
	{
		// The short delay stops the tap that pressed No from also counting as a screen tap in the
		// same frame.
		Invoke("TransitionOverSetTrue",0.1f);
		QuitDialog.SetActive(false);
		CoverSprite.SetActive(false);
		QuitDialog.transform.localScale = new Vector2(0.001f,0.001f);
		SongButton_1.GetComponent<tk2dButton>().enabled = true;
		SongButton_2.GetComponent<tk2dButton>().enabled = true;
		SongButton_3.GetComponent<tk2dButton>().enabled = true;
		SongButton_4.GetComponent<tk2dButton>().enabled = true;
		SongButton_5.GetComponent<tk2dButton>().enabled = true;
		RateMeButton.GetComponent<tk2dButton>().enabled = !isSongListShown;
		TutorialButton.GetComponent<tk2dButton>().enabled = true;
	}

	//Transition over no press
	private void TransitionOverSetTrue()
	{
		isTransitionOver = !isSongListShown;
	}
}
