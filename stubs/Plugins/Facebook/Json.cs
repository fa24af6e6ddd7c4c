// Stands in for the Facebook SDK's Facebook.MiniJSON.Json: reads JSON text.
using Plugins;

namespace Facebook.MiniJSON {
	public static class Json {
		// A Dictionary<string, object>, List<object>, string, long, double, bool or null; null for text that is not JSON.
		public static object Deserialize (string json)
		{
			return JsonParser.Parse (json);
		}
	}
}
