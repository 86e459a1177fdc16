using System;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RewardsServerTests {
	[Fact]
	public void SendReadyDecryptsToItsJson () {
		// The message holds characters that a URL query treats specially and a non-ASCII letter,
		// so both the UTF-8 bytes and the escaping are covered.
		string sJson = "{\"deviceID\":\"tester\",\"message\":\"+/= é\"}";
		string sOut = SurrealDORRANOLogin.SendReady (sJson, out byte[] data);
		Assert.Equal (Encoding.UTF8.GetBytes (sJson), data);
		// The output is escaped with EscapeDataString before Decrypt, so the round trip passes
		// through that escaping too.
		Assert.Equal (sJson, RewardsServer.Decrypt (Uri.EscapeDataString (sOut)));
	}

	[Fact]
	public void ChatReachesTheServer () {
		SurrealDORRANOLogin login = Game.SignIn ("tester");
		Game.Await (login, SurrealDORRANOLogin.PostChatMessage ("hello rescuers"));
		Assert.Matches ("rewards server: sendChat .*\"deviceID\":\"tester\",\"message\":\"hello rescuers\"", Game.Log);
		Assert.False (SurrealDORRANOLogin.InChatPosting);
	}

	[Fact]
	public void TrophiesStartedAtOnceAreSentOneAfterTheOther () {
		SurrealDORRANOLogin login = Game.SignIn ("tester");
		// This call is not awaited, so both coroutines run at once; the log order below shows that
		// the second request waits for the first one's response.
		login.StartCoroutine (SurrealDORRANOLogin.PostTrophies ("trophy-one"));
		Game.Await (login, SurrealDORRANOLogin.PostTrophies ("trophy-two"));
		string sLog = Game.Log;
		Assert.Matches ("rewards server: awardTrophy .*trophy-one", sLog);
		Assert.Matches ("rewards server: awardTrophy .*trophy-two", sLog);
		int iFirst = sLog.IndexOf ("requested for trophy-one");
		Assert.True (sLog.IndexOf ("requested for trophy-two") > sLog.IndexOf ("response was", iFirst));
	}

	[Fact]
	public void PetAwardKeepsItsRoundAndAlpacasLimitKeepsItToo () {
		SurrealDORRANOLogin login = Game.SignIn ("petkeeper");
		SurrealDORRANOLogin.PetRound = 5;
		Game.Await (login, SurrealDORRANOLogin.AwardDORRANOPet ("alpaca", 0, login));
		Game.Await (login, SurrealDORRANOLogin.AwardDORRANOPet ("sheepdog", 0, login));
		// The chats may still be in flight when the award coroutines end, so frames run until
		// three updates are logged.
		Assert.True (Game.RunUntil (() => Regex.Matches (Game.Log, "Updated chat").Count == 3));
		Assert.Matches ("rewards server: sendChat .*new mobile pet for rescuing all the pets in the alpaca section", Game.Log);
		Assert.Equal (5, PlayerPrefs.GetInt ("alpaca"));

		// A second SignIn without bSamePhone deletes the prefs file, so the keys checked below
		// come only from round 6.
		login = Game.SignIn ("petkeeper");
		SurrealDORRANOLogin.PetRound = 6;
		Game.Await (login, SurrealDORRANOLogin.AwardDORRANOPet ("alpaca", 0, login));
		Game.Await (login, SurrealDORRANOLogin.AwardDORRANOPet ("sheepdog", 0, login));
		// At the limit, alpaca still saves round 6, while sheepdog stores no key.
		Assert.Contains ("reached limit", Game.Log);
		Assert.Equal (6, PlayerPrefs.GetInt ("alpaca"));
		Assert.False (PlayerPrefs.HasKey ("sheepdog"));
	}

	[Fact]
	public void RandomPossessionKeepsItsGroupsRoundAndKey () {
		SurrealDORRANOLogin login = Game.SignIn ("tester");
		SurrealDORRANOLogin.PetRound = 2;
		Game.Await (login, SurrealDORRANOLogin.AwardRandomPossession ("hats", "hats-set", 0, login));
		Assert.Equal ("yes", PlayerPrefs.GetString ("hats-set"));
		Assert.Equal (2, PlayerPrefs.GetInt ("hats"));
		// The possession's name ends in digits, which the pattern matches loosely.
		Assert.True (Game.RunUntil (() => Regex.IsMatch (Game.Log, "sendChat .*earned a hats-\\d+ for finishing a set in prestige level 2")));
	}

	[Fact]
	public void ProfileValueIsKeptPerPlayerAndKey () {
		SurrealDORRANOLogin login = Game.SignIn ("tester");
		Game.Await (login, SurrealDORRANOLogin.UserProfileGet ("color"));
		// Before any set, the read logs the not-found message rather than failing.
		Assert.Contains ("got value of ZERO, likely NOT FOUND for key color", Game.Log);
		Game.Await (login, SurrealDORRANOLogin.UserProfileSet ("color", "blue"));
		Game.Await (login, SurrealDORRANOLogin.UserProfileGet ("color"));
		Assert.Contains ("got value of blue for key color for screenname tester", Game.Log);
	}

	[Fact]
	public void NewRoundAddsOneAndResetsTheSavedLevels () {
		SurrealDORRANOLogin login = Game.SignIn ("advancer");
		// The level keys "1" and "99" must be removed while the pet key "alpaca" stays.
		PlayerPrefs.SetString ("1", "three");
		PlayerPrefs.SetString ("99", "three");
		PlayerPrefs.SetInt ("alpaca", 1);
		Game.Await (login, SurrealDORRANOLogin.AdvanceRound ());
		Assert.False (SurrealDORRANOLogin.ResettingLevels);
		Assert.False (PlayerPrefs.HasKey ("1") || PlayerPrefs.HasKey ("99"));
		Assert.True (PlayerPrefs.HasKey ("alpaca"));
		Game.Await (login, SurrealDORRANOLogin.DetermineDORRANOStatus ());
		// advancer is seeded at round 1, so the status read after advancing gives 2.
		Assert.Equal (2, SurrealDORRANOLogin.PetRound);
	}

	[Fact]
	public void StatusGivesTheRoundOrEndsTheRewardsForAnUnknownPlayer () {
		SurrealDORRANOLogin login = Game.SignIn ("rescuer");
		Game.Await (login, SurrealDORRANOLogin.DetermineDORRANOStatus ());
		Assert.Equal (4, SurrealDORRANOLogin.PetRound);
		Assert.True (SurrealDORRANOLogin.PrestigeLevelConfirmed && SurrealDORRANOLogin.DORRANOPlayer);

		// stranger is not among the seeded players, so both flags stay false.
		login = Game.SignIn ("stranger");
		Game.Await (login, SurrealDORRANOLogin.DetermineDORRANOStatus ());
		Assert.False (SurrealDORRANOLogin.DORRANOPlayer || SurrealDORRANOLogin.PrestigeLevelConfirmed);
	}

	[Fact]
	public void AvatarIsShownKeptAndThenTheStatusChecked () {
		Game.Start (1, "tester");
		SurrealDORRANOAvi avi = Game.Find<SurrealDORRANOAvi> ();
		Assert.True (Game.RunUntil (() => SurrealDORRANOLogin.PrestigeLevelConfirmed));
		Assert.True (avi.AviImage.enabled && !avi.sprity.enabled);
		Assert.Equal ("tester", avi.AviText.text);
		Assert.Equal (64, SurrealDORRANOAvi.aviSaved.width);
		// Clearing the texture and re-enabling the object shows that the saved texture is
		// reapplied without a second avatar request, which the single log match confirms.
		avi.AviImage.texture = null;
		avi.gameObject.SetActive (false);
		avi.gameObject.SetActive (true);
		UnityPlayer.Run (2);
		Assert.Same (SurrealDORRANOAvi.aviSaved, avi.AviImage.texture);
		Assert.Single (Regex.Matches (Game.Log, "getAvatarByGPN tester"));

		Game.Start (1, "stranger");
		avi = Game.Find<SurrealDORRANOAvi> ();
		Assert.True (Game.RunUntil (() => Game.Log.Contains ("avi texture was empty")));
		Assert.True (avi.sprity.enabled && !avi.AviImage.enabled);
		// This is null because Restart puts the statics back to their load-time values and nothing
		// is saved for stranger.
		Assert.Null (SurrealDORRANOAvi.aviSaved);
	}

	[Fact]
	public void FinalRescueAwardsOnceThenShowsThePrestigeBadge () {
		Game.Start (1, "rescuer");
		// Saving "three" for levels 1 to 99 sets up the final rescue, and up to 600 frames are
		// allowed for it to award sheepdog.
		for (int i = 1; i < 100; i++) {
			PlayerPrefs.SetString (i.ToString (), "three");
		}
		Assert.True (Game.RunUntil (() => PlayerPrefs.HasKey ("sheepdog"), 600));
		Assert.Contains ("success was True", Game.Log);
		Assert.Matches ("rewards server: awardTrophy .*mpr-rescue5", Game.Log);
		Assert.True (PlayerPrefs.HasKey ("alpaca"));

		// This start uses the same phone, so the first start's prefs remain; the alpaca award now
		// logs a failure while the badge shows rescuer's round 4.
		Game.Start (1, "rescuer", true);
		PrestigeSetter badge = Game.Find<PrestigeSetter> ();
		Assert.True (Game.RunUntil (() => badge.GetComponent<Image> ().enabled && Game.Log.Contains ("pet award for alpaca failed")));
		Assert.Equal ("4", badge.PrestigeLevel.text);
		Assert.Matches ("rewards server: awardTrophy .*mpr-rescue5", Game.Log);
		Assert.DoesNotContain ("achievement report", Game.Log);
	}

	[Fact]
	public void PrestigeBadgeWaitsForTheConfirmedRound () {
		Game.Start (1, "");
		UnityPlayer.Frame ();
		PrestigeSetter badge = Game.Find<PrestigeSetter> ();
		badge.TurnOnPrestige ();
		UnityPlayer.Run (10);
		// Player "" never signs in, so no round is confirmed and ten frames leave the badge
		// hidden.
		Assert.False (badge.GetComponent<Image> ().enabled || badge.PrestigeLevel.gameObject.activeInHierarchy);
		SurrealDORRANOLogin.PetRound = 3;
		SurrealDORRANOLogin.PrestigeLevelConfirmed = true;
		UnityPlayer.Run (2);
		Assert.True (badge.GetComponent<Image> ().enabled && badge.GetComponent<Button> ().enabled && badge.PrestigeLevel.gameObject.activeInHierarchy);
		Assert.Equal ("3", badge.PrestigeLevel.text);
	}
}
