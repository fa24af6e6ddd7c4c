namespace Planet.Enums {
	/// <summary>
	/// Bow and fishing rod stages have their own values. None is last, at 11.
	/// </summary>
	public enum ToolType {
		Sword,
		Axe,
		PickAxe,
		Shovel,
		Hoe,
		Bow,
		BowStepOne,
		BowStepTwo,
		BowStepThree,
		FishingRod,
		FishingRodCast,
		None
	}
}
