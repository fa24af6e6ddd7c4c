namespace Planet.Enums {
	/// <summary>
	/// Result of applying a held item to a block.
	/// </summary>
	public enum ApplyItemResult {
		Hit = 0, // если предмет просто ударяет блок
		Ignore = 1, // если блок игнорирует воздействие предмета, но проигрывается звук удара
		Apply = 2, // если предмет взаимодействует с блоком
		SendCommand = 3 // если для взаимодействия необходимо дополнительное действие (принцип команды)
	}
}
