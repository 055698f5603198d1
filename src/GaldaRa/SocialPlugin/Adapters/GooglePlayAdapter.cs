/*
 * Implements the social and leaderboard interfaces with the Google Play Games plugin. Init
 * activates that plugin as Unity's Social.Active. Login, score reports and achievement progress
 * then go through UnityEngine.Social. Sign-out, leaderboard UI and incremental achievements cast
 * Social.Active to PlayGamesPlatform. These calls therefore need Init to have run, because while
 * Social.Active is another platform the cast gives null and the call throws
 * NullReferenceException.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GaldaRa.SocialPlugin.Adapters
{
    public class GooglePlayAdapter : ISocial, ISocialLeaderboard
    {
        private bool _initialized;

        public GooglePlayAdapter()
        {
            Requesting = false;
            _initialized = false;
        }

        public bool Requesting
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the local user's userName, not a separate id.
        /// </summary>
        public string Id()
        {
            return UnityEngine.Social.localUser.userName;
        }

        public bool IsLoggedIn()
        {
            return UnityEngine.Social.localUser.authenticated;
        }

        public void Logout()
        {
            (UnityEngine.Social.Active as GooglePlayGames.PlayGamesPlatform).SignOut();
        }

        public void ReportScore(string leaderboard, long score)
        {
            Requesting = true;

            // ReportScoreCallback only clears Requesting. The success flag is ignored and the
            // caller gets no result.
            UnityEngine.Social.ReportScore(score, leaderboard, ReportScoreCallback);
        }

        public void ShowLeaderboard(string leaderboard)
        {
            Requesting = true;
            (UnityEngine.Social.Active as GooglePlayGames.PlayGamesPlatform).ShowLeaderboardUI(leaderboard);
            // The UI call returns at once, so Requesting is true only while it runs.
            Requesting = false;
        }

        public void ShowAllLeaderboard()
        {
            Requesting = true;
            (UnityEngine.Social.Active as GooglePlayGames.PlayGamesPlatform).ShowLeaderboardUI();
            Requesting = false;
        }

        public void ReportAchievement(string achievement, float progress)
        {
            // The result is dropped and Requesting is not changed for this call.
            UnityEngine.Social.ReportProgress(achievement, progress, (bool success) =>
                {
                }
            );
        }

        public void IncrementAchievement(string achievement, int steps)
        {
            // Stays true until IncrementAchievementCallback clears it, whatever the outcome.
            Requesting = true;

            (UnityEngine.Social.Active as GooglePlayGames.PlayGamesPlatform).IncrementAchievement(achievement, steps, IncrementAchievementCallback);
        }

        public void ShowAchievement()
        {
            Requesting = true;
            UnityEngine.Social.ShowAchievementsUI();
            Requesting = false;
        }

        public bool IsInitialized()
        {
            return _initialized;
        }

        public void Init(SocialInitializedCallbackDelegate initializedCallback)
        {
            ISocialEventArgs socialEventArgs = SocialEventArgsFactory.Create(SocialEventType.Initialized);

            // A repeated Init skips the platform setup and only invokes the callback.
            if (IsInitialized())
            {
                Requesting = false;
                if (initializedCallback != null)
                {
                    initializedCallback(socialEventArgs);
                }
            }
            else
            {
                // Builds a default client configuration with no options set.
                PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
                PlayGamesPlatform.InitializeInstance(config);

                // recommended for debugging:
                PlayGamesPlatform.DebugLogEnabled = Debug.isDebugBuild;

                // Activate the Google Play Games platform
                Requesting = true;
                // Makes the Play Games platform the active UnityEngine.Social implementation.
                // Login, score reports and the PlayGamesPlatform casts all depend on this.
                PlayGamesPlatform.Activate();
                Requesting = false;

                // Set only after activation, so a later Init takes the fast path.
                _initialized = true;
                if (initializedCallback != null)
                {
                    initializedCallback(socialEventArgs);
                }
            }
        }

        /// <summary>
        /// The scopes argument is ignored. Authentication runs on the platform that Init activated.
        /// </summary>
        public void Login(SocialLoginCallbackDelegate callback = null, SocialScope[] scopes = null)
        {
            Requesting = true;

            UnityEngine.Social.localUser.Authenticate((bool success) =>
            {
                Requesting = false;
                if (success)
                {
                    ISocialEventArgs socialEventArgs = SocialEventArgsFactory.Create(SocialEventType.LoginSuccess);
                    if (callback != null)
                        callback(socialEventArgs);
                }
                else
                {
                    ISocialEventArgs socialEventArgs = SocialEventArgsFactory.Create(SocialEventType.LoginFailed);
                    if (callback != null)
                        callback(socialEventArgs);
                }
            });
        }

        /// <summary>
        /// Serves only as the end marker for Requesting. The success flag is not read.
        /// </summary>
        private void ReportScoreCallback(bool success)
        {
            Requesting = false;
        }

        private void IncrementAchievementCallback(bool success)
        {
            Requesting = false;
        }
    }
}
