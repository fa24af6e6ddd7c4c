// Stands in for Unity IAP's UnityEngine.Purchasing.ProductCollection: the products a store lists.
namespace UnityEngine.Purchasing {
	public class ProductCollection {
		internal ProductCollection (Product[] all) { this.all = all; }

		public Product[] all { get; private set; }
	}
}
