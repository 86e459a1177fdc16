using UnityEngine;

/// <summary>
/// The map of levels; _instance points at the awakened one.
/// </summary>
public class LevelsMap : MonoBehaviour {
	public static LevelsMap _instance;

	void Awake () {
		_instance = this;
	}

	/// <summary>
	/// Deletes each level's saved result (keys "1" to "99"), so the map starts over in a new round.
	/// </summary>
	public void ResetPlayersLevels () {
		for (int i = 1; i < 100; i++) {
			PlayerPrefs.DeleteKey (i.ToString ());
		}
	}
}
