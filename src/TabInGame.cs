/*
 * Stretches a tab sprite to span from a speaker to an arrow, then flashes it and an optional
 * second sprite visible and fades both out. FadeInTab sets the shared alpha to 1; Update lowers it
 * each frame.
 */
using UnityEngine;

public class TabInGame : MonoBehaviour {

	private Color color;
	private tk2dBaseSprite sprite;
	[SerializeField]
	private tk2dBaseSprite upSprite;
	private Color upSpriteColor;
	private float alpha = 0f;
	[SerializeField]
	private GameObject Speaker;
	[SerializeField]
	private GameObject Arrow;

	// Use this for initialization
	void Start () {
		//Calculate lenght of the tab so it is regardless of the devices resolution
		float distance = Vector3.Distance(Speaker.transform.position,Arrow.transform.position);
		// Keeps the width and sets the height to the world distance times 100, so a gap of 2.5
		// units gives a height of 250.
		gameObject.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(gameObject.GetComponent<tk2dSlicedSprite>().dimensions.x,distance*100.0f);

		sprite = GetComponent<tk2dBaseSprite>();
		if(sprite!=null)
		{
			color = sprite.color;
			color = new Color(color.r, color.g, color.b, alpha);
			sprite.color = color;
		}

		if(upSprite!=null)
		{
			upSpriteColor = upSprite.color;
			upSpriteColor = new Color(upSpriteColor.r, upSpriteColor.g, upSpriteColor.b, alpha);
			upSprite.color = upSpriteColor;
		}

	}
	
	// Update is called once per frame
	void Update () {
		if(sprite!=null)
		{
			if(alpha>0)
			{
				// FadeInTab never applies the color to the sprites, so the first drawn alpha is
				// 0.9 and about ten frames fade it out.
				alpha-=0.1f;
				color = new Color(color.r, color.g, color.b, alpha);
				sprite.color = color;

				upSpriteColor = new Color(upSpriteColor.r, upSpriteColor.g, upSpriteColor.b, alpha);
				if(upSprite!=null)
				{
					upSprite.color = upSpriteColor;
				}
			}
		}
	}

	//Fade in the tab and aenimate it slightly
	public void FadeInTab()
	{
		alpha = 1.0f;
		color = new Color(color.r, color.g, color.b, alpha);
		iTween.PunchScale(gameObject,iTween.Hash(
			"x",1.05f,
			"time",0.25f
		));
		upSpriteColor = new Color(upSpriteColor.r, upSpriteColor.g, upSpriteColor.b, alpha);
	}
}
