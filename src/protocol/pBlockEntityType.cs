/*
 * Protobuf enum of block entity kinds, values 0 to 3, matching pBlockEntity's nested state fields.
 */
using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"pBlockEntityType")]
	public enum pBlockEntityType
	{
		[ProtoEnum(Name = @"CHEST")]
		CHEST = 0,
		[ProtoEnum(Name = @"FURNACE")]
		FURNACE = 1,
		[ProtoEnum(Name = @"BREWING")]
		BREWING = 2,
		[ProtoEnum(Name = @"CAULDRON")]
		CAULDRON = 3,
		/// <summary>
		/// These aliases are other spellings of the same four values and add no wire values.
		/// </summary>
		Chest = CHEST,
		chest = CHEST,
		Furnace = FURNACE,
		furnace = FURNACE,
		Brewing = BREWING,
		BrewingStand = BREWING,
		BE_Cauldron = CAULDRON,
		SingleplayerCauldron = CAULDRON
	}
}
