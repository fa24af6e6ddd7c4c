namespace Planet.Enums {
	/// <summary>
	/// Bow and fishing rod stages have their own values. None is at 11, and BowWithArrow follows it.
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
		None,
		BowWithArrow
	}
}
