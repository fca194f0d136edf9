/*
 * Shows a rating of zero to three stars on a song button by playing a filled or empty animation
 * clip on each of its three star objects, filling them from the first onward.
 */
using UnityEngine;

public class SongButton : MonoBehaviour {

	[SerializeField]
	private GameObject song_star_1;
	[SerializeField]
	private GameObject song_star_2;
	[SerializeField]
	private GameObject song_star_3;

	// Use this for initialization
	void Start () {
	}

	//Set stars in the song buttton depending of the passed count
	public void SetStars(int count)
	{
		// Stars fill in star order: a count of 2 plays star_fill on stars 1 and 2 and star_empty
		// on star 3.
		switch (count) {
		case 0:
			song_star_1.GetComponent<tk2dSpriteAnimator>().Play ("star_empty");
			song_star_2.GetComponent<tk2dSpriteAnimator>().Play ("star_empty");
			song_star_3.GetComponent<tk2dSpriteAnimator>().Play ("star_empty");
			break;
		case 1:
			song_star_1.GetComponent<tk2dSpriteAnimator>().Play ("star_fill");
			song_star_2.GetComponent<tk2dSpriteAnimator>().Play ("star_empty");
			song_star_3.GetComponent<tk2dSpriteAnimator>().Play ("star_empty");
			break;
		case 2:
			song_star_1.GetComponent<tk2dSpriteAnimator>().Play ("star_fill");
			song_star_2.GetComponent<tk2dSpriteAnimator>().Play ("star_fill");
			song_star_3.GetComponent<tk2dSpriteAnimator>().Play ("star_empty");
			break;
		case 3:
			song_star_1.GetComponent<tk2dSpriteAnimator>().Play ("star_fill");
			song_star_2.GetComponent<tk2dSpriteAnimator>().Play ("star_fill");
			song_star_3.GetComponent<tk2dSpriteAnimator>().Play ("star_fill");
			break;
		// Any count outside 0 to 3, such as -1 or 4, shows three empty stars, the same as 0.
		default:
			song_star_1.GetComponent<tk2dSpriteAnimator>().Play ("star_empty");
			song_star_2.GetComponent<tk2dSpriteAnimator>().Play ("star_empty");
			song_star_3.GetComponent<tk2dSpriteAnimator>().Play ("star_empty");
			break;
		}
	}
}
