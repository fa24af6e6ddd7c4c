// Stands in for Unity IAP's UnityEngine.Purchasing.Product: a product of the store, and its receipt once bought.
namespace UnityEngine.Purchasing {
	public class Product {
		// Nothing is bought here: a product never has a receipt.
		internal Product (ProductDefinition definition)
		{
			this.definition = definition;
			metadata = new ProductMetadata (definition.id);
			availableToPurchase = true;
		}

		public ProductDefinition definition { get; private set; }

		public ProductMetadata metadata { get; private set; }

		public bool availableToPurchase { get; private set; }

		public string transactionID { get; private set; }

		public string receipt { get; private set; }
	}
}
