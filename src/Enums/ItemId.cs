namespace Planet.Enums {
	/// <summary>
	/// Ids of the items that mobs answer to, drop or shoot, as the item factory makes them.
	/// </summary>
	public enum ItemId {
		Arrow = 262,
		IronIngot = 265,
		RawPorkchop = 319,
		CookedPorkchop = 320,
		RawFish = 349,
		Carrot = 391,
		Potato = 392,
		RawRabbit = 411,
		CookedRabbit = 412,
		RabbitFoot = 414,
		RabbitHide = 415,
		Beetroot = 434
	}
}
