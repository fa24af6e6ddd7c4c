// Stands in for Unity IAP's UnityEngine.Purchasing.PurchaseEventArgs: a bought product handed to ProcessPurchase.
namespace UnityEngine.Purchasing {
	public class PurchaseEventArgs {
		// The store here never makes one: nothing is bought.
		private PurchaseEventArgs () { }

		public Product purchasedProduct { get; private set; }
	}
}
