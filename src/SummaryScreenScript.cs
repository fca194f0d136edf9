using UnityEngine;

/// <summary>
/// Shows the results of a song and saves stars and best score.
/// </summary>
public class SummaryScreenScript : MonoBehaviour {

	//Star objects marking success
	[SerializeField]
	private GameObject song_star_1;
	[SerializeField]
	private GameObject song_star_2;
	[SerializeField]
	private GameObject song_star_3;

	//Labels presenting results
	[SerializeField]
	private GameObject ScoreLabel;
	[SerializeField]
	private GameObject BestComboLabel;
	[SerializeField]
	private GameObject RatioLabel;
	[SerializeField]
	private GameObject RatioProgressBar;

	//Score goes from 0 to 100
	private int tweenInt = 0;
	private int ratioTweenInt = 100;
	//reference to main game object
	private GameObject GameManager;


	// Use this for initialization
	void Start () {
		//Get a reference to the game manager
		GameManager = GameObject.Find("GameManager");
	}

	//Set success stars and animate stars accordingly
	public void SetStars(int count)
	{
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
		default:
			song_star_1.GetComponent<tk2dSpriteAnimator>().Play ("star_empty");
			song_star_2.GetComponent<tk2dSpriteAnimator>().Play ("star_empty");
			song_star_3.GetComponent<tk2dSpriteAnimator>().Play ("star_empty");
			break;
		}

		//Update star count in player prefs
		string songButtonName = GameManager.GetComponent<GameManager>().currentSongButtonPlayerPrefs;
		// Stars are only saved when they improve; a missing key reads as 0.
		if(count>PlayerPrefs.GetInt(songButtonName))
		{
			PlayerPrefs.SetInt(songButtonName,count);
		}

		//Init tween animation for each star
		ScoreLabel.transform.localScale = new Vector2(0.001f,0.001f);
		BestComboLabel.transform.localScale = new Vector2(0.001f,0.001f);
		RatioLabel.transform.localScale = new Vector2(0.001f,0.001f);
		song_star_1.transform.localScale = new Vector2(0.001f,0.001f);
		song_star_2.transform.localScale = new Vector2(0.001f,0.001f);
		song_star_3.transform.localScale = new Vector2(0.001f,0.001f);

		// Labels and stars appear in sequence: score at 0.15 s, combo at 0.25 s, stars at 0.5,
		// 0.85 and 1.1 s, ratio at 1.35 s.
		iTween.ScaleTo(ScoreLabel,iTween.Hash(
			"scale", new Vector3(0.5f,0.5f,1f),
			"delay", 0.15f,
			"time", 0.5f,
			"easetype",iTween.EaseType.easeOutElastic
		));

		iTween.ScaleTo(BestComboLabel,iTween.Hash(
			"scale", new Vector3(0.5f,0.5f,1f),
			"delay", 0.25f,
			"time", 0.5f,
			"easetype",iTween.EaseType.easeOutElastic
		));

		iTween.ScaleTo(RatioLabel,iTween.Hash(
			"scale", new Vector3(0.4f,0.4f,1f),
			"delay", 1.35f,
			"time", 0.5f,
			"easetype",iTween.EaseType.easeOutElastic
		));

		iTween.ScaleTo(song_star_1,iTween.Hash(
			"scale", new Vector3(1f,1f,1f),
			"delay", 0.5f,
			"time", 0.75f,
			"easetype",iTween.EaseType.easeOutElastic
		));

		iTween.ScaleTo(song_star_2,iTween.Hash(
			"scale", new Vector3(1f,1f,1f),
			"delay", 0.85f,
			"time", 0.75f,
			"easetype",iTween.EaseType.easeOutElastic
		));

		iTween.ScaleTo(song_star_3,iTween.Hash(
			"scale", new Vector3(1f,1f,1f),
			"delay", 1.1f,
			"time", 0.75f,
			"easetype",iTween.EaseType.easeOutElastic
		));

		//Init the progress tween that contains the score ratio
		//BE CAREFULL of spelling errors when calling callback function in the values _onupdatetarget_ _onupdate_
		iTween.ValueTo(gameObject,iTween.Hash(
			"from",tweenInt,
			"to",ratioTweenInt,
			"time",1.5f,
			"onupdatetarget",gameObject,
			"onupdate","tweenOnUpdateCallBack",
			"easetype",iTween.EaseType.easeOutQuad
		));
	}

	//Call back for the tween value
	private void tweenOnUpdateCallBack(int newValue)
	{
		tweenInt = newValue;
		// Maps the percentage to clip width, so 80 shows 0.8 of the bar.
		RatioProgressBar.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, tweenInt/100.0f, 1);
	}

	//Sets the best consecutive hit label in the song summary screen
	public void SetBestCombo(int bestCombo)
	{
		BestComboLabel.GetComponent<tk2dTextMesh>().text = bestCombo.ToString();
	}

	//Set total points to show in the ui text label
	public void SetScore(int score)
	{
		ScoreLabel.GetComponent<tk2dTextMesh>().text = score.ToString();
		int pastHighestScore = PlayerPrefs.GetInt("BestScore");
		// Best score is global across all songs, not per song.
		if(pastHighestScore<score)
		{
			pastHighestScore = score;
			PlayerPrefs.SetInt("BestScore",pastHighestScore);
		}
	}

	//Sets the rating ratio text label and stars accordingly
	public void SetRating(float rating)
	{
		// SetStars, called below, starts the tween with this value, so it must be set first; for
		// example a rating of 0.834 gives 84.
		ratioTweenInt = Mathf.CeilToInt(rating*100.0f);
		// "n0" rounds rather than rounding up, so the label can read 83% while the bar target is
		// 84.
		RatioLabel.GetComponent<tk2dTextMesh>().text = (rating*100.0f).ToString("n0")+"%";
		RatioProgressBar.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, rating, 1);

		// At or below 0.75 gives 1 star, so a finished song never gets 0; below 0.95 gives 2, and
		// 0.95 and above gives 3.
		if(rating<=0.75f)
		{
			//1 star
			SetStars(1);
		}else if(rating>0.75f & rating<0.95f){
			//2 stars
			SetStars(2);
		}else{
			//3 stars
			SetStars(3);
		}
	}

	// Update is called once per frame
	void Update () {
	}
}
