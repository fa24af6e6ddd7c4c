// Stands in for the Facebook SDK's Facebook.Unity.FB: signs in a local user (the folder's own Facebook id, the system's
// user name) with the permissions asked; the Graph API answers "me" with that user and keeps a photo posted to
// "me/photos" under PLANET_DATA/Facebook/photos; every other share, request and Graph call fails as with no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Plugins;
using UnityEngine;

namespace Facebook.Unity {
	public static class FB {
		const string NoNetwork = "Cannot connect to the Facebook servers: no network";

		class Result : ILoginResult, IShareResult, IAppRequestResult, IGraphResult {
			public string Error { get; set; }
			public string RawResult { get; set; }
		}

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		static string Folder { get { return Path.Combine (Application.persistentDataPath, "Facebook"); } }

		public static void Init (InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			IsInitialized = true;
			if (onInitComplete != null)
				PluginLoop.NextFrame (() => onInitComplete ());
		}

		public static void LogInWithReadPermissions (IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LogIn (permissions, callback);
		}

		public static void LogInWithPublishPermissions (IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LogIn (permissions, callback);
		}

		// The local user's id is made once for the data folder and kept there; the permissions asked are added to those held.
		static void LogIn (IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			string idFile = Path.Combine (Folder, "user.txt");
			if (!File.Exists (idFile)) {
				Directory.CreateDirectory (Folder);
				File.WriteAllText (idFile, (100000000000L + new System.Random ().Next ()).ToString ());
			}
			string userId = File.ReadAllText (idFile).Trim ();
			IEnumerable<string> held = IsLoggedIn ? AccessToken.CurrentAccessToken.Permissions : new string[0];
			AccessToken token = new AccessToken (Guid.NewGuid ().ToString ("N"), userId, held.Union (permissions).ToArray ());
			AccessToken.CurrentAccessToken = token;
			Answer (callback, null, "{\"user_id\":\"" + userId + "\",\"access_token\":\"" + token.TokenString + "\",\"granted_permissions\":\""
				+ string.Join (",", token.Permissions.ToArray ()) + "\"}");
		}

		public static void LogOut ()
		{
			AccessToken.CurrentAccessToken = null;
		}

		public static void FeedShare (string toId, Uri link, string linkName, string linkCaption, string linkDescription,
			Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
		{
			Answer (callback, NoNetwork, null);
		}

		public static void AppRequest (string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
			int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			Answer (callback, NoNetwork, null);
		}

		public static void API (string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData = null)
		{
			string path = query.TrimStart ('/');
			if (!IsLoggedIn)
				Answer (callback, "An active access token must be used to query information about the current user.", null);
			else if (path == "me" && method == HttpMethod.GET)
				Answer (callback, null, "{\"id\":\"" + AccessToken.CurrentAccessToken.UserId + "\",\"name\":\"" + Environment.UserName + "\"}");
			else if (path == "me/photos" && method == HttpMethod.POST && formData != null) {
				if (!AccessToken.CurrentAccessToken.Permissions.Contains ("publish_actions"))
					Answer (callback, "(#200) Requires extended permission: publish_actions", null);
				else
					Answer (callback, null, "{\"id\":\"" + KeepPhoto (formData) + "\"}");
			} else
				Answer (callback, NoNetwork, null);
		}

		// Reads the form's multipart body as the service would: the file part becomes <id>.png, the "message" field <id>.txt.
		static string KeepPhoto (WWWForm form)
		{
			Encoding bytes = Encoding.GetEncoding (28591);
			string boundary = form.headers["Content-Type"].Split (new[] { "boundary=" }, StringSplitOptions.None)[1];
			string folder = Path.Combine (Folder, "photos");
			Directory.CreateDirectory (folder);
			string id = AccessToken.CurrentAccessToken.UserId + "_" + (Directory.GetFiles (folder, "*.png").Length + 1);
			foreach (string part in bytes.GetString (form.data).Split (new[] { "--" + boundary }, StringSplitOptions.None)) {
				int bodyAt = part.IndexOf ("\r\n\r\n", StringComparison.Ordinal);
				if (bodyAt < 0)
					continue;
				string head = part.Substring (0, bodyAt);
				byte[] body = bytes.GetBytes (part.Substring (bodyAt + 4, part.Length - bodyAt - 6));
				if (head.Contains ("filename="))
					File.WriteAllBytes (Path.Combine (folder, id + ".png"), body);
				else if (head.Contains ("name=\"message\""))
					File.WriteAllText (Path.Combine (folder, id + ".txt"), Encoding.UTF8.GetString (body));
			}
			return id;
		}

		// The answer comes in a later frame, as the SDK's does.
		static void Answer<T> (FacebookDelegate<T> callback, string error, string raw) where T : IResult
		{
			if (callback != null)
				PluginLoop.NextFrame (() => callback ((T)(IResult)new Result { Error = error, RawResult = raw ?? "{\"error\":\"" + error + "\"}" }));
		}
	}
}
