namespace Planet.Enums {
	/// <summary>
	/// Result of applying a held item to a block.
	/// </summary>
	public enum ApplyItemResult {
		Hit = 0, // если предмет просто ударяет блок
		Ignore = 1, // если блок игнорирует воздействие предмета, но проигрывается звук удара
		Apply = 2, // если предмет взаимодействует с блоком
		SendCommand = 3, // если для взаимодействия необходимо дополнительное действие (принцип команды)
		// The names the feeding and taming mobs use. The pig answers its food as the rabbit does
		// with numbers: 2 while hungry, 1 when not, 0 for any other item, which is then a hit. A
		// taming item goes to the server as an applied item.
		Nothing = Hit,
		Interaction = Ignore,
		Interact = Apply,
		TamingProgress = Apply
	}
}
