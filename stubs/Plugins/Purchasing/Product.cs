// Stands in for Unity IAP's UnityEngine.Purchasing.Product: a product of the store, and its receipt once bought.
namespace UnityEngine.Purchasing {
	public class Product {
		// The store here never sets a receipt; a test that buys a product passes its own.
		public Product (ProductDefinition definition, string receipt)
		{
			this.definition = definition;
			metadata = new ProductMetadata (definition.id);
			availableToPurchase = true;
			this.receipt = receipt;
		}

		public ProductDefinition definition { get; private set; }

		public ProductMetadata metadata { get; private set; }

		public bool availableToPurchase { get; private set; }

		public string transactionID { get; private set; }

		public string receipt { get; private set; }
	}
}
