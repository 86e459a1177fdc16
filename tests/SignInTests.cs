using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SignInTests {
	[Fact]
	public void SignInRevealsHiddenAchievementsAndPostsTheStartedChat () {
		Game.Start (1, "tester");
		Assert.True (Game.RunUntil (() => Game.Log.Contains ("Updated chat for tester")));
		Assert.True (SurrealDORRANOLogin.GooglePlayAuthenticated);
		Assert.Contains ("achievement revealed with True", Game.Log);
		Assert.Matches ("rewards server: sendChat .*started his mobile pet rescue quest", Game.Log);

		Game.Start (1, "");
		// An empty player name does not authenticate, even after twenty frames.
		UnityPlayer.Run (20);
		Assert.False (SurrealDORRANOLogin.GooglePlayAuthenticated);
		Assert.Contains ("Not sure if authenticated", Game.Log);
		Assert.False (Game.Find<SubscriptionSetter> ().GetComponent<Image> ().enabled);
	}

	[Fact]
	public void SubscriptionButtonShowsOnceTheUnpaidCheckIsDoneAndHides () {
		Game.Start (1, "tester");
		SubscriptionSetter button = Game.Find<SubscriptionSetter> ();
		Assert.True (Game.RunUntil (() => button.GetComponent<Image> ().enabled && button.GetComponent<Button> ().enabled));
		Assert.False (SurrealDORRANOLogin.Subscriber);
		UnityPlayer.Run (5);
		// -1 marks that there is no hidden level, and it stays so for a player without a
		// subscription.
		Assert.Equal (-1, SurrealDORRANOLogin.iHiddenLevel);
		button.HideSubscriptionButton ();
		Assert.False (button.GetComponent<Image> ().enabled || button.GetComponent<Button> ().enabled);
	}

	[Fact]
	public void SubscriberGetsOneHiddenLevelADay () {
		// Today's date, in the format used as the key for the day's saved hidden level.
		string sToday = DateTime.Now.ToString ("MMddyyyy");
		SubscriptionStore.Subscribe ("subscriber");
		Game.Start (1, "subscriber");
		Assert.True (Game.RunUntil (() => SurrealDORRANOLogin.iHiddenLevel != -1));
		Assert.InRange (SurrealDORRANOLogin.iHiddenLevel, 1, 100);
		Assert.Equal (SurrealDORRANOLogin.iHiddenLevel, PlayerPrefs.GetInt (sToday));

		// Picks a different level that is still in 1 to 100: 37 gives 38 and 100 wraps to 1; the
		// same-phone start must then reuse it.
		int iKept = SurrealDORRANOLogin.iHiddenLevel % 100 + 1;
		PlayerPrefs.SetInt (sToday, iKept);
		Game.Start (1, "subscriber", true);
		Assert.True (Game.RunUntil (() => SurrealDORRANOLogin.iHiddenLevel != -1));
		Assert.Equal (iKept, SurrealDORRANOLogin.iHiddenLevel);

		SubscriptionStore.Subscribe ("chesstest");
		Game.Start (1, "chesstest");
		Assert.True (Game.RunUntil (() => SurrealDORRANOLogin.iHiddenLevel != -1));
		// This subscriber gets level 3 rather than a random one.
		Assert.Equal (3, SurrealDORRANOLogin.iHiddenLevel);
	}
}
