// Stands in for Unity IAP's UnityEngine.Purchasing enumerations the game reads.
namespace UnityEngine.Purchasing {
	public enum ProductType {
		Consumable
	}

	public enum PurchaseProcessingResult {
		Complete,
		Pending
	}

	public enum PurchaseFailureReason {
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		PaymentDeclined
	}

	public enum InitializationFailureReason {
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	// NotSpecified is the store here: none of the app stores.
	public enum AppStore {
		NotSpecified,
		GooglePlay
	}

	public enum FakeStoreUIMode {
		StandardUser
	}
}
