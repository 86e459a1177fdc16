/*
 * Chooses the cub prefab for the current level when the object wakes, after an optional level
 * override, and keeps the latest instance in a static field.
 */
using UnityEngine;

public class BallLevelSetter : MonoBehaviour {
	public Sprite[] cubGuis;
	public mainscript MainScript;
	public Ball ball;
	public int InitialLevel;
	public static BallLevelSetter thisInstance;

	public GameObject[] cubPrefabs;
	public GameObject currentCubPrefab;

	// Use this for initialization
	void Awake () {
		thisInstance = this;
		ball = GetComponent<Ball> ();
		MainScript = Camera.main.gameObject.GetComponent<mainscript> ();
		// Zero means no override, so the level already held by mainscript is kept.
		if (InitialLevel != 0) {
			MainScript.currentLevel = InitialLevel;
		}

		// Levels fall into five bands; for example, level 45 fails the first two tests and passes
		// the third, which picks prefab index 2.
		if (MainScript.currentLevel <= 20) {
			currentCubPrefab = cubPrefabs [0];
		} else if (MainScript.currentLevel <= 40) {
			currentCubPrefab = cubPrefabs [1];
		} else if (MainScript.currentLevel <= 61) {
			currentCubPrefab = cubPrefabs [2];
		} else if (MainScript.currentLevel <= 80) {
			currentCubPrefab = cubPrefabs [3];
		} else {
			currentCubPrefab = cubPrefabs [4];
		}

	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
