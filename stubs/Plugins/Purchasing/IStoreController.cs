// Stands in for Unity IAP's UnityEngine.Purchasing.IStoreController: the products of an initialised store, and buying one.
namespace UnityEngine.Purchasing {
	public interface IStoreController {
		ProductCollection products { get; }

		void InitiatePurchase (string productId);
	}
}
