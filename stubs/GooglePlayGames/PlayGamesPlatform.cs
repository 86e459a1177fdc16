// Stand-in for the Google Play Games plug-in, a sign-in service that isn't rebuilt here. Authenticate signs
// in at once, as a returning player's silent sign-in does, the player that the PLAY_GAMES_PLAYER setting
// names; with none set, sign-in fails and the name stays empty. As Unity's social platform it holds the
// achievements that PLAY_GAMES_ACHIEVEMENTS lists (ids, comma-separated, each at 0%) and keeps the progress
// reported for each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi {
	public class PlayGamesClientConfiguration {
		public class Builder {
			public PlayGamesClientConfiguration Build () {
				return new PlayGamesClientConfiguration ();
			}
		}
	}
}

namespace GooglePlayGames.OurUtils {
	public static class PlayGamesHelperObject {
		/// <summary>Runs the action on the game's next frame.</summary>
		public static void RunOnGameThread (Action action) {
			UnityPlayer.StartCoroutine (NextFrame (action));
		}

		static IEnumerator NextFrame (Action action) {
			yield return null;
			action ();
		}
	}
}

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		class Achievement : IAchievement, IAchievementDescription {
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public string title { get { return id; } }
		}

		readonly Dictionary<string, double> progress = new Dictionary<string, double> ();
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; private set; }
		public string userName { get; private set; } = "";
		public ILocalUser localUser { get { return this; } }

		public static void InitializeInstance (PlayGamesClientConfiguration configuration) {
			Instance = new PlayGamesPlatform ();
		}

		public static PlayGamesPlatform Activate () {
			Social.Active = Instance;
			return Instance;
		}

		public void Authenticate (Action<bool> callback) {
			userName = Environment.GetEnvironmentVariable ("PLAY_GAMES_PLAYER") ?? "";
			foreach (string sId in (Environment.GetEnvironmentVariable ("PLAY_GAMES_ACHIEVEMENTS") ?? "").Split (',', StringSplitOptions.RemoveEmptyEntries)) {
				progress.TryAdd (sId, 0);
			}
			callback (userName != "");
		}

		public void ReportProgress (string achievementID, double progress, Action<bool> callback) {
			bool bSignedIn = userName != "";
			if (bSignedIn) {
				this.progress [achievementID] = progress;
			}
			callback (bSignedIn);
		}

		Achievement[] Achievements () {
			return progress.Select (p => new Achievement { id = p.Key, percentCompleted = p.Value }).ToArray ();
		}

		public void LoadAchievementDescriptions (Action<IAchievementDescription[]> callback) {
			callback (Achievements ());
		}

		public void LoadAchievements (Action<IAchievement[]> callback) {
			callback (Achievements ());
		}
	}
}
