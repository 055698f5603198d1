/*
 * Implements the social and leaderboard interfaces with Unity's Social API on whatever platform is
 * active. Init only sets a local flag and answers at once, so IsInitialized shows whether Init has
 * been called, not the platform's state. Login and ReportScore set Requesting before their
 * asynchronous call and clear it in the completion lambda.
 */
using UnityEngine.SocialPlatforms;

namespace GaldaRa.SocialPlugin.Adapters
{
    public class GameCenterAdapter : ISocial, ISocialLeaderboard
    {
        private bool _initialized;
        private TimeScope _default = TimeScope.Week;

        public GameCenterAdapter()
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
        /// Returns the local user's userName, not a numeric or platform id.
        /// </summary>
        public string Id()
        {
            return UnityEngine.Social.localUser.userName;
        }

        public bool IsInitialized()
        {
            return _initialized;
        }

        public bool IsLoggedIn()
        {
            return UnityEngine.Social.localUser.authenticated;
        }

        public void Logout()
        {
        }

        /// <summary>
        /// Both branches raise the same Initialized event at once. The only difference is that the
        /// first call sets _initialized.
        /// </summary>
        public void Init(SocialInitializedCallbackDelegate initializedCallback)
        {
            ISocialEventArgs socialEventArgs = SocialEventArgsFactory.Create(SocialEventType.Initialized);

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
                Requesting = false;
                _initialized = true;
                if (initializedCallback != null)
                {
                    initializedCallback(socialEventArgs);
                }
            }
        }

        /// <summary>
        /// The scopes argument is ignored. The optional callback gets LoginSuccess or LoginFailed
        /// according to the platform's success flag.
        /// </summary>
        public void Login(SocialLoginCallbackDelegate callback = null, SocialScope[] scopes = null)
        {
            Requesting = true;

            // Requesting stays true until the platform calls this lambda back.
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

        public void ReportScore(string leaderboard, long score)
        {
            Requesting = true;

            // The outcome is only logged, because this method has no callback to report back to
            // the caller.
            UnityEngine.Social.ReportScore(score, leaderboard, (bool success) =>
                {
                    Requesting = false;

                    if (success)
                        UnityEngine.Debug.Log("the score of " + leaderboard + " (" + score + ") reportado ");
                    else
                        UnityEngine.Debug.Log("the score of " + leaderboard + " (" + score + ") no reportado, error por algun motivo");
                }
            );
        }

        public void ShowLeaderboard(string leaderboard)
        {
            Requesting = true;
            UnityEngine.Debug.Log("Show Leaderboard " + leaderboard);
            Requesting = false;
        }

        public void ShowAllLeaderboard()
        {
            Requesting = true;
            UnityEngine.Debug.Log("Show all Leaderboards");
            Requesting = false;
        }

        public void ReportAchievement(string achievement, float progress)
        {
        }


        public void IncrementAchievement(string achievement, int steps)
        {
        }



        public void ShowAchievement()
        {
        }
    }
}
