using Planet.Model.Map.Block;

namespace Planet.Model.Singleplayer
{
	/// <summary>
	/// Ids of the blocks and items that the single-player mobs drop and shoot, by the names the
	/// entities use; the same numbers as the BlockFactory constants.
	/// </summary>
	public static class BlockType
	{
		public const int Rose = BlockFactory.FlowersId;
		public const int ARROW = BlockFactory.ArrowId;
		public const int IRON_INGOT = BlockFactory.IronIngotId;
		public const int Raw_Pork_Chop = BlockFactory.RawPorkchopId;
		public const int Cooked_Pork_Chop = BlockFactory.CookedPorkchopId;
		public const int Raw_Rabbit = BlockFactory.RawRabbit;
		public const int Cooked_Rabbit = BlockFactory.CookedRabbit;
		public const int Rabbits_Foot = BlockFactory.RabbitFoot;
		public const int Rabbit_Hide = BlockFactory.RabbitHide;
	}
}
