/*
 * Each time the object is enabled, waits a frame, reads a level number from a sibling Counter's
 * text and shows the target sprite for that level's band.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class SectionImageSetter : MonoBehaviour {
	public Sprite[] targets;
	public Image TargetTarget;
	public Text WinLabel;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	IEnumerator ResetSprite()
	{
		yield return null;
		string sLevel = transform.parent.GetComponentInChildren<Counter> ().GetComponent<Text> ().text;
		int iLevel = 0;
		// Text that does not parse leaves the level at zero, so the sprite stays unchanged.
		int.TryParse (sLevel, out iLevel);
		if (iLevel > 0) {
			if (iLevel <= 20) {
				TargetTarget.sprite = targets [0];
			} else if (iLevel <= 40) {
				TargetTarget.sprite = targets [1];
			} else if (iLevel <= 61) {
				TargetTarget.sprite = targets [2];
			} else if (iLevel <= 80) {
				TargetTarget.sprite = targets [3]; 
			} else {
				TargetTarget.sprite = targets [4];
			}
		}
	}


	void OnEnable()
	{
		StartCoroutine (ResetSprite ());
	}
}
