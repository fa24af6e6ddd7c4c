// Stands in for Unity Ads' UnityEngine.Advertisements.MiniJSON.Json: reads JSON text.
using Plugins;

namespace UnityEngine.Advertisements.MiniJSON {
	public static class Json {
		// A Dictionary<string, object>, List<object>, string, long, double, bool or null; null for text that is not JSON.
		public static object Deserialize (string json)
		{
			return JsonParser.Parse (json);
		}
	}
}
