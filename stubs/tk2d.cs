// Stand-in for the sprite toolkit (tk2d): sprites, animators, text meshes and buttons. Nothing is
// drawn; each keeps its colour, clip, text and size so that the start's `show` can print them.
using System;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour {
	public Color color = new Color(1f, 1f, 1f);
}

public class tk2dSlicedSprite : tk2dBaseSprite {
	public Vector2 dimensions = new Vector2(100f, 100f);
}

public class tk2dClippedSprite : tk2dBaseSprite {
	public Rect ClipRect = new Rect(0f, 0f, 1f, 1f);
}

public class tk2dSpriteAnimator : MonoBehaviour {
	internal string clip = "";

	public void Play (string name) {
		clip = name;
	}
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = new Color(1f, 1f, 1f);
}

//Sends messageName to targetObject when pressed
public class tk2dButton : MonoBehaviour {
	public GameObject targetObject;
	public string messageName;

	//Only an enabled button on a shown object, parents included, can be pressed
	internal bool Press () {
		for (Transform t = transform; t != null; t = t.parent) {
			if (!t.gameObject.activeSelf || Math.Abs(t.localScale.x) < 0.01f || Math.Abs(t.localScale.y) < 0.01f) return false;
		}
		if (!enabled) return false;
		targetObject.SendMessage(messageName);
		return true;
	}
}
