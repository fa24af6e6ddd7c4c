// Stands in for the Facebook SDK's Facebook.Unity.HttpMethod: the kind of a Graph API request.
namespace Facebook.Unity {
	public enum HttpMethod {
		GET,
		POST
	}
}
