// Stands in for Unity IAP's UnityEngine.Purchasing.UnityPurchasing: initialises billing with the products it is given and answers every purchase as failed, unpaid.
using System;
using Plugins;

namespace UnityEngine.Purchasing {
	public static class UnityPurchasing {
		class Controller : IStoreController, IExtensionProvider {
			readonly IStoreListener m_Listener;

			public Controller (IStoreListener listener, ProductCollection products)
			{
				m_Listener = listener;
				this.products = products;
			}

			public ProductCollection products { get; private set; }

			// No payment can be made here: the answer, a frame later, is a failure (unknown ids: unavailable).
			public void InitiatePurchase (string productId)
			{
				Product product = Array.Find (products.all, p => p.definition.id == productId);
				PurchaseFailureReason reason = product != null ? PurchaseFailureReason.PaymentDeclined : PurchaseFailureReason.ProductUnavailable;
				if (product == null)
					product = new Product (new ProductDefinition (productId));
				PluginLoop.NextFrame (() => m_Listener.OnPurchaseFailed (product, reason));
			}
		}

		// Answers in a later frame, as the store does: OnInitialized with the products, or OnInitializeFailed when there are none.
		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder)
		{
			Product[] all = builder.products.ConvertAll (d => new Product (d)).ToArray ();
			PluginLoop.NextFrame (() => {
				if (all.Length == 0) {
					listener.OnInitializeFailed (InitializationFailureReason.NoProductsAvailable);
					return;
				}
				Controller controller = new Controller (listener, new ProductCollection (all));
				listener.OnInitialized (controller, controller);
			});
		}
	}
}
