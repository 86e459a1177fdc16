using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class SurrealDORRANOAvi : MonoBehaviour {
    public SpriteRenderer sprity;
    public RawImage AviImage;
    public Text AviText;
    public static Texture2D aviSaved = null;

	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable() 
    {
        StartCoroutine(GetAviPictureIfAvailable());
    }

    IEnumerator GetAviPictureIfAvailable()
    {
        yield return 0;
        if (aviSaved != null)
        {
            AviImage.texture = aviSaved;
            sprity.enabled = false;
            AviImage.enabled = true;
        } else
        {
        string sPlayerName = "chesstest";
#if UNITY_ANDROID
        if (Application.platform == RuntimePlatform.Android)
        {

            while (!SurrealDORRANOLogin.GooglePlayAuthenticated)
            {
                yield return 0;
            }
            sPlayerName = Social.localUser.userName;
            Debug.LogWarning("Social player name is " + sPlayerName + " at " + System.DateTime.Now);
        }
#endif
            if (SurrealDORRANOLogin.DORRANOPlayer && sPlayerName != null && sPlayerName != string.Empty)
        {
            string sURL = "http://api.rewards.example/rewards/getAvatarByGPN/" + System.Uri.EscapeDataString(sPlayerName);
            WWW www = new WWW(sURL);
            while (!www.isDone)
            {
                if (www.error != null)
                {
                   Debug.LogWarning("avi url error " + www.error + " at " + System.DateTime.Now);
                    break;
                }
                yield return 0;
            }
                Debug.LogWarning("Got avi image at " + System.DateTime.Now);
                if (www.error == null)
            {
                AviImage.texture = www.texture;
                sprity.enabled = false;
                AviImage.enabled = true;
                AviText.text = sPlayerName;
                aviSaved = www.texture;
                StartCoroutine(SurrealDORRANOLogin.DetermineDORRANOStatus());
            } else
                {
                    Debug.LogWarning("avi texture was empty or null at " + System.DateTime.Now);
                }
                www.Dispose();
        }
        }
    }

	// Update is called once per frame
	void Update () {
		
	}
}
