// Stands in for Unity IAP's UnityEngine.Purchasing.Security.IAPSecurityException: a receipt that is not valid.
using System;

namespace UnityEngine.Purchasing.Security {
	public class IAPSecurityException : Exception {
		public IAPSecurityException (string message) : base (message) { }
	}
}
