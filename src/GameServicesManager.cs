/*
 * Wraps a Google Play adapter for leaderboards. Start registers this component with Manager,
 * creates the adapter and initializes it if needed. The Show...OrLogin methods show a leaderboard
 * at once when logged in; otherwise they log in and show it from the login callback, firing a
 * one-shot event first. CheckAndLogin can limit automatic login attempts to one per component.
 */
using UnityEngine;
using GaldaRa.SocialPlugin;
using GaldaRa.SocialPlugin.Adapters;
using GooglePlayGames;


public class GameServicesManager : MonoBehaviour 
{
    /// <summary>
    /// Login flow:
    /// "Login -> successful -> submit -> show leaderboard"
    /// or
    /// "Login -> failed -> show no logged message"
    /// </summary>
    [HideInInspector]
    public event GameServicesCallback loginSucceedBeforeShowLeaderboardEvent;
    [HideInInspector]
    public event GameServicesCallback loginSucceedBeforeShowAllLeaderboardEvent;

    public bool tryLoginOnce = true;

    /// <summary>
    /// Cast from the factory's ISocial; the adapter must implement ISocialLeaderboard or the cast
    /// throws InvalidCastException.
    /// </summary>
    private ISocialLeaderboard _social;

    /// <summary>
    /// Remembers the requested leaderboard across the login so the callback can show it.
    /// </summary>
    private string _leaderboardId;
    private bool _hasTryLogin = false;
    private bool _paused;

    /// <summary>
    /// Valid only after Start has assigned _social.
    /// </summary>
    public bool isLoggedIn
    {
        get
        {
            return _social.IsLoggedIn();
        }
    }

    public bool isInitialized
    {
        get
        {
            return _social.IsInitialized();
        }
    }

    void Start()
    {
		Manager.Instance.gameServicesManager = this;

        _social = (ISocialLeaderboard)SocialFactory.Create(SocialType.GooglePlay);

        if(!_social.IsInitialized())
        {
            _social.Init(InitializeCallback);
        }
        else
        {
            // An already-initialized adapter gets a null argument, which InitializeCallback treats
            // as no error.
            InitializeCallback(null);
        }
    }

    private void InitializeCallback(ISocialEventArgs args)
    {
        if(args != null && args.Error)
        {
			Debug.LogError("InitializeCallback :: por alguna razón ocurrió un error al inicializarse" );
        }
    }

    /// <summary>
    /// When logged in, the callback gets a new LoginSuccess argument at once. Otherwise the
    /// condition reduces to !tryLoginOnce || !_hasTryLogin, so with tryLoginOnce true only the
    /// first call starts a login, and later calls return without invoking the callback.
    /// </summary>
    public void CheckAndLogin(SocialLoginCallbackDelegate callback)
    {
        if(!_social.IsLoggedIn())
        {
            if( (tryLoginOnce && !_hasTryLogin) || !tryLoginOnce)
            {
                _social.Login(callback);
                // Set regardless of the login's outcome, so a failed login still uses up the
                // single attempt.
                _hasTryLogin = true;
            }
        }
        else
        {
            callback(SocialEventArgsFactory.Create(SocialEventType.LoginSuccess)); 
        }
    }

    public void Login(SocialLoginCallbackDelegate callback)
    {
        _social.Login(callback);
    }

    public void ShowAllLeaderboardOrLogin()
    {
        if(_social.IsLoggedIn())
        {
            _social.ShowAllLeaderboard();      
        }
        else
        {
            Login(LoginFromShowAllLeaderboardCallback);
        }
    }

    public void ShowLeaderboardOrLogin(string leaderboard)
    {
        if (_social.IsLoggedIn())
        {
            _social.ShowLeaderboard(leaderboard);
        }
        else
        {
            _leaderboardId = leaderboard;
            Login(LoginFromShowLeaderboardCallback);
        }
    }

    public void ShowAllLeaderboard()
    {
        _social.ShowAllLeaderboard();
    }

    public void ShowLeaderboard(string leaderboard)
    {
        _social.ShowLeaderboard(leaderboard);
    }

    public void ShareLeaderboardScore(string leaderboard, long score)
    {
		Debug.Log("ShareLeaderboardScore: " + leaderboard + score);
        _social.ReportScore(leaderboard, score);
    }

    private void LoginFromShowLeaderboardCallback(ISocialEventArgs args)
    {
        // Success is judged by IsLoggedIn rather than by args; on failure nothing is shown. The
        // event is cleared after firing, so its subscribers run for one successful login only.
        if(_social.IsLoggedIn()) //login ok
        {
            if(loginSucceedBeforeShowLeaderboardEvent != null)
            {
                loginSucceedBeforeShowLeaderboardEvent();
                loginSucceedBeforeShowLeaderboardEvent = null;
            }
            ShowLeaderboard(_leaderboardId);
        }
    }

    private void LoginFromShowAllLeaderboardCallback(ISocialEventArgs args)
    {
        if (_social.IsLoggedIn()) //login ok
        {
            if (loginSucceedBeforeShowAllLeaderboardEvent != null)
            {
				loginSucceedBeforeShowAllLeaderboardEvent();
				loginSucceedBeforeShowAllLeaderboardEvent = null;
            }
            ShowAllLeaderboard();
        }
    }

    public void SimpleTest()
    {
        PlayGamesPlatform.DebugLogEnabled = true;

		PlayGamesPlatform.Activate();

		// Activates the Play Games platform and authenticates the local user, ignoring the result.
		UnityEngine.Social.localUser.Authenticate((bool success) =>
        {
				return;
        });
    }
}
