using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
#if UNITY_ANDROID
using GooglePlayGames;
#endif

public class LastAchievementSetter : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        if (!PlayerPrefs.HasKey("CgkIvrbm7eYLEAIQBA"))
        {
            PlayerPrefs.SetString("CgkIvrbm7eYLEAIQBA", "granted");
            Social.ReportProgress("CgkIvrbm7eYLEAIQBA", 100.0f, GoogleAchievementsReportingCallback);
            StartCoroutine(SurrealDORRANOLogin.PostTrophies("mpr-rescue5"));
            StartCoroutine(SurrealDORRANOLogin.AwardDORRANOPet("alpaca", 1f, this));
            StartCoroutine(ProcessNeedForSheepdog());
        }
        else
        {
            bool bLastAchieved = true;
            if (bLastAchieved)
            {
                StartCoroutine(SurrealDORRANOLogin.PostTrophies("mpr-rescue5"));
                StartCoroutine(SurrealDORRANOLogin.AwardDORRANOPet("alpaca", 1f, this));
                if (SurrealDORRANOLogin.DORRANOPlayer)
                {
                    FindObjectOfType<PrestigeSetter>().TurnOnPrestige();
                }
            }
        }
    }

    IEnumerator ProcessNeedForSheepdog()
    {
        yield return 0;
        bool bGiveSheepDog = true;
        for (int i = 1; i < 100; i++)
        {
            if (!PlayerPrefs.HasKey(i.ToString()))
            {
                bGiveSheepDog = false;
                break;
            }
            else
            {
                if (PlayerPrefs.GetString(i.ToString()) != "three")
                {
                    bGiveSheepDog = false;
                    break;
                }
            }
            yield return 0;
        }
        if (bGiveSheepDog)
        {
            StartCoroutine(SurrealDORRANOLogin.AwardDORRANOPet("sheepdog", 1f, this));
        }
    }
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void GoogleAchievementsReportingCallback(bool bSuccess)
	{
		Debug.LogWarning("received callback from achievement report, success was " + bSuccess + " at " + System.DateTime.Now);
	}
}
