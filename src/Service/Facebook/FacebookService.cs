/*
 * Wraps the Facebook Unity SDK for login, sharing, invites and screenshot posting. Construction
 * starts SDK initialization. Login retries through the delayed launcher until the SDK is ready,
 * then logs in with read permissions and fetches the /me profile. The profile name is stored in
 * options before the success event fires. Publish login, feed share, invite and screenshot upload
 * each report through their own SDK callback, which raises an event or only logs to analytics and
 * the log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.MiniJSON;
using Facebook.Unity;
using Planet.Controller;
using Planet.Service.Options;
using Planet.Tools;
using UnityEngine;

namespace Planet.Service.Facebook
{
    public class FacebookService : IFacebookService
    {
        private readonly IDelayedStartLauncher _delayedStartLauncher;
        private readonly IOptionsService _optionsService;

        public event Action FacebookAlreadyLogin;

        public event Action FacebookLoginFailed;

        public event Action FacebookLoginSucceeded;

        public event Action<bool> FeedShared;

        public event Action<bool> PublishPermissionGranted;

        public bool IsLoggedIn
        {
            get
            {
                return FB.IsLoggedIn;
            }
        }

        /// <summary>
        /// The stored registration counts as empty when the auth key is empty, the auth id is -1 or
        /// the Facebook id is empty, and Login then goes through the SDK again even with a live
        /// session.
        /// </summary>
        private bool IsFacebookRegisterDataEmpty
        {
            get
            {
                return _optionsService.Options.UserAuthKey.Equals(string.Empty)
                    || _optionsService.Options.UserAuthId == -1
                    || _optionsService.Options.FacebookId.Equals(string.Empty);
            }
        }

        /// <summary>
        /// This property and the token properties below read AccessToken.CurrentAccessToken on each
        /// call, so they reflect the latest login.
        /// </summary>
        public IEnumerable<string> Permissions
        {
            get
            {
                return AccessToken.CurrentAccessToken.Permissions;
            }
        }

        public bool IsPublishPermissionsGranted
        {
            get
            {
                return Permissions.Contains("publish_actions");
            }
        }

        public string Token
        {
            get
            {
                return AccessToken.CurrentAccessToken.TokenString;
            }
        }

        public string UserId
        {
            get
            {
                return AccessToken.CurrentAccessToken.UserId;
            }
        }

        public FacebookService(IDelayedStartLauncher delayedStartLauncher, IOptionsService optionsService)
        {
            _delayedStartLauncher = delayedStartLauncher;
            _optionsService = optionsService;
            // Both init callbacks are empty, so readiness is tested through FB.IsInitialized
            // inside Login.
            FB.Init(OnInitComplete, OnHideUnity);
        }

        private void OnHideUnity(bool isunityshown)
        {
        }

        private void OnInitComplete()
        {
        }

        public void CallFacebookLoginForPublish()
        {
            // Reports the outcome through PublishPermissionGranted in LoginForPublishCallback.
            FB.LogInWithPublishPermissions(new string[] { "publish_actions" }, LoginForPublishCallback);
        }

        public void FeedShare(Uri link, string linkName, Uri picture)
        {
            Uri contentLink = link;
            // Reports the outcome through FeedShared in FeedShareCallback.
            FB.FeedShare(string.Empty, contentLink, linkName, string.Empty, string.Empty, picture, string.Empty, FeedShareCallback);
        }

        public void InviteFriends()
        {
            // The result is only logged to analytics and the log, and no event is raised.
            FB.AppRequest("Let's play, mine & craft with Planet of Cubes online!", null, null, null, null, string.Empty, string.Empty, InviteUserRequestCallback);
        }

        public void Login()
        {
            // A live session with complete stored data raises FacebookAlreadyLogin without calling
            // the SDK. Otherwise an initialized SDK starts the read-permission login, and an
            // uninitialized one schedules Login again with 1000 on the delayed launcher, repeating
            // until FB.IsInitialized holds.
            if (FB.IsLoggedIn && !IsFacebookRegisterDataEmpty)
            {
                OnFacebookAlreadyLogin();
            }
            else if (FB.IsInitialized)
            {
                FB.LogInWithReadPermissions(new[] { "public_profile", "email", "user_friends" }, FacebookLoginCallback);
            }
            else
            {
                _delayedStartLauncher.PerformAction(Login, 1000L, true, false);
            }
        }

        public void Logout()
        {
            // Logs out only when logged in and raises no event.
            if (FB.IsLoggedIn)
            {
                FB.LogOut();
            }
        }

        public void PostScreenshotToFacebook(Texture2D texture, string message)
        {
            WWWForm wwwForm = new WWWForm();
            // The texture is encoded to PNG and uploaded as a multipart form to the me/photos
            // Graph endpoint.
            wwwForm.AddBinaryData("image", texture.EncodeToPNG(), "screen.png");
            wwwForm.AddField("message", message);
            FB.API("me/photos", HttpMethod.POST, PostScreenshotCallback, wwwForm);
        }

        public void ResetSubscriptions()
        {
            // Clears only the login events, so subscribers to FeedShared and
            // PublishPermissionGranted are kept.
            FacebookLoginFailed = null;
            FacebookLoginSucceeded = null;
            FacebookAlreadyLogin = null;
        }

        public void FBFeed()
        {
            if (FB.IsLoggedIn)
            {
                Uri link = new Uri("https://studio.example");
                FB.FeedShare(string.Empty, link, "Example Studio", "Test Caption", "Test link description");
            }
        }

        protected virtual void OnFeedShared(bool result)
        {
            if (FeedShared != null)
            {
                FeedShared(result);
            }
        }

        private void FeedShareCallback(IShareResult result)
        {
            if (FeedShared != null)
            {
                // Success needs both a raw result without "cancelled" and an empty error. For
                // example, a raw result containing "cancelled" yields false even with no error.
                FeedShared(!result.RawResult.Contains("cancelled") && string.IsNullOrEmpty(result.Error));
            }
        }

        private void InviteUserRequestCallback(IAppRequestResult result)
        {
            // The analytics event name depends only on whether the raw result contains
            // "cancelled".
            AnalyticsWrapper.LogEvent(result.RawResult.Contains("cancelled") ? "InviteUserCancel" : "InviteUserConfirm");
            SLogger.Log(SLogger.LogComponents.Network, () => "FacebookAppRequestCallback: " + result.RawResult);
        }

        private void LoginForPublishCallback(ILoginResult result)
        {
            // Any non-empty error reports false; otherwise true is reported without inspecting the
            // token's permissions.
            if (!string.IsNullOrEmpty(result.Error))
            {
                SLogger.Log(() => string.Format("LoginForPublishCallback: Error getting user info: + {0}", result.Error));
                OnPublishPermissionGranted(false);
            }
            else
            {
                OnPublishPermissionGranted(true);
            }
        }

        private void OnPublishPermissionGranted(bool value)
        {
            if (PublishPermissionGranted != null)
            {
                PublishPermissionGranted(value);
            }
        }

        private void PostScreenshotCallback(IGraphResult result)
        {
            AnalyticsWrapper.LogEvent("PostScreenshotToFacebook");
            SLogger.Log(SLogger.LogComponents.Network, () => "Post screenshot result: " + result.RawResult);
        }

        private void FacebookLoginCallback(ILoginResult result)
        {
            // Success is judged by FB.IsLoggedIn and not by the result's error. The success event
            // waits for the profile fetch in FacebookAPICallback.
            if (FB.IsLoggedIn)
            {
                RequestUserProfileData();
            }
            else
            {
                OnFacebookLoginFailed();
            }
        }

        private void RequestUserProfileData()
        {
            FB.API("/me", HttpMethod.GET, FacebookAPICallback);
        }

        private void OnFacebookAlreadyLogin()
        {
            if (FacebookAlreadyLogin != null)
            {
                FacebookAlreadyLogin();
            }
        }

        private void OnFacebookLoginFailed()
        {
            if (FacebookLoginFailed != null)
            {
                FacebookLoginFailed();
            }
        }

        private void OnFacebookLoginSucceeded()
        {
            if (FacebookLoginSucceeded != null)
            {
                FacebookLoginSucceeded();
            }
        }

        /// <summary>
        /// On a Graph error it logs the error and raises the failed event.
        /// </summary>
        private void FacebookAPICallback(IGraphResult result)
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                SLogger.Log(() => string.Format("FBAPICallback: Error getting user info: + {0}", result.Error));
                OnFacebookLoginFailed();
                return;
            }

            // The raw Graph reply is parsed as a JSON object. Any requested field missing from it
            // becomes an empty string through GetDataValueForKey.
            Dictionary<string, object> data = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
            Dictionary<string, string> profileData = new Dictionary<string, string>();
            profileData["facebookId"] = GetDataValueForKey(data, "id");
            profileData["name"] = GetDataValueForKey(data, "name");
            profileData["gender"] = GetDataValueForKey(data, "gender");
            profileData["birthday"] = GetDataValueForKey(data, "birthday");
            profileData["relationship"] = GetDataValueForKey(data, "relationship_status");

            // The picture URL is built only when an id came back. Of the collected fields, only
            // the name is passed on, to the options service.
            if (profileData["facebookId"] != string.Empty)
            {
                profileData["pictureURL"] = "https://graph.facebook.com/" + profileData["facebookId"] + "/picture?type=large&return_ssl_resources=1";
            }

            _optionsService.SetFacebookName(profileData["name"]);
            OnFacebookLoginSucceeded();
        }

        private string GetDataValueForKey(Dictionary<string, object> dict, string key)
        {
            object objectName;

            if (dict.TryGetValue(key, out objectName))
            {
                // The value is cast directly, so a JSON value that is not a string, such as a
                // number, throws InvalidCastException.
                return (string)objectName;
            }

            return string.Empty;
        }
    }
}
