namespace Planet.Enums {
	/// <summary>
	/// Item ids the game code checks for by name. The magic stick is item 346, the id the player
	/// view switches to its cast look and that ToolCollection gives the fishing rod tool type.
	/// </summary>
	public enum GameItemEnum {
		MagicStick = 346
	}
}
