/*
 * Declares the contracts that social adapters fulfil and the callback types they answer through.
 * ISocial holds the basics and ISocialLeaderboard builds on it, while the feed, friends, invite
 * and profile interfaces each stand alone and do not derive from ISocial, so an adapter names each
 * extra capability it offers. The void methods hand their results back through the delegates
 * declared at the end rather than as return values.
 */
namespace GaldaRa.SocialPlugin
{
    /// <summary>
    /// What every social adapter offers: initialization, sign-in state, login and logout.
    /// </summary>
    public interface ISocial
    {
        bool Requesting { get; }
        void Init(SocialInitializedCallbackDelegate initializedCallback);
        bool IsInitialized();
        bool IsLoggedIn();
        /// <summary>
        /// Both arguments default to null, so a caller may pass neither.
        /// </summary>
        void Login(SocialLoginCallbackDelegate callback = null, SocialScope[] scopes = null);
        void Logout();
        string Id();
    }

    /// <summary>
    /// Adapters with leaderboards (Google Play, Game Center).
    /// </summary>
    public interface ISocialLeaderboard : ISocial
    {
        void ReportScore(string leaderboard, long score);
        void ShowLeaderboard(string leaderboard);
        void ShowAllLeaderboard();
    }

    public interface ISocialFeed
    {
        void FeedImage(byte[] imageBytes, string message, UnityEngine.WWWForm wwwForm, SocialFeedCallbackDelegate socialFeedCallbackDelegate, string mimetype = "");
    }

    public interface ISocialFriends
    {
        void RequestGameFriends(SocialFriendsRequestCallbackDelegate callback);
    }

    public interface ISocialInvite
    {
        void Invite(string title, string message, int maxRecipients, SocialInviteCallbackDelegate callback);
    }

    public interface ISocialProfile
    {
        void RequestFirstName(SocialProfileCallbackDelegate callback);
    }

    /// <summary>
    /// Handed to the initialize, login, invite and feed callbacks; Type holds one of the
    /// SocialEventType values.
    /// </summary>
    public interface ISocialEventArgs
    {
        bool Error { get; set; }
        string Message { get; set; }
        SocialEventType Type { get; set; }
    }

    public enum SocialType
    {
        Facebook,
        GooglePlay
    }

    public enum SocialEventType
    {
        Initialized,
        LoginSuccess,
        LoginFailed,
        LoginCanceled,
        InviteSuccess,
        FeedSuccess,
        FeedFailed
    }

    public enum SocialScope
    {
        Email,
        Publish,
        Friends
    }

    public delegate void SocialInitializedCallbackDelegate(ISocialEventArgs args);
    public delegate void SocialLoginCallbackDelegate(ISocialEventArgs args);
    public delegate void SocialInviteCallbackDelegate(ISocialEventArgs args);
    public delegate void SocialFeedCallbackDelegate(ISocialEventArgs args);
    /// <summary>
    /// The profile and friends callbacks get their data directly, a first name or an array of
    /// FBFriend, instead of event args.
    /// </summary>
    public delegate void SocialProfileCallbackDelegate(string firstName);
    public delegate void SocialFriendsRequestCallbackDelegate(FBFriend[] friends);
    public delegate void SocialCustomCallbackDelegate();
}
