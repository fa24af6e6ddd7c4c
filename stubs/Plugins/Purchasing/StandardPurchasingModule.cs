// Stands in for Unity IAP's UnityEngine.Purchasing.StandardPurchasingModule: which store the app bills through.
namespace UnityEngine.Purchasing {
	public class StandardPurchasingModule {
		static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule ();

		StandardPurchasingModule () { }

		public static StandardPurchasingModule Instance () { return s_Instance; }

		// No app store is here.
		public AppStore appStore { get { return AppStore.NotSpecified; } }

		public FakeStoreUIMode useFakeStoreUIMode { get; set; }
	}
}
