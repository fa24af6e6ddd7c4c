// Stands in for Unity IAP's UnityEngine.Purchasing.ConfigurationBuilder: the products to sell, gathered before initialising.
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
	public class ConfigurationBuilder {
		internal readonly List<ProductDefinition> products = new List<ProductDefinition> ();

		ConfigurationBuilder () { }

		public static ConfigurationBuilder Instance (StandardPurchasingModule module) { return new ConfigurationBuilder (); }

		public ConfigurationBuilder AddProduct (string id, ProductType type)
		{
			products.Add (new ProductDefinition (id));
			return this;
		}
	}
}
