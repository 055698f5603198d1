/*
 * Puts the FB SDK behind the plugin's social interfaces. Each public request stores the caller's
 * callback in a field, sets Requesting to true and passes one of the private handlers to the FB
 * call. That handler clears Requesting, turns the FBResult into an ISocialEventArgs, a first name
 * or a friend array, and invokes the stored callback. Each kind of request has a single callback
 * field, so starting a second request of one kind before the first one answers replaces the first
 * caller's callback. Login scopes become permission names through a dictionary that the
 * constructor fills.
 */
using System.Collections.Generic;
using GaldaRa.SocialPlugin;
using GaldaRa.Utils.MiniJSON;

namespace GaldaRa.SocialPlugin.Adapters
{
    public class FacebookAdapter : ISocial, ISocialFeed, ISocialFriends, ISocialInvite, ISocialProfile
    {
        /// <summary>
        /// Holds the permission name for each SocialScope, filled once by FillScopesDictionaty. If
        /// Login is given a scope with no entry here, PerformScopesString throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<SocialScope, string> _scopes;
        private SocialInitializedCallbackDelegate _socialInitializedCallback;
        private SocialInviteCallbackDelegate _socialInviteCallback;
        private SocialLoginCallbackDelegate _socialLoginCallback;
        /// <summary>
        /// Holds the feed caller until OnAPICallback reports the result. That handler then sets it
        /// back to null, so the callback runs once per FeedImage call.
        /// </summary>
        private SocialFeedCallbackDelegate _socialFeedCallbackDelegate;
        private SocialProfileCallbackDelegate _socialRequestFirstNameCallback;
        private SocialFriendsRequestCallbackDelegate _socialFriendsRequestCallback;

        public FacebookAdapter()
        {
            Requesting = false;
            FillScopesDictionaty();
        }

        /// <summary>
        /// Is true from the start of an SDK request until its handler runs. RequestFirstName and
        /// RequestGameFriends never set it.
        /// </summary>
        public bool Requesting
        {
            get;
            set;
        }

        public void Init(SocialInitializedCallbackDelegate initializedCallback)
        {
            // If the SDK is already initialized, the callback runs at once with an Initialized
            // event, FB.Init is not called again and Requesting is left as it is.
            if (FB.IsInitialized)
            {
                ISocialEventArgs socialEventArgs = SocialEventArgsFactory.Create(SocialEventType.Initialized);
                if (initializedCallback != null)
                    initializedCallback(socialEventArgs);
            }
            else
            {
                _socialInitializedCallback = initializedCallback;
                Requesting = true;
                // Both the completion handler and the hide handler set Requesting back to false.
                // Only the completion handler invokes the stored callback.
                FB.Init(OnInitCompleteCallback, OnHideUnityCallback, null);
            }
        }

        public bool IsLoggedIn()
        {
            return FB.IsLoggedIn;
        }

        public void Login(SocialLoginCallbackDelegate callback = null, SocialScope[] scopes = null)
        {
            _socialLoginCallback = callback;
            Requesting = true;
            // With null or no scopes the SDK gets an empty permission string. With several scopes
            // it gets a comma-separated list.
            FB.Login(PerformScopesString(scopes), OnLoginCallback);
        }

        public void Logout()
        {
            FB.Logout();
        }

        public string Id()
        {
            return FB.UserId;
        }

        public void Invite(string title, string message, int maxRecipients, SocialInviteCallbackDelegate callback)
        {
            _socialInviteCallback = callback;
            Requesting = true;
            // Passes the title, the message and maxRecipients to the SDK. OnAppRequestCallback
            // reads the JSON reply to choose between cancelled and sent.
            FB.AppRequest(message, null, null, null, maxRecipients, string.Empty, title, OnAppRequestCallback);
        }

        public void FeedImage(byte[] imageBytes, string message, UnityEngine.WWWForm wwwForm, SocialFeedCallbackDelegate socialFeedCallbackDelegate, string mimetype = "")
        {
            // Both branches send the bytes under the form field "image" with the file name
            // image.png. A non-empty mimetype is passed on only in the second branch.
            if (mimetype == string.Empty)
            {
                wwwForm.AddBinaryData("image", imageBytes, "image.png");
            }
            else
            {
                wwwForm.AddBinaryData("image", imageBytes, "image.png", mimetype);
            }
            wwwForm.AddField("message", message);

            _socialFeedCallbackDelegate = socialFeedCallbackDelegate;
            Requesting = true;
            // The photo post goes to the current user's "me/photos" endpoint. OnAPICallback turns
            // its result into FeedSuccess or FeedFailed.
            FB.API("me/photos", Facebook.HttpMethod.POST, OnAPICallback, wwwForm);
        }

        /// <summary>
        /// Builds the scope list by adding a comma after each name and then removing the last
        /// character. Example: [Email, Friends] gives "email,user_friends," and then
        /// "email,user_friends".
        /// </summary>
        private string PerformScopesString(SocialScope[] scopes)
        {
            string stringScopes = string.Empty;

            if (scopes == null || scopes.Length == 0)
            {
                return stringScopes;
            }

            foreach (var scope in scopes)
            {
                stringScopes += _scopes[scope] + ",";
            }
            // Is reached only with at least one scope, so the string holds at least one trailing
            // comma to remove.
            stringScopes = stringScopes.Remove(stringScopes.Length - 1, 1);

            return stringScopes;
        }

        private void FillScopesDictionaty()
        {
            _scopes = new Dictionary<SocialScope, string>();

            _scopes.Add(SocialScope.Email, "email");
            _scopes.Add(SocialScope.Publish, "publish_actions");
            _scopes.Add(SocialScope.Friends, "user_friends");
        }

        private void OnInitCompleteCallback()
        {
            Requesting = false;
            ISocialEventArgs socialEventArgs = SocialEventArgsFactory.Create(SocialEventType.Initialized);
            if (_socialInitializedCallback != null)
                _socialInitializedCallback(socialEventArgs);
        }

        private void OnHideUnityCallback(bool isGameShown)
        {
            Requesting = false;

            if (isGameShown)
            {
                UnityEngine.Debug.LogWarning("OnHideUnityCallback :: isGameShown :: " + isGameShown);
            }
            else
            {
                UnityEngine.Debug.LogWarning("OnHideUnityCallback :: isGameShown :: " + isGameShown);
            }
        }

        private void OnLoginCallback(FBResult result)
        {
            Requesting = false;

            ISocialEventArgs socialEventArgs = null;

            // Decides success from FB.IsLoggedIn, not from the result. Not logged in with no error
            // counts as a cancel, and not logged in with an error counts as a failure that carries
            // the error text.
            if (IsLoggedIn())
            {
                UnityEngine.Debug.Log("FacebookAdapter >> OnLoginCallback >> ESTOY LOGUEADO");
                socialEventArgs = SocialEventArgsFactory.Create(SocialEventType.LoginSuccess);
            }
            else if (result.Error == null)
            {
                UnityEngine.Debug.Log("FacebookAdapter >> OnLoginCallback >> Cancelado");
                socialEventArgs = SocialEventArgsFactory.Create(SocialEventType.LoginCanceled);
            }
            else
            {
                UnityEngine.Debug.Log("FacebookAdapter >> OnLoginCallback >> FALLO DE LOGIN");
                socialEventArgs = SocialEventArgsFactory.Create(SocialEventType.LoginFailed);
                socialEventArgs.Error = true;
                socialEventArgs.Message = result.Error;
            }

            if (_socialLoginCallback != null)
                _socialLoginCallback(socialEventArgs);
        }

        private void OnAppRequestCallback(FBResult result)
        {
            UnityEngine.Debug.Log("FacebookAdapter >> OnAppRequestCallback");

            // Creates the event as InviteSuccess first. A reply with a "cancelled" key only marks
            // it with Error and a message and keeps the same event type.
            ISocialEventArgs socialEventArgs = SocialEventArgsFactory.Create(SocialEventType.InviteSuccess);

            Requesting = false;
            if (result != null)
            {
                // Example responses: 
                // {"request":"<request id>","to":["<user id>","<user id>"]}
                // {"cancelled":true}
                var responseObject = Json.Deserialize(result.Text) as Dictionary<string, object>;
                // TryGetValue overwrites this value, so the 0 it starts with is never read.
                object value = 0;

                // Checks "cancelled" before "request". A reply with neither key reaches the
                // callback as a success with no recipients set.
                if (responseObject.TryGetValue("cancelled", out value))
                {
                    UnityEngine.Debug.Log("FacebookAdapter >> OnAppRequestCallback >> cancelled");
                    socialEventArgs.Error = true;
                    socialEventArgs.Message = "The application request was cancelled.";
                }
                else if (responseObject.TryGetValue("request", out value))
                {
                    UnityEngine.Debug.Log("FacebookAdapter >> OnAppRequestCallback >> request");
                    object idsInvited;
                    responseObject.TryGetValue("to", out idsInvited);
                    ((InviteSocialEventArgs)socialEventArgs).Recipients = idsInvited as System.Collections.ICollection;
                }
                _socialInviteCallback(socialEventArgs);
            }
            else
            {
                UnityEngine.Debug.Log("FacebookAdapter >> OnAppRequestCallback >> The application request result returns null.");
                socialEventArgs.Error = true;
                socialEventArgs.Message = "The application request result returns null.";
            }
        }

        private void OnAPICallback(FBResult result)
        {
            Requesting = false;

            // With no feed callback stored, the handler only clears Requesting.
            if (_socialFeedCallbackDelegate != null)
            {
                ISocialEventArgs socialEventArgs;

                // A null result and an SDK error both give FeedFailed. Only the SDK error case
                // carries the SDK's own message.
                if (result != null)
                {
                    if (result.Error == null)
                    {
                        socialEventArgs = SocialEventArgsFactory.Create(SocialEventType.FeedSuccess);
                    }
                    else
                    {
                        socialEventArgs = SocialEventArgsFactory.Create(SocialEventType.FeedFailed);
                        socialEventArgs.Error = true;
                        socialEventArgs.Message = result.Error;
                    }
                }
                else
                {
                    socialEventArgs = SocialEventArgsFactory.Create(SocialEventType.FeedFailed);
                    socialEventArgs.Error = true;
                    socialEventArgs.Message = "The application request result returns null.";
                }

                _socialFeedCallbackDelegate(socialEventArgs);
                // Cleared after the call so that a later OnAPICallback does not call this caller
                // again.
                _socialFeedCallbackDelegate = null;
            }
        }

        public bool IsInitialized()
        {
            return FB.IsInitialized;
        }

        #region ISocialProfile
        public void RequestFirstName(SocialProfileCallbackDelegate callback)
        {
            _socialRequestFirstNameCallback = callback;
            // Asks the Graph API only for the first_name field of the current user.
            FB.API("/me?fields=first_name", Facebook.HttpMethod.GET, OnRequestNameCallback);
        }

        public void OnRequestNameCallback(FBResult result)
        {
            // On error the failure is only logged and the stored callback is not invoked.
            if (result.Error != null)
            {
                UnityEngine.Debug.LogError("Error al solicitar el nombre de usuario. Error: " + result.Error);
            }
            else
            {
                var dict = Json.Deserialize(result.Text) as System.Collections.IDictionary;
                // Reads first_name from the top-level JSON object.
                string firstName = dict["first_name"].ToString();

                UnityEngine.Debug.Log(firstName);

                if (_socialRequestFirstNameCallback != null)
                    _socialRequestFirstNameCallback(firstName);
            }
        }
        #endregion

        #region ISocialFriends
        public void RequestGameFriends(SocialFriendsRequestCallbackDelegate callback)
        {
            _socialFriendsRequestCallback = callback;

            // If nobody is logged in, the callback gets an empty array at once and no request is
            // sent.
            if (IsLoggedIn())
            {
                FB.API("/me/friends", Facebook.HttpMethod.GET, OnRequestGameFriendsCallback);
            }
            else
            {
                _socialFriendsRequestCallback(new FBFriend[0]);
            }
        }

        public void OnRequestGameFriendsCallback(FBResult result)
        {
            if (result.Error != null)
            {
                UnityEngine.Debug.LogError("Error al solicitar lista de amigos del juego. Error: " + result.Error);
            }
            else
            {
                var dict = Json.Deserialize(result.Text) as System.Collections.IDictionary;
                // Expects a "data" array in the reply. Each entry is read for "id" and "name".
                var friendsData = dict["data"] as List<object>;

                FBFriend[] arrFriends = new FBFriend[friendsData.Count];

                for (int i = 0; i < friendsData.Count; i++)
                {
                    var friendData = friendsData[i] as System.Collections.IDictionary;
                    // The "as string" casts give null for a missing or non-string id or name, so
                    // no exception is thrown.
                    arrFriends[i] = new FBFriend(friendData["id"] as string, friendData["name"] as string);
                }

                if (_socialFriendsRequestCallback != null)
                    _socialFriendsRequestCallback(arrFriends);
            }
        }
        #endregion
    }
}
