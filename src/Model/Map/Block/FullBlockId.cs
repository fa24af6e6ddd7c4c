namespace Planet.Model.Map.Block
{
	/// <summary>
	/// Block ids by the names the single-player entities test them with; flowing water is id 8,
	/// still water id 9.
	/// </summary>
	public static class FullBlockId
	{
		public const byte Air = BlockFactory.AirId;
		public const byte FlowingWater = BlockFactory.WaterId;
		public const byte Water = BlockFactory.StillWaterId;
		public const byte Sand = BlockFactory.SandId;
		public const byte Gravel = BlockFactory.GravelId;
		public const byte Cactus = BlockFactory.CactusId;
	}
}
