using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the game as a phone would, on the Unity player's stand-in, with the rewards server's stand-in on a
/// loopback port behind the proxy setting; the log holds what the game and the server printed.
/// </summary>
static class Game {
	static readonly StringWriter log = new StringWriter ();
	static readonly TextWriter console = TextWriter.Synchronized (log);
	static readonly string sPrefs = Path.Combine (Path.GetTempPath (), "tests-playerprefs.json");
	static readonly Dictionary<FieldInfo, object> statics = new[] { typeof (SurrealDORRANOLogin), typeof (SurrealDORRANOAvi) }
		.SelectMany (t => t.GetFields (BindingFlags.Static | BindingFlags.Public)).ToDictionary (f => f, f => f.GetValue (null));

	static Game () {
		HttpClient.DefaultProxy = new WebProxy (RewardsServer.Start ("http://127.0.0.1:0", new[] { "tester=2", "rescuer=4", "petkeeper=5", "advancer=1" }).Urls.First ());
		Environment.SetEnvironmentVariable ("UNITY_PLAYERPREFS", sPrefs);
		Environment.SetEnvironmentVariable ("PLAY_GAMES_ACHIEVEMENTS", "hidden-one");
		Console.SetOut (console);
	}

	public static string Log {
		get { lock (console) { return log.ToString (); } }
	}

	/// <summary>A new start of the game's process, with its scripts' statics as at load; on a new phone unless bSamePhone.</summary>
	static void Restart (string sPlayer, bool bSamePhone) {
		UnityPlayer.Reset ();
		foreach (KeyValuePair<FieldInfo, object> field in statics) {
			field.Key.SetValue (null, field.Value);
		}
		if (!bSamePhone) {
			File.Delete (sPrefs);
		}
		Environment.SetEnvironmentVariable ("PLAY_GAMES_PLAYER", sPlayer);
		lock (console) {
			log.GetStringBuilder ().Clear ();
		}
	}

	/// <summary>The example's whole scene for the level.</summary>
	public static void Start (int iLevel, string sPlayer, bool bSamePhone = false) {
		Restart (sPlayer, bSamePhone);
		Scene.Build (iLevel);
	}

	/// <summary>Only the login and the levels map, signed in, for calling the rewards server.</summary>
	public static SurrealDORRANOLogin SignIn (string sPlayer, bool bSamePhone = false) {
		Restart (sPlayer, bSamePhone);
		SurrealDORRANOLogin login = new GameObject ("login").AddComponent<SurrealDORRANOLogin> ();
		new GameObject ("levels map").AddComponent<LevelsMap> ();
		Assert.True (RunUntil (() => Log.Contains ("chat for " + sPlayer)));
		return login;
	}

	public static bool RunUntil (Func<bool> done, int iFrames = 400) {
		for (int i = 0; i < iFrames && !done (); i++) {
			UnityPlayer.Frame ();
		}
		return done ();
	}

	/// <summary>Runs a coroutine of the login's to its end.</summary>
	public static void Await (SurrealDORRANOLogin login, IEnumerator routine) {
		bool bDone = false;
		login.StartCoroutine (Then (routine, () => bDone = true));
		Assert.True (RunUntil (() => bDone));
	}

	static IEnumerator Then (IEnumerator routine, Action done) {
		while (routine.MoveNext ()) {
			yield return routine.Current;
		}
		done ();
	}

	public static T Find<T> () where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectOfType<T> ();
	}
}
