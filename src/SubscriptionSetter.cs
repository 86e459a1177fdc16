/*
 * Shows the subscription button to non-subscribers once Google Play sign-in and the subscription
 * check have both finished; HideSubscriptionButton turns it off again.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using System;

public class SubscriptionSetter : MonoBehaviour {

    IEnumerator Start()
    {
        yield return 0;
        while(!SurrealDORRANOLogin.GooglePlayAuthenticated)
        {
            yield return 0;
        }
        while(!SurrealDORRANOLogin.SubscriptionStatusChecked)
        {
            yield return 0;
        }
        // Subscribers never see the button; for others it is enabled only when the current date
        // passes the year and month checks.
        if (!SurrealDORRANOLogin.Subscriber)
        {
            if (DateTime.Now.Date.Year >= 2018)
            {
                if (DateTime.Now.Date.Month >= 1)
                {
                    GetComponent<Image>().enabled = true;
                    GetComponent<Button>().enabled = true;
                }
            }
        }
    }


    public void HideSubscriptionButton()
    {
        GetComponent<Image>().enabled = false;
        GetComponent<Button>().enabled = false;
    }
	// Update is called once per frame
	void Update () {
		
	}
}
