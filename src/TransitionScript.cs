/*
 * Drives a curtain transition made of two panels and a label: OutTransition starts closed and
 * parts the panels to reveal the scene, while InTransition closes them and then loads the scene it
 * was given after a fixed delay. Timing rests on iTween delays and name-based Invoke calls, so the
 * two must stay in step.
 */
using UnityEngine;

public class TransitionScript : MonoBehaviour {

	[SerializeField]
	private GameObject TopPanel;

	[SerializeField]
	private GameObject DownPanel;

	[SerializeField]
	private GameObject DA_Label;

	private string currentScene;

	[SerializeField]
	private AudioClip PopUpSpeakerSFX;

	[SerializeField]
	private AudioClip TransisionSlideSFX;
	
	// Use this for initialization
	void Start () {

		// Open rest state is the top panel at y 15, the bottom panel at y -15 and the label at
		// zero scale; both panels take the top panel's x.
		TopPanel.transform.position = new Vector2(TopPanel.transform.position.x, 15f);
		DownPanel.transform.position = new Vector2(TopPanel.transform.position.x, -15f);

		DA_Label.transform.localScale = new Vector2(0f,0f);

	}
	
	public void OutTransition () {

		TopPanel.transform.position = new Vector2(TopPanel.transform.position.x, 0f);
		DownPanel.transform.position = new Vector2(TopPanel.transform.position.x, 0f);

		DA_Label.transform.localScale = new Vector2(1.5f,1.5f);
		// The label flattens starting at 0.75 s and is done at 1.0 s, just as the panels begin to
		// part.
		iTween.ScaleTo(DA_Label, iTween.Hash("scale",new Vector3(2f,0.001f,1f),"delay",0.75f,"time",0.25f,"easetype","easeInBack" ));
		
		GetComponent<AudioSource>().PlayOneShot(PopUpSpeakerSFX);

		iTween.MoveTo(TopPanel,iTween.Hash("y",15,"time",0.35f,"delay",1f,"easetype","easeInSine"));
		iTween.MoveTo(DownPanel,iTween.Hash("y",-15,"time",0.35f,"delay",1f,"easetype","easeInSine"));

		// 1.15 s falls inside the 0.35 s panel slide, which runs from 1 s to 1.35 s.
		Invoke("PlaySlideOutSFX",1.15f);

		
	}
	void PlaySlideOutSFX() {

		GetComponent<AudioSource>().PlayOneShot(TransisionSlideSFX);

	}

	public void InTransition (string scene, bool isLoadingShow) {

		GetComponent<AudioSource>().PlayOneShot(TransisionSlideSFX);

		currentScene = scene;

		iTween.MoveTo(TopPanel,iTween.Hash("y",0,"time",0.35f,"easetype","easeInSine"));
		iTween.MoveTo(DownPanel,iTween.Hash("y",0,"time",0.35f,"easetype","easeInSine"));

		TopPanel.transform.position = new Vector2(TopPanel.transform.position.x, 15f);
		DownPanel.transform.position = new Vector2(TopPanel.transform.position.x, -15f);

		DA_Label.transform.localScale = new Vector2(1.5f,0f);
		iTween.ScaleTo(DA_Label, iTween.Hash("scale",new Vector3(1.5f,1.5f,1f),"delay",0.35f,"time",0.35f,"easetype","easeOutBack" ));

		Invoke("PlaySlideOutSFX",0f);
		// 1.35 s lets the label pop finish first, since it starts at 0.35 s and lasts 0.35 s.
		// GoToScene loads the name stored in currentScene above.
		Invoke("GoToScene",1.35f);


	}
	void PlayPopUpSpeaker () {

		GetComponent<AudioSource>().PlayOneShot(PopUpSpeakerSFX);
		
	}

	void GoToScene () {

		Application.LoadLevel(currentScene);

	}

	void Update () {
	}


}
