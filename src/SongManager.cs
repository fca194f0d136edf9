using UnityEngine;

/// <summary>
/// Loads the chosen song from Resources and plays it when StartSong is called.
/// </summary>
public class SongManager : MonoBehaviour {

	[SerializeField]
	private GameObject TheGame;

	//Control song clips and output settings
	private AudioClip currentClip;
	private AudioSource audioSource;

	//Song name string
	private string currentSongName = "XToFly";

	//Audio volume
	private float audioVolume = 1f;


	// Use this for initialization
	void Start () {
		//SongName is stored depending of the current location
		if(GameObject.Find("GameManager"))
		{
			// Without a GameManager, for example when the game scene is run directly, the default
			// song XToFly is used.
			currentSongName = GameObject.Find("GameManager").GetComponent<GameManager>().currentSongName;
		}
		//Store current audio source and get a reference to it
		audioSource = gameObject.GetComponent<AudioSource>();

		//Load the current clip to play
		currentClip = (AudioClip)Resources.Load(currentSongName);
		//Set current source clip to the loaded clip
		audioSource.clip = currentClip;
	}

	//Call start song function
	public void StartSong()
	{
		audioSource.Play();
	}

	// Update is called once per frame
	void Update () {
	}
}
