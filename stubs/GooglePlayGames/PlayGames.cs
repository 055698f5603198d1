// Stand-in for the Google Play Games plugin: a plain sign-in stand-in over the engine's Social; a local user signs in, scores and achievements are kept in memory, the UIs are logged. Not the real plugin; see README.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public static readonly PlayGamesClientConfiguration DefaultConfiguration = new PlayGamesClientConfiguration();

		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }
			public string userName { get { return authenticated ? "LocalPlayer" : ""; } }
			public string id { get { return authenticated ? "g-local-1" : ""; } }

			/// <summary>
			/// Sign-in always succeeds at once with no prompt, while the real plugin runs a sign-in
			/// flow that can fail or be cancelled.
			/// </summary>
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				if (callback != null) callback(true);
			}
		}

		static PlayGamesPlatform instance;

		public static bool DebugLogEnabled;

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null) instance = new PlayGamesPlatform();
				return instance;
			}
		}

		readonly LocalUser user = new LocalUser();
		public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
		public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
		public readonly Dictionary<string, int> AchievementSteps = new Dictionary<string, int>();

		internal static void Reset()
		{
			instance = null;
			DebugLogEnabled = false;
		}

		/// <summary>
		/// The configuration is ignored.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			instance = new PlayGamesPlatform();
		}

		/// <summary>Makes this the platform behind UnityEngine.Social.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public void SignOut()
		{
			user.authenticated = false;
			Log("SignOut");
		}

		/// <summary>
		/// The score is recorded even when signed out, and only the highest one is kept whatever
		/// the board's order, while the real plugin submits to the server and fails without
		/// sign-in.
		/// </summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			if (!Scores.TryGetValue(board ?? "", out best) || score > best) Scores[board ?? ""] = score;
			Log("ReportScore " + board + " " + score);
			if (callback != null) callback(user.authenticated);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			double had;
			if (!Achievements.TryGetValue(achievementID ?? "", out had) || progress > had) Achievements[achievementID ?? ""] = progress;
			Log("ReportProgress " + achievementID + " " + progress);
			if (callback != null) callback(user.authenticated);
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			int had;
			AchievementSteps.TryGetValue(achievementID ?? "", out had);
			AchievementSteps[achievementID ?? ""] = had + steps;
			Log("IncrementAchievement " + achievementID + " +" + steps);
			if (callback != null) callback(user.authenticated);
		}

		public void ShowAchievementsUI() { Debug.Log("PlayGamesPlatform.ShowAchievementsUI"); }
		public void ShowLeaderboardUI() { Debug.Log("PlayGamesPlatform.ShowLeaderboardUI"); }
		public void ShowLeaderboardUI(string leaderboardId) { Debug.Log("PlayGamesPlatform.ShowLeaderboardUI " + leaderboardId); }

		static void Log(string what) { if (DebugLogEnabled) Debug.Log("PlayGamesPlatform: " + what); }
	}
}
