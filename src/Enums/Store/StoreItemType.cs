/*
 * Store item categories with explicit values 0 to 3.
 */
namespace Planet.Enums.Store {
	public enum StoreItemType {
		Exchange = 0,
		Puchase = 1,
		FakePuchase = 2,
		Reward = 3
	}
}
