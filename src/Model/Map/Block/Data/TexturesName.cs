namespace Planet.Model.Map.Block.Data
{
	/// <summary>
	/// Names of the block atlas textures that the blocks with several faces look up.
	/// </summary>
	public static class TexturesName
	{
		public const string Stone = "stone";
		public const string Fluid = "water";
		public const string BrewingStand = "brewing_stand";
		public const string CactusSide = "cactus_side";
		public const string CactusTop = "cactus_top";
		public const string CakeSide = "cake_side";
		public const string CakeTop = "cake_top";
		public const string CakeBottom = "cake_bottom";
		public const string CakeInner = "cake_inner";
		/// <summary>
		/// Followed by "_0" to "_3", one texture for each growth stage.
		/// </summary>
		public const string Carrots = "carrots";
		public const string CauldronBottom = "cauldron_bottom";
		public const string CauldronSide = "cauldron_side";
		public const string CauldronTop = "cauldron_top";
		public const string CauldronInner = "cauldron_inner";
		public const string ChestSide = "chest_side";
		public const string ChestTop = "chest_top";
		public const string ChestFront = "chest_front";
	}
}
