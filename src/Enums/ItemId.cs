namespace Planet.Enums {
	/// <summary>
	/// Ids of the items that mobs answer to, as the item factory makes them.
	/// </summary>
	public enum ItemId {
		RawFish = 349,
		Carrot = 391,
		Potato = 392,
		Beetroot = 434
	}
}
