// Stands in for Unity IAP's UnityEngine.Purchasing.Security.CrossPlatformValidator: checks a receipt against the app's store keys.
namespace UnityEngine.Purchasing.Security {
	public class CrossPlatformValidator {
		public CrossPlatformValidator (byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
		}

		// No store key is here (the tangles are empty), so no receipt can be proven: every receipt is refused.
		public void Validate (string unityIAPReceipt)
		{
			throw new IAPSecurityException ("Receipt not validated: no store key to check it against");
		}
	}
}
