// Stands in for Unity IAP's UnityEngine.Purchasing.IStoreListener: what billing calls back.
namespace UnityEngine.Purchasing {
	public interface IStoreListener {
		void OnInitializeFailed (InitializationFailureReason error);

		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);

		void OnPurchaseFailed (Product i, PurchaseFailureReason p);

		void OnInitialized (IStoreController controller, IExtensionProvider extensions);
	}
}
