/*
 * Signs the local user in through Google Play Games, then talks to a rewards web service through
 * static coroutines that post chat lines, trophies, pets, random possessions, profile keys and
 * round advances. Each request body is a JsonUtility-serialized payload that SendReady encrypts
 * with Triple DES and sends as Base64, and each reply is parsed as JSON whose result string
 * decides what happens next. The static fields are shared state: DORRANOPlayer gates every network
 * coroutine, InChatPosting and InTrophyPosting serialize chat and trophy posts, and PetRound, set
 * by DetermineDORRANOStatus, is written to PlayerPrefs by the award coroutines. The user name sent
 * as deviceID comes from the Play Games sign-in that Start begins.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using UnityEngine.Networking;
using System.Security.Cryptography;
using System.Text;
using GooglePlayGames.BasicApi;

public class SurrealDORRANOLogin : MonoBehaviour {
	/// <summary>
	/// Starts true and is set false only by DetermineDORRANOStatus. While it is true, every network
	/// coroutine builds and sends its request; while false, they skip the request and only clear
	/// their own flags.
	/// </summary>
	public static bool DORRANOPlayer=true;
	public static int LastCompletedLevel=-1;
	/// <summary>
	/// Set true in PrintName once sign-in yields a non-empty user name; nothing here sets it back
	/// to false.
	/// </summary>
	public static bool GooglePlayAuthenticated;
	public static bool bIsMobile=true;
	/// <summary>
	/// Held true while PostTrophies has a request in flight, so a second call waits until the first
	/// finishes.
	/// </summary>
	public static bool InTrophyPosting;
	/// <summary>
	/// Pre-incremented once per trophy request and used only in the log line, so the first request
	/// logs attempt 1.
	/// </summary>
	public static int iTrophyPostingAttempt;
	/// <summary>
	/// Held true while PostChatMessage runs. Unlike the trophy flag, waiters give up after 3
	/// seconds and post anyway.
	/// </summary>
	public static bool InChatPosting;
	public static int MaxCurrentAvailableLevel=0;
	/// <summary>
	/// Round number from the service's round lookup. The award coroutines store it in PlayerPrefs
	/// under pet and possession keys and include it in chat text.
	/// </summary>
	public static int PetRound=0;
	/// <summary>
	/// Becomes true only when the round reply parses as a non-negative integer.
	/// </summary>
	public static bool PrestigeLevelConfirmed=false;
	/// <summary>
	/// Assigned in PrintName from SubscriptionStore; SubscriptionCheker polls until it is true.
	/// </summary>
	public static bool Subscriber;
	public static bool SubscriptionStatusChecked;
	/// <summary>
	/// Stays -1 until SubscriptionCheker picks the day's level, which then falls in 1 to 100 or is
	/// forced to 3.
	/// </summary>
	public static int iHiddenLevel=-1;
	/// <summary>
	/// True for the whole run of AdvanceRound, including the wait for the server.
	/// </summary>
	public static bool ResettingLevels=false;

	void Start () {
		// Keeps this object alive across scene loads, so its running coroutines and the sign-in
		// callbacks that target it are not lost.
		DontDestroyOnLoad (this.gameObject);

		SocialStyleLogon ();

		StartCoroutine (SubscriptionCheker ());
	}

	/// <summary>
	/// Polls one frame at a time until Subscriber is true, then picks a hidden level for the
	/// current local day and caches it in PlayerPrefs under a date key, so later runs on the same
	/// day reuse the same number. If Subscriber never becomes true, the coroutine keeps polling for
	/// as long as the object lives.
	/// </summary>
	IEnumerator SubscriptionCheker () {
		yield return 0;
		while (Subscriber==false) {
			yield return 0;
		}

		// The seed adds a hash of the user name to the current tick count cast to int, which
		// truncates it, so each run seeds differently. Only the PlayerPrefs cache keeps the level
		// stable within a day.
		UnityEngine.Random.InitState(Animator.StringToHash (Social.Active.localUser.userName)+(int)DateTime.Now.Ticks);
		// The key is eight digits: month, day and four-digit year. It changes at local midnight,
		// so a new level is drawn for each new day.
		string sDateCheck = DateTime.Now.ToString ("MMddyyyy");
		if (PlayerPrefs.HasKey(sDateCheck)) {
			iHiddenLevel=PlayerPrefs.GetInt (sDateCheck);
		} else {
			// The int Range upper bound is exclusive, so the ranges are 1–20 with 20% chance, 1–50
			// with 30% and 1–100 with 50%, which favours low levels. Example: level 10 has chance
			// 0.2/20 + 0.3/50 + 0.5/100 = 0.021, while level 80 has only 0.005.
			float ran = UnityEngine.Random.Range(0.0f,1.0f);
			int ii=-1;
			if (ran<=0.2f) {
				ii=UnityEngine.Random.Range(1,21);
			} else if (ran<=0.5f) {
				ii=UnityEngine.Random.Range(1,51);
			} else {
				ii=UnityEngine.Random.Range(1,101);
			}
			iHiddenLevel=ii;
			PlayerPrefs.SetInt (sDateCheck, iHiddenLevel);
		}
		// For one fixed user name the level is forced to 3 on every run. This happens after
		// caching, so the stored value is left unchanged.
		if (Social.Active.localUser.userName=="chesstest") {
			iHiddenLevel=3;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// The nested classes are request and reply shapes for the service. JsonUtility maps public
	/// fields to JSON keys by exact name, so renaming a field changes the key the server sees or
	/// reads.
	/// </summary>
	public class DORRANOUserInfo  {
	    public string screenName;
		public string gmt;
		public string reason;
		public string deviceID;
	}

	public class DORRANOAdcanceRoundInfo  {
		public string gmt;
		public string deviceID;
	}

	/// <summary>
	/// Reply from the screen-name lookup. DetermineDORRANOStatus reads only result and screenName.
	/// </summary>
	public class DORRANOFromGooglePlayUserInfo  {
	    public string created;
		public int funCoins;
		public string result;
		public string screenName;
	}

	public class DORRANOUserTrophiesInfo {
		public string screenName;
		public string gmt;
		public string deviceID;
		public string trophyCodes;
	}

    public class DORRANOUserChatInfo {
        public string screenName;
        public string gmt;
        public string chatRoom;
        public string deviceID;
        public string message;
    }

	public class DORRANOPetInfo {
		public string screenName;
        public string gmt;
        public string deviceID;
        public string pet;
    }

	public class DORRANORandomPossessionInfo {
		public string screenName;
        public string gmt;
        public string deviceID;
        public string possessionGroup;
    }

	/// <summary>
	/// On success, possessionDescription is placed into the chat message that AwardRandomPossession
	/// posts.
	/// </summary>
	public class DORRANORandomPossessionResponse {
		public string deviceID;
		public string possessionCode;
		public string possessionDescription;
		public string possessionGroup;
		public string screenName;
		public string gmt;
		public string result;
    }

	public class DORRANOUserProfileInfoSetRequest {
		public string screenName;
        public string gmt;
        public string deviceID;
        public string key;
        public string value;
    }

	public class DORRANOUserProfileInfoGetRequest {
		public string screenName;
        public string gmt;
        public string deviceID;
        public string key;
    }

	/// <summary>
	/// UserProfileGet reads result and value, and treats a value of "0" as a probably absent key.
	/// </summary>
	public class DORRANOUserProfileInfoResponse {
		public string screenName;
		public string gmt;
		public string deviceID;
		public string key;
		public string value;
		public string result;
    }

	/// <summary>
	/// Generic reply shape used where only the result string matters.
	/// </summary>
	public class DORRANOResponse {
        public string result;
    }

    /// <summary>
    /// Hashes the fixed key string with MD5 into a 16-byte Triple DES key, encrypts the UTF-8 bytes
    /// of source, and returns the ciphertext as Base64. btSource receives the unencrypted bytes,
    /// and every caller here discards it. Example: a 20-byte JSON string is padded by the
    /// provider's default PKCS7 padding to 24 bytes, three 8-byte blocks, which Base64 encodes as
    /// 32 characters.
    /// </summary>
    public static string SendReady(string source,out byte[] btSource) {
        TripleDESCryptoServiceProvider tds = new TripleDESCryptoServiceProvider();
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

        string skey = "YOUR_ENCRYPTION_KEY";
        byte[] btskey = md5.ComputeHash(Encoding.UTF8.GetBytes(skey));

        tds.Key = btskey;
        // ECB encrypts each 8-byte block independently with no IV, so the receiver must use the
        // same key derivation, mode and padding to decrypt.
        tds.Mode = CipherMode.ECB;
        byte[] data = Encoding.UTF8.GetBytes(source);
        btSource = data;
        return Convert.ToBase64String(tds.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
    }

    /// <summary>
    /// Posts one chat line to a fixed chat room. It first waits up to 3 seconds for any earlier
    /// post to clear InChatPosting, then claims the flag and releases it at the end. Callers start
    /// it with StartCoroutine and do not wait on it.
    /// </summary>
    public static IEnumerator PostChatMessage(string sMessage) {
        yield return 0;
        float fTime = Time.time;
        // Waits frame by frame while another post is active. After 3 seconds it stops waiting, so
        // two posts can then overlap.
        while (InChatPosting==true && Time.time - fTime < 3.0f) {
            yield return 0;
        }
        if (Time.time - fTime >= 3.0f) {
            Debug.LogWarning("chat was timing out for message " + sMessage + " at " + DateTime.Now);
        }

        InChatPosting=true;
        if (DORRANOPlayer==false) {
            Debug.LogWarning("non DORRANO player for message " + sMessage + " at " + DateTime.Now);
        }
        if (DORRANOPlayer==true) {
            Debug.LogWarning ("DORRANO player for message " + sMessage + " at " + DateTime.Now);
            DORRANOUserChatInfo ourDORRANOUserInfo = new DORRANOUserChatInfo ();
            ourDORRANOUserInfo.deviceID = Social.Active.localUser.userName;
            ourDORRANOUserInfo.gmt = DateTime.UtcNow.ToString ();
            ourDORRANOUserInfo.chatRoom="mpRescueen";
            ourDORRANOUserInfo.message=sMessage;
            string sSend = JsonUtility.ToJson (ourDORRANOUserInfo);
            string sUse = SendReady (sSend, out _);
            string sURL = "http://api.petrescue.example/rewards/sendChat";
            Debug.LogWarning ("url was " + sURL + " at " + DateTime.Now);
            Debug.LogWarning ("sin was " + sSend + " and sout was " + sUse + " at " + DateTime.Now);
            UnityWebRequest www = UnityWebRequest.Post (sURL, sUse);
            // Yielding the async operation waits until the request completes. The isDone loop
            // after it is a further wait that normally finds the request already finished.
            yield return www.Send ();
            if (www.isError) {
                Debug.LogWarning ("www error code was " + www.error + " at " + DateTime.Now);
            } else {
                while (!www.isDone) {
                    yield return 0;
                }
            }

            if (!www.isError) {
                Debug.LogWarning ("response was " + www.responseCode + " at " + DateTime.Now);
                Debug.LogWarning (www.downloadHandler.text + " at " + DateTime.Now);
                DORRANOResponse ourDORRANOResponse = JsonUtility.FromJson<DORRANOResponse> (www.downloadHandler.text);
                // The post counts as successful only when result equals "success", ignoring case;
                // any other value is just logged.
                if (ourDORRANOResponse.result.ToLower().Equals("success")==false) {
                    Debug.LogWarning ("cant update chat for " + ourDORRANOUserInfo.deviceID + " at " + DateTime.Now);
                } else {
                    Debug.LogWarning("Updated chat for " + ourDORRANOUserInfo.deviceID + " at " + DateTime.Now);
                }
            }
            www.Dispose ();
        }
        // Cleared whether or not a request was sent, so a later post never waits on a skipped one.
        InChatPosting=false;
    }


    /// <summary>
    /// Looks the signed-in user up by name. A 404 reply leaves DORRANOPlayer unchanged, and a
    /// result containing "found" sets it false. Any other result triggers a second request for the
    /// current round, which updates PetRound and PrestigeLevelConfirmed only when the body is a
    /// non-negative integer.
    /// </summary>
    public static IEnumerator DetermineDORRANOStatus() {
        yield return 0;
        if (DORRANOPlayer==true) {
            // The name is placed in the URL path, so it is escaped first; for example, a space
            // becomes %20.
            string sPlayerName = Uri.EscapeDataString (Social.Active.localUser.userName);
            string sURL="http://api.petrescue.example/rewards/screenNameFromGPN/"+sPlayerName;
            Debug.LogWarning ("url was " + sURL + " at " + DateTime.Now);
            UnityWebRequest www = UnityWebRequest.Get (sURL);
            yield return www.Send ();
            if (www.isError) {
                Debug.LogWarning ("www error code was " + www.error + " at " + DateTime.Now);
            } else {
                while (!www.isDone) {
                    yield return 0;
                }
            }

            if (!www.isError) {
                Debug.LogWarning ("response was " + www.responseCode + " at " + DateTime.Now);
                Debug.LogWarning (www.downloadHandler.text + " at " + DateTime.Now);
                if (www.responseCode!=404) {//currently indicates that they were not found
                    DORRANOFromGooglePlayUserInfo ourDORRANOUserInfo = JsonUtility.FromJson<DORRANOFromGooglePlayUserInfo> (www.downloadHandler.text);
                    // Any result containing the substring "found" marks the user as a non-member,
                    // and all later network coroutines then skip their requests.
                    if (ourDORRANOUserInfo.result.Contains ("found")==true) {
                        Debug.LogWarning ("Couldn't find " + Social.Active.localUser.userName + " on Tornetra at " + DateTime.Now);
                        DORRANOPlayer = false;
                    } else {
                        Debug.LogWarning ("Found " + ourDORRANOUserInfo.screenName + " from " + Social.Active.localUser.userName + " at " + DateTime.Now);
                        sURL = "http://api.petrescue.example/rewards/getMPRRound/" + sPlayerName;
                        // The round is fetched with the legacy WWW class and polled each frame
                        // until done, instead of with UnityWebRequest.
                        WWW wRoundCheck = new WWW (sURL);
                        Debug.LogWarning ("Waiting to receive round at " + DateTime.Now);
                        while (!wRoundCheck.isDone) {
                            yield return 0;
                        }
                        if (wRoundCheck.error == null) {
                            Debug.LogWarning ("received round info of " + wRoundCheck.text + " at " + DateTime.Now);
                            string sRound = wRoundCheck.text;
                            int iRound = -1;
                            // Example: a body of "3" sets PetRound to 3 and confirms prestige,
                            // while "-1" or "abc" leaves PetRound and PrestigeLevelConfirmed as
                            // they were.
                            if (Int32.TryParse (sRound, out iRound) == true && iRound >= 0) {
                                PetRound = iRound;
                                PrestigeLevelConfirmed = true;
                                Debug.LogWarning ("should have allowed prestige on at this point at " + DateTime.Now);
                            }
                        } else {
                            Debug.LogWarning ("Couldn't get round for " + ourDORRANOUserInfo.screenName + " at " + DateTime.Now);
                        }
                        wRoundCheck.Dispose ();
                    }
                }
            }
            www.Dispose ();
        }
    }

    /// <summary>
    /// Waits one frame plus fSeconds, then asks the service to grant a random item from
    /// possessionGroupCode. Only a "success" result, ignoring case, posts a chat line and writes
    /// both PlayerPrefs keys; any other result only logs. The caller is needed because a static
    /// coroutine has no MonoBehaviour of its own on which to start the chat post.
    /// </summary>
    public static IEnumerator AwardRandomPossession(string possessionGroupCode,string sKey,float fSeconds,MonoBehaviour caller) {
        yield return 0;
        yield return new WaitForSeconds (fSeconds);
        if (DORRANOPlayer==true) {
            DORRANORandomPossessionInfo ourDORRANOUserInfo = new DORRANORandomPossessionInfo ();
            ourDORRANOUserInfo.deviceID = Social.Active.localUser.userName;
            ourDORRANOUserInfo.gmt = DateTime.UtcNow.ToString ();
            ourDORRANOUserInfo.possessionGroup = possessionGroupCode;

            string sIn = JsonUtility.ToJson (ourDORRANOUserInfo);
            string sOut = SendReady (sIn, out _);
            string sURL = "http://api.petrescue.example/rewards/awardRandomPossession";
            Debug.LogWarning ("url was " + sURL + " at " + DateTime.Now);
            Debug.LogWarning ("sin was " + sIn + " and sout was " + sOut + " at " + DateTime.Now);
            UnityWebRequest www = UnityWebRequest.Post (sURL, sOut);
            yield return www.Send ();
            if (www.isError) {
                Debug.LogWarning ("www error code was " + www.error + " at " + DateTime.Now);
            } else {
                while (!www.isDone) {
                    yield return 0;
                }
            }

            if (!www.isError) {
                Debug.LogWarning ("response was " + www.responseCode + " at " + DateTime.Now);
                Debug.LogWarning (www.downloadHandler.text + " at " + DateTime.Now);
                DORRANORandomPossessionResponse ourDORRANOResponse = JsonUtility.FromJson<DORRANORandomPossessionResponse> (www.downloadHandler.text);
				switch (ourDORRANOResponse.result.ToLower()) {
				    case "success":
						caller.StartCoroutine (SurrealDORRANOLogin.PostChatMessage("earned a "+ourDORRANOResponse.possessionDescription+" for finishing a set in prestige level "+PetRound));
						// The current PetRound is stored under the group code and "yes" under
						// sKey, so the game can later tell that this group was awarded and in
						// which round.
						PlayerPrefs.SetInt (possessionGroupCode, PetRound);
                        PlayerPrefs.SetString(sKey, "yes");
                        break;
					default:
						Debug.LogWarning ("failed to grant possession " + possessionGroupCode + " at " + DateTime.Now);
					break;
				}
            }
            www.Dispose ();
        }
    }

	/// <summary>
	/// Sends a key and value to the user's server profile. Failure is only logged, and nothing is
	/// reported back to the caller.
	/// </summary>
	public static IEnumerator UserProfileSet(string key,string value) {
		yield return 0;
		if (DORRANOPlayer==true) {
			DORRANOUserProfileInfoSetRequest ourDORRANOUserInfo = new DORRANOUserProfileInfoSetRequest ();
			ourDORRANOUserInfo.deviceID = Social.localUser.userName;
			ourDORRANOUserInfo.gmt = DateTime.UtcNow.ToString ();
			ourDORRANOUserInfo.key=key;
			ourDORRANOUserInfo.value = value;

			string sIn = JsonUtility.ToJson (ourDORRANOUserInfo);
			string sOut = SendReady (sIn, out _);
			string sURL = "http://api.petrescue.example/rewards/userProfileSet";
			Debug.LogWarning ("url was " + sURL + " at " + DateTime.Now);
			Debug.LogWarning ("sin was " + sIn + " and sout was " + sOut + " at " + DateTime.Now);
			UnityWebRequest www = UnityWebRequest.Post (sURL, sOut);
			yield return www.Send ();
			if (www.isError) {
				Debug.LogWarning ("www error code was " + www.error + " at " + DateTime.Now);
			} else {
				while (!www.isDone) {
					yield return 0;
				}
			}

			if (!www.isError) {
				Debug.LogWarning ("response was " + www.responseCode + " at " + DateTime.Now);
				Debug.LogWarning (www.downloadHandler.text + " at " + DateTime.Now);
				DORRANOUserProfileInfoResponse ourDORRANOResponse = JsonUtility.FromJson<DORRANOUserProfileInfoResponse> (www.downloadHandler.text);
				if (ourDORRANOResponse.result.ToLower().Equals("success")==false) {
					Debug.LogWarning ("Failed to update key " + key + " for screenname " + Social.localUser.userName + " at " + DateTime.Now);
				}
			}
			www.Dispose ();
		}
	}

	/// <summary>
	/// Requests one key from the user's server profile. The value that comes back is written only
	/// to the log, and the caller receives nothing.
	/// </summary>
	public static IEnumerator UserProfileGet(string key) {
		yield return 0;
		if (DORRANOPlayer==true) {
			DORRANOUserProfileInfoGetRequest ourDORRANOUserInfo = new DORRANOUserProfileInfoGetRequest ();
			ourDORRANOUserInfo.deviceID = Social.localUser.userName;
			ourDORRANOUserInfo.gmt = DateTime.UtcNow.ToString ();
			ourDORRANOUserInfo.key=key;

			string sIn = JsonUtility.ToJson (ourDORRANOUserInfo);
			string sOut = SendReady (sIn, out _);
			string sURL = "http://api.petrescue.example/rewards/userProfileGet";
			Debug.LogWarning ("url was " + sURL + " at " + DateTime.Now);
			Debug.LogWarning ("sin was " + sIn + " and sout was " + sOut + " at " + DateTime.Now);
			UnityWebRequest www = UnityWebRequest.Post (sURL, sOut);
			yield return www.Send ();
			if (www.isError) {
				Debug.LogWarning ("www error code was " + www.error + " at " + DateTime.Now);
			} else {
				while (!www.isDone) {
					yield return 0;
				}
			}

			if (!www.isError) {
				Debug.LogWarning ("response was " + www.responseCode + " at " + DateTime.Now);
				Debug.LogWarning (www.downloadHandler.text + " at " + DateTime.Now);
				DORRANOUserProfileInfoResponse ourDORRANOResponse = JsonUtility.FromJson<DORRANOUserProfileInfoResponse> (www.downloadHandler.text);
				if (ourDORRANOResponse.result.ToLower().Equals("success")==false) {
					Debug.LogWarning ("Failed to GET key " + key + " for screenname " + Social.localUser.userName + " at " + DateTime.Now);
				} else if (ourDORRANOResponse.value.Equals("0")==true) {
					Debug.LogWarning ("got value of ZERO, likely NOT FOUND for key " + key + " for screenname " + Social.localUser.userName + " at " + DateTime.Now);
				} else {
					Debug.LogWarning ("got value of " + ourDORRANOResponse.value + " for key " + key + " for screenname " + Social.localUser.userName + " at " + DateTime.Now);
				}
			}
			www.Dispose ();
		}
	}

	/// <summary>
	/// Waits one frame plus fSeconds, then asks the service to award petName. The four listed
	/// results count as failures. Every other result, including "success" or any unexpected string,
	/// counts as a granted pet: it posts a chat line and stores PetRound under the pet name in
	/// PlayerPrefs.
	/// </summary>
	public static IEnumerator AwardDORRANOPet(string petName,float fSeconds,MonoBehaviour caller) {
		yield return 0;
		yield return new WaitForSeconds (fSeconds);
		if (DORRANOPlayer==true) {
			DORRANOPetInfo ourDORRANOUserInfo = new DORRANOPetInfo ();
			ourDORRANOUserInfo.deviceID = Social.Active.localUser.userName;
			ourDORRANOUserInfo.gmt = DateTime.UtcNow.ToString ();
			ourDORRANOUserInfo.pet = petName;

			string sIn = JsonUtility.ToJson (ourDORRANOUserInfo);
			string sOut = SendReady (sIn, out _);
			string sURL = "http://api.petrescue.example/rewards/awardPet";
			Debug.LogWarning ("url was " + sURL + " at " + DateTime.Now);
			Debug.LogWarning ("sin was " + sIn + " and sout was " + sOut + " at " + DateTime.Now);
			UnityWebRequest www = UnityWebRequest.Post (sURL, sOut);
			yield return www.Send ();
			if (www.isError) {
				Debug.LogWarning ("www error code was " + www.error + " at " + DateTime.Now);
			} else {
				while (!www.isDone) {
					yield return 0;
				}
			}

			if (!www.isError) {
				Debug.LogWarning ("response was " + www.responseCode + " at " + DateTime.Now);
				Debug.LogWarning (www.downloadHandler.text + " at " + DateTime.Now);
				DORRANOResponse ourDORRANOResponse = JsonUtility.FromJson<DORRANOResponse> (www.downloadHandler.text);
				switch (ourDORRANOResponse.result.ToLower()) {
				    case "unknown":
				    case "user not found":
				    case "reached limit":
				    case "pet code not found":
						Debug.LogWarning ("pet award for " + petName + " failed at " + DateTime.Now);
					// Special case: for the "alpaca" pet with no existing key, a "reached limit"
					// reply still records PetRound, so the pet is marked as held even though the
					// award failed.
					if (petName=="alpaca" && PlayerPrefs.HasKey(petName)==false) {
						if (ourDORRANOResponse.result.ToLower().Contains("reached limit")==true) {
							PlayerPrefs.SetInt (petName, PetRound);
						}
					}
					    break;
				    default:
						caller.StartCoroutine (SurrealDORRANOLogin.PostChatMessage ("earned a trophy and a new mobile pet for rescuing all the pets in the " + petName + " section!"));
                        PlayerPrefs.SetInt(petName, PetRound);
						Debug.LogWarning("Set pet round to " + PetRound + " for " + petName + " at " + DateTime.Now);
					break;

				}
			}
			www.Dispose ();
		}
	}
        

    /// <summary>
    /// Asks the service to advance the user's round and, if the reply mentions success, resets the
    /// player's levels through LevelsMap. ResettingLevels is raised before the first yield so other
    /// code sees it at once, and it is lowered at the end even when no request was sent.
    /// </summary>
    public static IEnumerator AdvanceRound() {
		ResettingLevels = true;
		yield return 0;
		if (DORRANOPlayer==true) {
			DORRANOAdcanceRoundInfo ourDORRANOUserInfo = new DORRANOAdcanceRoundInfo ();
			ourDORRANOUserInfo.deviceID = Social.Active.localUser.userName;
			ourDORRANOUserInfo.gmt = DateTime.UtcNow.ToString ();

			string sIn = JsonUtility.ToJson (ourDORRANOUserInfo);
			string sOut = SendReady (sIn, out _);
			string sURL = "http://api.petrescue.example/rewards/mprAdvanceRound";
			Debug.LogWarning ("url was " + sURL + " at " + DateTime.Now);
			Debug.LogWarning ("sin was " + sIn + " and sout was " + sOut + " at " + DateTime.Now);
			UnityWebRequest www = UnityWebRequest.Post (sURL, sOut);
			yield return www.Send ();
			if (www.isError) {
				Debug.LogWarning ("www error code was " + www.error + " at " + DateTime.Now);
			} else {
				while (!www.isDone) {
					yield return 0;
				}
			}

			if (!www.isError) {
				Debug.LogWarning ("response was " + www.responseCode + " at " + DateTime.Now);
				Debug.LogWarning (www.downloadHandler.text + " at " + DateTime.Now);
				DORRANOResponse ourDORRANOResponse = JsonUtility.FromJson<DORRANOResponse> (www.downloadHandler.text);
				Debug.LogWarning ("response was " + www.downloadHandler.text + " at " + DateTime.Now);
				// Success is tested on the raw reply text, matched case-insensitively anywhere in
				// the body, not on the parsed result field.
				if (www.downloadHandler.text.ToLower().Contains("success")==true) {
					Debug.LogWarning ("resetting the levels on mp round at " + DateTime.Now);
					LevelsMap._instance.ResetPlayersLevels ();
				} else {
					Debug.LogWarning ("couldnt reset levels at " + DateTime.Now);
				}
			}
			www.Dispose ();
		}
		ResettingLevels = false;
    }

	/// <summary>
	/// Builds a default Play Games configuration, initializes and activates the platform so it
	/// becomes Social.Active, and then starts authentication, which reports back through
	/// AuthentiCheck.
	/// </summary>
	void SocialStyleLogon () {
		Debug.LogWarning ("Starting social logon at " + DateTime.Now);
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder ().Build ();
		PlayGamesPlatform.InitializeInstance (config);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate ();
		PlayGamesPlatform.Instance.Authenticate (AuthentiCheck);
	}

	/// <summary>
	/// The success flag is only logged. PrintName decides from the user name whether sign-in
	/// worked.
	/// </summary>
	public void AuthentiCheck (bool bSuccess) {
		Debug.LogWarning ("In authenticheck with success " + bSuccess + " at " + DateTime.Now);
		// The sign-in callback is routed to the game thread because PrintName calls Unity APIs
		// such as StartCoroutine, which must run there.
		GooglePlayGames.OurUtils.PlayGamesHelperObject.RunOnGameThread(PrintName);
	}

	/// <summary>
	/// Starts the achievement listing chain. When the user name is non-empty, it posts a chat
	/// greeting, marks the user as authenticated and records subscription status; setting
	/// Subscriber true releases SubscriptionCheker.
	/// </summary>
	public void PrintName () {
		Debug.LogWarning ("name is " + Social.localUser.userName + " at " + DateTime.Now);

		Social.LoadAchievementDescriptions (ListAchievementDescriptions);
		if (Social.localUser.userName != null && Social.localUser.userName != string.Empty) {
			StartCoroutine (PostChatMessage (" started his mobile pet rescue quest!"));
			GooglePlayAuthenticated = true;
			Subscriber = SubscriptionStore.IsSubscribed (Social.localUser.userName);
			SubscriptionStatusChecked = true;
		} else {
			Debug.LogWarning ("Not sure if authenticated name is " + Social.localUser.userName + " at " + DateTime.Now);
		}
	}

	public void ListAchievementDescriptions (IAchievementDescription[] aList) {
		foreach (IAchievementDescription achi in aList) {
			Debug.LogWarning ("achieven: " + achi.title + " at " + DateTime.Now);
		}
		// Achievement descriptions load first, and only then are the user's own achievements
		// requested.
		Social.Active.LoadAchievements(ListMyAchievements);
	}

	public void RevealAchiavementSuccess (bool bSuccess) {
		Debug.LogWarning ("achievement revealed with " + bSuccess + " at " + DateTime.Now);
	}

	public void ListMyAchievements (IAchievement[] myList) {
		foreach (IAchievement achi in myList) {
			Debug.LogWarning ("I achieved " + achi.id + achi.percentCompleted + " at " + DateTime.Now);
			// Reporting 0 progress for an achievement that is still at 0 percent is how the Play
			// Games plugin reveals a hidden achievement; RevealAchiavementSuccess logs the
			// outcome.
			if (achi.percentCompleted == 0) {
				Social.Active.ReportProgress (achi.id, 0, RevealAchiavementSuccess);
			}
		}
	}

	/// <summary>
	/// Waits one frame plus fSecondsToWait, then waits with no timeout until no other trophy post
	/// is active, so trophy requests run one at a time. Because coroutines resume on the main
	/// thread, the first waiter to resume sets the flag before others check it. Here success is
	/// matched anywhere in result, while the chat post requires an exact match.
	/// </summary>
	public static IEnumerator PostTrophies(string sTrophies,float fSecondsToWait=0) {
		yield return 0;
		yield return new WaitForSeconds (fSecondsToWait);
		while (InTrophyPosting) {
			yield return 0;
		}
		InTrophyPosting = true;
		if (DORRANOPlayer == true) {
			Debug.LogWarning ("DORRANO trophies requested for " + sTrophies + " attempt " + ++iTrophyPostingAttempt + " at " + DateTime.Now);
			DORRANOUserTrophiesInfo ourDORRANOUserInfo = new DORRANOUserTrophiesInfo ();
			ourDORRANOUserInfo.trophyCodes = sTrophies;
			ourDORRANOUserInfo.gmt = DateTime.UtcNow.ToString ();
			ourDORRANOUserInfo.deviceID = Social.Active.localUser.userName;
			string sIn = JsonUtility.ToJson (ourDORRANOUserInfo);
			string sOut = SendReady (sIn, out _);
			string sURL = "http://api.petrescue.example/rewards/awardTrophy";
			Debug.LogWarning ("url was " + sURL + " at " + DateTime.Now);
			Debug.LogWarning ("sin was " + sIn + " and sout was " + sOut + " at " + DateTime.Now);
			UnityWebRequest www = UnityWebRequest.Post (sURL, sOut);
			yield return www.Send ();
			if (www.isError) {
				Debug.LogWarning ("www error code was " + www.error + " at " + DateTime.Now);
			} else {
				while (!www.isDone) {
					yield return 0;
				}
			}

			if (!www.isError) {
				Debug.LogWarning ("response was " + www.responseCode + " at " + DateTime.Now);
				Debug.LogWarning (www.downloadHandler.text + " at " + DateTime.Now);
				DORRANOResponse ourDORRANOResponse = JsonUtility.FromJson<DORRANOResponse> (www.downloadHandler.text);
				if (ourDORRANOResponse.result.ToLower().Contains("success")==false) {
					Debug.LogWarning ("cant award trophies " + sTrophies + " for " + ourDORRANOUserInfo.deviceID + " at " + DateTime.Now);
				}
			}
			www.Dispose ();
		}
		// Cleared even for non-members, so waiting trophy posts can proceed.
		InTrophyPosting = false;
	}

}
