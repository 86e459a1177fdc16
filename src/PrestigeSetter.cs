/*
 * When asked to show prestige, waits until the login script confirms the prestige level, then
 * enables the button's image and clicks and shows the pet round number.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class PrestigeSetter : MonoBehaviour {

	public Text PrestigeLevel;

	public void TurnOnPrestige()
    {
        Debug.LogWarning("starting to show prestige at " + System.DateTime.Now);
        StartCoroutine(ActuallyTurnOnPrestige());
	}

    IEnumerator ActuallyTurnOnPrestige()
    {
        yield return 0;
        // Polls once per frame, so the label is only filled after confirmation.
        while (!SurrealDORRANOLogin.PrestigeLevelConfirmed)
        {
            yield return 0;
        }
        GetComponent<Image>().enabled = true;
        GetComponent<Button>().enabled = true;
        PrestigeLevel.transform.parent.gameObject.SetActive(true);
        PrestigeLevel.text = SurrealDORRANOLogin.PetRound.ToString();
    }
	// Update is called once per frame
	void Update () {
		
	}
}
