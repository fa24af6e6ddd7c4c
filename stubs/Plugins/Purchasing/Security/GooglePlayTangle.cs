// Stands in for Unity IAP's generated UnityEngine.Purchasing.Security.GooglePlayTangle: the app's Google Play public key, of which there is none here.
namespace UnityEngine.Purchasing.Security {
	public static class GooglePlayTangle {
		public static byte[] Data () { return new byte[0]; }
	}
}
