using UnityEngine;

public class TakeAScreenShotOnDesktop : MonoBehaviour {

	private int screenshotCounter = 1;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		//when space button is pressed take a screenshot to mac desktop
		if(Input.GetKeyDown(KeyCode.Space))
		{
			// Numbering starts at 1 each run, so earlier files with the same names are
			// overwritten.
			ScreenCapture.CaptureScreenshot("/Users/obsalio/Desktop/Screenshot_"+screenshotCounter.ToString()+".png");
			screenshotCounter++;
		}
	}
}
