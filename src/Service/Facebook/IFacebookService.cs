namespace Planet.Service.Facebook
{
    using System;
    using System.Collections.Generic;

    using UnityEngine;

    /// <summary>
    /// Facebook login, sharing, invites and screenshot posting.
    /// </summary>
    public interface IFacebookService
    {
        #region Events

        /// <summary>
        /// User already logged in and token acquired
        /// </summary>
        event Action FacebookAlreadyLogin;

        /// <summary>
        /// User failed to login (didn't give permissions or logged out)
        /// </summary>
        event Action FacebookLoginFailed;

        /// <summary>
        /// User logged in successfully and token acquired
        /// </summary>
        event Action FacebookLoginSucceeded;

        /// <summary>
        /// Notify that you have been shared
        /// </summary>
        event Action<bool> FeedShared;

        /// <summary>
        /// User publish permission successfully granted
        /// </summary>
        event Action<bool> PublishPermissionGranted;

        #endregion Events

        #region Fields

        /// <summary>
        /// Checks whether user is logged in the Facebook
        /// </summary>
        bool IsLoggedIn { get; }

        /// <summary>
        /// Facebook token is needed to communicate with the Facebook
        /// </summary>
        string Token { get; }

        /// <summary>
        /// Facebook User Id
        /// </summary>
        string UserId { get; }

        /// <summary>
        /// User permissions list in string type
        /// </summary>
        IEnumerable<string> Permissions { get; }

        /// <summary>
        /// Checking Publish permissions
        /// </summary>
        bool IsPublishPermissionsGranted { get; }

        #endregion Fields

        #region Public Methods

        /// <summary>
        /// Logs in with publish permissions, which are needed before sharing.
        /// </summary>
        void CallFacebookLoginForPublish();

        /// <summary>
        /// Shares a link with its display name and a picture.
        /// </summary>
        void FeedShare(Uri link, string linkName, Uri picture);

        /// <summary>
        /// Set invite friends dialog
        /// </summary>
        void InviteFriends();

        /// <summary>
        /// Login into Facebook
        /// </summary>
        void Login();

        /// <summary>
        /// Logout from Facebook
        /// </summary>
        void Logout();

        /// <summary>
        /// Take screenshot and open Facebook dialog
        /// </summary>
        /// <param name="texture">Texture</param>
        /// <param name="message">Call for action message</param>
        void PostScreenshotToFacebook(Texture2D texture, string message);

        /// <summary>
        /// Clear all subscriptions
        /// </summary>
        void ResetSubscriptions();

        #endregion Public Methods
    }
}
