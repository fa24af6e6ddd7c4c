using Planet.Enums;

namespace Planet.Model.Map.Block.Data
{
	/// <summary>
	/// Metadata values that the block classes test their data against.
	/// </summary>
	public static class Metadata
	{
		/// <summary>
		/// Carrots grow through stages 0 to 3; 3 is ripe.
		/// </summary>
		public const byte CarrotMatureStateFlags = 3;
		/// <summary>
		/// The builder sets 8 for the base, 16 for the rod and both for the bottles around it.
		/// </summary>
		public const byte BrewingStandBottomInactiveState = BlocksDataValue.BrewingStandBottomPart;
		public const byte BrewingStandTopInactiveState = BlocksDataValue.BrewingStandCentralPart;
		/// <summary>
		/// One bit per bottle slot: set when a potion stands in it.
		/// </summary>
		public const byte BrewingPotionTypeBit1 = BlocksDataValue.BrewingStandSlotPointingEast;
		public const byte BrewingPotionTypeBit2 = BlocksDataValue.BrewingStandSlotPointingSouthWest;
		public const byte BrewingPotionTypeBit3 = BlocksDataValue.BrewingStandSlotPointingNorthWest;
	}
}
