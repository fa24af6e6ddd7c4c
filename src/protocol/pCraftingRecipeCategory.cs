/*
 * Lists recipe categories for protobuf-net. The trailing names are aliases that share the numeric
 * values of the five tagged members, so BuildingBlocks equals BLOCK.
 */
using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"pCraftingRecipeCategory")]
	public enum pCraftingRecipeCategory
	{
		[ProtoEnum(Name = @"BLOCK")]
		BLOCK = 0,
		[ProtoEnum(Name = @"TOOL")]
		TOOL = 1,
		[ProtoEnum(Name = @"ARMOR")]
		ARMOR = 2,
		[ProtoEnum(Name = @"FOOD")]
		FOOD = 3,
		[ProtoEnum(Name = @"OTHER")]
		OTHER = 4,
		BuildingBlocks = BLOCK,
		Instrumental = TOOL,
		WeaponArmor = ARMOR,
		Food = FOOD,
		CraftingMaterials = OTHER
	}
}
