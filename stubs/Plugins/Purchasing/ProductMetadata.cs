// Stands in for Unity IAP's UnityEngine.Purchasing.ProductMetadata: what the store says of a product.
namespace UnityEngine.Purchasing {
	public class ProductMetadata {
		internal ProductMetadata (string title)
		{
			localizedTitle = title;
			localizedDescription = string.Empty;
			isoCurrencyCode = string.Empty;
			localizedPriceString = string.Empty;
		}

		public string localizedTitle { get; private set; }

		public string localizedDescription { get; private set; }

		public string isoCurrencyCode { get; private set; }

		// The store here has no prices of its own: 0 and an empty price string.
		public decimal localizedPrice { get; private set; }

		public string localizedPriceString { get; private set; }
	}
}
