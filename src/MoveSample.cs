using UnityEngine;

/// <summary>
/// Move sample.
/// </summary>
public class MoveSample : MonoBehaviour {

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// Slides 2 units along x and back forever, after a 0.1 second delay.
		iTween.MoveBy (gameObject,
			iTween.Hash ("x", 2,
				"easeType", "easeInOutExpo",
				"loopType", "pingPong",
				"delay", .1));
	}
	
}
