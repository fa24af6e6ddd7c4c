// Stands in for Unity IAP's UnityEngine.Purchasing.PurchaseEventArgs: a bought product handed to ProcessPurchase.
namespace UnityEngine.Purchasing {
	public class PurchaseEventArgs {
		// The store here never makes one: only a test's own call hands a purchase to the listener.
		public PurchaseEventArgs (Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

		public Product purchasedProduct { get; private set; }
	}
}
