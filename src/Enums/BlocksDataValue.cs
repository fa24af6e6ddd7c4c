/*
 * Byte constants naming the data values stored with blocks, grouped by block kind. In the bed,
 * door, trapdoor, fence gate and stairs groups, facing takes 0 to 3, while flags such as open, top
 * or head take 4 or 8, so one data byte carries both. Groups reuse the same numbers, so a constant
 * only has meaning for its own block kind.
 */
namespace Planet.Enums {
	public static class BlocksDataValue {
		/// <summary>
		/// Facing fits in the low two bits, which leaves 4 and 8 for BedEmpty and BedHead. For
		/// example, an east-facing head part is 0x3 | 0x8 = 0xB.
		/// </summary>
		public const byte BedEast = 0x3;
		public const byte BedEmpty = 0x4;
		public const byte BedHead = 0x8;
		public const byte BedNorth = 0x2;
		public const byte BedSouth = 0x0;
		public const byte BedWest = 0x1;
		public const byte DoorFacingWest = 0x0;
		public const byte DoorFacingNorth = 0x1;
		public const byte DoorFacingEast = 0x2;
		public const byte DoorFacingSouth = 0x3;
		public const byte DoorOpen = 0x4;
		public const byte DoorTop = 0x8;
		/// <summary>
		/// Furnace and ladder facings use 2 to 5 instead of 0 to 3, and both groups give each
		/// number the same direction.
		/// </summary>
		public const byte FurnaceNorth = 2;
		public const byte FurnaceSouth = 3;
		public const byte FurnaceWest = 4;
		public const byte FurnaceEast = 5;
		public const byte LadderWest = 4;
		public const byte LadderSouth = 3;
		public const byte LadderNorth = 2;
		public const byte LadderEast = 5;
		public const byte TorchOnEastSide = 1;
		public const byte TorchOnWestSide = 2;
		public const byte TorchOnSouthSide = 3;
		public const byte TorchOnNorthSide = 4;
		public const byte TorchOnFloor = 5;
		/// <summary>
		/// Each vine side is a single bit, so several can be set at once: north plus east gives 1 |
		/// 8 = 9.
		/// </summary>
		public const byte VinesNorth = 1;
		public const byte VinesWest = 2;
		public const byte VinesSouth = 4;
		public const byte VinesEast = 8;
		public const byte VinesTop = 16;
		/// <summary>
		/// The axis sits in bits 2 and 3, taking the values 0, 4, 8, or 0xC for bark only.
		/// </summary>
		public const byte WoodUpDown = 0x0;
		public const byte WoodEastWest = 0x4;
		public const byte WoodNorthSouth = 0x8;
		public const byte WoodWithOnlyBark = 0xC;
		public const byte TrapDoorFacingWest = 0x0;
		public const byte TrapDoorFacingSouth = 0x1;
		public const byte TrapDoorFacingEast = 0x2;
		public const byte TrapDoorFacingNorth = 0x3;
		public const byte TrapDoorOpen = 0x4;
		public const byte TrapDoorTop = 0x8;
		public const byte FenceGateSouth = 0x0;
		public const byte FenceGateWest = 0x1;
		public const byte FenceGateNorth = 0x2;
		public const byte FenceGateEast = 0x3;
		public const byte FenceGateOpen = 0x4;
		public const byte StairsEast = 0x0;
		public const byte StairsWest = 0x1;
		public const byte StairsSouth = 0x2;
		public const byte StairsNorth = 0x3;
		public const byte StairsTop = 0x4;
		/// <summary>
		/// Bits 0 to 2 hold the slot flags and bits 3 and 4 hold the part. Masking with
		/// BrewingStandPartMask (24) gives 8, 16 or 24, and 24 equals BrewingStandSidePart.
		/// </summary>
		public const byte BrewingStandSlotPointingEast = 1 << 0;
		public const byte BrewingStandSlotPointingSouthWest = 1 << 1;
		public const byte BrewingStandSlotPointingNorthWest = 1 << 2;
		public const byte BrewingStandBottomPart = 1 << 3;
		public const byte BrewingStandCentralPart = 1 << 4;
		public const byte BrewingStandSidePart = BrewingStandBottomPart |
		                                          BrewingStandCentralPart;
		public const byte BrewingStandPartMask = BrewingStandSidePart;
		public const byte HayBaleVertical = 0x00;
		public const byte HayBaleEastWest = 0x01;
		public const byte HayBaleNorthSouth = 0x02;
		/// <summary>
		/// The top flag is 8 and the lower three bits carry the rest, so 0xB &amp;
		/// DoublePlantsDataMask is 3, with the top flag set.
		/// </summary>
		public const byte DoublePlantsTopPart = 8;
		public const byte DoublePlantsDataMask = 7;
		public const byte ZeroPiecesCakeEaten = 0;
		public const byte AllPiecesCakeEaten = 7;
		/// <summary>
		/// One bit for each of six directions, from 1 to 32.
		/// </summary>
		public const byte FireNorth = 1 << 0;
		public const byte FireSouth = 1 << 1;
		public const byte FireEast = 1 << 2;
		public const byte FireWest = 1 << 3;
		public const byte FireUp = 1 << 4;
		public const byte FireDown = 1 << 5;
	}
}
