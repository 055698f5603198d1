// Stand-in for the Unity engine (UnityEngine.Social, UnityEngine.SocialPlatforms): a plain local sign-in with scores and achievements kept in memory. Not the real engine; see README.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public enum TimeScope { Today = 0, Week = 1, AllTime = 2 }

	/// <summary>
	/// Unity's IUserProfile also has isFriend, state and image; only userName and id exist here.
	/// </summary>
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	/// <summary>
	/// Unity's ISocialPlatform also declares loading users, scores and achievements and creating
	/// leaderboards; this stub lacks them.
	/// </summary>
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	// The platform Social starts with: signs in a local user at once.
	public class LocalSocialPlatform : ISocialPlatform
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }
			public string userName { get { return authenticated ? "LocalUser" : ""; } }
			public string id { get { return authenticated ? "local-0" : ""; } }
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				if (callback != null) callback(true);
			}
		}

		readonly LocalUser user = new LocalUser();
		public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
		public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();

		public ILocalUser localUser { get { return user; } }
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			if (!Scores.TryGetValue(board ?? "", out best) || score > best) Scores[board ?? ""] = score;
			if (callback != null) callback(true);
		}
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			double had;
			if (!Achievements.TryGetValue(achievementID ?? "", out had) || progress > had) Achievements[achievementID ?? ""] = progress;
			if (callback != null) callback(true);
		}
		public void ShowAchievementsUI() { Debug.Log("Social.ShowAchievementsUI"); }
		public void ShowLeaderboardUI() { Debug.Log("Social.ShowLeaderboardUI"); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;
		/// <summary>
		/// Reset has no Unity counterpart; after it, Active builds a fresh local platform.
		/// </summary>
		internal static void Reset() { active = null; }

		public static ISocialPlatform Active
		{
			get { if (active == null) active = new LocalSocialPlatform(); return active; }
			set { active = value; }
		}
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}
