// Stands in for the Facebook SDK's Facebook.Unity.AccessToken: the signed-in session's token.
using System.Collections.Generic;

namespace Facebook.Unity {
	public class AccessToken {
		// No one signs in here, so there is never a current token.
		public static AccessToken CurrentAccessToken { get { return null; } }

		AccessToken () { }

		public IEnumerable<string> Permissions { get; }

		public string TokenString { get; }

		public string UserId { get; }
	}
}
