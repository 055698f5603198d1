/*
 * Wraps a Facebook-backed ISocial object, created in Start, and forwards login, logout, image
 * posting, friend invites and game-friend requests to it. Callers pass parameterless delegates,
 * which are stored in fields and invoked from private callbacks when the ISocial operation reports
 * back. A new call therefore replaces the delegates of any earlier one. Start must run before the
 * public properties or methods are used, since they all read _social.
 */
using UnityEngine;
using GaldaRa.SocialPlugin;
using GaldaRa.SocialPlugin.Adapters;
using GaldaRa.UnityHelpers;

public class FacebookManager : MonoBehaviour {
	
	public delegate void SocialBeforeFeedCallbackDelegate();

    /// <summary>
    /// Stays null until Start assigns it.
    /// </summary>
    private ISocial _social;   
    /// <summary>
    /// These three login delegates are replaced on each Login call and are never cleared
    /// afterwards.
    /// </summary>
    private SocialCustomCallbackDelegate _onSuccess;
    private SocialCustomCallbackDelegate _onCancel;
    private SocialCustomCallbackDelegate _onFailed;
    /// <summary>
    /// These two are set by FeedImage and reset to null once TakeScreenshotCallback has run.
    /// </summary>
    private SocialCustomCallbackDelegate _onTakeScreenshotSuccess;
    private SocialCustomCallbackDelegate _onTakeScreenshotFailed;

    public string inviteTitleLocalizationKey = "facebook_invite_title";
    public string inviteMessageLocalizationKey = "facebook_invite_message";
    public int inviteMaxRecipients = 20;

    public bool isLoggedIn
    {
        get { return _social.IsLoggedIn(); }
    }

    public bool isInitialized
    {
        get
        {
            return _social.IsInitialized();
        }
    }

    public string ID
    {
        get
        {
            return _social.Id();
        }
    }
	
	// Use this for initialization
	void Start () {
		// The instance has to exist before Initialize, because Initialize queries and calls it.
		_social = SocialFactory.Create(SocialType.Facebook);
		Initialize(InitializeCallback);
	}

    /// <summary>
    /// An already-initialized session reports Initialized locally to the passed delegate instead
    /// of calling Init again.
    /// </summary>
    private void Initialize(SocialInitializedCallbackDelegate initializeCallback)
    {
        if (!_social.IsInitialized())
        {
            _social.Init(initializeCallback);
        }
        else
        {
            ISocialEventArgs args = SocialEventArgsFactory.Create(SocialEventType.Initialized);
            // The Initialized event is delivered synchronously, from inside this call.
            initializeCallback(args);        
        }
    }

    private void InitializeCallback(ISocialEventArgs args)
    {
		
    }	
    #region LOGIN

    private void CustomLoginCallback(ISocialEventArgs args)
    {
        // Error is checked before Type, so any errored event reaches _onFailed, including the
        // locally built "requesting" one. None of the delegates is null-checked, so Login needs
        // non-null callbacks.
        if (!args.Error)
        {
            if (args.Type == SocialEventType.LoginSuccess)
            {
                _onSuccess();
            }
            else if (args.Type == SocialEventType.LoginCanceled)
            {
                _onCancel();
            }
            else
            {
                Debug.LogError("args.Type no implementado");
            }
        }
        else
        {
            _onFailed();
        }
    }

    public void Login(SocialCustomCallbackDelegate successCallback, SocialCustomCallbackDelegate cancelCallback, SocialCustomCallbackDelegate failedCallback, SocialScope[] scopes = null)
    {
        _onSuccess = successCallback;
        _onFailed = failedCallback;
        _onCancel = cancelCallback;

        // While another request is in flight, a LoginFailed event with Error set is built here and
        // passed through the same callback. The caller's failure delegate therefore runs before
        // Login returns.
        if (_social.Requesting)
        {
            ISocialEventArgs args = SocialEventArgsFactory.Create(SocialEventType.LoginFailed);
            args.Error = true;
            args.Message = "requesting";
            CustomLoginCallback(args);
            return;
        }

        // When scopes is null, the request asks for publish, email and friends.
        _social.Login(CustomLoginCallback, scopes ?? new SocialScope[] { SocialScope.Publish, SocialScope.Email, SocialScope.Friends });
    }

    

    public void Logout()
    {
        _social.Logout();
    }

    #endregion



    #region Share
    public void FeedImage(string message, Texture2D texture, SocialCustomCallbackDelegate successCallback, SocialCustomCallbackDelegate failedCallback)
    {
        _onTakeScreenshotSuccess = successCallback;
        _onTakeScreenshotFailed = failedCallback;

        // If the session is uninitialized or busy, the failure delegate is called at once with no
        // null check. If the user is not logged in, neither delegate runs.
        if (!_social.IsInitialized())
        {
            _onTakeScreenshotFailed();
            return;
        }

        if (_social.Requesting)
        {
            _onTakeScreenshotFailed();
            return;
        }
        if (_social.IsLoggedIn())
        {
            byte[] bytesImage = ImageHelper.GetBytesImage(texture);
            WWWForm form = new WWWForm();
            ((FacebookAdapter)_social).FeedImage(bytesImage, message, form, TakeScreenshotCallback, string.Empty);
        }        
    }

    private void TakeScreenshotCallback(ISocialEventArgs args)
    {
        if (!args.Error)
        {
            Debug.Log("Take OK");
            if (_onTakeScreenshotSuccess != null)
            {
                _onTakeScreenshotSuccess();
            }        
        }
        else
        {
            Debug.Log("Take Error");
            if (_onTakeScreenshotFailed != null)
            {
                _onTakeScreenshotFailed();
            }        
        }
        // Clearing the delegates here stops a later callback from running delegates left over from
        // this post.
        _onTakeScreenshotSuccess = null;
        _onTakeScreenshotFailed = null;
    }
    #endregion Share

    #region INVITE

    public void InviteFriends()
    {

        // Invites are dropped silently here, with no feedback to the caller.
        if (!_social.IsInitialized())
        {
            return;
        }

        if (_social.Requesting)
        {
            return;
        }

        if (_social.IsLoggedIn())
        {
            ((ISocialInvite)_social).Invite(Localization.Get(inviteTitleLocalizationKey), Localization.Get(inviteMessageLocalizationKey), inviteMaxRecipients, OnInviteFriendsCallback);
        }
    }

    private void OnInviteFriendsCallback(ISocialEventArgs args)
    {
        // Only success is logged; errors produce no output.
        if (!args.Error)
        {
            Debug.Log("Facebook :: Inviting Friends");
        }
    }

    #endregion INVITE

    /// <summary>
    /// Unlike the other requests, this one skips the initialization, busy and login checks.
    /// </summary>
    public void RequestGameFriends(SocialFriendsRequestCallbackDelegate callback)
    {
        ((ISocialFriends)_social).RequestGameFriends(callback);
    }
    
}
