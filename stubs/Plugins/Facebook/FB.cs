// Stands in for the Facebook SDK's Facebook.Unity.FB: initialises, and reports not signed in; every sign-in, share, request and Graph call fails.
using System;
using System.Collections.Generic;
using Plugins;
using UnityEngine;

namespace Facebook.Unity {
	public static class FB {
		const string NotSignedIn = "Not signed in: Facebook sign-in is not available";

		class Result : ILoginResult, IShareResult, IAppRequestResult, IGraphResult {
			public string Error { get { return NotSignedIn; } }
			public string RawResult { get { return "{\"error\":\"" + NotSignedIn + "\"}"; } }
		}

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn { get { return false; } }

		public static void Init (InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			IsInitialized = true;
			if (onInitComplete != null)
				PluginLoop.NextFrame (() => onInitComplete ());
		}

		public static void LogInWithReadPermissions (IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Fail (callback);
		}

		public static void LogInWithPublishPermissions (IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Fail (callback);
		}

		public static void LogOut ()
		{
		}

		public static void FeedShare (string toId, Uri link, string linkName, string linkCaption, string linkDescription,
			Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
		{
			Fail (callback);
		}

		public static void AppRequest (string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
			int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			Fail (callback);
		}

		public static void API (string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData = null)
		{
			Fail (callback);
		}

		// The answer comes in a later frame, as the SDK's does.
		static void Fail<T> (FacebookDelegate<T> callback) where T : IResult
		{
			if (callback != null)
				PluginLoop.NextFrame (() => callback ((T)(IResult)new Result ()));
		}
	}
}
