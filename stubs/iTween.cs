// Small working replacement of the tween script (iTween): scales, moves, punches and counts values
// on the engine's scaled time, with delay, ease, loop and completion callbacks.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum EaseType { linear, easeOutQuad, easeInSine, easeInBack, easeOutBack, easeOutElastic, easeInOutElastic }

	public enum LoopType { loop }

	private string kind;
	private Hashtable args;
	private float time;
	private float delay;
	private float elapsed;
	private EaseType easeType = EaseType.linear;
	private bool isLooping;
	private bool isBegun;
	private Vector3 from;
	private Vector3 to;
	private Vector3 lastPunch;

	public static Hashtable Hash (params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void ScaleTo (GameObject target, Hashtable args) { Launch(target, "scale", args); }

	public static void MoveTo (GameObject target, Hashtable args) { Launch(target, "move", args); }

	public static void PunchScale (GameObject target, Hashtable args) { Launch(target, "punch", args); }

	public static void ValueTo (GameObject target, Hashtable args) { Launch(target, "value", args); }

	//Ends every tween on the object at once, with no callback
	public static void Stop (GameObject target) {
		foreach (iTween tween in target.components.OfType<iTween>().ToArray()) Destroy(tween);
	}

	static void Launch (GameObject target, string kind, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = Number("time", 1f, args);
		tween.delay = Number("delay", 0f, args);
		tween.isLooping = args.ContainsKey("looptype");
		object ease = args["easetype"];
		if (ease != null) tween.easeType = ease is EaseType ? (EaseType)ease : (EaseType)Enum.Parse(typeof(EaseType), (string)ease);
	}

	//Numbers may come as int or float
	static float Number (string key, float fallback, Hashtable args) {
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	//Takes the start from where the object is once the delay is over
	void Begin () {
		isBegun = true;
		foreach (iTween other in gameObject.components.OfType<iTween>().ToArray()) {
			//A newer scale or move tween takes over from one already running
			if (other != this && other.isBegun && ((other.kind == kind && kind != "punch") || (kind == "scale" && other.kind == "punch"))) Destroy(other);
		}
		if (kind == "scale" || kind == "move") {
			from = kind == "scale" ? transform.localScale : transform.position;
			to = args.ContainsKey("scale") ? (Vector3)args["scale"] : from;
			to = new Vector3(Number("x", to.x, args), Number("y", to.y, args), to.z);
		} else if (kind == "punch") {
			to = new Vector3(Number("x", 0f, args), Number("y", 0f, args), 0f);
			lastPunch = new Vector3(1f, 1f, 1f);
		} else {
			from = new Vector3(Number("from", 0f, args), 0f, 0f);
			to = new Vector3(Number("to", 0f, args), 0f, 0f);
		}
	}

	void Update () {
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!isBegun) Begin();
		float t = Math.Min((elapsed - delay) / time, 1f);
		float e = t < 1f ? Ease(easeType, t) : 1f;
		Vector3 value = new Vector3(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e);
		if (kind == "scale") {
			transform.localScale = value;
		} else if (kind == "move") {
			transform.position = value;
		} else if (kind == "punch") {
			//Swings out and settles back, in proportion to the scale the object has
			float swing = MathF.Sin(t * 4f * MathF.PI) * (1f - t);
			Vector3 punch = new Vector3(1f + to.x * swing, 1f + to.y * swing, 1f);
			transform.localScale = new Vector3(transform.localScale.x * punch.x / lastPunch.x, transform.localScale.y * punch.y / lastPunch.y, transform.localScale.z);
			lastPunch = punch;
		} else {
			GameObject target = (GameObject)args["onupdatetarget"] ?? gameObject;
			target.SendMessage((string)args["onupdate"], t < 1f ? (int)MathF.Round(value.x) : (int)to.x);
		}
		if (t < 1f) return;
		if (isLooping) {
			elapsed -= time;
			return;
		}
		Destroy(this);
		if (args.ContainsKey("oncomplete")) ((GameObject)args["oncompletetarget"] ?? gameObject).SendMessage((string)args["oncomplete"]);
	}

	//The usual curves, t from 0 to 1
	static float Ease (EaseType ease, float t) {
		const float c1 = 1.70158f;
		const float c3 = c1 + 1f;
		switch (ease) {
		case EaseType.easeOutQuad:
			return 1f - (1f - t) * (1f - t);
		case EaseType.easeInSine:
			return 1f - MathF.Cos(t * MathF.PI / 2f);
		case EaseType.easeInBack:
			return c3 * t * t * t - c1 * t * t;
		case EaseType.easeOutBack:
			return 1f + c3 * MathF.Pow(t - 1f, 3f) + c1 * MathF.Pow(t - 1f, 2f);
		case EaseType.easeOutElastic:
			return t == 0f ? 0f : MathF.Pow(2f, -10f * t) * MathF.Sin((t * 10f - 0.75f) * 2f * MathF.PI / 3f) + 1f;
		case EaseType.easeInOutElastic:
			float c5 = 2f * MathF.PI / 4.5f;
			if (t == 0f) return 0f;
			return t < 0.5f ? -MathF.Pow(2f, 20f * t - 10f) * MathF.Sin((20f * t - 11.125f) * c5) / 2f : MathF.Pow(2f, -20f * t + 10f) * MathF.Sin((20f * t - 11.125f) * c5) / 2f + 1f;
		default:
			return t;
		}
	}
}
