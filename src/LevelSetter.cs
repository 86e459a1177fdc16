/*
 * Waits for mainscript to hold a nonzero level, then gives it the cub prefab and shows the
 * matching target sprite, using five level bands.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelSetter : MonoBehaviour {
	public mainscript MainScript;
	public GameObject[] Cubs;
	public Sprite[] targets;
	public Image TargetTarget;
	public int InitialLevel;
	// Use this for initialization
	IEnumerator SetLevelRelated () {
		// A one-frame delay makes the override and the level read happen after other objects have
		// initialised.
		yield return 0;
		if (InitialLevel != 0) {
			MainScript.currentLevel = InitialLevel;
		}
		// This loop never ends if the level stays zero; Cubs and targets each need at least five
		// entries.
		while(MainScript.currentLevel == 0) {
			yield return 0;
		}
		if (MainScript.currentLevel <= 20) {
			MainScript.cubPrefab = Cubs [0];
			TargetTarget.sprite = targets [0];
		} else if (MainScript.currentLevel <= 40) {
			MainScript.cubPrefab = Cubs [1];
			TargetTarget.sprite = targets [1];
		} else if (MainScript.currentLevel <= 61) {
			MainScript.cubPrefab = Cubs [2];
			TargetTarget.sprite = targets [2];
		} else if (MainScript.currentLevel <= 80) {
			MainScript.cubPrefab = Cubs [3];
			TargetTarget.sprite = targets [3];
		} else {
			MainScript.cubPrefab = Cubs [4];
			TargetTarget.sprite = targets [4];
		}

	}

	void Awake() {
		StartCoroutine (SetLevelRelated ());
	}

	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}
}
