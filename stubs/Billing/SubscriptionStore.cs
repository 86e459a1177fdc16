// Stand-in for the billing store (Google Play Billing) that holds the game's subscriptions, a service that
// isn't rebuilt here: it answers "not subscribed" for every player but those that a test's own call to
// Subscribe names.
using System.Collections.Generic;

public static class SubscriptionStore {
	static readonly HashSet<string> subscribers = new HashSet<string> ();

	public static bool IsSubscribed (string sPlayer) {
		return subscribers.Contains (sPlayer);
	}

	public static void Subscribe (string sPlayer) {
		subscribers.Add (sPlayer);
	}
}
