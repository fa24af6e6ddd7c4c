// Stands in for Unity IAP's generated UnityEngine.Purchasing.Security.AppleTangle: the Apple root certificate, of which there is none here.
namespace UnityEngine.Purchasing.Security {
	public static class AppleTangle {
		public static byte[] Data () { return new byte[0]; }
	}
}
