using UnityEngine;

/// <summary>
/// Arrow that falls from a speaker down its lane; a tap while it lies in the lane's hit zone is
/// good, a tap outside it or an arrow left to fall through is bad.
/// </summary>
public class DropArrow : MonoBehaviour {

	public enum Direction {Right, Down, Up, Left};

	public Direction ArrowDirection = Direction.Right;

	//The lane hit objects RightArrow, DownArrow, UpArrow and LeftArrow hold the zones
	private BoxCollider2D zone;

	// Use this for initialization
	void Start () {
		zone = GameObject.Find(ArrowDirection.ToString()+"Arrow").GetComponent<BoxCollider2D>();
	}

	// Update is called once per frame
	void Update () {
		//An arrow that falls below its hit zone untapped is a miss
		if(gameObject.transform.position.y < zone.transform.position.y + zone.offset.y - zone.size.y/2)
		{
			DestroyArrow();
		}
	}

	//Fall faster as the combo grows; combo 1, after a miss, falls slowest
	public void SetGravityScale(int combo)
	{
		GetComponent<Rigidbody2D>().gravityScale = 0.2f + combo*0.05f;
	}

	//Report a good or bad move to the game by arrow type 1 to 4 and remove the arrow
	public void DestroyArrow()
	{
		Vector2 center = (Vector2)zone.transform.position + zone.offset;
		Vector2 position = gameObject.transform.position;
		bool isGood = Mathf.Abs(position.x - center.x) <= zone.size.x/2 && Mathf.Abs(position.y - center.y) <= zone.size.y/2;
		// Disabled so its own Update does not report it a second time before it is destroyed.
		enabled = false;
		GameObject.Find("TheGame").GetComponent<GameSceneScript>().AddBadge((int)ArrowDirection+1, isGood);
		Destroy(gameObject);
	}
}
