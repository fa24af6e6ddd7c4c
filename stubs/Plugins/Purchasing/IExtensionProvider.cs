// Stands in for Unity IAP's UnityEngine.Purchasing.IExtensionProvider: the store-specific extensions (none here).
namespace UnityEngine.Purchasing {
	public interface IExtensionProvider {
	}
}
