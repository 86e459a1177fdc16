// Stand-in for iTween, which no registry serves: MoveBy and RotateBy with the "x" amount, the two easings,
// the ping-pong loop and the delay that the sample scripts use, and iTween's default time of 1 s. Each tween
// is a component on the object it moves, driven by the player's frames.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	Hashtable args;
	bool bRotate;
	Vector3 from;
	float fStart;

	public static Hashtable Hash (params object[] args) {
		Hashtable hash = new Hashtable ();
		for (int i = 0; i < args.Length; i += 2) {
			hash [args [i]] = args [i + 1];
		}
		return hash;
	}

	public static void MoveBy (GameObject target, Hashtable args) {
		Launch (target, args, false);
	}

	/// <summary>Turns about the axes by the amounts given in whole turns.</summary>
	public static void RotateBy (GameObject target, Hashtable args) {
		Launch (target, args, true);
	}

	static void Launch (GameObject target, Hashtable args, bool bRotate) {
		iTween tween = target.AddComponent<iTween> ();
		tween.args = args;
		tween.bRotate = bRotate;
		tween.from = bRotate ? target.transform.eulerAngles : target.transform.position;
		tween.fStart = Time.time;
	}

	float Get (string sKey, float fDefault) {
		return args.ContainsKey (sKey) ? Convert.ToSingle (args [sKey]) : fDefault;
	}

	static float Ease (object easeType, float t) {
		const float fBack = 1.70158f * 1.525f;
		switch (easeType) {
		case "easeInOutExpo":
			return t <= 0 ? 0 : t >= 1 ? 1 : t < .5f ? MathF.Pow (2, 20 * t - 10) / 2 : (2 - MathF.Pow (2, 10 - 20 * t)) / 2;
		case "easeInOutBack":
			return t < .5f ? 4 * t * t * ((fBack + 1) * 2 * t - fBack) / 2 : ((2 * t - 2) * (2 * t - 2) * ((fBack + 1) * (2 * t - 2) + fBack) + 2) / 2;
		default:
			return t;
		}
	}

	void Update () {
		float fDone = (Time.time - fStart - Get ("delay", 0)) / Get ("time", 1);
		if (fDone < 0) {
			return;
		}
		if ((string)args ["loopType"] == "pingPong") {
			fDone %= 2;
			fDone = fDone > 1 ? 2 - fDone : fDone;
		} else {
			fDone = Math.Min (fDone, 1);
		}
		Vector3 v = from;
		v.x += Get ("x", 0) * (bRotate ? 360 : 1) * Ease (args ["easeType"], fDone);
		if (bRotate) {
			transform.eulerAngles = v;
		} else {
			transform.position = v;
		}
	}
}
