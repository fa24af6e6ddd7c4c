namespace Planet.Enums {
	/// <summary>
	/// Ids of the items that lure a breeding mob, as the item factory makes them.
	/// </summary>
	public enum FoodItems {
		Seeds = 295
	}
}
