using UnityEngine;

public class GameManager : MonoBehaviour {

	public string currentSongName = "song_1";
	public string currentSongButtonPlayerPrefs = "SongButton_1_stars";

	// Use this for initialization
	void Start () {
		// Kept alive across scene loads so the game scene can find it by name and read the chosen
		// song.
		DontDestroyOnLoad(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {

	}
}
