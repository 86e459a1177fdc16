using UnityEngine;

/// <summary>
/// Rotate sample.
/// </summary>
public class RotateSample : MonoBehaviour {

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// RotateBy counts whole turns, so .25 swings a quarter turn, ping-ponged.
		iTween.RotateBy (gameObject,
			iTween.Hash ("x", .25,
				"easeType", "easeInOutBack",
				"loopType", "pingPong",
				"delay", .4));
	}
}
