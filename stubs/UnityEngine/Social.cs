// Stand-in for Unity's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms): it hands each call
// to the active platform, which the Google Play Games stand-in becomes when it is activated.
using System;

namespace UnityEngine {
	using UnityEngine.SocialPlatforms;

	public static class Social {
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress (string achievementID, double progress, Action<bool> callback) {
			Active.ReportProgress (achievementID, progress, callback);
		}

		public static void LoadAchievementDescriptions (Action<IAchievementDescription[]> callback) {
			Active.LoadAchievementDescriptions (callback);
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportProgress (string achievementID, double progress, Action<bool> callback);
		void LoadAchievementDescriptions (Action<IAchievementDescription[]> callback);
		void LoadAchievements (Action<IAchievement[]> callback);
	}

	public interface ILocalUser {
		string userName { get; }
	}

	public interface IAchievement {
		string id { get; }
		double percentCompleted { get; }
	}

	public interface IAchievementDescription {
		string title { get; }
	}
}
