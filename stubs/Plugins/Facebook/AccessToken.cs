// Stands in for the Facebook SDK's Facebook.Unity.AccessToken: the signed-in session's token.
using System.Collections.Generic;

namespace Facebook.Unity {
	public class AccessToken {
		// Set by FB's sign-in, cleared by its sign-out.
		public static AccessToken CurrentAccessToken { get; internal set; }

		internal AccessToken (string tokenString, string userId, IEnumerable<string> permissions)
		{
			TokenString = tokenString;
			UserId = userId;
			Permissions = permissions;
		}

		public IEnumerable<string> Permissions { get; }

		public string TokenString { get; }

		public string UserId { get; }
	}
}
