// Stands in for Unity IAP's UnityEngine.Purchasing.ProductDefinition: a product's ids.
namespace UnityEngine.Purchasing {
	public class ProductDefinition {
		// The store here knows each product by the id it is given.
		public ProductDefinition (string id)
		{
			this.id = id;
			storeSpecificId = id;
		}

		public string id { get; private set; }

		public string storeSpecificId { get; private set; }
	}
}
