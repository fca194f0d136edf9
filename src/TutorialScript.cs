/*
 * Plays a scripted tutorial in which an arrow appears, a hand and badge act out a wrong move and
 * then a right move, and a finish panel asks for a tap. Each step is chained to the next by iTween
 * oncomplete callbacks or name-based Invoke delays. The last step sets a flag, and only then does
 * Update answer a press by closing the curtain and loading the next scene.
 */
using UnityEngine;
using ChartboostSDK;

public class TutorialScript : MonoBehaviour {

	[SerializeField]
	private GameObject Arrow;

	[SerializeField]
	private GameObject Hand;

	[SerializeField]
	private GameObject GoodBadge;

	[SerializeField]
	private GameObject BadBadge;

	[SerializeField]
	private GameObject TransitionObject;

	[SerializeField]
	private GameObject CoverSprite;

	[SerializeField]
	private GameObject TutorialOverPanel;

	[SerializeField]
	private GameObject TapToContinueLabel;

	private bool isTutorialIsOver;

	[SerializeField]
	private GameObject BlueSpeaker;

	[SerializeField]
	private AudioClip SpawnSFX;

	[SerializeField]
	private AudioClip ClickSFX;

	[SerializeField]
	private AudioClip BadSFX;

	[SerializeField]
	private AudioClip GoodSFX;

	[SerializeField]
	private AudioClip TutorialIsOverSFX;

	// Use this for initialization
	void Start () {

		CoverSprite.SetActive(false);
		// Opens the curtain over this scene. The panels finish parting at 1.35 s, and the
		// tutorial's first effects wait until 1.5 s.
		TransitionObject.GetComponent<TransitionScript>().OutTransition();

		BadBadge.transform.localScale = new Vector2(0.001f,0.001f);
		GoodBadge.transform.localScale = new Vector2(0.001f,0.001f);
		Hand.transform.localScale = new Vector2(0.001f,0.001f);
		Arrow.transform.localScale = new Vector2(0.001f,0.001f);
		// A near-zero scale hides these objects until their pop-in tweens run. The finish panel
		// keeps a width of 3 and later grows only in height.
		TapToContinueLabel.transform.localScale = new Vector2(0.001f,0.001f);
		TutorialOverPanel.transform.localScale = new Vector2(3f,0.001f);

		iTween.PunchScale(BlueSpeaker, iTween.Hash("x",0.55f,"y",0.55f,"time",1.25f,"delay",1.5f,"easetype",iTween.EaseType.easeInOutElastic));

		Invoke("PlayStartSFX",1.5f);
		// oncompletetarget routes the callback to this object, because iTween otherwise sends it
		// to the tweened Arrow.
		iTween.ScaleTo(Arrow, iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",1.5f,"time",0.5f,"easetype",iTween.EaseType.easeOutBack,"oncomplete","MoveArrowToMiddle","oncompletetarget",this.gameObject));

	}

	void PlayStartSFX () {

		GetComponent<AudioSource>().PlayOneShot(SpawnSFX);

	}
	void MoveArrowToMiddle () {


		iTween.MoveTo(Arrow, iTween.Hash("y",0.5f,"time",1f,"easetype",iTween.EaseType.linear,"oncomplete","MakeBadMoveAnimation","oncompletetarget",this.gameObject));

	}
	void MakeBadMoveAnimation () {

		GetComponent<AudioSource>().PlayOneShot(ClickSFX);

		// Puts the hand at the arrow's current height before it pops in.
		Hand.transform.position = new Vector2(Hand.transform.position.x,Arrow.transform.position.y);
		iTween.ScaleTo(Hand, iTween.Hash("scale",new Vector3(2f,1.75f,1f),"delay",1f,"time",0.5f,"easetype",iTween.EaseType.easeOutElastic));
		iTween.ScaleTo(BadBadge, iTween.Hash("scale",new Vector3(1.25f,1.25f,1f),"delay",1.5f,"time",0.5f,"easetype",iTween.EaseType.easeOutElastic));
		iTween.PunchScale(Arrow, iTween.Hash("x",0.25f,"y",0.25f,"time",0.5f,"delay",0.1f,"easetype",iTween.EaseType.easeInOutElastic));

		Invoke("PlayClickSFX",1f);
		Invoke("PlayBadSFX",1.5f);
		// These delays match the tweens above: the hand grows at 1 s with a click, and the badge
		// grows at 1.5 s with the bad sound. By 2.25 s the badge has been at full size since 2.0
		// s.
		Invoke("GoToGoodPosition",2.25f);
		
	}

	void PlayBadSFX () {

		GetComponent<AudioSource>().PlayOneShot(BadSFX);
	}
	void PlayClickSFX () {

		GetComponent<AudioSource>().PlayOneShot(ClickSFX);
	}

	void PlayGoodSFX () {

		GetComponent<AudioSource>().PlayOneShot(GoodSFX);
	}

	void GoToGoodPosition () {

		iTween.ScaleTo(BadBadge, iTween.Hash("scale",new Vector3(0f,0f,1f),"time",0.25f,"easetype",iTween.EaseType.easeInBack));
		iTween.ScaleTo(Hand, iTween.Hash("scale",new Vector3(0f,0f,1f),"delay",0.35f,"time",0.25f,"easetype",iTween.EaseType.easeInBack));
		// The badge shrinks first, then the hand from 0.35 s to 0.6 s. The arrow starts moving at
		// 0.55 s, and its arrival starts the good-move step.
		iTween.MoveTo(Arrow, iTween.Hash("y",-2f,"delay",0.55f,"time",0.5f,"easetype",iTween.EaseType.linear,"oncomplete","MakeGoodMoveAnimation","oncompletetarget",this.gameObject));

	}

	void MakeGoodMoveAnimation () {

		GetComponent<AudioSource>().PlayOneShot(ClickSFX);

		Arrow.GetComponent<tk2dSpriteAnimator>().Play("light");
		Hand.transform.position = new Vector2(Hand.transform.position.x,Arrow.transform.position.y);
		iTween.ScaleTo(Hand, iTween.Hash("scale",new Vector3(1.75f,1.75f,1f),"delay",1f,"time",0.5f,"easetype",iTween.EaseType.easeOutElastic));
		iTween.ScaleTo(GoodBadge, iTween.Hash("scale",new Vector3(1.25f,1.25f,1f),"delay",1.5f,"time",0.5f,"easetype",iTween.EaseType.easeOutElastic));
		iTween.PunchScale(Arrow, iTween.Hash("x",0.25f,"y",0.25f,"time",0.5f,"delay",0.1f,"easetype",iTween.EaseType.easeInOutElastic));
		
		Invoke("PlayClickSFX",1f);
		Invoke("PlayGoodSFX",1.5f);
		// Uses the same timing as the bad move, with the good sound and badge in their place.
		Invoke("GoToFinish",2.25f);

	}

	void GoToFinish () {

		iTween.ScaleTo(Arrow, iTween.Hash("scale",new Vector3(0f,0f,1f),"time",0.25f,"easetype",iTween.EaseType.easeInBack));
		iTween.ScaleTo(GoodBadge, iTween.Hash("scale",new Vector3(0f,0f,1f),"delay",0.15f,"time",0.25f,"easetype",iTween.EaseType.easeInBack));
		// The shrinks are staggered: the arrow first, the badge at 0.15 s and the hand at 0.45 s,
		// so all are gone by 0.7 s.
		iTween.ScaleTo(Hand, iTween.Hash("scale",new Vector3(0f,0f,1f),"delay",0.45f,"time",0.25f,"easetype",iTween.EaseType.easeInBack));


		Invoke("PlayTutorialIsOverSFX",1.35f);
		// The finish sound leads the panel pop by 0.2 s.
		Invoke("TutorialIsOver",1.55f);

	}

	void PlayTutorialIsOverSFX() {

		GetComponent<AudioSource>().PlayOneShot(TutorialIsOverSFX);

	}

	void TutorialIsOver() {

		TutorialOverPanel.SetActive(true);
		CoverSprite.SetActive(true);
		iTween.ScaleTo(TapToContinueLabel, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f, "easetype", iTween.EaseType.easeOutElastic));
		iTween.ScaleTo(TutorialOverPanel, iTween.Hash("x", 3f, "y", 12f, "time", 0.5f, "easetype", iTween.EaseType.easeOutElastic));

		// Update acts on a press only after this flag is set.
		isTutorialIsOver = true;


	}

	void GetMorePress () {
		
		Chartboost.showMoreApps(CBLocation.HomeScreen);
	}

	// Update is called once per frame
	void Update () {
	
		if (Input.GetMouseButton(0)) {
			// mousePosition counts up from the bottom of the screen, so presses in the top 150
			// pixels are ignored. On a 1080-pixel screen, only presses below y 930 count.
			if (Input.mousePosition.y < Screen.height-150 && isTutorialIsOver) {
				
				// The first finish stores "true" and goes to GameScene, and later finishes go to
				// MainScene. Clearing the flag stops a held button from starting the transition
				// again on later frames.
				if (PlayerPrefs.GetString("isTutorialWatched")=="true") {
					TransitionObject.GetComponent<TransitionScript>().InTransition("MainScene", true);
					isTutorialIsOver = false;
				}
				else {
					PlayerPrefs.SetString("isTutorialWatched","true");
					TransitionObject.GetComponent<TransitionScript>().InTransition("GameScene", true);
					isTutorialIsOver = false;
				}
			} 
		}
	}
}
