/*
 * A single member, FreeCoins, at 0.
 */
namespace Planet.Enums.Store {
	public enum FakePurchaseType {
		FreeCoins = 0
	}
}
