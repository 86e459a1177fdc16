using UnityEngine;

/// <summary>
/// The level's main script, on the main camera: the level being played and the cub prefab it spawns.
/// </summary>
public class mainscript : MonoBehaviour {
	public int currentLevel;
	public GameObject cubPrefab;
}
